/*
 * Runs a sign-in form that checks a username and password, stores the user's group in session, and
 * sends the user back to a page only when that page's group matches. The click handler reads the
 * return target from the encrypted "data" query-string value, which decrypts to a path and a group
 * joined by "///". Each failed check writes a message to litInfoText, shows phDisabled and stops.
 * Page_Load hides the message on first load, and the click handler hides it again at the start of
 * each attempt.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

public class z_admin_Authorize : System.Web.UI.Page, System.Web.SessionState.IRequiresSessionState
{
    #region Strings
    //-----------------------------------------------------------------------------------------------------
    // local string vars */
    //-----------------------------------------------------------------------------------------------------
    private const string ACCOUNT_DISABLED = "Sorry, this Account is disabled. Please contact Website Administrator.";
    private const string WRONG_CREDENTIALS = "Invalid Username or Password.";
    private const string ENTER_FIELDS = "Please enter your Username and Password.";
    private const string NO_PERMISSIONS = "You do not have permissions to view this page.";
    private const string INVALID_RETURN_URL = "Invalid return URL specified.";
    #endregion

    protected TextBox tboxUsername;
    protected TextBox tboxPassword;
    protected Literal litInfoText;
    /// <summary>
    /// phDisabled is the container for every message this page writes, so hiding it hides whatever
    /// message was set before.
    /// </summary>
    protected PlaceHolder phDisabled;
    protected Button btnLogin;

    #region SiteWideMethods
    //-----------------------------------------------------------------------------------------------------
    // creation of strongly typed properties of Profile and ApplicationInstance */
    //-----------------------------------------------------------------------------------------------------
    protected new System.Web.Profile.DefaultProfile Profile
    {
        get
        {
            // Casts the context's profile to the strongly typed profile class, so members of that
            // class can be used without a cast on each call.
            return (System.Web.Profile.DefaultProfile)(this.Context.Profile);
        }
    }

    protected new ASP.global_asax ApplicationInstance
    {
        get
        {
            return (ASP.global_asax)(this.Context.ApplicationInstance);
        }
    }
    #endregion

    protected void btnLogin_Click(object sender, EventArgs e)
    {
        // Both inputs are trimmed, so surrounding spaces are ignored in the password too: " secret
        // " is checked as "secret".
        string strUsername = tboxUsername.Text.Trim();
        string strPassword = tboxPassword.Text.Trim();

        // Cleared first so a message from an earlier attempt is not left showing when this attempt
        // redirects.
        phDisabled.Visible = false;

        // A value made only of spaces counts as empty after trimming.
        if (strUsername.Length == 0 || strPassword.Length == 0)
        {
            litInfoText.Text = ENTER_FIELDS;
            phDisabled.Visible = true;
            return;
        }

        //-- get user
        DataRow drUser = ZAdmin.WebUsersGroups.GetUser(strUsername, strPassword);

        // A null row gives the same message whether the username is unknown or the password is
        // wrong.
        if (drUser == null)
        {
            litInfoText.Text = WRONG_CREDENTIALS;
            phDisabled.Visible = true;
            return;
        }

        // The row's "disabled" value goes through NullToFalseValue, and only a true result blocks
        // the sign-in.
        if (MethodExtensions.ObjectMethods.NullToFalseValue(drUser["disabled"]))
        {
            litInfoText.Text = ACCOUNT_DISABLED;
            phDisabled.Visible = true;
            return;
        }

        string userGroup = drUser["group_id"].ToString().Trim();
        // The group is stored before the return target is checked, so it stays in session even
        // when a later check fails.
        Session["webuser_group"] = userGroup;

        //-- check authorization
        string returnUrl = Utils.Security.Decrypt(Request.QueryString["data"]);
        // An empty decrypted value stops the sign-in with the invalid return URL message.
        if (returnUrl.Length == 0)
        {
            litInfoText.Text = INVALID_RETURN_URL;
            phDisabled.Visible = true;
            return;
        }

        // For example, "site/members/page.aspx///3" splits into the path "site/members/page.aspx"
        // and the group "3".
        string[] arrayVals = returnUrl.Split(new string[] { "///" }, StringSplitOptions.None);
        string givenReturnUrl = arrayVals[0];
        string givenUserGroup = arrayVals[1];

        // This is an exact, case-sensitive string comparison. The stored group is trimmed, but the
        // group taken from the URL is not.
        if (givenUserGroup == userGroup)
        {
            // Keeps only the text after the last slash, so "site/members/page.aspx" becomes
            // "page.aspx" and the redirect goes to "../page.aspx". With no slash, LastIndexOf
            // returns -1, +1 gives 0, and the whole string is kept.
            givenReturnUrl = givenReturnUrl.Substring(givenReturnUrl.LastIndexOf("/") + 1);
            Response.Redirect("../" + givenReturnUrl);
        }
        else
        {
            litInfoText.Text = NO_PERMISSIONS;
            phDisabled.Visible = true;
        }
    }

    protected void Page_Load(object sender, EventArgs e)
    {
        // On postbacks the click handler controls the message's visibility, so it is reset only on
        // first load.
        if (IsPostBack) return;

        phDisabled.Visible = false;
    }
}
