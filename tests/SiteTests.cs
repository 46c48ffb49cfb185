/*
 * End-to-end xUnit tests that drive the running site over HTTP through Client, and read or write
 * its files and SQLite database directly through the Site fixture. InstallTests gets a fresh,
 * uninstalled copy of the site; SiteTests shares one InstalledSite, so its tests see the same
 * database rows but each new Client starts its own session. SignIn and Authorize always Get a page
 * before posting, because Post rebuilds the form from the last page fetched. Sealed borrows
 * probe.aspx to produce values sealed by Utils.Security.Encrypt.
 */
using System.IO;
using System.Text.RegularExpressions;
using Xunit;

/// <summary>
/// xUnit builds one Site for this class and disposes it after the class's tests, so installing here
/// touches no other class's site.
/// </summary>
public class InstallTests : IClassFixture<Site>
{
    private readonly Site site;

    public InstallTests(Site site)
    {
        this.site = site;
    }

    [Fact]
    public void Installer_IsAllThatShows_UntilALoginIsGiven()
    {
        Client client = new Client(site);
        Assert.Contains("<h1>Z-Admin Installation</h1>", client.Get("z-admin/Default.aspx"));

        // AppInstall trims the password " " to empty, so it shows the prompt and returns before
        // schema.sql runs, which the next assertion checks.
        Assert.Contains("Please enter a Login and a Password.",
                        client.Post("z-admin/Default.aspx", "tboxLogin", "admin", "tboxPassword", " ", "btnInstall", "Install"));
        Assert.False(File.Exists(Path.Combine(site.Folder, "App_Data", "zadmin.db")));

        // This Post reads its hidden fields from the page returned by the failed attempt, which
        // still holds the installer form.
        client.Post("z-admin/Default.aspx", "tboxLogin", "admin", "tboxPassword", "secret", "btnInstall", "Install");
        // Client does not follow redirects, so Location holds the target that AppInstall redirects
        // to after a successful install.
        Assert.Equal("/z-admin/Default.aspx", client.Location);
        Assert.Contains("<h1>Login to Z-Admin</h1>", client.Get("z-admin/Default.aspx"));

        // what the site reads after a restart
        string strConfig = File.ReadAllText(Path.Combine(site.Folder, "web.config"));
        Assert.Contains("<add key=\"RequireInstall\" value=\"false\" />", strConfig);
        Assert.Contains("<add name=\"zadmin\" connectionString=\"Data Source=|DataDirectory|zadmin.db\" />", strConfig);
    }
}

/// <summary>
/// Every test here shares the rows that InstalledSite adds: ann in group 3, bob disabled, and
/// editor allowed only "pages;articles;".
/// </summary>
public class SiteTests : IClassFixture<InstalledSite>
{
    private readonly InstalledSite site;

    public SiteTests(InstalledSite site)
    {
        this.site = site;
    }

    /// <summary>
    /// The first Get loads the login form so that Post can copy its __ hidden fields; a new Client
    /// means a fresh session cookie.
    /// </summary>
    private Client SignIn(string login, string password)
    {
        Client client = new Client(site);
        client.Get("z-admin/Default.aspx");
        client.Post("z-admin/Default.aspx", "tboxLogin", login, "tboxPassword", password, "btnLogin", "Login");
        return client;
    }

    private string Sealed(string text)
    {
        // probe.aspx prints the theme, then "|", then the sealed value, so index 1 is the sealed
        // part; a random IV makes each call's output differ.
        return new Client(site).Get("probe.aspx?v=" + text).Split('|')[1];
    }

    // Signs a visitor in on Authorize.aspx with this data, or with none when it is null.
    private Client Authorize(string data, string username, string password)
    {
        Client client = new Client(site);
        string strPath = "z-admin/Authorize.aspx" + (data == null ? "" : "?data=" + data);
        client.Get(strPath);
        client.Post(strPath, "tboxUsername", username, "tboxPassword", password, "btnLogin", "Login");
        return client;
    }

    [Fact]
    public void Theme_IsLoadedIntoTheApplication()
    {
        Client client = new Client(site);
        client.Get("z-admin/Default.aspx");
        // The site is visited first, then the application theme is read from the text before "|".
        Assert.StartsWith("Default|", client.Get("probe.aspx?v="));
    }

    [Fact]
    public void BackOfficeLogin_OpensTheStartPageMenu()
    {
        Assert.Contains("<h1>Login to Z-Admin</h1>", new Client(site).Get("z-admin/Default.aspx"));

        Client client = SignIn("admin", "secret");
        Assert.Equal("/z-admin/Default.aspx", client.Location);
        string strPage = client.Get("z-admin/Default.aspx");
        Assert.Contains("<h1>Home Page</h1>", strPage);
        Assert.Contains("<a href=\"Default.aspx?m=contactlist\">contactlist</a>", strPage);
    }

    [Fact]
    public void StartPage_WithoutHome_GoesToTheFirstAllowedModule()
    {
        // editor's allowed list has no "home", so the start page is expected to redirect to
        // "pages", its first entry.
        Client client = SignIn("editor", "pw");
        client.Get("z-admin/Default.aspx");
        Assert.Equal("/z-admin/Default.aspx?m=pages", client.Location);
        Assert.Contains("<h1>Website Pages</h1>", client.Get("z-admin/Default.aspx?m=pages"));
    }

    [Fact]
    public void Modules_EachOneInTheMenuLoadsItsScreen()
    {
        Client client = SignIn("admin", "secret");
        foreach (Match link in Regex.Matches(client.Get("z-admin/Default.aspx"), "href=\"(Default.aspx\\?m=\\w+)\""))
        {
            Assert.Contains("<title>Z-Admin</title>", client.Get("z-admin/" + link.Groups[1].Value));
            Assert.Null(client.Location);
        }

        // The upper-case module name is expected to load the same screen as "theme".
        Assert.Contains("<h1>WEB Site Theme</h1>", client.Get("z-admin/Default.aspx?m=THEME"));
        Assert.Contains("<h1>User Pages - Editing Page [Intro &amp; more]</h1>",
                        client.Get("z-admin/Default.aspx?m=userpage&title=Intro+%26+more&pid=4"));
        Assert.Contains("<h1>User Pages</h1>", client.Get("z-admin/Default.aspx?m=userpage&title=Intro"));
        Assert.Contains("<h1>My extender</h1>", client.Get("z-admin/Default.aspx?m=extender&title=My+extender"));
    }

    [Fact]
    public void BackOffice_RefusesWrongPasswordsAndUnlistedModules()
    {
        Client client = SignIn("admin", "wrong");
        Assert.Null(client.Location);
        Assert.Contains("Invalid Login or Password.", client.Page);
        Assert.Contains("<h1>Login to Z-Admin</h1>", client.Get("z-admin/Default.aspx?m=home"));

        client = SignIn("editor", "pw");
        client.Get("z-admin/Default.aspx?m=theme");
        // "theme" is not in editor's list, so the expected redirect goes to the first allowed
        // module.
        Assert.Equal("/z-admin/Default.aspx?m=pages", client.Location);
    }

    [Fact]
    public void VisitorSignIn_RedirectsWhenTheSealedGroupMatches()
    {
        Assert.Equal("/news.aspx", Authorize(Sealed("pages/news.aspx///3"), "ann", "pw").Location);
    }

    [Fact]
    public void VisitorSignIn_ShowsWhyItRefuses()
    {
        string strData = Sealed("news.aspx///3");
        Assert.Contains("Please enter your Username and Password.", Authorize(strData, "ann", " ").Page);
        Assert.Contains("Invalid Username or Password.", Authorize(strData, "ann", "wrong").Page);
        Assert.Contains("Sorry, this Account is disabled.", Authorize(strData, "bob", "pw").Page);
        Assert.Contains("Invalid return URL specified.", Authorize(null, "ann", "pw").Page);
        // an altered value, though it would still name group 3
        string strAltered = strData.Substring(0, 1) + (strData[1] == 'A' ? 'B' : 'A') + strData.Substring(2);
        // Flipping one character between 'A' and 'B' changes the decoded bytes, so Decrypt's HMAC
        // check fails and returns "", as when no data is given.
        Assert.Contains("Invalid return URL specified.", Authorize(strAltered, "ann", "pw").Page);
        // The sealed group "03" is expected not to match ann's group 3.
        Assert.Contains("You do not have permissions to view this page.", Authorize(Sealed("news.aspx///03"), "ann", "pw").Page);
    }
}
