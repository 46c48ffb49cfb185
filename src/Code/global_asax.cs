namespace ASP
{
    /// <summary>
    /// The site's application class. There is no Global.asax: the runtime gives the class it generates
    /// from one this same name.
    /// </summary>
    public class global_asax : System.Web.HttpApplication
    {
    }
}
