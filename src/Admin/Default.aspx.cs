/*
 * Chooses which page name the admin page exposes and sets its title: users with no UserId in
 * Session, or whose Status query value is Logout, are redirected to the login page, and the
 * PageName query value is used only when IsLocalPage accepts it.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

public partial class _Default : System.Web.UI.Page
{
    FunciotnClass FunciotnClassObj = new FunciotnClass();

    /// <summary>
    /// Holds Home.aspx unless the PageName query value passes IsLocalPage.
    /// </summary>
    public string sPageName = string.Empty;

    protected void Page_Load(object sender, EventArgs e)
    {
        if (Session["UserId"] == null || Convert.ToString(Request.QueryString["Status"]) == "Logout")
        {
            // Passing false does not end the response, so the page-name and title steps below
            // still run.
            Response.Redirect("~/Login.aspx", false);
        }
        string sRequestedPage = Request.QueryString["PageName"];
        if (sRequestedPage != null && IsLocalPage(sRequestedPage))
        {
            sPageName = sRequestedPage;
        }
        else
        {
            sPageName = "Home.aspx";
        }

        this.Title = FunciotnClassObj.SoftwareVersion() + " : Customer Support System : By " + FunciotnClassObj.DevelopedBy();
    }

    private static bool IsLocalPage(string url)
    {
        if (string.IsNullOrEmpty(url))
        {
            return false;
        }
        // Rejects values that start like "//host/x" or "\\host", which a browser could read as
        // pointing to another host.
        if (url.StartsWith("//") || url.StartsWith("/\\") || url.StartsWith("\\"))
        {
            return false;
        }
        if (url.IndexOfAny(new char[] { '\'', '"', '<', '>' }) >= 0)
        {
            return false;
        }
        return Uri.IsWellFormedUriString(url, UriKind.Relative);
    }
}
