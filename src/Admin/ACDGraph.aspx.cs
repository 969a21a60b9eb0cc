/*
 * Admin search page that turns its filter controls into a SQL condition fragment for call records
 * and then opens a report window. On first load, Page_Load fills the process, agent and status
 * list boxes, sets both dates to today and sets the end time to 23:59. Choosing processes rebinds
 * the campaign and agent lists to those processes. On search, imgBtnSearch_Click rejects quoted
 * text and non-numeric durations, appends one AND clause for each filled filter and limits
 * non-admin users to their extension range and group. It then stores the condition and the
 * selected status values in session, plus a DID condition for report type 13, and registers a
 * script that opens the chosen report page.
 */
using System;
using System.Globalization;
using System.Web.UI;
using ASP;

public class Admin_ACDGraph : MyDataPage, System.Web.SessionState.IRequiresSessionState
{
    /// <summary>
    /// Typed views of Context.Profile and Context.ApplicationInstance, cast to the generated
    /// profile and global application classes.
    /// </summary>
    protected System.Web.Profile.DefaultProfile Profile => (System.Web.Profile.DefaultProfile)Context.Profile;

    protected ASP.global_asax ApplicationInstance => (ASP.global_asax)Context.ApplicationInstance;

    protected global::System.Web.UI.WebControls.ListBox ddlProcess;

    /// <summary>
    /// Its item values are joined unquoted into an IN list of ACD codes, so they must be plain
    /// numbers.
    /// </summary>
    protected global::System.Web.UI.WebControls.ListBox ddlCAmpaign;

    protected global::System.Web.UI.WebControls.RadioButtonList rbReportType;

    /// <summary>
    /// Selected index 0 adds no clause; indexes 1 to 3 each add a different acd_time and agent_time
    /// null test.
    /// </summary>
    protected global::System.Web.UI.WebControls.RadioButtonList rbCallEndAt;

    protected global::System.Web.UI.WebControls.RadioButtonList rbCallType;

    protected global::System.Web.UI.WebControls.RadioButtonList rbCallType1;

    protected global::System.Web.UI.WebControls.RadioButtonList rbReportType2;

    protected global::System.Web.UI.WebControls.ImageButton imgBtnSearch;

    protected global::System.Web.UI.WebControls.Panel pnlSearchBtn;

    protected global::AjaxControlToolkit.AlwaysVisibleControlExtender pnlSearchBtn_AlwaysVisibleControlExtender;

    protected global::System.Web.UI.WebControls.ListBox ddlAgentName;

    protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator1;

    protected global::AjaxControlToolkit.ValidatorCalloutExtender RequiredFieldValidator1_ValidatorCalloutExtender;

    protected global::System.Web.UI.WebControls.ListBox Acd_Status;

    protected global::System.Web.UI.WebControls.RadioButtonList Disconnected_by;

    protected global::System.Web.UI.WebControls.DropDownList ddlfromCompare;

    protected global::System.Web.UI.WebControls.TextBox FromDate;

    protected global::System.Web.UI.WebControls.DropDownList FromHour;

    protected global::System.Web.UI.WebControls.DropDownList FromMinut;

    protected global::System.Web.UI.WebControls.DropDownList ddlToCompare;

    protected global::System.Web.UI.WebControls.TextBox ToDate;

    protected global::System.Web.UI.WebControls.DropDownList ToHour;

    protected global::System.Web.UI.WebControls.DropDownList ToMinute;

    protected global::System.Web.UI.WebControls.DropDownList ddlDidFrom;

    protected global::System.Web.UI.WebControls.TextBox Did_From;

    protected global::System.Web.UI.WebControls.DropDownList ddlDIDTo;

    protected global::System.Web.UI.WebControls.TextBox Did_To;

    protected global::System.Web.UI.WebControls.DropDownList ddlExtFrom;

    protected global::System.Web.UI.WebControls.TextBox txtExtentionNo;

    protected global::System.Web.UI.WebControls.DropDownList ddlExtTo;

    protected global::System.Web.UI.WebControls.TextBox txtToExtentionNo;

    protected global::System.Web.UI.WebControls.DropDownList ddlCalled;

    protected global::System.Web.UI.WebControls.TextBox txtCalled;

    protected global::System.Web.UI.WebControls.DropDownList ddlToCalled;

    protected global::System.Web.UI.WebControls.TextBox txtToCalled;

    protected global::System.Web.UI.WebControls.DropDownList ddlTrunkFrom;

    protected global::System.Web.UI.WebControls.TextBox txtTrunkFrom;

    protected global::System.Web.UI.WebControls.DropDownList ddlTrunkTo;

    protected global::System.Web.UI.WebControls.TextBox txtTrunkTo;

    protected global::System.Web.UI.WebControls.DropDownList ddlIVROption;

    protected global::System.Web.UI.WebControls.TextBox txtIVROption;

    protected global::System.Web.UI.WebControls.DropDownList ddlIVROptionTo;

    protected global::System.Web.UI.WebControls.TextBox txtIVROptionTo;

    protected global::System.Web.UI.WebControls.DropDownList ddlFromHour;

    protected global::System.Web.UI.WebControls.DropDownList ddlFromMinute;

    protected global::System.Web.UI.WebControls.DropDownList ddlToHour;

    protected global::System.Web.UI.WebControls.DropDownList ddlToMinute;

    protected global::System.Web.UI.WebControls.TextBox txtMinDuration;

    protected global::System.Web.UI.WebControls.CompareValidator CompareValidator5;

    protected global::System.Web.UI.WebControls.TextBox txtMaxDuration;

    protected global::System.Web.UI.WebControls.CompareValidator CompareValidator6;

    protected global::System.Web.UI.WebControls.Label lblMessage;

    protected global::AjaxControlToolkit.CalendarExtender CalendarExtender1;

    protected global::AjaxControlToolkit.CalendarExtender CalendarExtender2;

    protected global::System.Web.UI.UpdatePanel UpdatePanel1;

    /// <summary>
    /// Binding and defaults run only on the first request, so view state keeps the user's
    /// selections on later postbacks.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            FunctionClassObj.BindListBox(ref ddlProcess, "SELECT Pid,Process_Name FROM Process WHERE IsClosed = 0 AND IsBackend = 0 ORDER BY Process_Name");
            FunctionClassObj.BindListBox(ref ddlAgentName, "SELECT Agent_Name,Agent_Name AgentName FROM Admin_Agent_Master WHERE Disable ='False' ORDER BY Agent_Name");
            FunctionClassObj.BindListBox(ref Acd_Status, "SELECT Value_Name,Display_Name FROM CDR_State_Master ORDER BY Display_Name");
            // Both dates are written as dd/MM/yyyy, and the search handler passes this text to
            // FunctionClassObj.ConvertMdy when it builds the start_Time bounds.
            FromDate.Text = ToDate.Text = DateTime.Now.ToString("dd/MM/yyyy");
            ToHour.SelectedValue = "23";
            ToMinute.SelectedValue = "59";
        }
    }

    /// <summary>
    /// Builds SearchCondition as a chain of clauses, each starting with " AND ", so an empty string
    /// means no filter. Values are placed between doubled quotes (''), and the doubled-quote
    /// pattern is kept throughout. Every early return leaves the session untouched, apart from the
    /// report-type-13 check, which runs after the main condition has been stored.
    /// </summary>
    protected void imgBtnSearch_Click(object sender, ImageClickEventArgs e)
    {
        string SearchCondition = string.Empty;
        string DIDSearchCondition = string.Empty;
        // Any apostrophe in these free-text boxes stops the search before anything is built,
        // because their values are later placed between the quote marks unchanged.
        if (ContainsQuote(txtCalled.Text, txtToCalled.Text, txtExtentionNo.Text, txtToExtentionNo.Text, Did_From.Text, Did_To.Text, txtIVROption.Text, txtIVROptionTo.Text, txtTrunkFrom.Text, txtTrunkTo.Text, FromDate.Text, ToDate.Text))
        {
            lblMessage.Text = "Invalid character in filter value";
            lblMessage.Visible = true;
            return;
        }
        // Durations are appended as bare numbers, so each one must parse. For example, "12.5" and
        // "-3" pass, while "1,000" and "1e3" fail.
        if (!IsNumberOrEmpty(txtMinDuration.Text) || !IsNumberOrEmpty(txtMaxDuration.Text))
        {
            lblMessage.Text = "Duration must be a number";
            lblMessage.Visible = true;
            return;
        }
        // Each text filter uses its companion drop-down's value as the comparison operator. If
        // ddlCalled holds ">=" and txtCalled holds "500", this appends " AND CDR.called_no >=
        // ''500''". The From and To pair on one column lets the user form a range.
        if (txtCalled.Text.Trim() != "")
        {
            SearchCondition = SearchCondition + " AND CDR.called_no " + ddlCalled.SelectedValue + " ''" + txtCalled.Text.Trim() + "''";
        }
        if (txtToCalled.Text.Trim() != "")
        {
            SearchCondition = SearchCondition + " AND CDR.called_no " + ddlToCalled.SelectedValue + " ''" + txtToCalled.Text.Trim() + "''";
        }
        if (txtExtentionNo.Text.Trim() != "")
        {
            SearchCondition = SearchCondition + " AND CDR.phone_no " + ddlExtFrom.SelectedValue + " ''" + txtExtentionNo.Text.Trim() + "''";
        }
        if (txtToExtentionNo.Text.Trim() != "")
        {
            SearchCondition = SearchCondition + " AND CDR.phone_no " + ddlExtTo.SelectedValue + " ''" + txtToExtentionNo.Text.Trim() + "''";
        }
        if (Did_From.Text.Trim() != "")
        {
            SearchCondition = SearchCondition + " AND CDR.did_No " + ddlDidFrom.SelectedValue + " ''" + Did_From.Text.Trim() + "''";
        }
        if (Did_To.Text.Trim() != "")
        {
            SearchCondition = SearchCondition + " AND CDR.did_No " + ddlDIDTo.SelectedValue + " ''" + Did_To.Text.Trim() + "''";
        }
        if (txtIVROption.Text.Trim() != "")
        {
            SearchCondition = SearchCondition + " AND CDR.LastIVRDigit " + ddlIVROption.SelectedValue + " ''" + txtIVROption.Text.Trim() + "''";
        }
        if (txtIVROptionTo.Text.Trim() != "")
        {
            SearchCondition = SearchCondition + " AND CDR.LastIVRDigit " + ddlIVROptionTo.SelectedValue + " ''" + txtIVROptionTo.Text.Trim() + "''";
        }
        // Index 1 keeps calls with no ACD time, index 2 keeps calls that reached ACD but not an
        // agent, and index 3 keeps calls that reached an agent.
        if (rbCallEndAt.SelectedIndex == 1)
        {
            SearchCondition += " AND acd_time IS NULL ";
        }
        if (rbCallEndAt.SelectedIndex == 2)
        {
            SearchCondition += " AND agent_Time IS NULL AND acd_time IS NOT NULL ";
        }
        if (rbCallEndAt.SelectedIndex == 3)
        {
            SearchCondition += " AND agent_Time IS NOT NULL ";
        }
        // Selected agents become a single OR group. Choosing agents A and B yields " AND (
        // CDR.Agent_Name = ''A'' OR  CDR.Agent_Name = ''B'')". A quote inside a name becomes four
        // quotes, which matches the doubled quoting around the value.
        string pInCondition = "";
        for (int i = 0; i < ddlAgentName.Items.Count; i++)
        {
            // The "--Select--" placeholder item is never treated as a real choice, even when it is
            // selected.
            if (ddlAgentName.Items[i].Selected && ddlAgentName.Items[i].Text != "--Select--")
            {
                if (pInCondition != "")
                {
                    pInCondition += " OR ";
                }
                pInCondition = pInCondition + " CDR.Agent_Name = ''" + ddlAgentName.Items[i].Text.Replace("'", "''''") + "''";
            }
        }
        if (pInCondition != "")
        {
            SearchCondition = SearchCondition + " AND (" + pInCondition + ")";
        }
        // The same variable is reused for campaigns, whose values are joined with commas and no
        // quotes. Selecting codes 3 and 7 gives " AND CDR.ACD_Code IN(3,7)".
        pInCondition = "";
        for (int i = 0; i < ddlCAmpaign.Items.Count; i++)
        {
            if (ddlCAmpaign.Items[i].Selected && ddlCAmpaign.Items[i].Text != "--Select--")
            {
                if (pInCondition != "")
                {
                    pInCondition += ",";
                }
                pInCondition += ddlCAmpaign.Items[i].Value;
            }
        }
        if (pInCondition != "")
        {
            SearchCondition = SearchCondition + " AND CDR.ACD_Code IN(" + pInCondition + ")";
        }
        // The start_Time bound combines the converted date, a space and the hour and minute
        // drop-downs. For example, hour 09 and minute 30 give "<converted date> 09:30" inside
        // doubled quotes. ddlfromCompare supplies the operator.
        if (FromDate.Text.Trim() != "")
        {
            SearchCondition = SearchCondition + " AND start_Time " + ddlfromCompare.SelectedValue + "''" + FunctionClassObj.ConvertMdy(FromDate.Text.Trim()) + " " + FromHour.SelectedValue + ":" + FromMinut.SelectedValue + "''";
        }
        if (ToDate.Text.Trim() != "")
        {
            SearchCondition = SearchCondition + " AND start_Time " + ddlToCompare.SelectedValue + "''" + FunctionClassObj.ConvertMdy(ToDate.Text.Trim()) + " " + ToHour.SelectedValue + ":" + ToMinute.SelectedValue + "''";
        }
        // These are safe to append unquoted only because IsNumberOrEmpty has already accepted
        // them.
        if (txtMinDuration.Text.Trim() != "")
        {
            SearchCondition = SearchCondition + " AND durn >= " + txtMinDuration.Text.Trim();
        }
        if (txtMaxDuration.Text.Trim() != "")
        {
            SearchCondition = SearchCondition + " AND durn <= " + txtMaxDuration.Text.Trim();
        }
        if (txtTrunkFrom.Text.Trim() != "")
        {
            SearchCondition = SearchCondition + " AND trunk_no " + ddlTrunkFrom.SelectedValue + "''" + txtTrunkFrom.Text.Trim() + "''";
        }
        if (txtTrunkTo.Text.Trim() != "")
        {
            SearchCondition = SearchCondition + " AND trunk_no " + ddlTrunkTo.SelectedValue + "''" + txtTrunkTo.Text.Trim() + "''";
        }
        // This is a time-of-day window applied on every date. Style 108 renders start_time as
        // hh:mm:ss, so the check is a string comparison. Index 0 means the control is unset, but
        // once either control is set, both selected values are used, so choosing only hour 08
        // takes the minute from the first item.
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
            SearchCondition += " AND acd_time IS NULL";
        }
        if (rbCallEndAt.SelectedIndex == 2)
        {
            SearchCondition += " AND acd_time IS NOT NULL AND agent_time IS NULL";
        }
        if (rbCallEndAt.SelectedIndex == 3)
        {
            SearchCondition += " AND agent_time IS NOT NULL";
        }
        // A disabled radio list adds nothing whatever its selection. Index 1 keeps inbound calls
        // and index 2 keeps outbound calls.
        if (rbCallType.SelectedIndex == 1 && rbCallType.Enabled)
        {
            SearchCondition += " AND out_in = ''In''";
        }
        if (rbCallType.SelectedIndex == 2 && rbCallType.Enabled)
        {
            SearchCondition += " AND out_in = ''Out''";
        }
        // Index 1 excludes Call_Type -1, and index 2 (below) keeps only -1.
        if (rbCallType1.SelectedIndex == 1 && rbCallType1.Enabled)
        {
            SearchCondition += " AND Call_Type <> -1";
        }
        // The selected reason value is used as a LIKE pattern, so any wildcards in the item value
        // take effect.
        if (Disconnected_by.SelectedIndex > 0 && Disconnected_by.Enabled)
        {
            SearchCondition = SearchCondition + " AND Reason LIKE ''" + Disconnected_by.SelectedValue + "'' ";
        }
        if (rbCallType1.SelectedIndex == 2 && rbCallType1.Enabled)
        {
            SearchCondition += " AND Call_Type = -1";
        }
        // Non-admin users are limited to the settings on their own User_Master row. If no row
        // matches the session user name, Rows[0] throws.
        if (Convert.ToString(Session["UserName"]) != "admin")
        {
            dtTemp = FunctionClassObj.GetData("SELECT Group_Id,Extention_From,Extention_To FROM User_Master WHERE User_Name = '" + Convert.ToString(Session["UserName"]).Replace("'", "''") + "'");
            // When both extension bounds are set, the result is a range. When only one is set, it
            // becomes an exact match on that extension. When neither is set, no clause is added.
            if (!string.IsNullOrEmpty(dtTemp.Rows[0]["Extention_From"].ToString()) && !string.IsNullOrEmpty(dtTemp.Rows[0]["Extention_To"].ToString()))
            {
                SearchCondition = SearchCondition + " AND CDR.Phone_No >= ''" + dtTemp.Rows[0]["Extention_From"].ToString().Replace("'", "''''") + "'' AND CDR.Phone_No <= ''" + dtTemp.Rows[0]["Extention_To"].ToString().Replace("'", "''''") + "''";
            }
            else if (!string.IsNullOrEmpty(dtTemp.Rows[0]["Extention_From"].ToString()))
            {
                SearchCondition = SearchCondition + " AND CDR.Phone_No = ''" + dtTemp.Rows[0]["Extention_From"].ToString().Replace("'", "''''") + "''";
            }
            else if (!string.IsNullOrEmpty(dtTemp.Rows[0]["Extention_To"].ToString()))
            {
                SearchCondition = SearchCondition + " AND CDR.Phone_No = ''" + dtTemp.Rows[0]["Extention_To"].ToString().Replace("'", "''''") + "''";
            }
            // A positive Group_Id keeps calls whose extension or DID belongs to that group. This
            // clause names Admin_Extention_Master and DID_Master, so those tables must be in scope
            // wherever the condition is used.
            if (FunctionClassObj.StringToInt(dtTemp.Rows[0]["Group_Id"].ToString()) > 0)
            {
                SearchCondition = SearchCondition + " AND (Admin_Extention_Master.Group_Id = " + dtTemp.Rows[0]["Group_Id"].ToString() + " OR DID_Master.Group_Id = " + dtTemp.Rows[0]["Group_Id"].ToString() + " )";
            }
        }
        // The condition is stored before the report-type-13 check, so that check's early return
        // still leaves the new condition in session.
        Session["ACDGRaphCondition"] = SearchCondition;
        // Report type 13 also needs a separate DID-only condition. Unlike the main condition, it
        // uses single quotes and the unqualified DID_No column.
        if (rbReportType.SelectedIndex == 13)
        {
            DIDSearchCondition = "";
            if (string.IsNullOrEmpty(Did_From.Text.Replace("'", "").Trim()))
            {
                lblMessage.Text = "DID number required for email report";
                lblMessage.Visible = true;
                return;
            }
            if (Did_From.Text.Trim() != "")
            {
                DIDSearchCondition = DIDSearchCondition + " AND DID_No " + ddlDidFrom.SelectedValue + " '" + Did_From.Text.Trim() + "'";
            }
            if (Did_To.Text.Trim() != "")
            {
                DIDSearchCondition = DIDSearchCondition + " AND DID_No " + ddlDIDTo.SelectedValue + " '" + Did_To.Text.Trim() + "'";
            }
            Session["sDIDCondition"] = DIDSearchCondition;
        }
        pInCondition = "";
        // Selected status values are comma-joined without quotes, for example "A,B". If nothing is
        // selected, the stored value is an empty string.
        for (int i = 0; i < Acd_Status.Items.Count; i++)
        {
            if (Acd_Status.Items[i].Selected && Acd_Status.Items[i].Text != "--Select--")
            {
                pInCondition = pInCondition == "" ? Acd_Status.Items[i].Value : pInCondition + "," + Acd_Status.Items[i].Value;
            }
        }
        Session["SelectACDFields"] = pInCondition;
        lblMessage.Text = SearchCondition;
        // Index 0 opens ACDGraphReport.aspx and any other index opens ExcelAutomationPage.aspx,
        // both with rbReportType's value as ReportType. The script is registered through
        // ScriptManager so that it also runs after an UpdatePanel partial postback.
        if (rbReportType2.SelectedIndex == 0)
        {
            ScriptManager.RegisterClientScriptBlock(this, GetType(), "", "window.open('ACDGraphReport.aspx?ReportType=" + rbReportType.SelectedValue + "','Report','channelmode=yes,resizable=yes,titlebar=no,scrollbars=yes')", true);
        }
        else
        {
            ScriptManager.RegisterClientScriptBlock(this, GetType(), "", "window.open('ExcelAutomationPage.aspx?ReportType=" + rbReportType.SelectedValue + "','Report','channelmode=yes,resizable=yes,titlebar=no,scrollbars=yes')", true);
        }
    }

    /// <summary>
    /// Null entries are skipped, and the method returns true at the first apostrophe found.
    /// </summary>
    private static bool ContainsQuote(params string[] values)
    {
        foreach (string value in values)
        {
            if (value != null && value.IndexOf('\'') >= 0)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Null counts as empty. Parsing uses the invariant culture with only a sign and a decimal
    /// point allowed, so "1.5" passes and "1,5" fails.
    /// </summary>
    private static bool IsNumberOrEmpty(string value)
    {
        string trimmed = (value ?? string.Empty).Trim();
        decimal number;
        return trimmed == "" || decimal.TryParse(trimmed, NumberStyles.AllowLeadingSign | NumberStyles.AllowDecimalPoint, CultureInfo.InvariantCulture, out number);
    }

    /// <summary>
    /// The IN list starts with "0", so it is never empty even when no process is selected.
    /// Selecting processes 4 and 9 gives "0,4,9". Both the campaign and agent lists are rebound,
    /// which replaces the full agent list bound in Page_Load.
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
}
