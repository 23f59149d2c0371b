/*
 * Converts image bytes into frozen WPF image sources or brushes and reads image files into bytes.
 * It marks "no image" with null or an empty array instead of throwing. An unreadable file gives an
 * empty array, which BindImageSource, and so ByteToImageBrush, turns into null.
 */
using System;
using System.IO;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace Solredex.CC.AppStaticHelper
{
    /// <summary>
    /// 图片转换帮助类
    /// </summary>
    public static class ImageConvert
    {
        /// <summary>
        /// 把图片字节转换为可绑定的图片源，没有图片时返回null
        /// </summary>
        public static ImageSource BindImageSource(byte[] bytes)
        {
            if (bytes == null || bytes.Length == 0)
            {
                return null;
            }
            BitmapImage image = new BitmapImage();
            image.BeginInit();
            // OnLoad decodes the whole stream during EndInit, so the image no longer needs the
            // MemoryStream afterwards.
            image.CacheOption = BitmapCacheOption.OnLoad;
            image.StreamSource = new MemoryStream(bytes);
            image.EndInit();
            // A frozen image is read-only and can be used from any thread.
            image.Freeze();
            return image;
        }

        /// <summary>
        /// 把图片字节转换为图片画刷，没有图片时返回null
        /// </summary>
        public static ImageBrush ByteToImageBrush(byte[] bytes)
        {
            ImageSource source = BindImageSource(bytes);
            if (source == null)
            {
                return null;
            }
            return new ImageBrush(source);
        }

        /// <summary>
        /// 读取图片文件的字节，文件不存在或无法读取时返回空数组
        /// </summary>
        public static byte[] BindImageByte(string path)
        {
            try
            {
                return File.ReadAllBytes(path);
            }
            catch (Exception)
            {
                return new byte[0];
            }
        }
    }
}
