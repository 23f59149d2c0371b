/*
 * My card view; constructing it loads the layout declared in the matching XAML file.
 */
using System.Windows.Controls;
using System.Windows.Input;


namespace Solredex.CC.CarteManageUserControl
{
    /// <summary>
    /// 我的名片视图
    /// </summary>
    public partial class MyInfoControl : UserControl
    {
        public MyInfoControl()
        {
            // InitializeComponent creates the named elements from markup, so it must run before
            // any of them is accessed.
            InitializeComponent();
        }

        private void txtblock_RegAcc_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
        }

        private void txtblock_Signature_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {

        }

    }
}
