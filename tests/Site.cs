using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text.RegularExpressions;
using System.Threading;
using Mono.Data.Sqlite;

/// <summary>
/// A temporary copy of the built site, served through start.sh on a port of its own until disposed.
/// </summary>
public class Site : IDisposable
{
    private static int lastPort = 18000;
    private readonly Process process;
    public readonly string Folder = Path.Combine(Path.GetTempPath(), "zadmin-test-" + Guid.NewGuid().ToString("N"));
    public readonly string BaseUrl;

    public Site()
    {
        string strRoot = AppDomain.CurrentDomain.BaseDirectory;
        while (!File.Exists(Path.Combine(strRoot, "start.sh"))) strRoot = Path.GetDirectoryName(strRoot.TrimEnd('/'));
        int port = Interlocked.Add(ref lastPort, 100);
        BaseUrl = "http://127.0.0.1:" + port + "/";

        Process.Start("cp", "-r " + Path.Combine(strRoot, "src") + " " + Folder).WaitForExit();
        // Stands for the site's own pages that send visitors to Authorize.aspx: it seals ?v= with
        // Utils.Security.Encrypt, after the theme that the application holds.
        File.WriteAllText(Path.Combine(Folder, "probe.aspx"),
            "<%@ Page Language=\"C#\" %><%= Application[\"App_Theme\"] %>|<%= Utils.Security.Encrypt(Request.QueryString[\"v\"]) %>");
        process = Process.Start("bash", Path.Combine(strRoot, "start.sh") + " " + Folder + " " + port);

        for (int i = 0; i < 240; i++)
        {
            try
            {
                if (new Client(this).Get("z-admin/Default.aspx").Contains("<form")) return;
            }
            catch (AggregateException) { }
            Thread.Sleep(500);
        }
        throw new TimeoutException("the site did not start");
    }

    public void Sql(string sql)
    {
        using (SqliteConnection conn = new SqliteConnection("Data Source=" + Path.Combine(Folder, "App_Data", "zadmin.db")))
        {
            conn.Open();
            new SqliteCommand(sql, conn).ExecuteNonQuery();
        }
    }

    public void Dispose()
    {
        Process.Start("kill", process.Id.ToString()).WaitForExit();
        process.WaitForExit(10000);
        Directory.Delete(Folder, true);
    }
}

/// <summary>
/// The installed site: installed through its installer page, with web users and a second back-office
/// login added by SQL, as the README says.
/// </summary>
public class InstalledSite : Site
{
    public InstalledSite()
    {
        Client client = new Client(this);
        client.Get("z-admin/Default.aspx");
        client.Post("z-admin/Default.aspx", "tboxLogin", "admin", "tboxPassword", "secret", "btnInstall", "Install");
        Sql("INSERT INTO web_users (username, password, group_id, disabled) VALUES ('ann', 'pw', 3, 0), ('bob', 'pw', 3, 1)");
        Sql("INSERT INTO admin_logins (login, password, allowed_modules) VALUES ('editor', 'pw', 'pages;articles;')");
    }
}

/// <summary>
/// A browser: keeps the session cookie, does not follow redirects, and posts the last page's form back.
/// </summary>
public class Client
{
    private readonly HttpClient http;

    // The last response's page, and where it redirected to, or null.
    public string Page = string.Empty;
    public string Location;

    public Client(Site site)
    {
        http = new HttpClient(new HttpClientHandler { CookieContainer = new CookieContainer(), AllowAutoRedirect = false });
        http.BaseAddress = new Uri(site.BaseUrl);
    }

    public string Get(string path)
    {
        return Read(http.GetAsync(path).Result);
    }

    // Each field is named by the end of its input name, then its value.
    public string Post(string path, params string[] arrayFields)
    {
        var form = Regex.Matches(Page, "name=\"(__\\w+)\" id=\"\\w+\" value=\"([^\"]*)\"").Cast<Match>()
                        .ToDictionary(m => m.Groups[1].Value, m => m.Groups[2].Value);
        for (int i = 0; i < arrayFields.Length; i += 2)
        {
            form[Regex.Match(Page, "name=\"([^\"]*" + arrayFields[i] + ")\"").Groups[1].Value] = arrayFields[i + 1];
        }

        return Read(http.PostAsync(path, new FormUrlEncodedContent(form)).Result);
    }

    private string Read(HttpResponseMessage response)
    {
        Location = response.Headers.Location == null ? null : response.Headers.Location.OriginalString;
        Page = response.Content.ReadAsStringAsync().Result;
        return Page;
    }
}
