using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using Solredex.CC.AppStaticHelper;
using Solredex.CC.AppStaticHelper.WebServices;
using Solredex.CC.StandIn;
using Xunit;
using AccountInfoModel = Solredex.CC.MainModel.AccountInfoModel;
using AccountInfoVo = Solredex.CC.AppStaticHelper.WebServices.AccountInfoModel;

namespace Solredex.CC.CarteManageUserControl.Tests
{
    /// <summary>
    /// 在空闲端口上启动替身服务器，并把 WebAddress 和 commonfile 指向它
    /// </summary>
    public class StandInFixture : IDisposable
    {
        public StandInServer Server;

        public StandInFixture()
        {
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            Server = new StandInServer(port, AppDomain.CurrentDomain.BaseDirectory);
            Server.Start();
            // Both addresses use the same port, so service calls and file downloads reach the same
            // server; commonfile keeps a trailing slash.
            AppStaticData.WebAddress = "http://127.0.0.1:" + port;
            AppStaticData.commonfile = "http://127.0.0.1:" + port + "/";
        }

        public void Dispose()
        {
            Server.Stop();
        }
    }

    public class AccountServiceTests : IClassFixture<StandInFixture>
    {
        private const string Token = "stand-in-token-1001";

        public AccountServiceTests(StandInFixture fixture)
        {
        }

        /// <summary>
        /// 个人信息“确定”：模型复制到VO后保存，再读取得到保存的值；未知账户返回非0
        /// </summary>
        [Fact]
        public void PersonalSaveIsStoredAndReadBack()
        {
            AccountInfoModel model = new AccountInfoModel { AccountID = 1001, RealName = "张三", Sex = true, Mobile = "13912345678", PersonArea = "广东", PersonCity = "深圳", PersonEmail = "zhangsan@example.com", AvatorImage = new byte[] { 1 } };
            AccountInfoVo vo = (AccountInfoVo)Generic.copyObject2Vo(model, new AccountInfoVo());
            AccountService accountService = new AccountService();
            Assert.Equal(0, accountService.UpdateAccountInfo(1001, Token, vo));

            AccountInfoVo saved = accountService.GetAccountInfoByID(1001, Token, 1001);
            Assert.Equal("张三", saved.RealName);
            Assert.True(saved.Sex.Value);
            Assert.Equal("13912345678", saved.Mobile);
            Assert.Equal("深圳", saved.PersonCity);
            // CompanyName is not set on the model, so this checks that the account's stored
            // company name survives the update.
            Assert.Equal("示例科技有限公司", saved.CompanyName);

            vo.AccountID = 9999;
            Assert.NotEqual(0, accountService.UpdateAccountInfo(1001, Token, vo));
        }

        /// <summary>
        /// 构造函数的下载：名片地址换成 commonfile 的主机和端口，下载后读到服务器上的字节
        /// </summary>
        [Fact]
        public void CardDownloadGivesServerBytes()
        {
            AccountInfoVo vo = new AccountService().GetAccountInfoByID(1001, Token, 1003);
            UriBuilder pDownUriBuilder = new UriBuilder(new Uri(vo.CardPath));
            pDownUriBuilder.Host = new Uri(AppStaticData.commonfile).Host;
            pDownUriBuilder.Port = new Uri(AppStaticData.commonfile).Port;
            // The temp file name is built from the account's UserIdentity.
            string tempPath = Path.GetTempPath() + "Card" + vo.UserIdentity + ".png";
            new WebClient().DownloadFile(pDownUriBuilder.Uri, tempPath);

            byte[] expected = File.ReadAllBytes(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "files", "template1.png"));
            // The full byte content is compared, and a failed read would give an empty array and
            // fail the check.
            Assert.Equal(expected, ImageConvert.BindImageByte(tempPath));
        }

        /// <summary>
        /// 名片模板页面调用 window.external.UpdateCardTemplate() 时引发更新事件
        /// </summary>
        [Fact]
        public void HtmlBridgeRaisesUpdateCardTemplate()
        {
            int raised = 0;
            HtmlBridge htmlBridge = new HtmlBridge();
            // The direct call takes the place of the window.external.UpdateCardTemplate() script
            // that the card page writes after a template is chosen. One call must raise the event
            // exactly once.
            htmlBridge.UpdateCardTemplateEvent += new HtmlBridge.UpdateCardTemplateDelegate(delegate { raised++; });
            htmlBridge.UpdateCardTemplate();
            Assert.Equal(1, raised);
        }
    }
}
