/*
 * Builds a campaign report filter from a form (process, branch, campaigns, files, a date-time
 * range and a report type) and passes it to a report page through session state. On first load the
 * page fills the process list. Choosing a process refills the campaigns and branches, and choosing
 * campaigns refills the files, so the selections narrow in that order. On submit the filters are
 * joined into one SQL condition string made of " AND ..." clauses and stored in Session with the
 * process id, names and heading. A client script then opens PreviewReport.aspx or
 * HangupCauseReport.aspx in a new window. Report types differ in which Session keys they fill and
 * which fields they demand.
 */
using System;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data.SqlClient;

/// <summary>
/// IRequiresSessionState gives this handler read-write session access, which every report branch
/// needs to hand its filter to the opened page.
/// </summary>
public class CampaignReport : MyDataPage, IRequiresSessionState
{
    protected ScriptManagerProxy ScriptManagerProxy1;
    protected Label Label1;
    protected Label Label2;
    protected DropDownList Process_Name;
    protected CompareValidator CompareValidator1;
    protected DropDownList Branch_Name;
    protected ListBox Campaign_Name;
    protected CompareValidator CompareValidator3;
    protected ListBox File_Name;
    protected TextBox From_Date;
    protected AjaxControlToolkit.CalendarExtender From_Date_CalendarExtender;
    protected DropDownList ddlFromhh;
    protected DropDownList ddlfrommm;
    protected TextBox To_Date;
    protected AjaxControlToolkit.CalendarExtender To_Date_CalendarExtender;
    protected DropDownList ddltohh;
    protected DropDownList ddlTomm;
    protected RadioButtonList rdoReportType;
    protected Button btnSubmit;
    protected Button btnReset;
    protected Label lblMessage;
    protected Label lblCurrentPosition;
    protected Label lblRowId;
    protected Label lblMode;
    protected Label lblAddRight;
    protected Label lblEditRight;
    protected Label lblDelRight;
    protected UpdatePanel UpdatePanel1;
    protected Label Label21;

    /// <summary>
    /// The rights check and the process list run only on the first request, and postbacks rely on
    /// view state to keep the list. The title suffix query runs on every request.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            // The page is identified by its file name and by its name without extension, e.g.
            // "CampaignReport.aspx" and "CampaignReport".
            IsAuthenticatedUser(System.IO.Path.GetFileName(HttpContext.Current.Request.Url.AbsolutePath), System.IO.Path.GetFileNameWithoutExtension(HttpContext.Current.Request.Url.AbsolutePath), Convert.ToString(Session["UserId"]), ref lblAddRight, ref lblEditRight, ref lblDelRight);
            // Quotes in the user id are doubled so it stays one SQL string literal. Only processes
            // the user may view and that are not closed are listed.
            FunctionClassObj.BindDropDown(ref Process_Name, "SELECT Process.Pid,Process.Process_Name FROM Process_Rights JOIN Process ON Process.Pid = Process_Rights.Process_Id WHERE User_Id = '" + Convert.ToString(Session["UserID"]).Replace("'", "''") + "' AND View_Process = 'True' AND IsClosed = 0 ORDER BY Process_Name");
        }

        Title = Title + " " + FunctionClassObj.ExecuteScalarString("SELECT TOP 1 Company_Name FROM Company_Setup");
    }

    protected void ddlProcessName_SelectedIndexChanged(object sender, EventArgs e)
    {
        // The "--Select--" placeholder stands for no process, so nothing is rebound.
        if (Process_Name.SelectedValue != "--Select--")
        {
            // NumericId turns a non-digit value into "0", so an unexpected value makes the query
            // look for process 0.
            FunctionClassObj.BindListBox(ref Campaign_Name, "SELECT Campaign_Id,Campaign_Name FROM Campaign_Master WHERE Status ='True' AND Process_Id = " + NumericId(Process_Name.SelectedValue) + " ORDER BY Campaign_Name");
            // The always-true 1 = 1 lets whatever BranchCondition returns follow as an AND clause,
            // or add nothing.
            FunctionClassObj.BindDropDown(ref Branch_Name, "SELECT Branch_Id,Branch_Name FROM Branch_Master WHERE 1 = 1 " + BranchCondition() + " ORDER BY Branch_Name");
            // No campaign of the new process is picked yet, so the files of the old one go.
            Campaign_Name_SelectedIndexChanged(sender, e);
        }
    }

    protected void Campaign_Name_SelectedIndexChanged(object sender, EventArgs e)
    {
        // Starting at "0" keeps the IN list valid when no campaign is selected. The first selected
        // id replaces the 0 and later ones are comma-appended, e.g. campaigns 4 and 9 give "4,9".
        String strCampaignId = "0";

        for (int i = 0; i < Campaign_Name.Items.Count; i++)
        {
            if (Campaign_Name.Items[i].Selected == true && Campaign_Name.Items[i].Text != "--Select--")
            {
                if (strCampaignId == "0")
                    strCampaignId = NumericId(Campaign_Name.Items[i].Value);
                else
                    strCampaignId = strCampaignId + "," + NumericId(Campaign_Name.Items[i].Value);


            }

        }
        // The mapping table name embeds the process id, e.g. process 12 reads Campaign_12_Mapping.
        // DISTINCT keeps a file mapped to several selected campaigns from being listed twice.
        FunctionClassObj.BindListBox(ref File_Name, "SELECT DISTINCT t1.File_Id,File_Name FROM File_Master t1 JOIN Campaign_" + NumericId(Process_Name.SelectedValue) + "_Mapping t2 ON t1.File_id = t2.File_Id WHERE File_Name IS NOT NULL AND Mark_For_Deletion = 0 AND t2.Campaign_Id IN (" + strCampaignId + ") ORDER BY File_Name");
    }

    /// <summary>
    /// Returns the value unchanged only when it is plain ASCII digits (NumberStyles.None allows no
    /// sign, space or separator) that fit in a long, and otherwise returns "0". For example "42"
    /// stays "42", "007" stays "007", and "-3", " 7" or "" give "0".
    /// </summary>
    private static String NumericId(String value)
    {
        long id;
        if (long.TryParse(value, System.Globalization.NumberStyles.None, System.Globalization.CultureInfo.InvariantCulture, out id))
            return value;
        return "0";
    }

    protected void btnSubmit_Click(object sender, EventArgs e)
    {
        // Every later table or column name that embeds the process id uses this filtered value.
        String strProcessId = NumericId(Process_Name.SelectedValue);
        // Each filter appends a clause beginning with " AND ", so the finished string can follow
        // an existing WHERE condition. With nothing chosen it stays empty apart from what
        // BranchCondition adds.
        String strSqlQueryCondition = "";
        // A bound applies only when IsDate accepts the box, so an empty or invalid date silently
        // drops it. The converted date is followed by hh:mm from the dropdowns, e.g. hour 09 and
        // minute 30 give '<date> 09:30'.
        if (FunctionClassObj.IsDate(From_Date.Text.Trim()))
        {
            strSqlQueryCondition = strSqlQueryCondition + " AND Last_Call_Time >= '" + FunctionClassObj.ConvertMdy(From_Date.Text.Trim()) + " " + ddlFromhh.SelectedValue.Replace("'", "''") + ":" + ddlfrommm.SelectedValue.Replace("'", "''") + "'";
        }

        if (FunctionClassObj.IsDate(To_Date.Text.Trim()))
        {
            strSqlQueryCondition = strSqlQueryCondition + " AND Last_Call_Time <= '" + FunctionClassObj.ConvertMdy(To_Date.Text.Trim()) + " " + ddltohh.SelectedValue.Replace("'", "''") + ":" + ddlTomm.SelectedValue.Replace("'", "''") + "'";
        }

        if (Branch_Name.SelectedValue != "--Select--")
        {
            // The branch column is qualified with the per-process master table, e.g.
            // Process_12_Master.Branch_Id for process 12.
            strSqlQueryCondition = strSqlQueryCondition + " AND Process_" + strProcessId + "_Master.Branch_Id = '" + Branch_Name.SelectedValue.Replace("'", "''") + "'";
        }
        

        // This runs even when a branch was picked, so the picked branch and BranchCondition's
        // restriction both apply.
        strSqlQueryCondition = strSqlQueryCondition + BranchCondition("Process_" + strProcessId + "_Master");

        // Unlike the campaign loop in Campaign_Name_SelectedIndexChanged, this starts empty, so
        // with no file selected no file clause is added at all.
        String strFileId = "";

        for (int i = 0; i < File_Name.Items.Count; i++)
        {
            if (File_Name.Items[i].Selected == true && File_Name.Items[i].Text != "--Select--")
            {
                if (strFileId == "")
                    strFileId = NumericId(File_Name.Items[i].Value);
                else
                    strFileId = strFileId + "," + NumericId(File_Name.Items[i].Value);


            }

        }


        if (!String.IsNullOrEmpty(strFileId))
        {
            strSqlQueryCondition = strSqlQueryCondition + " AND File_Id IN(" + strFileId + ")";
        }

        // Ids and display texts are collected in the same order and comma-joined, e.g. two
        // campaigns give "4,9" and "A,B". The texts are kept as shown, not passed through
        // NumericId.
        String strCampaignId = "";
        String strCampaignName = "";

        for (int i = 0; i < Campaign_Name.Items.Count; i++)
        {
            if (Campaign_Name.Items[i].Selected == true && Campaign_Name.Items[i].Text != "--Select--")
            {
                if (strCampaignId == "")
                {
                    strCampaignId = NumericId(Campaign_Name.Items[i].Value);
                    strCampaignName = Campaign_Name.Items[i].Text;
                }
                else
                {
                    strCampaignId = strCampaignId + "," + NumericId(Campaign_Name.Items[i].Value);
                    strCampaignName = strCampaignName + "," + Campaign_Name.Items[i].Text;
                }

            }

        }
        // From here strCampaignId holds the whole clause rather than the bare list. The Campaign
        // and File Status Datewise branches store or rewrite that clause.
        if (strCampaignId != "")
            strCampaignId = " AND Campaign_Id IN (" + strCampaignId + ")";
        strSqlQueryCondition = strSqlQueryCondition + strCampaignId;

        // The log entry is written before any type check, so it is recorded even when a branch
        // below stops with a message.
        AddUserLog("Campaign Report Generated : " + rdoReportType.SelectedValue);


        // Each branch stores its values in Session and registers a script that opens the report
        // window. Keys set by an earlier report stay in Session unless a branch overwrites them,
        // e.g. only two branches set StartDate.
        if (rdoReportType.SelectedValue == "Agent")
        {
            Session["Process_Name"] = Process_Name.SelectedItem.Text;
            if (strCampaignName != "")
                Session["CampaignName"] = strCampaignName;
            else
                Session["CampaignName"] = "";
            Session["pid"] = strProcessId;
            Session["searchQuery"] = strSqlQueryCondition;
            Session["reportHeading"] = "Agent Wise Campaign";
            ScriptManager.RegisterClientScriptBlock(this, GetType(), "", "window.open('PreviewReport.aspx?recordPerPageQ=0')", true);   
         
        }
        else if (rdoReportType.SelectedValue == "Date Wise")
        {
            Session["Process_Name"] = Process_Name.SelectedItem.Text;
            Session["CampaignName"] = strCampaignName;
            Session["pid"] = strProcessId;
            Session["searchQuery"] = strSqlQueryCondition;
            Session["reportHeading"] = "Date Wise";
            ScriptManager.RegisterClientScriptBlock(this, GetType(), "", "window.open('PreviewReport.aspx?recordPerPageQ=0')", true);   
         
        }
        else if (rdoReportType.SelectedValue == "Branch")
        {
            Session["Process_Name"] = Process_Name.SelectedItem.Text;
            if (strCampaignName != "")
                Session["CampaignName"] = strCampaignName;
            else
                Session["CampaignName"] = "";
            Session["pid"] = strProcessId;
            Session["searchQuery"] = strSqlQueryCondition;
            Session["reportHeading"] = "Branch Wise Campaign";
            ScriptManager.RegisterClientScriptBlock(this, GetType(), "", "window.open('PreviewReport.aspx?recordPerPageQ=0')", true);   
            

        }
        else if (rdoReportType.SelectedValue == "Hangup Summery")
        {

            // For a ListBox, SelectedValue is the first selected item's value and is empty when
            // nothing is selected. These two hangup types therefore refuse to run without a
            // campaign.
            if (Campaign_Name.SelectedValue == "--Select--" || Campaign_Name.SelectedValue == "")
            {
                DisplayMessage("Campaign Name Required");
                return;

            }
            
            Session["CampaignName"] = strCampaignName;
            Session["pid"] = strProcessId;
            Session["Process_Name"] = Process_Name.SelectedItem.Text;
            Session["searchQuery"] = strSqlQueryCondition;
            // No reportHeading is set here, and the hangup cause page is opened instead of the
            // preview.
            ScriptManager.RegisterClientScriptBlock(this, GetType(), "", "window.open('HangupCauseReport.aspx')", true);   
            

        }
        else if (rdoReportType.SelectedValue == "Hangup Details")
        {
            if (Campaign_Name.SelectedValue == "--Select--" || Campaign_Name.SelectedValue == "")
            {
                DisplayMessage("Campaign Name Required");
                return;

            }
            Session["Process_Name"] = Process_Name.SelectedItem.Text;
            Session["Process_Id"] = strProcessId;
            Session["pid"] = strProcessId;
            Session["searchQuery"] = strSqlQueryCondition;
            Session["CampaignName"] = strCampaignName;
            Session["reportHeading"] = "Hangup Details";
            ScriptManager.RegisterClientScriptBlock(this, GetType(), "", "window.open('PreviewReport.aspx?recordPerPageQ=0')", true);   
            
        }
        else if (rdoReportType.SelectedValue == "Campaign")
        {

            // The Campaign type keeps the date bounds apart: StartDate and EndDate hold the same
            // clauses built above, and searchQuery holds only the campaign clause. Branch and file
            // filters are not passed for this type.
            if (FunctionClassObj.IsDate(From_Date.Text.Trim()))
            {
                Session["StartDate"] = " AND Last_Call_Time >= '" + FunctionClassObj.ConvertMdy(From_Date.Text.Trim()) + " " + ddlFromhh.SelectedValue.Replace("'", "''") + ":" + ddlfrommm.SelectedValue.Replace("'", "''") + "'";
            }
            else
            {
                Session["StartDate"] ="";
            }
              
            if (FunctionClassObj.IsDate(To_Date.Text.Trim()))
            {
                Session["EndDate"] = " AND Last_Call_Time <= '" + FunctionClassObj.ConvertMdy(To_Date.Text.Trim()) + " " + ddltohh.SelectedValue.Replace("'", "''") + ":" + ddlTomm.SelectedValue.Replace("'", "''") + "'";
            }
            else
            {
                Session["EndDate"] = "";
            }

            Session["Process_Name"] = Process_Name.SelectedItem.Text;
            Session["Process_Id"] = strProcessId;
            Session["pid"] = strProcessId;
            
            if (strCampaignId != "")
            {
                Session["searchQuery"] = strCampaignId;
                Session["CampaignName"] = strCampaignName;
            }
            else
            {
                Session["searchQuery"] = "";
                Session["CampaignName"] = "";
            }


            Session["reportHeading"] = "campaign";
            ScriptManager.RegisterClientScriptBlock(this, GetType(), "", "window.open('PreviewReport.aspx?recordPerPageQ=0')", true);   
           
        }
        else if (rdoReportType.SelectedValue == "File Status Datewise")
        {
            // Both dates are required here, and they are stored as bare '<date> hh:mm' values
            // without the Last_Call_Time clause. The from date is stored before the to date is
            // checked, so it stays in Session even when the to date fails.
            if (string.IsNullOrEmpty(From_Date.Text.Trim()) || !FunctionClassObj.IsDate(From_Date.Text.Trim()))
            {
                DisplayMessage("From date require a valid date.");
                From_Date.Focus();
                return;
            }
            Session["StartDate"] = FunctionClassObj.ConvertMdy(From_Date.Text.Trim()) + " " + ddlFromhh.SelectedValue + ":" + ddlfrommm.SelectedValue;


            if (string.IsNullOrEmpty(To_Date.Text.Trim()) || !FunctionClassObj.IsDate(To_Date.Text.Trim()))
            {
                DisplayMessage("To date require a valid date.");
                To_Date.Focus();
                return;
            }
            Session["EndDate"] = FunctionClassObj.ConvertMdy(To_Date.Text.Trim()) + " " + ddltohh.SelectedValue + ":" + ddlTomm.SelectedValue;
            Session["Process_Name"] = Process_Name.SelectedItem.Text;
            Session["Process_Id"] = strProcessId;
            Session["pid"] = strProcessId;

            if (strCampaignId != "")
            {
                // The Replace qualifies the column, e.g. " AND Campaign_Id IN (4,9)" with process
                // 12 becomes " AND Campaign_12_Mapping.Campaign_Id IN (4,9)".
                Session["searchQuery"] = strCampaignId.Replace("Campaign_Id","Campaign_" + strProcessId + "_Mapping.Campaign_Id");
                Session["CampaignName"] = strCampaignName;
            }
            else
            {
                Session["searchQuery"] = "";
                Session["CampaignName"] = "";
            }

            if (!String.IsNullOrEmpty(strFileId))
            {
                // The file filter goes in its own key here instead of inside searchQuery.
                Session["FileId"] = " AND File_Id IN(" + strFileId + ")";
            }
            else
            {
                Session["FileId"] = "";
            }

            Session["reportHeading"] = "File Status Datewise";
            ScriptManager.RegisterClientScriptBlock(this, GetType(), "", "window.open('PreviewReport.aspx?recordPerPageQ=0')", true);   
           
        }
    }

    protected void btnReset_Click(object sender, EventArgs e)
    {
        // Setting SelectedValue to a value the list lacks throws in ASP.NET, so both lists need a
        // "--Select--" item and the time dropdowns a "00" item. Branch and file selections are
        // left as they are.
        Campaign_Name.SelectedValue = Process_Name.SelectedValue = "--Select--";
        From_Date.Text = To_Date.Text = string.Empty;
        ddlFromhh.SelectedValue = ddlfrommm.SelectedValue = ddltohh.SelectedValue = ddlTomm.SelectedValue = "00";
       

    }
    /// <summary>
    /// Typed access to the request's profile, cast to DefaultProfile.
    /// </summary>
    protected global::System.Web.Profile.DefaultProfile Profile
    {
        get
        {
            return (global::System.Web.Profile.DefaultProfile)Context.Profile;
        }
    }
    /// <summary>
    /// Typed access to the running application instance, cast to the site's global application
    /// class.
    /// </summary>
    protected ASP.global_asax ApplicationInstance
    {
        get
        {
            return (ASP.global_asax)Context.ApplicationInstance;
        }
    }

}
