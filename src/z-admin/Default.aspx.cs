/*
 * Serves as the single entry page of the admin area and picks one user control from the "modules/"
 * folder to load into phModule for each request. Page_Load checks in order: the install flag in
 * app settings, the application theme cache, the session login, and then the "m" query-string
 * value, which must appear in the semicolon-separated list of allowed modules kept in session.
 * Requests for a module that is not allowed are redirected to the first allowed module. Every
 * branch that loads a control also sets the page heading through SetPageTitle, which HTML-encodes
 * the text.
 */
using System;
using System.Configuration;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Linq;

public class z_admin_Default : System.Web.UI.Page, System.Web.SessionState.IRequiresSessionState
{
    /// <summary>
    /// Holds the HTML-encoded page heading that SetPageTitle writes.
    /// </summary>
    protected Literal litTitle;
    /// <summary>
    /// Holds the single user control chosen for this request.
    /// </summary>
    protected PlaceHolder phModule;

    #region SiteWideMethods
    //-----------------------------------------------------------------------------------------------------
    // creation of strongly typed properties of Profile and ApplicationInstance */
    //-----------------------------------------------------------------------------------------------------
    protected new System.Web.Profile.DefaultProfile Profile
    {
        get
        {
            return (System.Web.Profile.DefaultProfile)(this.Context.Profile);
        }
    }

    protected new ASP.global_asax ApplicationInstance
    {
        get
        {
            // Casts the running application object to the site's global application class so its
            // members can be used directly.
            return (ASP.global_asax)(this.Context.ApplicationInstance);
        }
    }
    #endregion

    protected void Page_Load(object sender, EventArgs e)
    {
        string title = string.Empty;
        string strModulesPath = "modules/";
        // Stays null unless the install branch assigns it, which is how the next check knows
        // whether install mode is on.
        Control userControl = null;

        //-- installation stuff
        string RequireInstall = MethodExtensions.StringMethods.NullToEmptyString(ConfigurationManager.AppSettings["RequireInstall"]).Trim().ToLower();
        // Only the exact text "true" after trimming and lowercasing turns install mode on, so "
        // TRUE " counts. A missing key becomes an empty string and leaves install mode off.
        if (RequireInstall == "true")
        {
            userControl = LoadControl(strModulesPath + "AppInstall.ascx");
            title = "Z-Admin Installation";
        }

        // Install mode returns here, before the theme, login and module checks, so the installer
        // appears even when no one is signed in.
        if (userControl != null)
        {
            phModule.Controls.Add(userControl);
            SetPageTitle(title);
            return;
        }

        //-- set application theme
        if (!IsPostBack && Application["App_Theme"] == null)
        {
            // The theme is read once from the first row's "value" column and cached in application
            // state, which all sessions share. It is loaded only on a non-postback request while
            // the cache is empty.
            Application["App_Theme"] = ZAdmin.Configuration
                                              .GetConfigurationValue("app_theme").Rows[0]["value"].ToString();
        }

        //-- render login control
        if (Session["zadmin_login"] == null ||
            Session["zadmin_allowedmodules"] == null ||
            Session["zadmin_login"].ToString().Trim().Length == 0)
        {
            // The login control is shown when either session key is missing or the stored login is
            // blank. Both keys must be present for any module to render.
            userControl = LoadControl(strModulesPath + "AdminLogin.ascx");
            title = "Login to Z-Admin";
            SetPageTitle(title);
            phModule.Controls.Add(userControl);
            return;
        }

        //-- render modules
        string[] arrayAllowedModules = Session["zadmin_allowedmodules"].ToString().Split(";".ToCharArray(),
                                                    StringSplitOptions.RemoveEmptyEntries);
        // The first allowed entry is the fallback target, so "articles;news" gives "articles".
        // RemoveEmptyEntries drops the blanks that ";;" or a trailing ";" would otherwise produce.
        string defaultStartPage = arrayAllowedModules[0].Trim();

        //-- render menu
        if (Request.QueryString.Count == 0)
        {
            // Contains compares the entries exactly as stored, while the action below is trimmed
            // and lowercased. An entry therefore matches only when it is stored in lowercase with
            // no spaces.
            if (arrayAllowedModules.Contains("home") == false)
            {
                Response.Redirect("Default.aspx?m=" + defaultStartPage);
                return;
            }

            userControl = LoadControl(strModulesPath + "StartPage.ascx");
            title = "Home Page";
            SetPageTitle(title);
            phModule.Controls.Add(userControl);
            return;
        }

        //-- render control for action
        string strAction = MethodExtensions.StringMethods.NullToEmptyString(Request.QueryString["m"]).Trim().ToLower();

        // Any action that is not in the session's allowed list is sent to the first allowed module
        // instead of being rendered.
        if (arrayAllowedModules.Contains(strAction) == false)
        {
            Response.Redirect("Default.aspx?m=" + defaultStartPage);
            return;
        }

        // The cases map each allowed action name to one control file and one heading. Names not
        // listed here fall to the default case.
        switch (strAction)
        {
            // "home" shares its body with the default case, so an allowed name that has no case of
            // its own renders the start page.
            case "home":
            default:
                userControl = LoadControl(strModulesPath + "StartPage.ascx");
                title = "Home Page";
                break;

            case "theme":
                userControl = LoadControl(strModulesPath + "AppTheme.ascx");
                title = "WEB Site Theme";
                break;

            case "pagelayout":
                userControl = LoadControl(strModulesPath + "PageLayout.ascx");
                title = "WEB Site Design";
                break;

            case "pages":
                userControl = LoadControl(strModulesPath + "MultiLevelMenus.ascx");
                title = "Website Pages";
                break;

            case "columns":
                userControl = LoadControl(strModulesPath + "Columns.ascx");
                title = "Columns";
                break;

            case "articles":
                userControl = LoadControl(strModulesPath + "Articles.ascx");
                title = "Articles";
                break;

            case "gallery":
                userControl = LoadControl(strModulesPath + "Galleries.ascx");
                title = "Galleries";
                break;

            case "youtube":
                userControl = LoadControl(strModulesPath + "YouTube.ascx");
                title = "YouTube playlists";
                break;

            case "htmlsnippet":
                userControl = LoadControl(strModulesPath + "HtmlSnippets.ascx");
                title = "HTML Snippets";
                break;

            case "wrappers":
                userControl = LoadControl(strModulesPath + "Wrappers.ascx");
                title = "Wrappers";
                break;

            case "modules":
                userControl = LoadControl(strModulesPath + "ModuleManager.ascx");
                title = "Custom Modules";
                break;

            case "userpage":
                userControl = LoadControl(strModulesPath + "CustomPages.ascx");
                title = "User Pages";
                // The page title from the query string is added only when both "title" and "pid"
                // are present. The raw text is made safe later by SetPageTitle.
                if (!string.IsNullOrEmpty(Request.QueryString["title"]) && !string.IsNullOrEmpty(Request.QueryString["pid"]))
                {
                    title = title + " - Editing Page [" + Request.QueryString["title"] + "]";
                }
                break;

            case "xmlcontent":
                userControl = LoadControl(strModulesPath + "XmlContent.ascx");
                title = "XML Content";
                break;

            case "polls":
                userControl = LoadControl(strModulesPath + "Polls.ascx");
                title = "Polls";
                break;

            case "news":
                userControl = LoadControl(strModulesPath + "News.ascx");
                title = "News";
                break;

            case "downloadmanager":
                userControl = LoadControl(strModulesPath + "DownloadManager.ascx");
                title = "Downloads Manager";
                break;

            case "filemanager":
                userControl = LoadControl(strModulesPath + "FileManager.ascx");
                title = "File Manager";
                break;

            case "configuration":
                userControl = LoadControl(strModulesPath + "Settings.ascx");
                title = "App Configuration";
                break;

            case "css":
                userControl = LoadControl(strModulesPath + "UserCSS.ascx");
                title = "CSS Overrides";
                break;

            case "email":
                userControl = LoadControl(strModulesPath + "MailSettings.ascx");
                title = "Mail Settings";
                break;

            case "roleslogins":
                userControl = LoadControl(strModulesPath + "RolesLogins.ascx");
                title = "Roles / Logins";
                break;

            case "comments":
                userControl = LoadControl(strModulesPath + "Comments.ascx");
                title = "Comments";
                break;

            case "randomimages":
                userControl = LoadControl(strModulesPath + "RandomImages.ascx");
                title = "Random Images";
                break;

            case "weblinks":
                userControl = LoadControl(strModulesPath + "WebLinks.ascx");
                title = "Web Links Manager";
                break;

            case "tweets":
                userControl = LoadControl(strModulesPath + "Tweets.ascx");
                title = "Tweets Manager";
                break;

            case "rss":
                userControl = LoadControl(strModulesPath + "RssManager.ascx");
                title = "RSS Manager";
                break;

            case "customitems":
                userControl = LoadControl(strModulesPath + "CustomItems.ascx");
                title = "Custom Items";
                break;

            case "dynamictext":
                userControl = LoadControl(strModulesPath + "DynamicText.ascx");
                title = "Dynamic Text";
                break;

            case "errorpages":
                userControl = LoadControl(strModulesPath + "ErrorPages.ascx");
                title = "Error Pages";
                break;

            case "maintenance":
                userControl = LoadControl(strModulesPath + "Maintenance.ascx");
                title = "Maintenance mode";
                break;

            case "extenders":
                userControl = LoadControl(strModulesPath + "ExtenderManager.ascx");
                title = "Manage Extenders";
                break;

            // Unlike the "extenders" case, this heading comes straight from the "title"
            // query-string value and is empty when that value is missing.
            case "extender":
                userControl = LoadControl(strModulesPath + "ExtenderLoader.ascx");
                title = Request.QueryString["title"] ?? string.Empty;
                break;

            case "webusers":
                userControl = LoadControl(strModulesPath + "WebUsers.ascx");
                title = "Web Users / Groups";
                break;

            case "articleslist":
                userControl = LoadControl(strModulesPath + "ArticlesList.ascx");
                title = "Articles Lists";
                break;

            case "contacts":
                userControl = LoadControl(strModulesPath + "Contacts.ascx");
                title = "Contacts";
                break;

            case "contactlist":
                userControl = LoadControl(strModulesPath + "ContactLists.ascx");
                title = "Contact Lists";
                break;
        }

        // Adds the control and sets the heading only when a control was assigned in the switch.
        if (userControl != null)
        {
            phModule.Controls.Add(userControl);
            SetPageTitle(title);
        }
    }

    private void SetPageTitle(string title)
    {
        // Titles can hold query-string text, so they are trimmed and then HTML-encoded before
        // display. For example, "<b>" is shown as "&lt;b&gt;" rather than being rendered as
        // markup.
        litTitle.Text = Server.HtmlEncode(title.Trim());
    }
}
