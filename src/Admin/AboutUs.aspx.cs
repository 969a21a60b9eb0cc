/*
 * Fills the about page's labels once, on first load, with the software version, the company name
 * and last-update time from Company_Setup, and a fixed latest-update text.
 */
using System;

public partial class Admin_AboutUs : System.Web.UI.Page
{
    FunciotnClass FunciotnClassObj = new FunciotnClass();

    protected void Page_Load(object sender, EventArgs e)
    {
        if (!Page.IsPostBack)
        {
            lblVersion.Text = FunciotnClassObj.SoftwareVersion();
            lblRegisteredTo.Text = FunciotnClassObj.ExecuteScalarString("SELECT Company_Name FROM Company_Setup");
            // Style 13 makes SQL Server return the timestamp as day, month name, year and 24-hour
            // time with milliseconds.
            lblLastUpdated.Text = FunciotnClassObj.ExecuteScalarString("SELECT Convert(Varchar,Last_Updated_On,13) FROM Company_Setup");
            lblLatestUpdate.Text = "28 Jan 2015 21:12:33:310";
        }
    }
}
