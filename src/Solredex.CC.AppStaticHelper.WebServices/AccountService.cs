/*
 * Client proxy that calls the account web service over SOAP. Each public method passes its
 * arguments to Invoke under its own method name, and the base class builds the request from the
 * SoapDocumentMethod attribute and parses the reply. Both calls send the caller's account ID and
 * token first.
 */
using System.Web.Services;
using System.Web.Services.Description;
using System.Web.Services.Protocols;

namespace Solredex.CC.AppStaticHelper.WebServices
{
    /// <summary>
    /// 账户Web服务（AccountService.asmx）的客户端代理
    /// </summary>
    [WebServiceBinding(Name = "AccountServiceSoap", Namespace = "http://tempuri.org/")]
    public class AccountService : SoapHttpClientProtocol
    {
        public AccountService()
        {
            // The endpoint is fixed when the proxy is constructed, so WebAddress must be set
            // first, and changing it later does not move proxies that already exist.
            this.Url = AppStaticData.WebAddress + "/AccountService.asmx";
        }

        /// <summary>
        /// 按编号获取账户信息
        /// </summary>
        /// <param name="accountID">当前用户编号</param>
        /// <param name="token">当前用户令牌</param>
        /// <param name="id">要获取的账户编号</param>
        [SoapDocumentMethod("http://tempuri.org/GetAccountInfoByID", RequestNamespace = "http://tempuri.org/", ResponseNamespace = "http://tempuri.org/", Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public AccountInfoModel GetAccountInfoByID(long accountID, string token, long id)
        {
            object[] results = this.Invoke("GetAccountInfoByID", new object[] { accountID, token, id });
            // Invoke returns the unwrapped reply values, and the first one is the method's return
            // value; SOAP faults surface as SoapException.
            return (AccountInfoModel)results[0];
        }

        /// <summary>
        /// 修改账户信息，返回0表示成功
        /// </summary>
        /// <param name="accountID">当前用户编号</param>
        /// <param name="token">当前用户令牌</param>
        /// <param name="accountInfo">修改后的账户信息</param>
        [SoapDocumentMethod("http://tempuri.org/UpdateAccountInfo", RequestNamespace = "http://tempuri.org/", ResponseNamespace = "http://tempuri.org/", Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public int UpdateAccountInfo(long accountID, string token, AccountInfoModel accountInfo)
        {
            object[] results = this.Invoke("UpdateAccountInfo", new object[] { accountID, token, accountInfo });
            return (int)results[0];
        }
    }
}
