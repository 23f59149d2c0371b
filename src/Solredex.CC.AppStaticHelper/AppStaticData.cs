/*
 * Process-wide state shared through static properties. Apart from the group list, everything is
 * null until the host sets it, and both the account proxy and the avatar upload read it.
 */
using System.Collections.ObjectModel;
using Solredex.CC.MainModel;

namespace Solredex.CC.AppStaticHelper
{
    /// <summary>
    /// 客户端全局数据，由主程序在登录后设置
    /// </summary>
    public static class AppStaticData
    {
        /// <summary>
        /// Created once and exposed without a setter, so every caller adds to the same collection
        /// and bindings to it keep working.
        /// </summary>
        private static ObservableCollection<CarteGroup> m_groupFriendList = new ObservableCollection<CarteGroup>();

        /// <summary>
        /// 当前登录用户
        /// </summary>
        public static AccountInfoModel CurrentUserInfo { get; set; }

        /// <summary>
        /// 好友名片分组
        /// </summary>
        public static ObservableCollection<CarteGroup> GroupFriendList
        {
            get { return m_groupFriendList; }
        }

        /// <summary>
        /// 网站根地址（末尾不带“/”）
        /// </summary>
        public static string WebAddress { get; set; }

        /// <summary>
        /// 公共文件服务器地址
        /// </summary>
        public static string commonfile { get; set; }
    }
}
