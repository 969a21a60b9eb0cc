/*
 * Collects trunk-monitoring filters and opens TrunkStatus.aspx in a popup window with them in the
 * query string. On first load it checks this page's rights for the session user, fills the trunk
 * group dropdown and the list of processes that user may view, then resets every field. Choosing
 * processes rebinds the campaign list. Submitting puts the chosen campaign ids in session rather
 * than in the URL.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Data.SqlClient;
using System.IO;

public partial class TrunkMonitoring : MyDataPage
{
    protected void Page_Load(object sender, EventArgs e)
    {
        // Cleared on every request so a message from an earlier postback is not shown again.
        lblMessage.Text = "";
        if (!IsPostBack)
        {
            IsAuthenticatedUser(Path.GetFileName(System.Web.HttpContext.Current.Request.Url.AbsolutePath), Path.GetFileNameWithoutExtension(System.Web.HttpContext.Current.Request.Url.AbsolutePath), Convert.ToString(Session["UserId"]), ref lblAddRight, ref lblEditRight, ref lblDelRight);
            FunctionClassObj.ODBCBindDropDown(ref Trunk_Group, "SELECT Trunk_G,Trunk_G FROM Trunk_G ORDER BY 1");
            FunctionClassObj.BindListBox(ref Process_Name, "SELECT Process.Pid,Process.Process_Name FROM Process_Rights JOIN Process ON Process.Pid = Process_Rights.Process_Id WHERE User_Id = '" + Session["UserID"].ToString().Replace("'", "''") + "' AND View_Process = 'True' AND IsBackEnd = 0 AND IsClosed = 0 ORDER BY Process_Name");
            ResetAll();
        }
        // Runs on postbacks as well as first load, so the company name is appended on every
        // request.
        Title = Title + " " + FunctionClassObj.ExecuteScalarString("SELECT TOP 1 Company_Name FROM Company_Setup");
    }

    protected void ddlProcessName_SelectedIndexChanged(object sender, EventArgs e)
    {
        // Seeding with "0" keeps the IN list from being empty; selecting processes 3 and 7 gives
        // "0,3,7".
        string ProcessIds = "0";

        for (int i = 0; i < Process_Name.Items.Count; i++)
        {
            long processId;
            // Only values that parse as long are added, so the SQL list holds nothing but numbers.
            if (Process_Name.Items[i].Selected && Process_Name.Items[i].Text != "--Select--" && long.TryParse(Process_Name.Items[i].Value, out processId))
            {
                ProcessIds += "," + processId.ToString();
            }
        }
        FunctionClassObj.BindListBox(ref Campaign_Name, "SELECT Campaign_Id,Campaign_Name FROM Campaign_Master WHERE Status ='True' AND Process_Id IN (" + ProcessIds + ") ORDER BY Campaign_Name");
        Campaign_Name.SelectedIndex = 0;
    }

    protected void btnSubmit_Click(object sender, EventArgs e)
    {
        // Reset first so ids from an earlier submit do not carry over; it stays null when no
        // campaign is selected.
        Session["CampaignId"] = null;
        for (int i = 0; i < Campaign_Name.Items.Count; i++)
        {
            if (Campaign_Name.Items[i].Selected && Campaign_Name.Items[i].Text != "--Select--")
            {
                if (Session["CampaignId"] == null)
                {
                    Session["CampaignId"] = Campaign_Name.Items[i].Value;
                }
                else
                {
                    // Appending to the session object concatenates strings, so campaigns 5 then 9
                    // give "5,9".
                    Session["CampaignId"] += "," + Campaign_Name.Items[i].Value;
                }
            }
        }

        // Quotes are stripped and the typed values URL-encoded because they sit inside a
        // single-quoted JavaScript string and a query string; the trunk group placeholder becomes
        // empty so no group filter is sent.
        ScriptManager.RegisterClientScriptBlock(this, this.GetType(), "Script10", "window.open('TrunkStatus.aspx?PRINo=" + HttpUtility.UrlEncode(PRI_No_From.Text.Replace("'", "")) + "&PRINoTo=" + HttpUtility.UrlEncode(PRI_No_To.Text.Replace("'", "")) + "&ExtentionNo=" + HttpUtility.UrlEncode(Extention_No_From.Text.Replace("'", "")) + "&ExtentionNoTo=" + HttpUtility.UrlEncode(Extention_No_To.Text.Replace("'", "")) + "&Status=" + Call_Status.SelectedValue + "&TrunkGroup=" + Trunk_Group.SelectedValue.Replace("--Select--", "") + "&DIDNo=" + HttpUtility.UrlEncode(DID_No.Text.Replace("'", "")) + "&CallerID=" + HttpUtility.UrlEncode(Caller_Id.Text.Replace("'", "")) + "','TrunkStatus','height=400,width=600,resizable=yes,scrollbars=yes')", true);
    }
    
    protected void btnCancel_Click(object sender, EventArgs e)
    {
        ResetAll();
    }

    /// <summary>
    /// Returns the text boxes to empty and each list to its first entry.
    /// </summary>
    public void ResetAll()
    {
        Campaign_Name.Items.Clear();
        Campaign_Name.SelectedIndex = Process_Name.SelectedIndex = 0;
        PRI_No_From.Text = PRI_No_To.Text = Extention_No_From.Text = Extention_No_To.Text = DID_No.Text = Caller_Id.Text = string.Empty;
        Call_Status.SelectedIndex = Trunk_Group.SelectedIndex = 0;
    }
}
