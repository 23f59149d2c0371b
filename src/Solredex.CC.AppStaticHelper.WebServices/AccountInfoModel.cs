/*
 * Holds one account as the account web service sends it over SOAP; XmlSerializer maps each public
 * property to an element of the same name. Client code copies it into the MainModel account by
 * property name and type. The text and nullable fields arrive there, while the three path strings
 * have no match and do not.
 */
using System.Xml.Serialization;

namespace Solredex.CC.AppStaticHelper.WebServices
{
    /// <summary>
    /// 账户Web服务传输的账户信息
    /// </summary>
    [XmlType(Namespace = "http://tempuri.org/")]
    public class AccountInfoModel
    {
        /// <summary>
        /// Here and on the next three nullable fields, IsNullable makes a null value serialize as
        /// an element marked xsi:nil instead of being left out.
        /// </summary>
        [XmlElement(IsNullable = true)]
        public long? AccountID { get; set; }
        [XmlElement(IsNullable = true)]
        public long? Creator { get; set; }
        /// <summary>
        /// Strings carry no IsNullable, so XmlSerializer omits the element when the value is null.
        /// </summary>
        public string UserIdentity { get; set; }
        public string Token { get; set; }
        [XmlElement(IsNullable = true)]
        public bool? Sex { get; set; }
        [XmlElement(IsNullable = true)]
        public int? ActiveState { get; set; }
        public string RealName { get; set; }
        public string NickName { get; set; }
        public string Mobile { get; set; }
        public string IM { get; set; }
        public string PersonTelephone { get; set; }
        public string PersonArea { get; set; }
        public string PersonCity { get; set; }
        public string PersonCountry { get; set; }
        public string PersonEmail { get; set; }
        public string PersonAddress { get; set; }
        public string PersonHomepage { get; set; }
        public string CompanyName { get; set; }
        public string CompanyEmail { get; set; }
        public string CompanyTelephone { get; set; }
        public string CompanyFax { get; set; }
        public string Position { get; set; }
        public string CompanyAddress { get; set; }
        public string OperatingRange { get; set; }
        public string CompanyHomepage { get; set; }
        public string CompanyArea { get; set; }
        public string CompanyCity { get; set; }
        public string CompanyCountry { get; set; }
        /// <summary>
        /// 头像地址（公共文件服务器上的http地址）
        /// </summary>
        public string AvatorPath { get; set; }
        /// <summary>
        /// 名片图片地址
        /// </summary>
        public string CardPath { get; set; }
        /// <summary>
        /// 公司Logo地址
        /// </summary>
        public string LogoPath { get; set; }
    }
}
