/*
 * Holds an account model together with a download file name as one object.
 */
namespace Solredex.CC.MainModel
{
    /// <summary>
    /// 下载文件时携带的账户和本地文件名
    /// </summary>
    public class AccountInfoAndFile
    {
        public AccountInfoModel AccountInfoModel { get; set; }
        public string DownloadFileName { get; set; }
    }
}
