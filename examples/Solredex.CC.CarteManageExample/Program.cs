/*
 * Stands in for the client host. It reads the web address, the file-server address, the current
 * user and one friend account from app settings into AppStaticData, then shows the card-management
 * control for one account in a plain WPF window. Order matters: WebAddress and CurrentUserInfo
 * must be set before LoadAccount runs, because the AccountService constructor reads WebAddress and
 * each request sends the current user's ID and token.
 */
using System;
using System.Configuration;
using System.Linq;
using System.Windows;
using Solredex.CC.AppStaticHelper;
using Solredex.CC.AppStaticHelper.WebServices;
using Solredex.CC.CarteManageUserControl;
using Solredex.CC.MainModel;
using AccountInfoModel = Solredex.CC.MainModel.AccountInfoModel;
using AccountInfoVo = Solredex.CC.AppStaticHelper.WebServices.AccountInfoModel;

namespace Solredex.CC.CarteManageExample
{
    /// <summary>
    /// 示例：代替客户端主窗口完成宿主的工作，并显示名片管理控件。
    /// 命令行参数为要打开的账户编号，默认为登录用户自己。
    /// </summary>
    public static class Program
    {
        /// <summary>
        /// WPF requires a single-threaded apartment UI thread; without this attribute, creating the
        /// Application or Window throws.
        /// </summary>
        [STAThread]
        public static void Main(string[] args)
        {
            Application app = new Application();
            app.Properties["ApplicationExecutionPath"] = AppDomain.CurrentDomain.BaseDirectory;
            AppStaticData.WebAddress = ConfigurationManager.AppSettings["WebAddress"];
            AppStaticData.commonfile = ConfigurationManager.AppSettings["commonfile"];

            //登录不在示例中重建：当前用户来自配置
            AccountInfoModel currentUser = new AccountInfoModel();
            // long.Parse throws if the setting is missing or not a number, so the example stops
            // before any window opens.
            currentUser.AccountID = long.Parse(ConfigurationManager.AppSettings["AccountID"]);
            currentUser.UserIdentity = ConfigurationManager.AppSettings["UserIdentity"];
            currentUser.Token = ConfigurationManager.AppSettings["Token"];
            AppStaticData.CurrentUserInfo = currentUser;

            CarteGroup carteGroup = new CarteGroup();
            carteGroup.FriedList.Add(LoadAccount(long.Parse(ConfigurationManager.AppSettings["FriendID"])));
            AppStaticData.GroupFriendList.Add(carteGroup);

            long accountID = args.Length > 0 ? long.Parse(args[0]) : currentUser.AccountID.Value;
            // The current user's own object is reused for their own ID, and a friend already in
            // the group is reused, so only an unknown ID costs another service call. For example,
            // with FriendID 42 and argument 42, the friend loaded above is shown without a second
            // request.
            AccountInfoModel account = accountID == currentUser.AccountID ? currentUser
                : carteGroup.FriedList.FirstOrDefault(c => c.AccountID == accountID) ?? LoadAccount(accountID);

            Window window = new Window();
            window.Title = "名片管理";
            window.Width = 640;
            window.Height = 480;
            window.Content = new CarteManageControl(account);
            app.Run(window);
        }

        /// <summary>
        /// 像主窗口加载名片包一样，从账户Web服务读取一个账户
        /// </summary>
        private static AccountInfoModel LoadAccount(long accountID)
        {
            AccountService accountService = new AccountService();
            AccountInfoVo vo = accountService.GetAccountInfoByID(AppStaticData.CurrentUserInfo.AccountID.Value, AppStaticData.CurrentUserInfo.Token, accountID);
            // Only properties with the same name and type are copied, so the three image byte
            // arrays stay null because the service object carries path strings instead.
            return (AccountInfoModel)Generic.copyObject2Vo(vo, new AccountInfoModel());
        }
    }
}
