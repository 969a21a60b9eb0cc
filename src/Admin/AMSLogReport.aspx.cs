/*
 * Turns the filters on a call log report form into SQL condition text, keeps it in session, and
 * opens Report.aspx in a popup window. On the first request, Page_Load sets default dates and
 * fills the list controls. A change of process rebinds the campaign and agent lists to the chosen
 * processes. The search click backfills process ids in AMS_Log and then builds two fragments:
 * AMSSearch over AMS_Log and CDRSearch over Campaign_Master and CDR. It stores them as
 * Session["searchQuery"] and Session["searchQuery2"], and for some report types it replaces
 * searchQuery with a full SELECT before registering the window.open script.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

public partial class Admin_AMSLogReport : MyDataPage
{
    /// <summary>
    /// Everything here runs only on the first GET. Postbacks keep the user's selections and dates
    /// from view state instead of resetting them.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            // Both dates default to today in dd/MM/yyyy form with a trailing space. Every later
            // use trims the text before passing it to ConvertMdy or the popup URL.
            FromDate.Text = DateTime.Now.ToString("dd/MM/yyyy ");
            ToDate.Text = DateTime.Now.ToString("dd/MM/yyyy ");
            // Setting the To time to 23:59 makes the default To bound reach the end of today.
            ToHour.SelectedValue = "23";
            ToMinute.SelectedValue = "59";

            // Only processes linked to the session user through Process_Rights are listed, and
            // only those that are not closed and not backend. The same values later become
            // Ams_Log.Pid filters.
            FunctionClassObj.BindListBox(ref ddlProcess, "SELECT Process.Pid,Process.Process_Name FROM Process_Rights JOIN Process ON Process.Pid = Process_Rights.Process_Id WHERE User_Id = '" + Convert.ToString(Session["UserID"]) + "' AND IsClosed = 0 AND IsBackend = 0 ORDER BY Process.Process_Name");
            // Value and text are both the State column, and the search handler builds its status
            // filter from the item Text.
            FunctionClassObj.BindListBox(ref ddlCallStatus, "Select DISTINCT State,State StateName  from AMS_Log where STATE !='' order by State");
            FunctionClassObj.BindListBox(ref ddlBreak, "Select Break_Id,Break_Name from Agent_Break_Master order by break_name");
            // Each item's value is its Report_Name. imgBtnSearch_Click compares SelectedValue
            // against literal names such as "Log" or "Agent Summary", so a registered name that
            // matches none of those gets an empty ReportType.
            FunctionClassObj.BindRadioButtonList(ref rbReportType, "SELECT Report_Name,Report_Name FROM Registered_Report_Master WHERE Report_Status = 1 AND Report_Type = 'AMS' ORDER BY Report_Type,Order_No");
            // The admin user and users who are not team leaders see every enabled agent. A team
            // leader sees only agents whose Team_Leader_Id is the session user id.
            if (Convert.ToString(Session["User_Name"])== "admin" || Convert.ToString(Session["IsTeamLeader"]) =="False")
                FunctionClassObj.BindListBox(ref ddlAgentName, "SELECT Agent_Name,Agent_Name AgentName FROM Admin_Agent_Master WHERE Disable ='False' ORDER BY Agent_Name");
            else
                FunctionClassObj.BindListBox(ref ddlAgentName, "SELECT Agent_Name,Agent_Name AgentName FROM Admin_Agent_Master WHERE Disable ='False' AND Team_Leader_Id = "+Convert.ToString(Session["UserId"])+"  ORDER BY Agent_Name");

        }
    }

    /// <summary>
    /// Rebinds the campaign and agent lists so they show only entries for the processes currently
    /// selected.
    /// </summary>
    protected void ddlProcess_SelectedIndexChanged(object sender, EventArgs e)
    {
        // The list starts with "0" so the IN clause is never empty. Selecting pids 3 and 7 gives
        // "0,3,7", and selecting nothing gives IN (0).
        string ProcessId = "0";
        for (int i = 0; i < ddlProcess.Items.Count; i++)
        {
            // The "--Select--" placeholder item is skipped even when it is selected.
            if (ddlProcess.Items[i].Selected && ddlProcess.Items[i].Text != "--Select--")
            {
                ProcessId = ProcessId + "," + ddlProcess.Items[i].Value;
            }
        }
        FunctionClassObj.BindListBox(ref ddlCAmpaign, "SELECT Campaign_Id,Campaign_Name FROM Campaign_Master WHERE Status ='True' AND Process_Id IN (" + ProcessId + ") ORDER BY Campaign_Name");
        // Uses the same admin and team-leader scoping as Page_Load, now also limited to the
        // selected processes.
        if (Convert.ToString(Session["User_Name"]) == "admin" || Convert.ToString(Session["IsTeamLeader"]) == "False")
            FunctionClassObj.BindListBox(ref ddlAgentName, "SELECT Agent_Name,Agent_Name AgentName FROM Admin_Agent_Master WHERE Disable ='False' AND PId IN (" + ProcessId + ") ORDER BY Agent_Name");
        else
            FunctionClassObj.BindListBox(ref ddlAgentName, "SELECT Agent_Name,Agent_Name AgentName FROM Admin_Agent_Master WHERE Disable ='False' AND PId IN (" + ProcessId + ") AND Team_Leader_Id = " + Convert.ToString(Session["UserId"]) + "  ORDER BY Agent_Name");

    }
    /// <summary>
    /// Builds the filter fragments, picks the report type, stores the SQL in session, and opens the
    /// report popup.
    /// </summary>
    protected void imgBtnSearch_Click(object sender, ImageClickEventArgs e)
    {
        string ReportType = "";
        // Runs on every click before the filters are built. AMS_Log rows with Pid 0 take their
        // campaign's Process_Id, so the Ams_Log.Pid process filter also matches those rows.
        FunctionClassObj.ExecuteCommand("UPDATE Ams_Log SET Pid = Process_Id FROM Campaign_Master WHERE Pid = 0 AND Campaign_Master.Campaign_Id = Ams_Log.Campaign_Id");
        // Every fragment appended to AMSSearch or CDRSearch starts with " AND ", so each string
        // can follow an existing WHERE condition. Search holds a full SELECT only in the last two
        // branches.
        string Search = string.Empty, CDRSearch = string.Empty, AMSSearch = string.Empty;

        string TeamAgents = "";
        // Team leaders are limited to their own agents no matter which agents they picked in the
        // list.
        if(Convert.ToString(Session["IsTeamLeader"]) == "True")
        {
            // FOR XML PATH joins the names into one string such as ",'Ann','O''Neil'". The REPLACE
            // doubles embedded quotes, and SUBSTRING from position 2 drops the leading comma,
            // which leaves an IN list.
            TeamAgents = FunctionClassObj.ExecuteScalarString("SELECT SUBSTRING((SELECT ',''' +  REPLACE(Agent_Name, '''', '''''') + '''' FROM Admin_Agent_Master WHERE Team_Leader_Id = " + Convert.ToString(Session["UserId"]) + " FOR XML PATH('')),2,200000) AS CSV");
            if (!string.IsNullOrEmpty(TeamAgents))
            {
                AMSSearch = AMSSearch + " AND AMS_Log.Agent_Name IN(" + TeamAgents + ")";
            }
            else
            {
                // A team leader with no agents gets Agent_Name IS NULL, which stops the filter
                // from falling back to all agents.
                AMSSearch = AMSSearch + " AND AMS_Log.Agent_Name IS NULL";
            }
        }
        #region Compire Conditions
        // The dropdown supplies the SQL operator and the text becomes a quoted literal. For
        // example, ">=" with 100 gives " AND Ams_Log.Caller_Id >='100'". Together with the To
        // field this forms a range on the same column.
        if (txtCaller.Text.Trim() != "")
        {
            AMSSearch = AMSSearch + " AND Ams_Log.Caller_Id " + ddlCaller.SelectedValue + "'" + txtCaller.Text.Trim().Replace("'", "''") + "'";
        }
        if (txtToCaller.Text.Trim() != "")
        {
            AMSSearch = AMSSearch + " AND Ams_Log.Caller_Id " + ddlToCaller.SelectedValue + "'" + txtToCaller.Text.Trim().Replace("'", "''") + "'";
        }
        if (txtCalled.Text.Trim() != "")
        {
            AMSSearch = AMSSearch + " AND Ams_Log.Called_No " + ddlCalled.SelectedValue + "'" + txtCalled.Text.Trim().Replace("'", "''") + "'";
        }
        if (txtToCalled.Text.Trim() != "")
        {
            AMSSearch = AMSSearch + " AND Ams_Log.Called_No " + ddlToCalled.SelectedValue + "'" + txtToCalled.Text.Trim().Replace("'", "''") + "'";
        }
        // Extension filters work like the caller fields, each with its own operator dropdown for
        // the From and To bounds.
        if (txtExtentionNo.Text.Trim() != "")
        {
            AMSSearch = AMSSearch + " AND Ams_Log.Extention_No " + ddlExtFrom.SelectedValue + "'" + txtExtentionNo.Text.Trim().Replace("'", "''") + "'";
        }
        if (txtToExtentionNo.Text.Trim() != "")
        {
            AMSSearch = AMSSearch + " AND Ams_Log.Extention_No " + ddlExtTo.SelectedValue + "'" + txtToExtentionNo.Text.Trim().Replace("'", "''") + "'";
        }
        #endregion
        #region Like Conditions
        string Like = "";
        // Selected processes become one parenthesised OR group, for example "( Ams_Log.Pid =3 OR
        // Ams_Log.Pid =7".
        for (int i = 0; i < ddlProcess.Items.Count; i++)
        {
            if (ddlProcess.Items[i].Selected && ddlProcess.Items[i].Text != "--Select--")
            {
                if (Like == "")
                    Like = Like + "( Ams_Log.Pid =" + ddlProcess.Items[i].Value + "";
                else
                    Like = Like + " OR Ams_Log.Pid =" + ddlProcess.Items[i].Value + "";
            }
        }
        // The closing parenthesis is added only when at least one item was chosen. The CDR copy
        // rewrites the table and column names, giving "( Campaign_Master.Process_Id =3 OR
        // Campaign_Master.Process_Id =7)".
        if (Like != "")
        {
            Like = Like + ")";
            AMSSearch = AMSSearch + " AND " + Like;
            CDRSearch = CDRSearch + " AND " + Like.Replace("Ams_Log", "Campaign_Master").Replace("Pid","Process_Id");
        }

        // Like is cleared before each group so conditions from one list do not leak into the next.
        Like = "";
        for (int i = 0; i < ddlCAmpaign.Items.Count; i++)
        {
            if (ddlCAmpaign.Items[i].Selected && ddlCAmpaign.Items[i].Text != "--Select--")
            {
                if (Like == "")
                    Like = Like + "( Ams_Log.Campaign_Id =" + ddlCAmpaign.Items[i].Value + "";
                else
                    Like = Like + " OR Ams_Log.Campaign_Id =" + ddlCAmpaign.Items[i].Value + "";
            }
        }
        if (Like != "")
        {
            Like = Like + ")";
            AMSSearch = AMSSearch + " AND " + Like;
            // For CDRSearch only the table name changes, because Campaign_Master also names its
            // column Campaign_Id.
            CDRSearch = CDRSearch + " AND " + Like.Replace("Ams_Log", "Campaign_Master");
        }

        Like = "";
        // Agents are matched by display Text, with single quotes doubled, and not by item Value.
        for (int i = 0; i < ddlAgentName.Items.Count; i++)
        {
            if (ddlAgentName.Items[i].Selected && ddlAgentName.Items[i].Text != "--Select--")
            {
                if (Like == "")
                    Like = Like + "( Ams_Log.Agent_Name ='" + ddlAgentName.Items[i].Text.Replace("'", "''") + "'";
                else
                    Like = Like + " OR Ams_Log.Agent_Name ='" + ddlAgentName.Items[i].Text.Replace("'", "''") + "'";
            }
        }
        if (Like != "")
        {
            Like = Like + ")";
            AMSSearch = AMSSearch + " AND " + Like;
            // In CDRSearch the agent condition targets the CDR table's Agent_Name.
            CDRSearch = CDRSearch + " AND " + Like.Replace("Ams_Log", "CDR");
        }

        Like = "";
        // The status group goes into AMSSearch only, so CDRSearch ignores call status.
        for (int i = 0; i < ddlCallStatus.Items.Count; i++)
        {
            if (ddlCallStatus.Items[i].Selected && ddlCallStatus.Items[i].Text != "--Select--")
            {
                if (Like == "")
                    Like = Like + "( Ams_Log.State ='" + ddlCallStatus.Items[i].Text + "'";
                else
                    Like = Like + " OR Ams_Log.State ='" + ddlCallStatus.Items[i].Text + "'";
            }
        }
        if (Like != "")
        {
            Like = Like + ")";
            AMSSearch = AMSSearch + " AND " + Like;
        }

        Like = "";
        // The break group filters on numeric Break_Id values and, like status, adds nothing to
        // CDRSearch.
        for (int i = 0; i < ddlBreak.Items.Count; i++)
        {
            if (ddlBreak.Items[i].Selected && ddlBreak.Items[i].Text != "--Select--")
            {
                if (Like == "")
                    Like = Like + "( Ams_Log.Break_Id =" + ddlBreak.Items[i].Value + "";
                else
                    Like = Like + " OR Ams_Log.Break_Id =" + ddlBreak.Items[i].Value + "";
            }
        }
        if (Like != "")
        {
            Like = Like + ")";
            AMSSearch = AMSSearch + " AND " + Like;
        }
        // The log span in seconds is compared with Break_Time in minutes times 60. With Break_Time
        // 15 the limit is 900 seconds, so "Before Time" keeps breaks shorter than 900 seconds.
        if (rbBreakTime.SelectedValue == "Before Time")
        {
            AMSSearch = AMSSearch + " AND  datediff(second,log_Date,End_Time) < Break_Time*60";
        }
        if (rbBreakTime.SelectedValue == "After Time")
        {
            AMSSearch = AMSSearch + " AND datediff(second,log_Date,End_Time) > Break_Time*60";
        }
        #endregion
        #region date time conditions
        // ConvertMdy gets the trimmed date, and the From hour and minute are appended, for example
        // "... >='<converted date> 09:30'". The same bound applies to both AMS_Log.Log_Date and
        // CDR.Start_Time.
        if (FromDate.Text.Trim() != "")
        {
            AMSSearch = AMSSearch + " AND Ams_Log.Log_Date " + ddlfromCompare.SelectedValue + "'" + FunctionClassObj.ConvertMdy(FromDate.Text.Trim().Replace("'", "''")) + " " + FromHour.SelectedValue + ":" + FromMinut.SelectedValue + "'";
            CDRSearch = CDRSearch + " AND CDR.Start_Time " + ddlfromCompare.SelectedValue + "'" + FunctionClassObj.ConvertMdy(FromDate.Text.Trim().Replace("'", "''")) + " " + FromHour.SelectedValue + ":" + FromMinut.SelectedValue + "'";
        }
        // Uses the To operator, hour and minute. The defaults of 23:59 cover the whole of the To
        // date.
        if (ToDate.Text.Trim() != "")
        {
            AMSSearch = AMSSearch + " AND Ams_Log.Log_Date " + ddlToCompare.SelectedValue + "'" + FunctionClassObj.ConvertMdy(ToDate.Text.Trim().Replace("'", "''")) + " " + ToHour.SelectedValue + ":" + ToMinute.SelectedValue + "'";
            CDRSearch = CDRSearch + " AND CDR.Start_Time " + ddlToCompare.SelectedValue + "'" + FunctionClassObj.ConvertMdy(ToDate.Text.Trim().Replace("'", "''")) + " " + ToHour.SelectedValue + ":" + ToMinute.SelectedValue + "'";
        }
        // Duration limits are entered in minutes and multiplied by 60 to compare with seconds. For
        // example, 2.5 becomes 150.0.
        if (txtMinDuration.Text.Trim() != "")
        {
            AMSSearch = AMSSearch + " AND datediff(second,log_Date,End_Time) >=" + (FunctionClassObj.StringToDecimal(txtMinDuration.Text.Trim())*60);
        }
        if (txtMaxDuration.Text.Trim() != "")
        {
            AMSSearch = AMSSearch + " AND datediff(second,log_Date,End_Time) <=" + (FunctionClassObj.StringToDecimal(txtMaxDuration.Text.Trim()) * 60);
        }
        // This second time window applies only when one of its dropdowns has moved off index 0. It
        // combines the From date with these dropdowns and affects AMSSearch alone.
        if (ddlFromHr.SelectedIndex != 0 || ddlFromMin.SelectedIndex != 0)
        {
            AMSSearch = AMSSearch + " AND Ams_Log.Log_Date >='" + FunctionClassObj.ConvertMdy(FromDate.Text.Trim().Replace("'", "''")) + " " + ddlFromHr.SelectedValue + ":" + ddlFromMin.SelectedValue + "'";
        }
        // Pairs the To date with ddlToHr and ddlToMin and, like the window above, adds to
        // AMSSearch only.
        if (ddlToHr.SelectedIndex != 0 || ddlToMin.SelectedIndex != 0)
        {
            AMSSearch = AMSSearch + " AND Ams_Log.Log_Date <='" + FunctionClassObj.ConvertMdy(ToDate.Text.Trim().Replace("'", "''")) + " " + ddlToHr.SelectedValue + ":" + ddlToMin.SelectedValue + "'";
        }
        #endregion

        // Maps the display name to the ReportType key used only by the final else branch. The
        // summary branches below write their own literal keys.
        if (rbReportType.SelectedValue == "Log")
        {
            ReportType = "Log";
        }
        if (rbReportType.SelectedValue == "Date Wise Log")
        {
            ReportType = "DateWiseLog";
        }
        if (rbReportType.SelectedValue == "Extension No Wise")
        {
            ReportType = "ExtentionNoWise";
        }
        if (rbReportType.SelectedValue == "Status Wise")
        {
            ReportType = "StatusWise";
        }
        if (rbReportType.SelectedValue == "Agent Wise")
        {
            ReportType = "AgentWise";
        }
        if (rbReportType.SelectedValue == "Agent/Status Wise")
        {
            ReportType = "AgentStatusWise";
        }
        if (rbReportType.SelectedValue == "Break Wise")
        {
            ReportType = "BreakWise";
        }
        if (rbReportType.SelectedValue == "Agent Break Wise")
        {
            ReportType = "AgentBreakWise";
        }
        // Both fragments are stored before branching. The Login/Logout and default branches then
        // overwrite searchQuery with a complete SELECT.
        Session["searchQuery"] = AMSSearch;
        Session["searchQuery2"] = CDRSearch;
        // Shows the raw condition text on the page. Two branches later replace it with the full
        // query.
        lblMessage.Text = AMSSearch + CDRSearch;

        // Summary reports pass only ReportType, ReportTo and the start and end strings in the URL.
        // The date text is JavaScript-encoded, and the hour and minute come from the dropdowns.
        if (rbReportType.SelectedValue == "Agent Summary")
        {
            ScriptManager.RegisterClientScriptBlock(this, GetType(), "", "window.open('Report.aspx?ReportType=AgentSummary&ReportTo="+ReportTo.SelectedValue + "&StartTime=" + HttpUtility.JavaScriptStringEncode(FromDate.Text.Trim()) + " " + FromHour.SelectedValue + ":" + FromMinut.SelectedValue + "&EndTime=" + HttpUtility.JavaScriptStringEncode(ToDate.Text.Trim()) + " " + ToHour.SelectedValue + ":" + ToMinute.SelectedValue + "','Report','channelmode=yes,resizable=yes,titlebar=no,scrollbars=yes')", true);
        }
        else if (rbReportType.SelectedValue == "Agent Campaign Summary")
        {
            ScriptManager.RegisterClientScriptBlock(this, GetType(), "", "window.open('Report.aspx?ReportType=AgentSummaryCampaignWise&ReportTo=" + ReportTo.SelectedValue + "&StartTime=" + HttpUtility.JavaScriptStringEncode(FromDate.Text.Trim()) + " " + FromHour.SelectedValue + ":" + FromMinut.SelectedValue + "&EndTime=" + HttpUtility.JavaScriptStringEncode(ToDate.Text.Trim()) + " " + ToHour.SelectedValue + ":" + ToMinute.SelectedValue + "','Report','channelmode=yes,resizable=yes,titlebar=no,scrollbars=yes')", true);
        }
        else if (rbReportType.SelectedValue == "Agent Summary CDR")
        {
            ScriptManager.RegisterClientScriptBlock(this, GetType(), "", "window.open('Report.aspx?ReportType=AgentSummaryCDR&ReportTo=" + ReportTo.SelectedValue + "&StartTime=" + HttpUtility.JavaScriptStringEncode(FromDate.Text.Trim()) + " " + FromHour.SelectedValue + ":" + FromMinut.SelectedValue + "&EndTime=" + HttpUtility.JavaScriptStringEncode(ToDate.Text.Trim()) + " " + ToHour.SelectedValue + ":" + ToMinute.SelectedValue + "','Report','channelmode=yes,resizable=yes,titlebar=no,scrollbars=yes')", true);
        }
        else if (rbReportType.SelectedValue == "Agent Date Wise Summary")
        {
            ScriptManager.RegisterClientScriptBlock(this, GetType(), "", "window.open('Report.aspx?ReportType=AgentDateWiseSummary&ReportTo=" + ReportTo.SelectedValue + "&StartTime=" + HttpUtility.JavaScriptStringEncode(FromDate.Text.Trim()) + " " + FromHour.SelectedValue + ":" + FromMinut.SelectedValue + "&EndTime=" + HttpUtility.JavaScriptStringEncode(ToDate.Text.Trim()) + " " + ToHour.SelectedValue + ":" + ToMinute.SelectedValue + "','Report','channelmode=yes,resizable=yes,titlebar=no,scrollbars=yes')", true);
        }
        else if (rbReportType.SelectedValue == "Agent TimeWise Summary")
        {
            // This report also passes the Duration dropdown value, as does Date Wise Summary.
            ScriptManager.RegisterClientScriptBlock(this, GetType(), "", "window.open('Report.aspx?ReportType=AgentTimeWiseSummary&Duration=" + Duration.SelectedValue + "&ReportTo=" + ReportTo.SelectedValue + "&StartTime=" + HttpUtility.JavaScriptStringEncode(FromDate.Text.Trim()) + " " + FromHour.SelectedValue + ":" + FromMinut.SelectedValue + "&EndTime=" + HttpUtility.JavaScriptStringEncode(ToDate.Text.Trim()) + " " + ToHour.SelectedValue + ":" + ToMinute.SelectedValue + "','Report','channelmode=yes,resizable=yes,titlebar=no,scrollbars=yes')", true);
        } 
        else if (rbReportType.SelectedValue == "Campaign Date Wise Summary")
        {
            ScriptManager.RegisterClientScriptBlock(this, GetType(), "", "window.open('Report.aspx?ReportType=CampaignDateWiseSummary&ReportTo=" + ReportTo.SelectedValue + "&StartTime=" + HttpUtility.JavaScriptStringEncode(FromDate.Text.Trim()) + " " + FromHour.SelectedValue + ":" + FromMinut.SelectedValue + "&EndTime=" + HttpUtility.JavaScriptStringEncode(ToDate.Text.Trim()) + " " + ToHour.SelectedValue + ":" + ToMinute.SelectedValue + "','Report','channelmode=yes,resizable=yes,titlebar=no,scrollbars=yes')", true);
        }
        else if (rbReportType.SelectedValue == "Campaign Summary")
        {
            ScriptManager.RegisterClientScriptBlock(this, GetType(), "", "window.open('Report.aspx?ReportType=CampaignSummary&ReportTo=" + ReportTo.SelectedValue + "&StartTime=" + HttpUtility.JavaScriptStringEncode(FromDate.Text.Trim()) + " " + FromHour.SelectedValue + ":" + FromMinut.SelectedValue + "&EndTime=" + HttpUtility.JavaScriptStringEncode(ToDate.Text.Trim()) + " " + ToHour.SelectedValue + ":" + ToMinute.SelectedValue + "','Report','channelmode=yes,resizable=yes,titlebar=no,scrollbars=yes')", true);
        }
        else if (rbReportType.SelectedValue == "Campaign Wise Agent Summary")
        {
            ScriptManager.RegisterClientScriptBlock(this, GetType(), "", "window.open('Report.aspx?ReportType=CampaignWiseAgentSummary&ReportTo=" + ReportTo.SelectedValue + "&StartTime=" + HttpUtility.JavaScriptStringEncode(FromDate.Text.Trim()) + " " + FromHour.SelectedValue + ":" + FromMinut.SelectedValue + "&EndTime=" + HttpUtility.JavaScriptStringEncode(ToDate.Text.Trim()) + " " + ToHour.SelectedValue + ":" + ToMinute.SelectedValue + "','Report','channelmode=yes,resizable=yes,titlebar=no,scrollbars=yes')", true);
        }
        else if (rbReportType.SelectedValue == "Date Wise Summary")
        {
            ScriptManager.RegisterClientScriptBlock(this, GetType(), "", "window.open('Report.aspx?ReportType=DateWiseSummary&Duration=" + Duration.SelectedValue + "&ReportTo=" + ReportTo.SelectedValue + "&StartTime=" + HttpUtility.JavaScriptStringEncode(FromDate.Text.Trim()) + " " + FromHour.SelectedValue + ":" + FromMinut.SelectedValue + "&EndTime=" + HttpUtility.JavaScriptStringEncode(ToDate.Text.Trim()) + " " + ToHour.SelectedValue + ":" + ToMinute.SelectedValue + "','Report','channelmode=yes,resizable=yes,titlebar=no,scrollbars=yes')", true);
        }
        else if (rbReportType.SelectedValue == "Agent Login/Logout Summary")
        {
            // The chained assignment puts the same login and logout query into Search, the label
            // and searchQuery. The fixed State test comes first and the user filters are appended
            // after it.
            Session["searchQuery"] = lblMessage.Text = Search = "SELECT Agent_Name,State,Convert(Varchar,Log_date,103)+ ' ' +Convert(Varchar,Log_date,108) Log_Date FROM AMS_Log WHERE (State = 'Login' OR State = 'Logout') " + AMSSearch + " ORDER BY Log_Date ";
            ScriptManager.RegisterClientScriptBlock(this, GetType(), "", "window.open('Report.aspx?ReportType=AgentLoginLogoutSummary&ReportTo=" + ReportTo.SelectedValue + "&StartTime=" + HttpUtility.JavaScriptStringEncode(FromDate.Text.Trim()) + " " + FromHour.SelectedValue + ":" + FromMinut.SelectedValue + "&EndTime=" + HttpUtility.JavaScriptStringEncode(ToDate.Text.Trim()) + " " + ToHour.SelectedValue + ":" + ToMinute.SelectedValue + "','Report','channelmode=yes,resizable=yes,titlebar=no,scrollbars=yes')", true);
        }
        else
        {
            // SNo numbers the rows by Log_Date. Convert styles 103 and 108 give dd/mm/yyyy
            // hh:mi:ss, and style 101 gives mm/dd/yyyy in LogDate.
            Search = "  SELECT row_number() OVER (ORDER BY Log_Date ) AS SNo,Convert(Varchar,Log_date,103)+ ' ' +Convert(Varchar,Log_date,108) Log_Date, Convert(Varchar(10),Log_date,101) as LogDate,Extention_No, Agent_Name,State,Break_Name,Process_Name,Campaign_Name,AMS_LOG.Caller_Id,Called_No,Break_Time,Duration from AMS_Log ";
            // LEFT JOINs keep log rows that have no break, process or campaign, leaving those name
            // columns NULL.
            Search = Search + " LEFT JOIN Agent_Break_Master ON Ams_Log.Break_Id = Agent_Break_Master.Break_Id";
            Search = Search + " LEFT JOIN Process ON Ams_Log.pid = Process.pid";
            Search = Search + " LEFT JOIN Campaign_Master ON Ams_Log.Campaign_Id = Campaign_Master.Campaign_Id";
            // "WHERE 1 = 1" lets AMSSearch, which is either empty or a chain of " AND ..."
            // fragments, be appended without special cases.
            Search = Search + " WHERE 1 = 1 " + AMSSearch;
            Session["searchQuery"] = lblMessage.Text = Search;

            // Opens the window named 'Report', so repeated searches load into the same popup
            // instead of new ones.
            ScriptManager.RegisterClientScriptBlock(this, GetType(), "", "window.open('Report.aspx?ReportType=" + ReportType + "&ReportTo=" + ReportTo.SelectedValue + "&StartTime=" + HttpUtility.JavaScriptStringEncode(FromDate.Text.Trim()) + " " + FromHour.SelectedValue + ":" + FromMinut.SelectedValue + "&EndTime=" + HttpUtility.JavaScriptStringEncode(ToDate.Text.Trim()) + " " + ToHour.SelectedValue + ":" + ToMinute.SelectedValue + "','Report','channelmode=yes,resizable=yes,titlebar=no,scrollbars=yes')", true);
        }
    }
}
