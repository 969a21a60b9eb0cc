/*
 * Builds a filter for call-detail (CDR) reports from a search form and opens the chosen report in
 * a new browser window. On first load, Page_Load fills the process, agent, group and report-type
 * lists. Picking processes rebinds the campaign and agent lists, and the search handler reads
 * their selections. imgBtnSearch_Click appends one AND clause per filled field and stores the
 * result in session under GroupSearchCondition, plus sDIDCondition or AMSSearchCondition for two
 * report types. It then registers a script that opens Report.aspx with the report name, times and
 * duration. Two page methods return campaign/DID suggestions, and the DID text-changed handlers
 * cut a picked suggestion down to its DID number.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

using System.Data;
using System.Globalization;

public partial class Admin_ACDReports : MyDataPage
{
    /// <summary>
    /// Lists are bound only on the first request, so selections made before a postback are not
    /// overwritten by a rebind.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            FunctionClassObj.BindListBox(ref ddlProcess, "SELECT Pid,Process_Name FROM Process WHERE IsClosed = 0 AND IsBackend = 0 ORDER BY Process_Name");
            // The agent list starts with every enabled agent; ddlProcess_SelectedIndexChanged
            // later narrows it to the selected processes.
            FunctionClassObj.BindListBox(ref ddlAgentName, "SELECT Agent_Name,Agent_Name AgentName FROM Admin_Agent_Master WHERE Disable ='False' ORDER BY Agent_Name");
            FunctionClassObj.BindDropDown(ref Group_Id, "SELECT Group_Id,Group_Name FROM PBXGroup_Master ORDER BY Group_Name");
            FunctionClassObj.BindRadioButtonList(ref rbReportType, "SELECT Report_Name,Report_Name FROM Registered_Report_Master WHERE Report_Status = 1 AND Report_Type = 'ACD/CDR' ORDER BY Report_Type,Order_No");
            // Both dates default to today in dd/MM/yyyy form, and the end time is set to 23:59, so
            // an untouched search covers the whole current day.
            FromDate.Text = ToDate.Text = DateTime.Now.ToString("dd/MM/yyyy");
            ToHour.SelectedValue = "23";
            ToMinute.SelectedValue = "59";
        }
    }
    protected void imgBtnSearch_Click(object sender, ImageClickEventArgs e)
    {
        // The filter is a string of clauses that each begin with " AND ", so it can be appended
        // after an existing WHERE condition; an empty string means no extra filtering.
        string SearchCondition = string.Empty;
        string DIDSearchCondition = string.Empty;
        if (txtCalled.Text.Trim() != "")
        {
            // Each text field adds a clause only when non-blank, using the paired dropdown's value
            // as the comparison operator. Literals are wrapped in doubled quotes ('') so the whole
            // condition can sit inside another quoted SQL string. That is why QuoteNestedLiteral
            // quadruples apostrophes in the user text.
            SearchCondition = SearchCondition + " AND CDR.called_no " + ddlCalled.SelectedValue + " ''" + QuoteNestedLiteral(txtCalled.Text.Trim()) + "''";
        }
        if (txtToCalled.Text.Trim() != "")
        {
            SearchCondition = SearchCondition + " AND CDR.called_no " + ddlToCalled.SelectedValue + " ''" + QuoteNestedLiteral(txtToCalled.Text.Trim()) + "''";
        }
        if (txtExtentionNo.Text.Trim() != "")
        {
            SearchCondition = SearchCondition + " AND CDR.phone_no " + ddlExtFrom.SelectedValue + " ''" + QuoteNestedLiteral(txtExtentionNo.Text.Trim()) + "''";
        }
        if (txtToExtentionNo.Text.Trim() != "")
        {
            SearchCondition = SearchCondition + " AND CDR.phone_no " + ddlExtTo.SelectedValue + " ''" + QuoteNestedLiteral(txtToExtentionNo.Text.Trim()) + "''";
        }
        if (Did_From.Text.Trim() != "")
        {
            SearchCondition = SearchCondition + " AND CDR.did_No " + ddlDidFrom.SelectedValue + " ''" + QuoteNestedLiteral(Did_From.Text.Trim()) + "''";
        }
        if (Did_To.Text.Trim() != "")
        {
            SearchCondition = SearchCondition + " AND CDR.did_No " + ddlDIDTo.SelectedValue + " ''" + QuoteNestedLiteral(Did_To.Text.Trim()) + "''";
        }
        if (txtIVROption.Text.Trim() != "")
        {
            SearchCondition = SearchCondition + " AND CDR.LastIVRDigit " + ddlIVROption.SelectedValue + " ''" + QuoteNestedLiteral(txtIVROption.Text.Trim()) + "''";
        }
        if (txtIVROptionTo.Text.Trim() != "")
        {
            SearchCondition = SearchCondition + " AND CDR.LastIVRDigit " + ddlIVROptionTo.SelectedValue + " ''" + QuoteNestedLiteral(txtIVROptionTo.Text.Trim()) + "''";
        }
        if (txtFeedback.Text.Trim() != "")
        {
            SearchCondition = SearchCondition + " AND CDR.Feedback " + ddlFeedback.SelectedValue + " ''" + QuoteNestedLiteral(txtFeedback.Text.Trim()) + "''";
        }
        if (txtFeedbackTo.Text.Trim() != "")
        {
            SearchCondition = SearchCondition + " AND CDR.Feedback " + ddlFeedbackTo.SelectedValue + " ''" + QuoteNestedLiteral(txtFeedbackTo.Text.Trim()) + "''";
        }
        // rbCallEndAt index 1 keeps calls with no acd_time, index 2 keeps calls with acd_time but
        // no agent_Time, and index 3 keeps calls with agent_Time; index 0 adds nothing.
        if (rbCallEndAt.SelectedIndex == 1)
        {
            SearchCondition = SearchCondition + " AND acd_time IS NULL ";
        }
        if (rbCallEndAt.SelectedIndex == 2)
        {
            SearchCondition = SearchCondition + " AND agent_Time IS NULL AND acd_time IS NOT NULL ";
        }
        if (rbCallEndAt.SelectedIndex == 3)
        {
            SearchCondition = SearchCondition + " AND agent_Time IS NOT NULL ";
        }
        string pInCondition = "";
        int i = 0;
        // Selected agents are OR-joined inside one parenthesised clause, skipping the "--Select--"
        // item. For example, agents A and B give " AND ( CDR.Agent_Name = ''A'' OR  CDR.Agent_Name
        // = ''B'')".
        for (i = 0; i < ddlAgentName.Items.Count; i++)
        {
            if (ddlAgentName.Items[i].Selected && ddlAgentName.Items[i].Text != "--Select--")
            {
                if (pInCondition != "")
                {
                    pInCondition = pInCondition + " OR ";
                }
                pInCondition = pInCondition + " CDR.Agent_Name = ''" + QuoteNestedLiteral(ddlAgentName.Items[i].Text) + "''";
            }
        }
        if (pInCondition != "")
        {
            SearchCondition = SearchCondition + " AND (" + pInCondition + ")";
        }
        pInCondition = "";
        // Selected campaign values are joined with commas and no quotes for an IN list, so they
        // are used as list values exactly as bound from ACD_Code.
        for (i = 0; i < ddlCAmpaign.Items.Count; i++)
        {
            if (ddlCAmpaign.Items[i].Selected && ddlCAmpaign.Items[i].Text != "--Select--")
            {
                if (pInCondition != "")
                {
                    pInCondition = pInCondition + ",";
                }
                pInCondition = pInCondition + ddlCAmpaign.Items[i].Value;
            }
        }
        if (pInCondition != "")
        {
            SearchCondition = SearchCondition + (SearchCondition = SearchCondition + " AND CDR.ACD_Code IN(" + pInCondition + ")");
        }
        if (FromDate.Text.Trim() != "")
        {
            // The date text is converted by FunctionClassObj.ConvertMdy and joined with the chosen
            // hour and minute, giving one datetime literal compared to start_Time with the
            // operator in ddlfromCompare.
            SearchCondition = SearchCondition + " AND start_Time " + ddlfromCompare.SelectedValue + "''" + QuoteNestedLiteral(FunctionClassObj.ConvertMdy(FromDate.Text.Trim())) + " " + FromHour.SelectedValue + ":" + FromMinut.SelectedValue + "''";
        }
        if (ToDate.Text.Trim() != "")
        {
            SearchCondition = SearchCondition + " AND start_Time " + ddlToCompare.SelectedValue + "''" + QuoteNestedLiteral(FunctionClassObj.ConvertMdy(ToDate.Text.Trim())) + " " + ToHour.SelectedValue + ":" + ToMinute.SelectedValue + "''";
        }
        if (txtMinDuration.Text.Trim() != "")
        {
            decimal minDuration;
            // Durations are parsed with the invariant culture and NumberStyles.Number, so
            // "1,200.5" reads as 1200.5. A value that fails to parse shows a message and returns
            // before any session value is written or report window is opened.
            if (!decimal.TryParse(txtMinDuration.Text.Trim(), NumberStyles.Number, CultureInfo.InvariantCulture, out minDuration))
            {
                lblMessage.Text = "Invalid minimum duration";
                lblMessage.Visible = true;
                return;
            }
            // The parsed decimal is written back with the invariant culture, so the SQL always
            // gets a dot as the decimal separator.
            SearchCondition = SearchCondition + " AND durn >= " + minDuration.ToString(CultureInfo.InvariantCulture);
        }
        if (txtMaxDuration.Text.Trim() != "")
        {
            decimal maxDuration;
            if (!decimal.TryParse(txtMaxDuration.Text.Trim(), NumberStyles.Number, CultureInfo.InvariantCulture, out maxDuration))
            {
                lblMessage.Text = "Invalid maximum duration";
                lblMessage.Visible = true;
                return;
            }
            SearchCondition = SearchCondition + " AND durn <= " + maxDuration.ToString(CultureInfo.InvariantCulture);
        }
        if (txtTrunkFrom.Text.Trim() != "")
        {
            SearchCondition = SearchCondition + " AND trunk_no " + ddlTrunkFrom.SelectedValue + "''" + QuoteNestedLiteral(txtTrunkFrom.Text.Trim()) + "''";
        }
        if (txtTrunkTo.Text.Trim() != "")
        {
            SearchCondition = SearchCondition + " AND trunk_no " + ddlTrunkTo.SelectedValue + "''" + QuoteNestedLiteral(txtTrunkTo.Text.Trim()) + "''";
        }
        // These filters compare only the time of day: SQL Server style 108 turns start_time into
        // hh:mi:ss text. Hour 09 and minute 30 give >= '09:30:00' on any date. Either list being
        // past its first item switches the clause on.
        if (ddlFromHour.SelectedIndex > 0 || ddlFromMinute.SelectedIndex > 0)
        {
            SearchCondition = SearchCondition + " AND Convert(varchar,start_time,108) >=''" + ddlFromHour.SelectedValue + ":" + ddlFromMinute.SelectedValue + ":00''";
        }
        if (ddlToHour.SelectedIndex > 0 || ddlToMinute.SelectedIndex > 0)
        {
            SearchCondition = SearchCondition + " AND Convert(varchar,start_time,108) <=''" + ddlToHour.SelectedValue + ":" + ddlToMinute.SelectedValue + ":00''";
        }
        if (rbCallEndAt.SelectedIndex == 1)
        {
            SearchCondition = SearchCondition + " AND acd_time IS NULL";
        }
        if (rbCallEndAt.SelectedIndex == 2)
        {
            SearchCondition = SearchCondition + " AND acd_time IS NOT NULL AND agent_time IS NULL";
        }
        if (rbCallEndAt.SelectedIndex == 3)
        {
            SearchCondition = SearchCondition + " AND agent_time IS NOT NULL";
        }
        // For the group-level reports, the In or Out choice also keeps rows whose out_in is ACD;
        // every other report matches In or Out exactly.
        if (rbReportType.SelectedValue == "Group Abandon" || rbReportType.SelectedValue == "Group Answered" || rbReportType.SelectedValue == "Group Performance" || rbReportType.SelectedValue == "Group Performance Combined" || rbReportType.SelectedValue == "Service Response Performance" || rbReportType.SelectedValue == "Average Response Speed" || rbReportType.SelectedValue == "Group Queue")
        {
            if (rbCallType.SelectedIndex == 1 && rbCallType.Enabled == true)
            {
                SearchCondition = SearchCondition + " AND (CDR.out_in = ''In'' OR CDR.out_in = ''ACD'') ";
            }
            if (rbCallType.SelectedIndex == 2 && rbCallType.Enabled == true)
            {
                SearchCondition = SearchCondition + " AND (CDR.out_in = ''Out'' OR CDR.out_in = ''ACD'')";
            }
        }
        else
        {
            if (rbCallType.SelectedIndex == 1 && rbCallType.Enabled == true)
            {
                SearchCondition = SearchCondition + " AND (CDR.out_in = ''In'') ";
            }
            if (rbCallType.SelectedIndex == 2 && rbCallType.Enabled == true)
            {
                SearchCondition = SearchCondition + " AND (CDR.out_in = ''Out'')";
            }
        }
        // rbCallType1 index 1 excludes rows with Call_Type -1, and index 2 keeps only those rows;
        // the clauses apply only while the control is enabled.
        if (rbCallType1.SelectedIndex == 1 && rbCallType1.Enabled == true)
        {
            SearchCondition = SearchCondition + " AND Call_Type <> -1";
        }
        // Index 0 of Disconnected_by means no filter; any other selection is used as the LIKE
        // pattern for Reason.
        if (Disconnected_by.SelectedIndex > 0 && Disconnected_by.Enabled == true)
        {
            SearchCondition = SearchCondition + " AND Reason LIKE ''" + Disconnected_by.SelectedValue + "'' ";
        }
        if (rbCallType1.SelectedIndex == 2 && rbCallType1.Enabled == true)
        {
            SearchCondition = SearchCondition + " AND Call_Type = -1";
        }
        // Users other than "admin" are limited by their User_Master row. If both extension bounds
        // are set, Phone_No must fall in that inclusive range; if only one is set, Phone_No must
        // equal it; if neither is set, no extension clause is added.
        if (Convert.ToString(Session["UserName"]) != "admin")
        {
            // This query runs immediately, so the session user name is quoted only once with
            // doubled apostrophes, not with the nested quoting used in SearchCondition.
            dtTemp = FunctionClassObj.GetData("SELECT Group_Id,Extention_From,Extention_To FROM User_Master WHERE User_Name = '" + Convert.ToString(Session["UserName"]).Replace("'", "''") + "'");
            if (!string.IsNullOrEmpty(dtTemp.Rows[0]["Extention_From"].ToString()) && !string.IsNullOrEmpty(dtTemp.Rows[0]["Extention_To"].ToString()))
            {
                SearchCondition = SearchCondition + " AND CDR.Phone_No >= ''" + QuoteNestedLiteral(dtTemp.Rows[0]["Extention_From"].ToString()) + "'' AND CDR.Phone_No <= ''" + QuoteNestedLiteral(dtTemp.Rows[0]["Extention_To"].ToString()) + "''";
            }
            else if (!string.IsNullOrEmpty(dtTemp.Rows[0]["Extention_From"].ToString()))
            {
                SearchCondition = SearchCondition + " AND CDR.Phone_No = ''" + QuoteNestedLiteral(dtTemp.Rows[0]["Extention_From"].ToString()) + "''";
            }
            else if (!string.IsNullOrEmpty(dtTemp.Rows[0]["Extention_To"].ToString()))
            {
                SearchCondition = SearchCondition + " AND CDR.Phone_No = ''" + QuoteNestedLiteral(dtTemp.Rows[0]["Extention_To"].ToString()) + "''";
            }
            // A group id above zero restricts calls to that group through either the extension's
            // group or the DID's group.
            if (FunctionClassObj.StringToInt(dtTemp.Rows[0]["Group_Id"].ToString()) > 0)
            {
                SearchCondition = SearchCondition + " AND (Admin_Extention_Master.Group_Id = " + dtTemp.Rows[0]["Group_Id"].ToString() + " OR DID_Master.Group_Id = " + dtTemp.Rows[0]["Group_Id"].ToString() + " )";
            }
        }
        // A group picked on the form adds its own clause alongside any user-group clause. For a
        // non-admin user, both clauses must match.
        if (Group_Id.SelectedIndex > 0)
        {
            SearchCondition = SearchCondition + " AND (Admin_Extention_Master.Group_Id = " + Group_Id.SelectedValue + " OR DID_Master.Group_Id = " + Group_Id.SelectedValue + " )";
        }
        // This is stored before the report-specific conditions below; those are kept under
        // separate session keys.
        Session["GroupSearchCondition"] = SearchCondition;
        // The DID email report needs a DID. Apostrophes are stripped before the emptiness check,
        // so an entry of only quote marks is rejected too.
        if (rbReportType.SelectedValue == "Date Wise CDR DID Email")
        {
            DIDSearchCondition = "";
            if (string.IsNullOrEmpty(Did_From.Text.Replace("'", "").Trim()))
            {
                lblMessage.Text = "DID number required for email report";
                lblMessage.Visible = true;
                return;
            }
            // This condition is quoted at one level only and uses DID_No without the CDR prefix.
            // It is therefore built separately rather than taken from SearchCondition.
            if (Did_From.Text.Trim() != "")
            {
                DIDSearchCondition = DIDSearchCondition + " AND DID_No " + ddlDidFrom.SelectedValue + " '" + Did_From.Text.Trim().Replace("'", "''") + "'";
            }
            if (Did_To.Text.Trim() != "")
            {
                DIDSearchCondition = DIDSearchCondition + " AND DID_No " + ddlDIDTo.SelectedValue + " '" + Did_To.Text.Trim().Replace("'", "''") + "'";
            }

            Session["sDIDCondition"] = DIDSearchCondition;
        }
        lblMessage.Text = SearchCondition;
        // The "Type 2" performance report filters a different source. The agent, campaign and date
        // filters are rebuilt against AMS_Log.Agent_Name, Campaign_Master.ACD_Code and Log_Date,
        // starting from an empty string.
        if (rbReportType.SelectedValue == "Datewise Performance Report Type 2")
        {
            pInCondition = "";
            SearchCondition = "";
            for (i = 0; i < ddlAgentName.Items.Count; i++)
            {
                if (ddlAgentName.Items[i].Selected && ddlAgentName.Items[i].Text != "--Select--")
                {
                    if (pInCondition != "")
                    {
                        pInCondition = pInCondition + " OR ";
                    }
                    pInCondition = pInCondition + " AMS_Log.Agent_Name = ''" + QuoteNestedLiteral(ddlAgentName.Items[i].Text) + "''";
                }
            }
            if (pInCondition != "")
            {
                SearchCondition = SearchCondition + " AND (" + pInCondition + ")";
            }
            pInCondition = "";
            for (i = 0; i < ddlCAmpaign.Items.Count; i++)
            {
                if (ddlCAmpaign.Items[i].Selected && ddlCAmpaign.Items[i].Text != "--Select--")
                {
                    if (pInCondition != "")
                    {
                        pInCondition = pInCondition + ",";
                    }
                    pInCondition = pInCondition + ddlCAmpaign.Items[i].Value;
                }
            }
            if (pInCondition != "")
            {
                SearchCondition = SearchCondition + (SearchCondition = SearchCondition + " AND Campaign_Master.ACD_Code IN(" + pInCondition + ")");
            }
            if (FromDate.Text.Trim() != "")
            {

                SearchCondition = SearchCondition + " AND Log_Date " + ddlfromCompare.SelectedValue + "''" + QuoteNestedLiteral(FunctionClassObj.ConvertMdy(FromDate.Text.Trim())) + " " + FromHour.SelectedValue + ":" + FromMinut.SelectedValue + "''";
            }
            if (ToDate.Text.Trim() != "")
            {
                SearchCondition = SearchCondition + " AND Log_Date " + ddlToCompare.SelectedValue + "''" + QuoteNestedLiteral(FunctionClassObj.ConvertMdy(ToDate.Text.Trim())) + " " + ToHour.SelectedValue + ":" + ToMinute.SelectedValue + "''";
            }
            // As with start_time, style 108 compares only the hh:mi:ss part of Log_Date.
            if (ddlFromHour.SelectedIndex > 0 || ddlFromMinute.SelectedIndex > 0)
            {
                SearchCondition = SearchCondition + " AND Convert(varchar,Log_Date,108) >=''" + ddlFromHour.SelectedValue + ":" + ddlFromMinute.SelectedValue + ":00''";
            }
            if (ddlToHour.SelectedIndex > 0 || ddlToMinute.SelectedIndex > 0)
            {
                SearchCondition = SearchCondition + " AND Convert(varchar,Log_Date,108) <=''" + ddlToHour.SelectedValue + ":" + ddlToMinute.SelectedValue + ":00''";
            }
            Session["AMSSearchCondition"] = SearchCondition;
        }
        // For group reports the report name sent to Report.aspx has rbTimeWise.SelectedValue
        // appended, so one report type can open different time-wise variants.
        if (rbReportType.SelectedValue == "Group Abandon" || rbReportType.SelectedValue == "Group Answered" || rbReportType.SelectedValue == "Group Performance" || rbReportType.SelectedValue == "Group Performance Combined" || rbReportType.SelectedValue == "Service Response Performance" || rbReportType.SelectedValue == "Average Response Speed" || rbReportType.SelectedValue == "Group Queue")
        {
            // Only the date text is passed through JavaScriptStringEncode, because it is free user
            // input inside a single-quoted JavaScript string. The other parts come from list
            // values. The final true makes ScriptManager wrap the call in script tags.
            ScriptManager.RegisterClientScriptBlock(this, GetType(), "", string.Concat(new string[]
			{
				"window.open('Report.aspx?ReportName=",
				rbReportType.SelectedValue,
				rbTimeWise.SelectedValue,
				"&ReportTo=",
				ReportTo.SelectedValue,
				"&StartTime=",
				HttpUtility.JavaScriptStringEncode(FromDate.Text.Trim()),
				" ",
				FromHour.SelectedValue,
				":",
				FromMinut.SelectedValue,
				"&EndTime=",
				HttpUtility.JavaScriptStringEncode(ToDate.Text.Trim()),
				" ",
				ToHour.SelectedValue,
				":",
				ToMinute.SelectedValue,
				"&Duration=",
				Duration.SelectedValue,
				"','Report','channelmode=yes,resizable=yes,titlebar=no,scrollbars=yes')"
			}), true);
        }
        else
        {
            // Other reports get the plain report name; all remaining query-string parts match the
            // group branch.
            ScriptManager.RegisterClientScriptBlock(this, GetType(), "", string.Concat(new string[]
			{
				"window.open('Report.aspx?ReportName=",
				rbReportType.SelectedValue,
				"&ReportTo=",
				ReportTo.SelectedValue,
				"&StartTime=",
				HttpUtility.JavaScriptStringEncode(FromDate.Text.Trim()),
				" ",
				FromHour.SelectedValue,
				":",
				FromMinut.SelectedValue,
				"&EndTime=",
				HttpUtility.JavaScriptStringEncode(ToDate.Text.Trim()),
				" ",
				ToHour.SelectedValue,
				":",
				ToMinute.SelectedValue,
				"&Duration=",
				Duration.SelectedValue,
				"','Report','channelmode=yes,resizable=yes,titlebar=no,scrollbars=yes')"
			}), true);
        }
    }
    /// <summary>
    /// Rebinds the campaign and agent lists to the selected processes. The IN list is seeded with
    /// "0" so it is never empty: no selection gives IN (0), and processes 3 and 5 give IN (0,3,5).
    /// </summary>
    protected void ddlProcess_SelectedIndexChanged(object sender, EventArgs e)
    {
        string pInCondition = "0";
        for (int i = 0; i < ddlProcess.Items.Count; i++)
        {
            if (ddlProcess.Items[i].Selected && ddlProcess.Items[i].Text != "--Select--")
            {
                pInCondition = pInCondition + "," + ddlProcess.Items[i].Value;
            }
        }
        FunctionClassObj.BindListBox(ref ddlCAmpaign, "SELECT ACD_Code,Campaign_Name FROM Campaign_Master WHERE Status ='True' AND Process_Id IN (" + pInCondition + ") ORDER BY Campaign_Name");
        FunctionClassObj.BindListBox(ref ddlAgentName, "SELECT Agent_Name,Agent_Name AgentName FROM Admin_Agent_Master WHERE Disable ='False' AND PID IN (" + pInCondition + ")ORDER BY Agent_Name");
    }
    protected void rbReportType_SelectedIndexChanged(object sender, EventArgs e)
    {
    }
    /// <summary>
    /// Null becomes an empty string. Each apostrophe becomes four, which leaves one apostrophe
    /// after the two levels of quoting used in the conditions: O'Neil becomes O''''Neil.
    /// </summary>
    private static string QuoteNestedLiteral(string value)
    {
        return (value ?? string.Empty).Replace("'", "''''");
    }
    /// <summary>
    /// Duration can be chosen only when rbTimeWise is past its first option.
    /// </summary>
    protected void rbTimeWise_SelectedIndexChanged(object sender, EventArgs e)
    {
        if (rbTimeWise.SelectedIndex == 0)
        {
            Duration.Enabled = false;
        }
        else
        {
            Duration.Enabled = true;
        }
    }
    /// <summary>
    /// Page method for auto-completion that returns up to ten "Campaign_Name - DID_No" strings,
    /// ordered by DID_No, for campaigns that have a non-empty DID.
    /// </summary>
    [System.Web.Script.Services.ScriptMethod, System.Web.Services.WebMethod]
    public static string[] GetCompletionList(string prefixText, int count, string contextKey)
    {
        FunciotnClass aObjFnClass = new FunciotnClass();
        DataTable dt;
        string safePrefix = prefixText.Replace("'", "''");
        // Prefixes shorter than four characters match only the start of Campaign_Name ("ab" gives
        // LIKE 'ab%'). Longer ones match anywhere ("abcd" gives LIKE '%abcd%'). The DID_No
        // comparison has no wildcard added, so it matches only the DID text itself.
        if (prefixText.Length < 4)
        {
            dt = aObjFnClass.GetData("SELECT TOP 10 Campaign_Name + ' - ' + DID_No FROM Campaign_Master WHERE DID_No IS NOT NULL AND DID_No <> '' AND (Campaign_Name LIKE '" + safePrefix + "%' OR DID_No LIKE '" + safePrefix + "') ORDER BY DID_No");
        }
        else
        {
            dt = aObjFnClass.GetData("SELECT TOP 10 Campaign_Name + ' - ' + DID_No FROM Campaign_Master WHERE DID_No IS NOT NULL AND DID_No <> '' AND (Campaign_Name LIKE '%" + safePrefix + "%' OR DID_No LIKE '" + safePrefix + "') ORDER BY DID_No");
        }
        // Copies the first column of each row into the result array, which is empty when no rows
        // match.
        string[] items = new string[dt.Rows.Count];
        int i = 0;
        while (i < dt.Rows.Count)
        {
            items[i] = dt.Rows[i][0].ToString();
            i++;
        }
        return items;
    }
    /// <summary>
    /// When a suggestion such as "Sales - 12345" is picked, this keeps the text after the last '-'
    /// and trims it, leaving "12345". Text without '-' is left as typed.
    /// </summary>
    protected void Did_From_TextChanged(object sender, EventArgs e)
    {
        if (Did_From.Text.Contains("-"))
        {
            string[] strArr = Did_From.Text.Split(new char[] { '-' });

            // Split always returns at least one element, so the last element exists whenever this
            // runs.
            if (strArr.Length > 0)
            {
                Did_From.Text = strArr[strArr.Length - 1].Trim();
            }
        }

    }
    /// <summary>
    /// Runs the same query and returns the same suggestions as GetCompletionList.
    /// </summary>
    [System.Web.Script.Services.ScriptMethod, System.Web.Services.WebMethod]
    public static string[] GetCompletionList1(string prefixText, int count, string contextKey)
    {
        FunciotnClass aObjFnClass = new FunciotnClass();
        DataTable dt;
        string safePrefix = prefixText.Replace("'", "''");
        if (prefixText.Length < 4)
        {
            dt = aObjFnClass.GetData("SELECT TOP 10 Campaign_Name + ' - ' + DID_No FROM Campaign_Master WHERE DID_No IS NOT NULL AND DID_No <> '' AND (Campaign_Name LIKE '" + safePrefix + "%' OR DID_No LIKE '" + safePrefix + "') ORDER BY DID_No");
        }
        else
        {
            dt = aObjFnClass.GetData("SELECT TOP 10 Campaign_Name + ' - ' + DID_No FROM Campaign_Master WHERE DID_No IS NOT NULL AND DID_No <> '' AND (Campaign_Name LIKE '%" + safePrefix + "%' OR DID_No LIKE '" + safePrefix + "') ORDER BY DID_No");
        }
        string[] items = new string[dt.Rows.Count];
        int i = 0;
        while (i < dt.Rows.Count)
        {
            items[i] = dt.Rows[i][0].ToString();
            i++;
        }
        return items;
    }
    /// <summary>
    /// Applies the same last-'-' trimming as Did_From_TextChanged to the upper DID bound.
    /// </summary>
    protected void Did_To_TextChanged(object sender, EventArgs e)
    {
        if (Did_To.Text.Contains("-"))
        {
            string[] strArr = Did_To.Text.Split(new char[] { '-' });

            if (strArr.Length > 0)
            {
                Did_To.Text = strArr[strArr.Length - 1].Trim();
            }
        }
    }
}
