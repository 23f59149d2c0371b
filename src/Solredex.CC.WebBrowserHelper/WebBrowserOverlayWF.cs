using System.Windows.Forms;

namespace Solredex.CC.WebBrowserHelper
{
    /// <summary>
    /// 覆盖在WPF内容之上承载浏览器的WinForms窗体
    /// </summary>
    public class WebBrowserOverlayWF : Form
    {
        /// <summary>
        /// 显示窗体
        /// </summary>
        public void showWindow()
        {
            this.Show();
        }

        /// <summary>
        /// 隐藏窗体
        /// </summary>
        public void hiddenWindow()
        {
            this.Hide();
        }
    }
}
