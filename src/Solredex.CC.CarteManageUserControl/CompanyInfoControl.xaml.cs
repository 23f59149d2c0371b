/*
 * Company details view; its list handler marks SelectionChanged handled so the bubbling event
 * stops here instead of reaching handlers on enclosing elements.
 */
using System.Windows;
using System.Windows.Controls;

namespace Solredex.CC.CarteManageUserControl
{
    /// <summary>
    /// CompanyInfoControl.xaml 的交互逻辑
    /// </summary>
    public partial class CompanyInfoControl : UserControl
    {
        public CompanyInfoControl()
        {
            InitializeComponent();
        }


        private void ListBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            e.Handled = true;
        }


    }
}
