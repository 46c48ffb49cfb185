using System;
using System.Web;
using System.Web.UI.WebControls;

/// <summary>
/// The start page: a link to each module in the session's allowed list.
/// </summary>
public class z_admin_modules_StartPage : System.Web.UI.UserControl
{
    protected Literal litMenu;

    protected void Page_Load(object sender, EventArgs e)
    {
        //-- render menu
        foreach (string strModule in Session["zadmin_allowedmodules"].ToString().Split(";".ToCharArray(), StringSplitOptions.RemoveEmptyEntries))
        {
            litMenu.Text += "<li><a href=\"Default.aspx?m=" + HttpUtility.UrlEncode(strModule) + "\">" + HttpUtility.HtmlEncode(strModule) + "</a></li>";
        }
    }
}
