/*
 * A group of friend cards. Adding to FriedList raises change notifications, while assigning a new
 * list through the setter replaces it without notice.
 */
using System.Collections.ObjectModel;

namespace Solredex.CC.MainModel
{
    /// <summary>
    /// 名片分组
    /// </summary>
    public class CarteGroup
    {
        private ObservableCollection<AccountInfoModel> m_friedList = new ObservableCollection<AccountInfoModel>();

        /// <summary>
        /// 分组中的好友名片
        /// </summary>
        public ObservableCollection<AccountInfoModel> FriedList
        {
            get { return m_friedList; }
            set { m_friedList = value; }
        }
    }
}
