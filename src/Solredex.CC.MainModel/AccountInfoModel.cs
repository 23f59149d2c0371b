/*
 * Client-side account and card record used by the UI and AppStaticData. It mirrors the web-service
 * account type property for property, except that the service's three path strings become three
 * image byte arrays here. Because copyObject2Vo matches by name and type, those images stay null
 * after a copy and are filled another way, as the avatar upload does with AvatorImage.
 */
namespace Solredex.CC.MainModel
{
    /// <summary>
    /// 账户信息（名片）实体
    /// </summary>
    public class AccountInfoModel
    {
        /// <summary>
        /// 账户编号
        /// </summary>
        public long? AccountID { get; set; }
        /// <summary>
        /// 创建者的账户编号（代建名片）
        /// </summary>
        public long? Creator { get; set; }
        /// <summary>
        /// 登录账号
        /// </summary>
        public string UserIdentity { get; set; }
        /// <summary>
        /// 登录令牌
        /// </summary>
        public string Token { get; set; }
        /// <summary>
        /// 性别：true 为女，false 为男
        /// </summary>
        public bool? Sex { get; set; }
        /// <summary>
        /// 激活状态
        /// </summary>
        public int? ActiveState { get; set; }
        /// <summary>
        /// These text fields match the service type exactly in name and type, which lets the
        /// reflection copy carry them over; renaming one here silently drops it from the copy.
        /// </summary>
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
        /// 头像图片
        /// </summary>
        public byte[] AvatorImage { get; set; }
        /// <summary>
        /// 名片图片
        /// </summary>
        public byte[] CardImage { get; set; }
        /// <summary>
        /// 公司Logo图片
        /// </summary>
        public byte[] LogoImage { get; set; }
    }
}
