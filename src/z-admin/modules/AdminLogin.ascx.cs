using System;
using System.Data;
using System.Web.UI.WebControls;

/// <summary>
/// Back-office sign-in: a login that matches sets the session's login name and its ";"-separated list of
/// allowed modules, which Default.aspx reads.
/// </summary>
public class z_admin_modules_AdminLogin : System.Web.UI.UserControl
{
    private const string WRONG_CREDENTIALS = "Invalid Login or Password.";

    protected TextBox tboxLogin;
    protected TextBox tboxPassword;
    protected Literal litMessage;

    protected void btnLogin_Click(object sender, EventArgs e)
    {
        DataTable dtLogin = ZAdmin.Database.Query("SELECT login, allowed_modules FROM admin_logins WHERE login = @p0 AND password = @p1",
                                                  tboxLogin.Text.Trim(), tboxPassword.Text.Trim());

        if (dtLogin.Rows.Count == 0)
        {
            litMessage.Text = WRONG_CREDENTIALS;
            return;
        }

        Session["zadmin_login"] = dtLogin.Rows[0]["login"].ToString();
        Session["zadmin_allowedmodules"] = dtLogin.Rows[0]["allowed_modules"].ToString();
        Response.Redirect("Default.aspx");
    }
}
