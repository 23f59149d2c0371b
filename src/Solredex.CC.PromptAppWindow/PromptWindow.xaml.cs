/*
 * Simple modal message box: create it, set the text with SetPromptText, then call ShowDialog. The
 * confirm button closes it and returns control to the caller.
 */
using System.Windows;

namespace Solredex.CC.PromptAppWindow
{
    /// <summary>
    /// 提示窗口
    /// </summary>
    public partial class PromptWindow : Window
    {
        public PromptWindow()
        {
            InitializeComponent();
            this.bnt_Determine.Click += new RoutedEventHandler(bnt_Determine_Click);
        }

        /// <summary>
        /// 设置提示内容
        /// </summary>
        public void SetPromptText(string promptText)
        {
            this.txt_Prompt.Text = promptText;
        }

        private void bnt_Determine_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
    }
}
