/*
 * Passes a call from page script to .NET code: ComVisible lets a hosted browser expose the object
 * to script, and UpdateCardTemplate relays the call to any subscribers of the event.
 */
using System.Runtime.InteropServices;

namespace Solredex.CC.AppStaticHelper
{
    /// <summary>
    /// 供网页脚本通过 window.external 调用的对象
    /// </summary>
    [ComVisible(true)]
    public class HtmlBridge
    {
        public delegate void UpdateCardTemplateDelegate();

        /// <summary>
        /// 网页更新了名片模板
        /// </summary>
        public event UpdateCardTemplateDelegate UpdateCardTemplateEvent;

        /// <summary>
        /// 网页脚本调用：通知客户端名片模板已更新
        /// </summary>
        public void UpdateCardTemplate()
        {
            if (UpdateCardTemplateEvent != null)
            {
                UpdateCardTemplateEvent();
            }
        }
    }
}
