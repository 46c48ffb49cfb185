namespace ASP
{
    /// <summary>
    /// The site's application class. There is no Global.asax; this is the name the runtime gives the class
    /// it generates from one.
    /// </summary>
    public class global_asax : System.Web.HttpApplication
    {
    }
}
