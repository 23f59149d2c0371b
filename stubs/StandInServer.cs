// 替身服务器（stand-in）：代替客户端连接的三个真实服务器——账户Web服务（AccountService.asmx）、
// 公共文件服务器和网站的名片模板页面，仅供开发和测试在本机使用，不是真正的服务器。
// 账户来自 accounts.xml，保存在内存中；图片来自 files 文件夹（空白的占位PNG）。
// 登录不在这里重建，名片模板页面只选择一个模板文件，不生成名片。
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using System.Xml.Linq;

namespace Solredex.CC.StandIn
{
    /// <summary>
    /// 在 http://127.0.0.1:端口/ 上应答客户端请求的替身服务器
    /// </summary>
    public class StandInServer
    {
        private static readonly XNamespace Soap = "http://schemas.xmlsoap.org/soap/envelope/";
        private static readonly XNamespace Tempuri = "http://tempuri.org/";
        private static readonly XNamespace Xsi = "http://www.w3.org/2001/XMLSchema-instance";

        private HttpListener m_listener = new HttpListener();
        private string m_root;
        private Dictionary<string, XElement> m_accounts = new Dictionary<string, XElement>();
        private Dictionary<string, byte[]> m_files = new Dictionary<string, byte[]>();

        /// <summary>
        /// 命令行：mono Solredex.CC.StandIn.exe 端口
        /// </summary>
        public static void Main(string[] args)
        {
            StandInServer server = new StandInServer(int.Parse(args[0]), AppDomain.CurrentDomain.BaseDirectory);
            server.Start();
            Console.WriteLine("Stand-in server listening on " + server.m_root + "/");
            Thread.Sleep(Timeout.Infinite);
        }

        /// <param name="port">端口</param>
        /// <param name="dataPath">accounts.xml 和 files 文件夹所在的文件夹</param>
        public StandInServer(int port, string dataPath)
        {
            m_root = "http://127.0.0.1:" + port;
            m_listener.Prefixes.Add(m_root + "/");
            foreach (XElement account in XDocument.Load(Path.Combine(dataPath, "accounts.xml")).Root.Elements("Account"))
            {
                m_accounts[(string)account.Element("AccountID")] = account;
            }
            foreach (string file in Directory.GetFiles(Path.Combine(dataPath, "files")))
            {
                m_files[Path.GetFileName(file)] = File.ReadAllBytes(file);
            }
        }

        /// <summary>
        /// 开始监听，在后台线程中逐个处理请求
        /// </summary>
        public void Start()
        {
            m_listener.Start();
            Thread thread = new Thread(new ThreadStart(Listen));
            thread.IsBackground = true;
            thread.Start();
        }

        /// <summary>
        /// 停止监听
        /// </summary>
        public void Stop()
        {
            m_listener.Close();
        }

        private void Listen()
        {
            while (m_listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = m_listener.GetContext();
                }
                catch (Exception)
                {
                    return;
                }
                try
                {
                    Handle(context.Request, context.Response);
                }
                catch (Exception ex)
                {
                    Write(context.Response, 500, "text/plain", ex.Message);
                }
            }
        }

        private void Handle(HttpListenerRequest request, HttpListenerResponse response)
        {
            string path = request.Url.AbsolutePath;
            XElement account;
            m_accounts.TryGetValue(request.QueryString["aci"] ?? "", out account);
            if (request.HttpMethod == "POST" && path == "/AccountService.asmx")
            {
                Write(response, 200, "text/xml; charset=utf-8", AnswerSoap(XDocument.Load(request.InputStream)).ToString());
            }
            else if (path.StartsWith("/files/") && m_files.ContainsKey(path.Substring(7)))
            {
                Write(response, 200, "image/png", m_files[path.Substring(7)]);
            }
            else if (path == "/Account/Index")
            {
                Write(response, 200, "text/html; charset=utf-8", "<html><head><meta http-equiv=\"refresh\" content=\"0;url="
                    + WebUtility.HtmlEncode(request.QueryString["herf"]) + "\"></head><body></body></html>");
            }
            else if (path == "/Account/ClientCreateCard" && account != null)
            {
                Write(response, 200, "text/html; charset=utf-8", ClientCreateCard(account, request.QueryString["t"]));
            }
            else if (request.HttpMethod == "POST" && path == "/Account/UploadAvatar" && account != null)
            {
                MemoryStream body = new MemoryStream();
                request.InputStream.CopyTo(body);
                string name = "avatar" + request.QueryString["aci"] + ".png";
                m_files[name] = body.ToArray();
                account.SetElementValue("AvatorPath", name);
                Write(response, 200, "text/plain", "0");
            }
            else
            {
                Write(response, 404, "text/plain", "Not Found");
            }
        }

        /// <summary>
        /// 应答账户Web服务的两个SOAP方法
        /// </summary>
        private XDocument AnswerSoap(XDocument envelope)
        {
            XElement call = envelope.Root.Element(Soap + "Body").Elements().First();
            XElement account;
            XElement result = new XElement(Tempuri + (call.Name.LocalName + "Response"));
            if (call.Name.LocalName == "GetAccountInfoByID")
            {
                if (m_accounts.TryGetValue((string)call.Element(Tempuri + "id"), out account))
                {
                    XElement vo = new XElement(Tempuri + "GetAccountInfoByIDResult");
                    foreach (XElement field in account.Elements())
                    {
                        string value = field.Name.LocalName.EndsWith("Path") ? m_root + "/files/" + field.Value : field.Value;
                        vo.Add(new XElement(Tempuri + field.Name.LocalName, value));
                    }
                    result.Add(vo);
                }
            }
            else if (call.Name.LocalName == "UpdateAccountInfo")
            {
                XElement posted = call.Element(Tempuri + "accountInfo");
                int code = 1;
                if (posted != null && m_accounts.TryGetValue((string)posted.Element(Tempuri + "AccountID"), out account))
                {
                    foreach (XElement field in posted.Elements())
                    {
                        if ((string)field.Attribute(Xsi + "nil") != "true")
                        {
                            account.SetElementValue(field.Name.LocalName, field.Value);
                        }
                    }
                    code = 0;
                }
                result.Add(new XElement(Tempuri + "UpdateAccountInfoResult", code));
            }
            else
            {
                throw new ArgumentException("Unknown method " + call.Name.LocalName);
            }
            return new XDocument(new XElement(Soap + "Envelope", new XAttribute(XNamespace.Xmlns + "soap", Soap), new XElement(Soap + "Body", result)));
        }

        /// <summary>
        /// 名片模板页面：列出模板文件；选择一个（参数t）后把它设为该账户的名片，并通知客户端
        /// </summary>
        private string ClientCreateCard(XElement account, string template)
        {
            StringBuilder html = new StringBuilder("<html><head><meta charset=\"utf-8\"></head><body>");
            if (template != null && m_files.ContainsKey(template))
            {
                account.SetElementValue("CardPath", template);
                html.Append("<p>已选择 " + WebUtility.HtmlEncode(template) + "</p><script>window.external.UpdateCardTemplate();</script>");
            }
            foreach (string name in m_files.Keys.Where(n => n.StartsWith("template")))
            {
                string link = "?aci=" + account.Element("AccountID").Value + "&t=" + Uri.EscapeDataString(name);
                html.Append("<p><a href=\"" + WebUtility.HtmlEncode(link) + "\"><img src=\"/files/" + Uri.EscapeDataString(name) + "\"></a></p>");
            }
            return html.Append("</body></html>").ToString();
        }

        private static void Write(HttpListenerResponse response, int status, string contentType, string text)
        {
            Write(response, status, contentType, Encoding.UTF8.GetBytes(text));
        }

        private static void Write(HttpListenerResponse response, int status, string contentType, byte[] body)
        {
            response.StatusCode = status;
            response.ContentType = contentType;
            response.ContentLength64 = body.Length;
            response.OutputStream.Write(body, 0, body.Length);
            response.OutputStream.Close();
        }
    }
}
