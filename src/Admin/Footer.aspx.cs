/*
 * Fills in the page footer with a developer credit link and, for demo copies or licences near or
 * past their end, a message built from the signed day count from AMCExpiringDays. Page_Load does
 * all the work, and it fetches that count again for each check and message.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Data.SqlClient;

public partial class Footer : System.Web.UI.Page
{
    protected LoginName LoginName1;
    protected HyperLink HyperLink2;
    protected HyperLink ChangePassowrd;
    protected HyperLink Logout;
    protected HyperLink HyperLink1;
    protected Label lblHKey;
    protected Label Demo_Copy;
    protected Label lblRemainingDays;
    protected HtmlForm form1;

    #region "Object Specification"

    /// <summary>
    /// Supplies the developer details, the demo flag and the day count.
    /// </summary>
    FunciotnClass FunctionClassObj = new FunciotnClass();

    #endregion
    protected void Page_Load(object sender, EventArgs e)
    {
        HyperLink1.NavigateUrl = FunctionClassObj.DevelopedByWebsite();
        HyperLink1.Text = "Developed By " + FunctionClassObj.DevelopedBy();


        // Demo copies always show the demo label, and a count of zero is treated as days
        // remaining.
        if (FunctionClassObj.isDemoCopyOfSoftware() == true)
        {
            Demo_Copy.Visible = true;
            if (FunctionClassObj.AMCExpiringDays() >= 0)
            {
                lblRemainingDays.Text = " Remaining Days " + FunctionClassObj.AMCExpiringDays();
            }
            else
            {
                // A negative count is flipped to positive, so -5 reads as "expired 5 day(s) back".
                lblRemainingDays.Text = "Your demo has already expired " + FunctionClassObj.AMCExpiringDays() * (-1) + " day(s) back.";
            }
        }
        else
        {
            // Licensed copies show a countdown only from 30 down to 0 days; above 30,
            // lblRemainingDays is left unchanged.
            if (FunctionClassObj.AMCExpiringDays() <= 30 && FunctionClassObj.AMCExpiringDays() >= 0)
            {
                lblRemainingDays.Text = " AMC Remaining Days " + FunctionClassObj.AMCExpiringDays();
            }
            else
            {
                if (FunctionClassObj.AMCExpiringDays() < 0)
                {
                    lblRemainingDays.Text = "Your AMC has already expired " + FunctionClassObj.AMCExpiringDays() * (-1) + " day(s) back.";
                }
            }
        }
    }
}
