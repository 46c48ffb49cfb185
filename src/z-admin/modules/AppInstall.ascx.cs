using System;
using System.Configuration;
using System.IO;
using System.Web.Configuration;
using System.Web.UI.WebControls;

/// <summary>
/// The installer: creates the database from App_Data/schema.sql and the first back-office login, allowed
/// "home" and every module that Default.aspx routes, then sets RequireInstall to "false" in web.config.
/// </summary>
public class z_admin_modules_AppInstall : System.Web.UI.UserControl
{
    private const string ENTER_FIELDS = "Please enter a Login and a Password.";
    private const string ALL_MODULES = "home;theme;pagelayout;pages;columns;articles;gallery;youtube;htmlsnippet;wrappers;modules;"
        + "userpage;xmlcontent;polls;news;downloadmanager;filemanager;configuration;css;email;roleslogins;comments;randomimages;"
        + "weblinks;tweets;rss;customitems;dynamictext;errorpages;maintenance;extenders;extender;webusers;articleslist;contacts;contactlist;";

    protected TextBox tboxLogin;
    protected TextBox tboxPassword;
    protected Literal litMessage;

    protected void btnInstall_Click(object sender, EventArgs e)
    {
        string strLogin = tboxLogin.Text.Trim();
        string strPassword = tboxPassword.Text.Trim();

        if (strLogin.Length == 0 || strPassword.Length == 0)
        {
            litMessage.Text = ENTER_FIELDS;
            return;
        }

        //-- create database and first login
        ZAdmin.Database.Query(File.ReadAllText(Server.MapPath("~/App_Data/schema.sql")));
        ZAdmin.Database.Query("INSERT INTO admin_logins (login, password, allowed_modules) VALUES (@p0, @p1, @p2)",
                              strLogin, strPassword, ALL_MODULES);

        //-- installation done
        Configuration webConfig = WebConfigurationManager.OpenWebConfiguration("~");
        webConfig.AppSettings.Settings["RequireInstall"].Value = "false";
        webConfig.Save();
        // Mono saves without restarting the application, so the configuration that it reads is set too.
        WebConfigurationManager.OpenWebConfiguration(Request.ApplicationPath).AppSettings.Settings["RequireInstall"].Value = "false";

        Response.Redirect("Default.aspx");
    }
}
