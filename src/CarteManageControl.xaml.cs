/*
 * A WPF user control shows one account's contact card in four tabs (my info, personal info,
 * company info, card template) and lets the account's owner or its creator edit it. The
 * constructor calls the account service synchronously, copies the fresh values into the model it
 * was given and starts background downloads of the avatar, card and logo images into temp files;
 * their completion handlers write the bytes back to the model on the UI thread. Each tab selection
 * rebuilds that tab's view from m_DataContextModel. Saving validates the form, sends an update,
 * then refreshes either the logged-in user's data or the matching friend entry in the group lists.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Shapes;
using Solredex.CC.WebBrowserHelper;
using Solredex.CC.AppStaticHelper;
using System.Threading;
using System.Text.RegularExpressions;
using Solredex.CC.MainModel;
using Solredex.CC.MainService;
using Solredex.CC.AvatarUploadWindow;
using Solredex.CC.DigitalHelper;
using Solredex.CC.PromptAppWindow;
using Solredex.CC.AppStaticHelper.WebServices;
using System.Net;
using AccountInfoModel = Solredex.CC.MainModel.AccountInfoModel;
using AccountInfoVo = Solredex.CC.AppStaticHelper.WebServices.AccountInfoModel;

namespace Solredex.CC.CarteManageUserControl
{
    /// <summary>
    /// CarteManageControl.xaml 的交互逻辑
    /// </summary>
    public partial class CarteManageControl : UserControl
    {
        /// <summary>
        /// The account the whole control works on. GetNewUserInfo sets it, UpdateLoadDataContext
        /// replaces it, and it is the DataContext of the views each tab builds; while it is null,
        /// tab changes and the Loaded handler do nothing.
        /// </summary>
        public AccountInfoModel m_DataContextModel;
        /// <summary>
        /// Overlay browser that is shown and hidden along with this control; every use is guarded
        /// by a null check.
        /// </summary>
        WebBrowserOverlayWF m_webBrowser;
        /// <summary>
        /// Personal-info view from the most recent selection of tab 1; each selection replaces it
        /// with a new instance.
        /// </summary>
        PersonalInfoControl m_piControl;
        /// <summary>
        /// Company-info view from the most recent selection of tab 2, replaced on each selection.
        /// </summary>
        CompanyInfoControl m_mcControl;
        /// <summary>
        /// Set when GetNewUserInfo starts an avatar download, so a second call on this control does
        /// not start another; cleared by the avatar completion handler.
        /// </summary>
        private bool m_avatarDownloading = false;
        /// <summary>
        /// Guards the card download in GetNewUserInfo in the same way as the avatar flag.
        /// </summary>
        private bool m_cardDownloading = false;
        /// <summary>
        /// Guards the logo download in GetNewUserInfo in the same way as the avatar flag.
        /// </summary>
        private bool m_logoDownloading = false;
        /// <summary>
        /// Region lookup used by BindArea and BindCity to fill the area and city combo boxes.
        /// </summary>
        private RegionDAL m_regionDal = null;

        /// <summary>
        /// Content that web_DocumentCompleted puts into the template tab.
        /// </summary>
        Border m_border;
        /// <summary>
        /// The argument is cast with 'as', so a non-AccountInfoModel value reaches GetNewUserInfo
        /// as null; the resulting exception is swallowed there and the user sees the failure
        /// prompt.
        /// </summary>
        public CarteManageControl(object obj)
        {
            InitializeComponent();
            // Blocks on a service call before the control is shown, so m_DataContextModel is
            // already set when any tab handler runs.
            GetNewUserInfo(obj as AccountInfoModel);
            // The handler is attached after InitializeComponent, so selection changes made while
            // the XAML loads do not reach it.
            this.tabControl_CarteManage.SelectionChanged += new SelectionChangedEventHandler(tabControl_CarteManage_SelectionChanged);
            // The region store path is the stored execution path with the file name appended; this
            // must be set before tab 1 or 2 is opened, because BindArea reads it.
            m_regionDal = new RegionDAL(Application.Current.Properties["ApplicationExecutionPath"] + "Region.dll");
            this.Loaded += new RoutedEventHandler(CarteManageControl_Loaded);
        }

        /// <summary>
        /// The card-template tab becomes visible only when the logged-in account is the card's own
        /// account or its creator; for anyone else it keeps its XAML visibility.
        /// </summary>
        private void CarteManageControl_Loaded(object sender, RoutedEventArgs e)
        {
            if (m_DataContextModel == null)
            {
                return;
            }
            if (m_DataContextModel.AccountID == AppStaticData.CurrentUserInfo.AccountID ||
                m_DataContextModel.Creator == AppStaticData.CurrentUserInfo.AccountID)
            {
                this.tabItem_CarteTemplateControl.Visibility = System.Windows.Visibility.Visible;
            }
        }

        /// <summary>
        /// 选项卡选项发生改变时触发该事件调用视图数据等
        /// </summary>
        private void tabControl_CarteManage_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // A failed initial fetch leaves the model null, and then no tab content is built.
            if (m_DataContextModel == null)
            {
                return;
            }
            else {
                // Marks the routed SelectionChanged event handled, so handlers higher in the tree
                // that ignore handled events do not also react.
                e.Handled = true;
                // The index order must match the tab order in the XAML: 0 my info, 1 personal, 2
                // company, 3 template; other indexes do nothing.
                switch (tabControl_CarteManage.SelectedIndex)
                {
                    case 0:
                        LoadMyInfoControl();
                        break;
                    case 1:
                        LoadPersonalInfoControl();
                        break;
                    case 2:
                       LoadCompanyInfoControl();
                        break;
                    case 3:
                        LoadCarteTemplateControl();
                        break;
                    default: break;
                }
            }
        }

        /// <summary>
        /// The overlay is a separate window that does not follow WPF visibility, so it is shown or
        /// hidden here to keep it in step with this control; nothing happens when no overlay
        /// exists.
        /// </summary>
        private void CarteManageControl_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (m_webBrowser != null)
            {
                // NewValue holds the boxed IsVisible value, and true means the control has just
                // become visible.
                if (Convert.ToBoolean(e.NewValue))
                {
                    m_webBrowser.showWindow();
                }
                else
                {
                    m_webBrowser.hiddenWindow();
                }
            }
        }


        /// <summary>
        /// 加载“我的信息”所对应的视图
        /// </summary>
        private void LoadMyInfoControl()
        {
            // Any error from binding or image conversion is swallowed, so a bad CardImage leaves
            // the previous picture in place.
            try
            {
                this.myinfo.DataContext = m_DataContextModel;
                this.myinfo.img_myCarte.Source = ImageConvert.BindImageSource(m_DataContextModel.CardImage);
            }
              catch (Exception) { }
        }

        /// <summary>
        /// 加载“个人信息”所对应的视图
        /// </summary>
        private void LoadPersonalInfoControl()
        {
            try
            {
                // A new view is built on every visit to the tab, so edits that were not saved are
                // dropped when the user leaves and comes back.
                m_piControl = new PersonalInfoControl();
                // The handler is attached before BindArea so that the area selection BindArea
                // makes already fills the city list; without it the city box would stay empty.
                m_piControl.cbox_User_AREA.SelectionChanged +=new SelectionChangedEventHandler(cbox_User_AREA_SelectionChanged);
                BindArea(m_piControl.cbox_User_AREA);

                //非自己可以看的参数设置区域---begin
                if (AppStaticData.CurrentUserInfo.AccountID != m_DataContextModel.AccountID
                    && AppStaticData.CurrentUserInfo.AccountID != m_DataContextModel.Creator)
                {
                    m_piControl.bnt_UpdateAvatar.Visibility = Visibility.Hidden;
                    m_piControl.spanel_Operage.Visibility = Visibility.Hidden;
                    m_piControl.txt_Real_Name.IsReadOnly = true;
                    m_piControl.cbox_Sex.IsEnabled = false;
                    m_piControl.txt_Moble.IsReadOnly = true;
                    m_piControl.txt_Im.IsReadOnly = true;
                    m_piControl.txt_User_Telephone.IsReadOnly = true;
                    m_piControl.txt_User_Email.IsReadOnly = true;
                    m_piControl.cbox_User_AREA.IsEnabled = false;
                    m_piControl.cbox_User_CITY.IsEnabled = false;
                    m_piControl.txt_User_Address.IsReadOnly = true;
                    m_piControl.txt_Person_Homepage.IsReadOnly = true;
                }
                //非自己可以看的参数设置区域---end

                m_piControl.DataContext = m_DataContextModel;
                // The avatar bytes come from the avatar download started in GetNewUserInfo; if
                // that download has not finished, the brush is built from whatever bytes the model
                // holds at this moment.
                m_piControl.border_Avatar.Background = ImageConvert.ByteToImageBrush(m_DataContextModel.AvatorImage);
                // Sex is a nullable bool and .Value throws when it is null; the catch below then
                // leaves the tab without content. True shows the first literal, false or anything
                // else the second.
                m_piControl.cbox_Sex.Text = m_DataContextModel.Sex.Value ? "女" : "男";
                // Setting the area text after BindArea matches an item and raises
                // SelectionChanged, which rebuilds the city list before the next line sets the
                // city text. If these lines were swapped, the city text would be set against the
                // placeholder-only list.
                m_piControl.cbox_User_AREA.Text = m_DataContextModel.PersonArea;
                m_piControl.cbox_User_CITY.Text = m_DataContextModel.PersonCity;
                m_piControl.bnt_UpdateAvatar.Click += new RoutedEventHandler(bnt_UpdateAvatar_Click);
                m_piControl.bnt_Determine.Click += new RoutedEventHandler(bnt_PersonalDetermine_Click);
                m_piControl.bnt_Cancel.Click += new RoutedEventHandler(bnt_Cancel_Click);
                // The view becomes the tab content only after everything above has succeeded.
                tabItem_PersonalInfoControl.Content = m_piControl;
            }
            catch (Exception) { }
                
        }


        /// <summary>
        /// 加载“公司信息”所对应的视图
        /// </summary>
        private void LoadCompanyInfoControl()
        {
            // Unlike the personal tab there is no try block here, so an exception from BindArea or
            // the image brush reaches the SelectionChanged caller.
            m_mcControl = new CompanyInfoControl();
            // This handler is attached before BindArea for the same reason as in the personal tab:
            // the city list must be rebuilt when the area is set.
            m_mcControl.cbox_User_AREA.SelectionChanged +=new SelectionChangedEventHandler(cbox_User_AREA_SelectionChangedCompany);
            BindArea(m_mcControl.cbox_User_AREA);

            //非自己可以看的参数设置区域---begin
            if (AppStaticData.CurrentUserInfo.AccountID != m_DataContextModel.AccountID
                && AppStaticData.CurrentUserInfo.AccountID != m_DataContextModel.Creator)
            {
                m_mcControl.bnt_UpdateAvatar.Visibility = Visibility.Hidden;
                m_mcControl.spanel_Operage.Visibility = Visibility.Hidden;
                m_mcControl.txt_Company_Name.IsReadOnly = true;
                m_mcControl.txt_Company_Email.IsReadOnly = true;
                m_mcControl.txt_Company_Telephone.IsReadOnly = true;
                m_mcControl.txt_Company_Fax.IsReadOnly = true;
                m_mcControl.txt_Position.IsReadOnly = true;
                m_mcControl.cbox_User_AREA.IsEnabled = false;
                m_mcControl.cbox_User_CITY.IsEnabled = false;
                m_mcControl.txt_Company_Address.IsReadOnly=true;
                m_mcControl.txt_Operating_Range.IsReadOnly = true;
                m_mcControl.txt_Company_Homepage.IsReadOnly = true;
            }
            //非自己可以看的参数设置区域---end

            m_mcControl.DataContext = m_DataContextModel;
            // The company view reuses the avatar border to show the logo bytes.
            m_mcControl.border_Avatar.Background = ImageConvert.ByteToImageBrush(m_DataContextModel.LogoImage);
            m_mcControl.cbox_User_AREA.Text = m_DataContextModel.CompanyArea;
            m_mcControl.cbox_User_CITY.Text = m_DataContextModel.CompanyCity;
            // The same avatar window opens from both tabs; it is not told which image to change.
            m_mcControl.bnt_UpdateAvatar.Click += new RoutedEventHandler(bnt_UpdateAvatar_Click);
            m_mcControl.bnt_Determine.Click +=new RoutedEventHandler(bnt_CompanyDetermine_Click);
            m_mcControl.bnt_Cancel.Click += new RoutedEventHandler(bnt_Cancel_Click);
            tabItem_CompanyInfoControl.Content = m_mcControl;
        }

        /// <summary>
        /// 点击取消按钮切换“我的信息”
        /// </summary>
        private void bnt_Cancel_Click(object sender, RoutedEventArgs e)
        {
            // Moving to tab 0 raises SelectionChanged, which reloads the my-info view; unsaved
            // form values are not written back.
            tabControl_CarteManage.SelectedIndex = 0;
            
        }


        /// <summary>
        /// 保存对个人信息的修改
        /// </summary>
        private void bnt_PersonalDetermine_Click(object sender, RoutedEventArgs e)
        {
            // The DataContext is m_DataContextModel, so the assignments below change the shared
            // model in place, even when a later validation step rejects the input.
            AccountInfoModel accountInfoModel = m_piControl.DataContext as AccountInfoModel;
            if (accountInfoModel == null)
            {
                return;
            }
            accountInfoModel.RealName = m_piControl.txt_Real_Name.Text.Trim();
            // Any text other than the male literal stores true, including an empty selection.
            accountInfoModel.Sex = m_piControl.cbox_Sex.Text.Equals("男") ? false : true;
            accountInfoModel.Mobile = m_piControl.txt_Moble.Text;
            accountInfoModel.IM = m_piControl.txt_Im.Text;
            accountInfoModel.PersonTelephone = m_piControl.txt_User_Telephone.Text;
            accountInfoModel.PersonArea = m_piControl.cbox_User_AREA.Text;
            accountInfoModel.PersonCity = m_piControl.cbox_User_CITY.Text;
            accountInfoModel.PersonEmail = m_piControl.txt_User_Email.Text;
            accountInfoModel.PersonAddress = m_piControl.txt_User_Address.Text;
            accountInfoModel.PersonHomepage = m_piControl.txt_Person_Homepage.Text;
            // The checks run in form order (name, mobile, mobile format, email, email format,
            // homepage), and each failure shows a modal prompt, focuses the field and stops the
            // save.
            if (string.IsNullOrEmpty(accountInfoModel.RealName))
            {
                OpenPromptWindow("真实姓名不能为空！");
                m_piControl.txt_Real_Name.Focus();
                return;
            }
            if (string.IsNullOrEmpty(accountInfoModel.Mobile))
            {
                OpenPromptWindow("手机号码不能为空！");
                m_piControl.txt_Moble.Focus();
                return;
            }
            // The pattern accepts either 11 consecutive digits anywhere in the text (that branch
            // is not anchored) or, for the whole text, a 7–8 digit number, an optional 3–4 digit
            // area code with a hyphen, and an optional 1–4 digit extension. For example, 11 digits
            // match the first branch, and "010-1234567" matches area code plus number.
            Regex regex = new Regex(@"((\d{11})|^((\d{7,8})|(\d{4}|\d{3})-(\d{7,8})|(\d{4}|\d{3})-(\d{7,8})-(\d{4}|\d{3}|\d{2}|\d{1})|(\d{7,8})-(\d{4}|\d{3}|\d{2}|\d{1}))$)");
            if (!regex.IsMatch(accountInfoModel.Mobile))
            {
                OpenPromptWindow("手机号码格式不正确！");
                m_piControl.txt_Moble.Focus();
                return;
            }
            if (string.IsNullOrEmpty(accountInfoModel.PersonEmail))
            {
                OpenPromptWindow("Email不能为空！");
                m_piControl.txt_User_Email.Focus();
                return;
            }
            Regex regex2 = new Regex(@"\w+([-+.]\w+)*@\w+([-.]\w+)*\.\w+([-.]\w+)*");
            if (!regex2.IsMatch(accountInfoModel.PersonEmail))
            {
                OpenPromptWindow("Email格式不正确！");
                m_piControl.txt_User_Email.Focus();
                return;
            }
            // The homepage is optional and is checked only when it is not empty.
            if (!string.IsNullOrEmpty(accountInfoModel.PersonHomepage))
            {
                // Only the end is anchored: a run of lowercase letters, digits, dots or hyphens, a
                // dot, one more lowercase letter or dot, and an optional path at the end. For
                // example, "abc.de" matches, while uppercase letters after the last dot fail
                // because the match is case-sensitive.
                Regex regex3 = new Regex(@"([\da-z\.-]+)\.([a-z\.])([\/\w \.-]*)*\/?$");
                if (!regex3.IsMatch(accountInfoModel.PersonHomepage))
                {
                    OpenPromptWindow("个人主页格式不正确！");
                    m_piControl.txt_Person_Homepage.Focus();
                    return;
                }
            }
         
            // The UI model is copied into the service's type before sending, because Update takes
            // only that type.
            AccountInfoVo vo = (AccountInfoVo)Generic.copyObject2Vo(accountInfoModel, new AccountInfoVo());
            Update(vo);
        }

        /// <summary>
        /// 打开提示窗口
        /// </summary>
        /// <param name="PromptText"></param>
        private void OpenPromptWindow(string PromptText)
        {
            PromptWindow promptWindow = new PromptWindow();
            promptWindow.SetPromptText(PromptText);
            promptWindow.ShowDialog();
        }

        /// <summary>
        /// 保存对公司信息的修改
        /// </summary>
        private void bnt_CompanyDetermine_Click(object sender, RoutedEventArgs e)
        {
            // There is no null check here, unlike the personal handler. The values are written
            // into the shared model before validation, so they stay there even if a check fails.
            AccountInfoModel accountInfoModel = m_mcControl.DataContext as AccountInfoModel;
            accountInfoModel.CompanyName =m_mcControl.txt_Company_Name.Text;
            accountInfoModel.CompanyEmail = m_mcControl.txt_Company_Email.Text;
            accountInfoModel.CompanyTelephone = m_mcControl.txt_Company_Telephone.Text;
            accountInfoModel.CompanyFax = m_mcControl.txt_Company_Fax.Text;
            accountInfoModel.Position = m_mcControl.txt_Position.Text;
            accountInfoModel.CompanyAddress = m_mcControl.txt_Company_Address.Text;
            accountInfoModel.OperatingRange = m_mcControl.txt_Operating_Range.Text;
            accountInfoModel.CompanyHomepage = m_mcControl.txt_Company_Homepage.Text;
            accountInfoModel.CompanyArea = m_mcControl.cbox_User_AREA.Text;
            accountInfoModel.CompanyCity = m_mcControl.cbox_User_CITY.Text;

            // Name and position use an inline prompt that does the same as OpenPromptWindow.
            PromptWindow promptWindow = null;
            if (string.IsNullOrEmpty(accountInfoModel.CompanyName))
            {
                promptWindow = new PromptWindow();
                promptWindow.SetPromptText("公司名称不能为空！");
                promptWindow.ShowDialog();
                m_mcControl.txt_Company_Name.Focus();
                return;
            }
            if (string.IsNullOrEmpty(accountInfoModel.Position))
            {
                promptWindow = new PromptWindow();
                promptWindow.SetPromptText("职务不能为空！");
                promptWindow.ShowDialog();
                m_mcControl.txt_Position.Focus();
                return;
            }
            if (string.IsNullOrEmpty(accountInfoModel.CompanyEmail))
            {
                OpenPromptWindow("Email不能为空！");
                m_mcControl.txt_Company_Email.Focus();
                return;
            }
            // This is the same unanchored email pattern as in the personal form.
            Regex regex = new Regex(@"\w+([-+.]\w+)*@\w+([-.]\w+)*\.\w+([-.]\w+)*");
            if (!regex.IsMatch(accountInfoModel.CompanyEmail))
            {
                OpenPromptWindow("Email格式不正确！");
                m_mcControl.txt_Company_Email.Focus();
                return;
            }
            if (!string.IsNullOrEmpty(accountInfoModel.CompanyHomepage))
            {
                // The only difference from the personal homepage pattern is that a digit is also
                // allowed after the last dot.
                Regex regex2 = new Regex(@"([\da-z\.-]+)\.([\da-z\.])([\/\w \.-]*)*\/?$");
                if (!regex2.IsMatch(accountInfoModel.CompanyHomepage))
                {
                    OpenPromptWindow("公司网址格式不正确！");
                    m_mcControl.txt_Company_Homepage.Focus();
                    return;
                }
            }
            // Personal and company saves both send the full account record, so a company save also
            // sends back the personal fields currently held in the model.
            AccountInfoVo vo = (AccountInfoVo)Generic.copyObject2Vo(accountInfoModel, new AccountInfoVo());
            Update(vo);
        }

        /// <summary>
        /// 执行更新个人信息操作
        /// </summary>
        private void Update(AccountInfoVo accountInfoModel)
        {
            // The logged-in user's id and token are the credentials, and the record's own
            // AccountID says which account to change, so a creator can update a card it created.
            AccountService accountService = new AccountService();
            // Only a return value of 0 leads to a reload and the success prompt; any other value
            // ends silently.
            if (accountService.UpdateAccountInfo(AppStaticData.CurrentUserInfo.AccountID.Value, AppStaticData.CurrentUserInfo.Token, accountInfoModel)==0)
            {
                UpdateLoadDataContext(accountInfoModel.AccountID.Value);
            }
   
        }
        /// <summary>
        /// 更新头像
        /// </summary>
        private void bnt_UpdateAvatar_Click(object sender, RoutedEventArgs e)
        {
            // The window is opened modeless, and nothing here reads its result.
            AvatarWindow avw = new AvatarWindow();
            avw.Show();
        }

        /// <summary>
        /// 加载“名片模版”所对应的视图
        /// </summary>
        private void LoadCarteTemplateControl()
        {
            //添加的Form窗体解决右击弹出菜单的问题
            System.Windows.Forms.WebBrowser web = new System.Windows.Forms.WebBrowser();
            // The WinForms browser is used so that its built-in context menu can be turned off;
            // every visit to the tab creates a new browser.
            web.IsWebBrowserContextMenuEnabled = false;
            carteTemplate.Child = web;
            // Query keys: aci is the logged-in account id, ac its identity, lgr the token, herf
            // the page to open next (the create-card page for the card's account), and r a new
            // GUID so that each request URL is different.
            string uriStr = string.Format(AppStaticData.WebAddress + "/Account/Index?aci={0}&ac={1}&lgr={2}&herf={3}&r={4}", AppStaticData.CurrentUserInfo.AccountID, AppStaticData.CurrentUserInfo.UserIdentity, AppStaticData.CurrentUserInfo.Token, AppStaticData.WebAddress + "/Account/ClientCreateCard?aci=" + m_DataContextModel.AccountID, Guid.NewGuid().ToString());
     
            // Script errors on the page are hidden instead of showing dialogs.
            web.ScriptErrorsSuppressed = true;
            web.Navigate(new Uri(uriStr));
            HtmlBridge htmlBridge = new HtmlBridge();
            // Page script reaches HtmlBridge through ObjectForScripting; when it fires
            // UpdateCardTemplateEvent, the card image is fetched again.
            htmlBridge.UpdateCardTemplateEvent += new HtmlBridge.UpdateCardTemplateDelegate(UpdateCardTemplate);
            web.ObjectForScripting = htmlBridge;

           
        }

        private void web_LoadCompleted(object sender, System.Windows.Navigation.NavigationEventArgs e)
        {
        }
        private void web_Navigated(object sender, System.Windows.Navigation.NavigationEventArgs e)
        {
        }

        private void carteTemplate_Loaded(object sender, RoutedEventArgs e)
        {

        }

        private void web_DocumentCompleted(object sender, System.Windows.Forms.WebBrowserDocumentCompletedEventArgs e)
        {
            // This only acts when an overlay browser exists; it then puts m_border in the template
            // tab and shows the overlay.
            if (m_webBrowser != null)
            {
                tabItem_CarteTemplateControl.Content = m_border;
                m_webBrowser.showWindow();
            }
        }

        /// <summary>
        /// js回调用来通知更新名片模板
        /// </summary>
        private void UpdateCardTemplate()
        {
            // Called from page script after the card template changes. It fetches the account
            // again and downloads the new card image, and any error is swallowed.
            try
            {
                AccountService accountService = new AccountService();
                AccountInfoVo accountInfoModel = accountService.GetAccountInfoByID(AppStaticData.CurrentUserInfo.AccountID.Value, AppStaticData.CurrentUserInfo.Token, m_DataContextModel.AccountID.Value);

                //名片路径不为空的时候下载名片图片
                if (accountInfoModel != null)
                {
                    // Only non-empty card paths are downloaded; a relative path makes the Uri
                    // constructor throw, which the outer catch absorbs.
                    if (accountInfoModel.CardPath != "" && accountInfoModel.CardPath != null)
                    {
                        //判断名片是否为http访问格式
                        Uri oUrl = new Uri(accountInfoModel.CardPath);
                        // Only the plain http scheme passes this equality test, so https or file
                        // paths are skipped.
                        if ("http".Equals(oUrl.Scheme, StringComparison.CurrentCultureIgnoreCase))
                        {
                            // The download keeps the stored path and query but takes its host and
                            // port from AppStaticData.commonfile, so the file is fetched from the
                            // common file server whatever host the stored URL names.
                            UriBuilder pDownUriBuilder = new UriBuilder(oUrl);
                            pDownUriBuilder.Host = new Uri(AppStaticData.commonfile).Host;
                            pDownUriBuilder.Port = new Uri(AppStaticData.commonfile).Port;
                          
                            // The suffix starts after the last dot of the stored path, and the
                            // temp file name is "Card" plus the account's identity plus that
                            // suffix.
                            string hzm = accountInfoModel.CardPath.Substring(accountInfoModel.CardPath.LastIndexOf(".") + 1);
                            string tempPath = System.IO.Path.GetTempPath() + "Card" + m_DataContextModel.UserIdentity + hzm;
                            WebClient CardWC = new WebClient();
                            CardWC.DownloadFileCompleted += new AsyncCompletedEventHandler(CardWC_DownloadFileCompleted);
                            // The completion handler reads the temp file named in the user state
                            // and writes its bytes into m_DataContextModel's CardImage. The
                            // m_cardDownloading flag is not checked here.
                            CardWC.DownloadFileAsync(pDownUriBuilder.Uri, tempPath, new AccountInfoAndFile() { AccountInfoModel = m_DataContextModel, DownloadFileName = tempPath });

                    }
                    }
                }
            }
            catch { }
        }
        /// <summary>
        /// 根据上级区域下拉选择框来显示下级区域,
        /// 在个人信息选项卡触发该事件的方法
        /// </summary>
        private void cbox_User_AREA_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Refills the personal city list whenever the personal area changes, including the
            // change BindArea itself makes.
            BindCity(sender as ComboBox, m_piControl.cbox_User_CITY);
        }

        /// <summary>
        /// 在公司信息选项卡中触发该事件的方法
        /// </summary>
        private void cbox_User_AREA_SelectionChangedCompany(object sender, SelectionChangedEventArgs e)
        {
            // Refills the company city list whenever the company area changes.
            BindCity(sender as ComboBox, m_mcControl.cbox_User_CITY);
        }

        /// <summary>
        /// 绑定Comboxbox下拉选择列表
        /// </summary>
        /// <param name="comboBox">对应comboBox控件</param>
        private void BindArea(ComboBox comboBox)
        {
            // The filter string is passed to the region store as a condition and selects the
            // top-level regions.
            List<RegionModel> list = m_regionDal.GetListArray("  LEVEL=0  ");
            // A placeholder with a null id goes first, and selecting it leads BindCity to its
            // empty branch.
            list.Insert(0, new RegionModel { REGION_ID = null, REGION_NAME = "==请选择==" });
            comboBox.SelectedValuePath = "REGION_ID";
            comboBox.DisplayMemberPath = "REGION_NAME";
            comboBox.ItemsSource = list;
            // Selecting index 0 raises SelectionChanged when the area handler is already attached,
            // which gives the city box its placeholder list.
            comboBox.SelectedIndex = 0;
        }

        /// <summary>
        /// 绑定地区下拉列表
        /// </summary>
        /// <param name="baseComboBox">上级区域</param>
        /// <param name="bindComboBox">根据上级区域动态绑定的下级区域</param>
        private void BindCity(ComboBox baseComboBox, ComboBox bindComboBox)
        {
           try {
                // When the resulting text is empty (the placeholder carries a null id), the else
                // branch shows only the placeholder.
                string areaid = DigitalConvert.ToString(baseComboBox.SelectedValue, "");
                if (!string.IsNullOrEmpty(areaid))
                {
                    // The id is placed inside a quoted condition, with single quotes doubled
                    // first. For example, the id a'b becomes PARENT_ID='a''b'.
                    List<RegionModel> list = m_regionDal.GetListArray(" PARENT_ID='" + areaid.Replace("'", "''") + "'  ");
                    list.Insert(0, new RegionModel { REGION_ID = null, REGION_NAME = "==请选择==" });

                    bindComboBox.SelectedValuePath = "REGION_ID";
                    bindComboBox.DisplayMemberPath = "REGION_NAME";
                    bindComboBox.ItemsSource = list;
                    // Index 1 selects the first real city instead of the placeholder. For example,
                    // for [placeholder, C1, C2] it selects C1.
                    bindComboBox.SelectedIndex = 1;
                }
                else
                {
                    bindComboBox.SelectedValuePath = "REGION_ID";
                    bindComboBox.DisplayMemberPath = "REGION_NAME";
                    bindComboBox.ItemsSource = new List<RegionModel> { new RegionModel { REGION_ID = null, REGION_NAME = "==请选择==" } };
                    // With no area chosen, the city box shows only the placeholder text.
                    bindComboBox.Text = "==请选择==";
                }
            }
            catch (Exception) { }
        }
        /// <summary>
        /// 方法更新名片包
        /// </summary>
        public void UpdateLoadDataContext(long accountID)
        {

            AccountService accountService = new AccountService();
            // A null result is not checked for, so the property reads below would throw and the
            // exception would reach the caller.
            AccountInfoVo accountInfoModel = accountService.GetAccountInfoByID(AppStaticData.CurrentUserInfo.AccountID.Value, AppStaticData.CurrentUserInfo.Token, accountID);
            // When the edited account is the logged-in user, AppStaticData.CurrentUserInfo is
            // updated field by field, so other views holding that object keep the same reference
            // and see the new values.
            if (AppStaticData.CurrentUserInfo.AccountID == accountID)
            {
                AppStaticData.CurrentUserInfo.ActiveState = accountInfoModel.ActiveState;
                AppStaticData.CurrentUserInfo.CompanyAddress = accountInfoModel.CompanyAddress;
                AppStaticData.CurrentUserInfo.CompanyArea = accountInfoModel.CompanyArea;
                AppStaticData.CurrentUserInfo.CompanyCity = accountInfoModel.CompanyCity;
                AppStaticData.CurrentUserInfo.CompanyCountry = accountInfoModel.CompanyCountry;
                AppStaticData.CurrentUserInfo.CompanyEmail = accountInfoModel.CompanyEmail;
                AppStaticData.CurrentUserInfo.CompanyFax = accountInfoModel.CompanyFax;
                AppStaticData.CurrentUserInfo.CompanyHomepage = accountInfoModel.CompanyHomepage;
                AppStaticData.CurrentUserInfo.CompanyName = accountInfoModel.CompanyName;
                AppStaticData.CurrentUserInfo.CompanyTelephone = accountInfoModel.CompanyTelephone;
                AppStaticData.CurrentUserInfo.IM = accountInfoModel.IM;
                AppStaticData.CurrentUserInfo.Mobile = accountInfoModel.Mobile;
                AppStaticData.CurrentUserInfo.NickName = accountInfoModel.NickName;
                AppStaticData.CurrentUserInfo.OperatingRange = accountInfoModel.OperatingRange;
                AppStaticData.CurrentUserInfo.PersonAddress = accountInfoModel.PersonAddress;
                AppStaticData.CurrentUserInfo.PersonArea = accountInfoModel.PersonArea;
                AppStaticData.CurrentUserInfo.PersonCity = accountInfoModel.PersonCity;
                AppStaticData.CurrentUserInfo.PersonCountry = accountInfoModel.PersonCountry;
                AppStaticData.CurrentUserInfo.PersonEmail = accountInfoModel.PersonEmail;
                AppStaticData.CurrentUserInfo.PersonHomepage = accountInfoModel.PersonHomepage;
                AppStaticData.CurrentUserInfo.PersonTelephone = accountInfoModel.PersonTelephone;
                AppStaticData.CurrentUserInfo.Position = accountInfoModel.Position;
                AppStaticData.CurrentUserInfo.Sex = accountInfoModel.Sex;
                AppStaticData.CurrentUserInfo.RealName = accountInfoModel.RealName;
                // Creator is copied only when the fetched creator equals the logged-in account id.
                if (accountInfoModel.Creator == AppStaticData.CurrentUserInfo.AccountID) {
                    AppStaticData.CurrentUserInfo.Creator = accountInfoModel.Creator;
                }
                m_DataContextModel = AppStaticData.CurrentUserInfo;
            }
            else
            {
                // When the edited account is not the logged-in user, the friend groups are
                // searched in order and only the first group holding that account id is updated.
                foreach (CarteGroup carteGroup in AppStaticData.GroupFriendList)
                {
                    ObservableCollection<AccountInfoModel> infos = carteGroup.FriedList;
                    AccountInfoModel model = infos.FirstOrDefault(c => c.AccountID == accountID);
                    if (model != null)
                    {
                        model.ActiveState = accountInfoModel.ActiveState;
                        model.CompanyAddress = accountInfoModel.CompanyAddress;
                        model.CompanyArea = accountInfoModel.CompanyArea;
                        model.CompanyCity = accountInfoModel.CompanyCity;
                        model.CompanyCountry = accountInfoModel.CompanyCountry;
                        model.CompanyEmail = accountInfoModel.CompanyEmail;
                        model.CompanyFax = accountInfoModel.CompanyFax;
                        model.CompanyHomepage = accountInfoModel.CompanyHomepage;
                        model.CompanyName = accountInfoModel.CompanyName;
                        model.CompanyTelephone = accountInfoModel.CompanyTelephone;
                        model.IM = accountInfoModel.IM;
                        model.Mobile = accountInfoModel.Mobile;
                        model.NickName = accountInfoModel.NickName;
                        model.OperatingRange = accountInfoModel.OperatingRange;
                        model.PersonAddress = accountInfoModel.PersonAddress;
                        model.PersonArea = accountInfoModel.PersonArea;
                        model.PersonCity = accountInfoModel.PersonCity;
                        model.PersonCountry = accountInfoModel.PersonCountry;
                        model.PersonEmail = accountInfoModel.PersonEmail;
                        model.PersonHomepage = accountInfoModel.PersonHomepage;
                        model.PersonTelephone = accountInfoModel.PersonTelephone;
                        model.Position = accountInfoModel.Position;
                        model.Sex = accountInfoModel.Sex;
                        model.RealName = accountInfoModel.RealName;
                        // Here Creator is copied only when it equals the friend's own account id.
                        if (model.AccountID == accountInfoModel.Creator) {
                           model.Creator = accountInfoModel.Creator;
                        }
                        m_DataContextModel = model;
                        break;
                    }
                }
            }
                // The success prompt is shown even if no matching friend entry was found.
                PromptWindow promptWindow = new PromptWindow();
                promptWindow.SetPromptText("修改成功！");
                promptWindow.ShowDialog();
        }

        //重新获取用户信息（包括头像缓存）
        private void GetNewUserInfo(AccountInfoModel accountInfoModel)
        {
            // Holds the lock on AppStaticData.GroupFriendList while friend models are changed, so
            // any other code locking that list waits; the catch-all below makes sure Exit is
            // reached.
            Monitor.Enter(AppStaticData.GroupFriendList);
            try
            {
                AccountService accountService = new AccountService();
                AccountInfoVo newaccountInfoModel = accountService.GetAccountInfoByID(AppStaticData.CurrentUserInfo.AccountID.Value, AppStaticData.CurrentUserInfo.Token, accountInfoModel.AccountID.Value);
           
               

                // A null result leaves m_DataContextModel unset, which triggers the failure prompt
                // at the end.
                if (newaccountInfoModel != null)
                {
                    accountInfoModel.ActiveState = newaccountInfoModel.ActiveState;
                    accountInfoModel.CompanyAddress = newaccountInfoModel.CompanyAddress;
                    accountInfoModel.CompanyArea = newaccountInfoModel.CompanyArea;
                    accountInfoModel.CompanyCity = newaccountInfoModel.CompanyCity;
                    accountInfoModel.CompanyCountry = newaccountInfoModel.CompanyCountry;
                    accountInfoModel.CompanyEmail = newaccountInfoModel.CompanyEmail;
                    accountInfoModel.CompanyFax = newaccountInfoModel.CompanyFax;
                    accountInfoModel.CompanyHomepage = newaccountInfoModel.CompanyHomepage;
                    accountInfoModel.CompanyName = newaccountInfoModel.CompanyName;
                    accountInfoModel.CompanyTelephone = newaccountInfoModel.CompanyTelephone;
                    accountInfoModel.IM = newaccountInfoModel.IM;
                    accountInfoModel.Mobile = newaccountInfoModel.Mobile;
                    accountInfoModel.NickName = newaccountInfoModel.NickName;
                    accountInfoModel.OperatingRange = newaccountInfoModel.OperatingRange;
                    accountInfoModel.PersonAddress = newaccountInfoModel.PersonAddress;
                    accountInfoModel.PersonArea = newaccountInfoModel.PersonArea;
                    accountInfoModel.PersonCity = newaccountInfoModel.PersonCity;
                    accountInfoModel.PersonCountry = newaccountInfoModel.PersonCountry;
                    accountInfoModel.PersonEmail = newaccountInfoModel.PersonEmail;
                    accountInfoModel.PersonHomepage = newaccountInfoModel.PersonHomepage;
                    accountInfoModel.PersonTelephone = newaccountInfoModel.PersonTelephone;
                    accountInfoModel.Position = newaccountInfoModel.Position;
                    accountInfoModel.Sex = newaccountInfoModel.Sex;
                    accountInfoModel.RealName = newaccountInfoModel.RealName;
                    // Creator is copied only when the logged-in user created this account.
                    if (newaccountInfoModel.Creator == AppStaticData.CurrentUserInfo.AccountID) {
                        accountInfoModel.Creator = newaccountInfoModel.Creator;
                    }
                    m_DataContextModel = accountInfoModel;
                    //头像下载
                    if (m_avatarDownloading == false)
                    {
                        if (newaccountInfoModel.AvatorPath != "" && newaccountInfoModel.AvatorPath != null)
                        {
                            try
                            {
                                //判断头像路径是否为http访问格式
                                Uri oUrl = new Uri(newaccountInfoModel.AvatorPath);
                                if ("http".Equals(oUrl.Scheme, StringComparison.CurrentCultureIgnoreCase))
                                {
                                    UriBuilder pDownUriBuilder = new UriBuilder(oUrl);
                                    pDownUriBuilder.Host = new Uri(AppStaticData.commonfile).Host;
                                    pDownUriBuilder.Port = new Uri(AppStaticData.commonfile).Port;
                                 
                                    // Here the extension keeps its dot, so a path ending in ".png"
                                    // gives "Avator" plus identity plus ".png".
                                    string hzm = newaccountInfoModel.AvatorPath.Substring(newaccountInfoModel.AvatorPath.LastIndexOf("."));
                                    string tempPath = System.IO.Path.GetTempPath() + "Avator" + accountInfoModel.UserIdentity + hzm;
                                    WebClient AvatorWC = new WebClient();
                                    AvatorWC.DownloadFileCompleted += new AsyncCompletedEventHandler(AvatorWC_DownloadFileCompleted);
                                    // The user state carries the model and temp path, which the
                                    // completion handler needs to store the bytes.
                                    AvatorWC.DownloadFileAsync(pDownUriBuilder.Uri, tempPath, new AccountInfoAndFile() { AccountInfoModel = accountInfoModel, DownloadFileName = tempPath });
                                    m_avatarDownloading = true;
                                }
                            }
                            catch
                            {
                            }
                        }
                    }

                    //名片下载
                    if (m_cardDownloading == false)
                    {
                        if (newaccountInfoModel.CardPath != "" && newaccountInfoModel.CardPath != null)
                        {
                            try
                            {
                                //判断名片路径是否为http访问格式
                                Uri oUrl = new Uri(newaccountInfoModel.CardPath);
                                if ("http".Equals(oUrl.Scheme, StringComparison.CurrentCultureIgnoreCase))
                                {
                                    UriBuilder pDownUriBuilder = new UriBuilder(oUrl);
                                    pDownUriBuilder.Host = new Uri(AppStaticData.commonfile).Host;
                                    pDownUriBuilder.Port = new Uri(AppStaticData.commonfile).Port;
                                   
                                    string hzm = newaccountInfoModel.CardPath.Substring(newaccountInfoModel.CardPath.LastIndexOf("."));
                                    string tempPath = System.IO.Path.GetTempPath() + "Card" + accountInfoModel.UserIdentity + hzm;
                                    WebClient CardWC = new WebClient();
                                    CardWC.DownloadFileCompleted += new AsyncCompletedEventHandler(CardWC_DownloadFileCompleted);
                                    CardWC.DownloadFileAsync(pDownUriBuilder.Uri, tempPath, new AccountInfoAndFile() { AccountInfoModel = accountInfoModel, DownloadFileName = tempPath });
                                    m_cardDownloading = true;
                                }
                            }
                            catch
                            {
                            }
                        }
                    }

                    //Logo下载
                    if (m_logoDownloading == false)
                    {
                        if (newaccountInfoModel.LogoPath != "" && newaccountInfoModel.LogoPath != null)
                        {
                            try
                            {
                                //判断Logo路径是否为http访问格式
                                Uri oUrl = new Uri(newaccountInfoModel.LogoPath);
                                if ("http".Equals(oUrl.Scheme, StringComparison.CurrentCultureIgnoreCase))
                                {
                                    UriBuilder pDownUriBuilder = new UriBuilder(oUrl);
                                    pDownUriBuilder.Host = new Uri(AppStaticData.commonfile).Host;
                                    pDownUriBuilder.Port = new Uri(AppStaticData.commonfile).Port;
                          
                                    string hzm = newaccountInfoModel.LogoPath.Substring(newaccountInfoModel.LogoPath.LastIndexOf("."));
                                    string tempPath = System.IO.Path.GetTempPath() + "Logo" + accountInfoModel.UserIdentity + hzm;
                                    WebClient LogoWC = new WebClient();
                                    LogoWC.DownloadFileCompleted += new AsyncCompletedEventHandler(LogoWC_DownloadFileCompleted);
                                    LogoWC.DownloadFileAsync(pDownUriBuilder.Uri, tempPath, new AccountInfoAndFile() { AccountInfoModel = accountInfoModel, DownloadFileName = tempPath });
                                    m_logoDownloading = true;
                                }
                            }
                            catch
                            {
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
            // The lock is released before the prompt so that the modal window does not block other
            // code waiting on the friend list.
            Monitor.Exit(AppStaticData.GroupFriendList);
            // A null model here means the fetch failed or the argument was not an
            // AccountInfoModel.
            if (m_DataContextModel == null)
            {
                OpenPromptWindow("获取名片信息失败！");
            }
        }
        //头像下载完成
        void AvatorWC_DownloadFileCompleted(object sender, AsyncCompletedEventArgs e)
        {
            // The flag is cleared as soon as the download ends, whether it succeeded or not;
            // e.Error is not read.
            m_avatarDownloading = false;
            // WebClient raises completion off the UI thread, so the model update is moved to the
            // dispatcher, because the model is bound to the UI.
            this.Dispatcher.BeginInvoke(new Action(() =>
            {
                try
                {
                    AccountInfoAndFile model = e.UserState as AccountInfoAndFile;
                    if (model != null)
                    {
                        byte[] file = ImageConvert.BindImageByte(model.DownloadFileName);
                        // Only a non-empty byte array replaces the image, so the previous image
                        // stays when nothing was read.
                        if (file.Length > 0)
                        {
                            model.AccountInfoModel.AvatorImage = file;
                        }
                    }
                }
                catch (Exception) { }

            }));
        }

        //名片下载完成
        void CardWC_DownloadFileCompleted(object sender, AsyncCompletedEventArgs e)
        {
            // The card bytes go into the model's CardImage on the UI thread, after the same
            // non-empty check as the avatar.
            this.Dispatcher.BeginInvoke(new Action(() =>
            {
                try
                {
                    AccountInfoAndFile model = e.UserState as AccountInfoAndFile;
                    if (model != null)
                    {
                        byte[] file = ImageConvert.BindImageByte(model.DownloadFileName);
                        if (file.Length > 0)
                        {
                            model.AccountInfoModel.CardImage = file;
                        }
                    }
                }
                catch (Exception) { }

            }));
            m_cardDownloading = true;
        }

        //Logo下载完成
        void LogoWC_DownloadFileCompleted(object sender, AsyncCompletedEventArgs e)
        {
            // The logo bytes go into LogoImage on the UI thread; the company tab shows them the
            // next time it is opened.
            this.Dispatcher.BeginInvoke(new Action(() =>
            {
                try
                {
                    AccountInfoAndFile model = e.UserState as AccountInfoAndFile;
                    if (model != null)
                    {
                        byte[] file = ImageConvert.BindImageByte(model.DownloadFileName);
                        if (file.Length > 0)
                        {
                            model.AccountInfoModel.LogoImage = file;
                        }
                    }
                }
                catch (Exception) { }

            }));
            m_logoDownloading = true;
        }
    }
}
