/*
 * Lets the current user pick an image file, previews it, and posts its bytes to the site. The
 * chosen bytes live in one field between the two button handlers. On success, the same bytes
 * replace the avatar on the in-memory current user.
 */
using System.Net;
using System.Windows;
using Microsoft.Win32;
using Solredex.CC.AppStaticHelper;
using Solredex.CC.PromptAppWindow;

namespace Solredex.CC.AvatarUploadWindow
{
    /// <summary>
    /// 上传当前用户头像的窗口
    /// </summary>
    public partial class AvatarWindow : Window
    {
        private byte[] m_avatarBytes;

        public AvatarWindow()
        {
            InitializeComponent();
            this.bnt_Choose.Click += new RoutedEventHandler(bnt_Choose_Click);
            this.bnt_Upload.Click += new RoutedEventHandler(bnt_Upload_Click);
        }

        /// <summary>
        /// 选择头像图片并预览
        /// </summary>
        private void bnt_Choose_Click(object sender, RoutedEventArgs e)
        {
            OpenFileDialog dialog = new OpenFileDialog();
            dialog.Filter = "图片文件|*.png;*.jpg;*.jpeg;*.bmp;*.gif";
            // Cancelling leaves any earlier choice and preview in place.
            if (dialog.ShowDialog(this) != true)
            {
                return;
            }
            m_avatarBytes = ImageConvert.BindImageByte(dialog.FileName);
            this.img_Avatar.Source = ImageConvert.BindImageSource(m_avatarBytes);
            // An empty file leaves upload disabled, so no zero-length body is sent.
            this.bnt_Upload.IsEnabled = m_avatarBytes.Length > 0;
        }

        /// <summary>
        /// 上传头像，成功后更新当前用户的头像并关闭窗口
        /// </summary>
        private void bnt_Upload_Click(object sender, RoutedEventArgs e)
        {
            // The account ID and token travel in the query string, and the image is the raw
            // request body.
            string url = string.Format(AppStaticData.WebAddress + "/Account/UploadAvatar?aci={0}&lgr={1}", AppStaticData.CurrentUserInfo.AccountID, AppStaticData.CurrentUserInfo.Token);
            try
            {
                WebClient client = new WebClient();
                client.UploadData(url, m_avatarBytes);
            }
            catch (WebException ex)
            {
                // Only WebException is caught, and the current user is left unchanged so the user
                // can retry.
                PromptWindow promptWindow = new PromptWindow();
                promptWindow.SetPromptText("头像上传失败：" + ex.Message);
                promptWindow.ShowDialog();
                return;
            }
            AppStaticData.CurrentUserInfo.AvatorImage = m_avatarBytes;
            this.Close();
        }
    }
}
