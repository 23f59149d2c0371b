/*
 * Card template view; its constructor only loads the XAML layout, so its content is defined in
 * markup.
 */
using System.Windows;
using System.Windows.Controls;

namespace Solredex.CC.CarteManageUserControl
{
    /// <summary>
    /// CarteTemplateControl.xaml 的交互逻辑
    /// </summary>
    public partial class CarteTemplateControl : UserControl
    {
        public CarteTemplateControl()
        {
            InitializeComponent();
        }

    }
}
