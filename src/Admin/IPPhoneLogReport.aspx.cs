/*
 * Builds a filter for an IP phone log report from the page's controls and opens the report in a
 * new window. On first load it fills the date and time defaults and the process and agent lists.
 * Choosing processes rebinds the campaign and agent lists to those processes. The search click
 * turns every filled field and selected list item into an AND-joined condition string. It stores
 * that string in session and opens Report.aspx with the report type, recipient and time range in
 * the query string.
 */
using System;
using System.Globalization;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

public partial class Admin_IPPhoneLogReport : MyDataPage
{
    /// <summary>
    /// Defaults are set only on the first request, so postbacks keep what the user chose. Both
    /// dates default to today and the end time to the current hour and minute. The format string's
    /// trailing space stays in the text boxes; later reads call Trim.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            FromDate.Text = System.DateTime.Now.ToString("dd/MM/yyyy ");
            ToDate.Text = System.DateTime.Now.ToString("dd/MM/yyyy ");
            ToHour.SelectedValue = System.DateTime.Now.ToString("HH");
            ToMinute.SelectedValue = System.DateTime.Now.ToString("mm");

            FunctionClassObj.BindListBox(ref ddlProcess, "SELECT Pid,Process_Name FROM  Process order by process_name ");
            FunctionClassObj.BindListBox(ref ddlAgentName, "SELECT Agent_Name,Agent_Name AgentName FROM Admin_Agent_Master WHERE Disable ='False' ORDER BY Agent_Name");
        }
    }

    /// <summary>
    /// Rebuilds the campaign and agent lists from the processes currently selected. Items showing
    /// "--Select--" and values that are not whole numbers are ignored.
    /// </summary>
    protected void ddlProcess_SelectedIndexChanged(object sender, EventArgs e)
    {
        // Starting at "0" keeps the IN list from ever being empty. For example, selecting
        // processes 3 and 7 gives "0,3,7", and selecting none gives just "0".
        string processId = "0";
        for (int i = 0; i < ddlProcess.Items.Count; i++)
        {
            if (ddlProcess.Items[i].Selected && ddlProcess.Items[i].Text != "--Select--")
            {
                string id = ToIdLiteral(ddlProcess.Items[i].Value);
                if (id != null)
                {
                    processId = processId + "," + id;
                }
            }
        }

        FunctionClassObj.BindListBox(ref ddlCAmpaign, "SELECT Campaign_Id,Campaign_Name FROM Campaign_Master WHERE Status ='True' AND Process_Id IN (" + processId + ")  ORDER BY Campaign_Name");
        FunctionClassObj.BindListBox(ref ddlAgentName, "SELECT Agent_Name,Agent_Name AgentName FROM Admin_Agent_Master WHERE Disable ='False' AND PId IN (" + processId + ") ORDER BY Agent_Name");

    }
    /// <summary>
    /// Every clause added here begins with " AND ". The result is therefore either empty or a chain
    /// of AND terms, in the order the controls are checked below.
    /// </summary>
    protected void imgBtnSearch_Click(object sender, ImageClickEventArgs e)
    {
        string Condition = "";

        if (txtExtentionNo.Text.Trim() != "")
        {
            // The dropdown's selected value is placed directly as the comparison operator. Single
            // quotes in the typed extension are doubled so the value stays inside its SQL string
            // literal.
            Condition = Condition + " AND Ext_No " + ddlExtFrom.SelectedValue + "'" + txtExtentionNo.Text.Trim().Replace("'", "''") + "'";
        }
        if (txtToExtentionNo.Text.Trim() != "")
        {
            Condition = Condition + " AND  Ext_No " + ddlExtTo.SelectedValue + "'" + txtToExtentionNo.Text.Trim().Replace("'", "''") + "'";
        }
        if (FromDate.Text.Trim() != "")
        {
            // The from date is passed through FunctionClassObj.ConvertMdy. A null result becomes
            // an empty string. The chosen hour and minute are appended after a space inside the
            // same quoted literal.
            Condition = Condition + " AND Log_Date " + ddlfromCompare.SelectedValue + "'" +  (FunctionClassObj.ConvertMdy( FromDate.Text.Trim()) ?? "").Replace("'", "''") + " " + FromHour.SelectedValue + ":" + FromMinut.SelectedValue + "'";
        }
        if (ToDate.Text.Trim() != "")
        {
            Condition = Condition + " AND Log_Date " + ddlToCompare.SelectedValue + "'" + (FunctionClassObj.ConvertMdy(ToDate.Text.Trim()) ?? "").Replace("'", "''") + " " + ToHour.SelectedValue + ":" + ToMinute.SelectedValue + "'";
        }

        // Index 0 adds no status filter; only the second and third entries restrict the status.
        if (XliteStatus.SelectedIndex == 1)
        {
            Condition = Condition + " AND XLite_Status ='Login'";
        }

        if (XliteStatus.SelectedIndex == 2)
        {
            Condition = Condition + " AND XLite_Status ='Logout'";
        }

        // Selected processes are joined with OR inside one parenthesised group, so they form a
        // single AND term. For example, ids 3 and 7 give "( Process_id =3 OR Process_id =7)".
        string ProcessCondition = "";
        for (int i = 0; i < ddlProcess.Items.Count; i++)
        {
            string processIdValue = ToIdLiteral(ddlProcess.Items[i].Value);
            if (ddlProcess.Items[i].Selected && ddlProcess.Items[i].Text != "--Select--" && processIdValue != null)
            {
                if (ProcessCondition == "")
                {
                    ProcessCondition = ProcessCondition + "( Process_id =" + processIdValue;
                }
                else
                {
                    ProcessCondition = ProcessCondition + " OR Process_id =" + processIdValue;
                }
            }
        }
        if (ProcessCondition != "")
        {
            ProcessCondition = ProcessCondition + ")";
            Condition = Condition + " AND " + ProcessCondition;
        }

        string CampaignCondition = "";
        for (int i = 0; i < ddlCAmpaign.Items.Count; i++)
        {
            string campaignIdValue = ToIdLiteral(ddlCAmpaign.Items[i].Value);
            if (ddlCAmpaign.Items[i].Selected && ddlCAmpaign.Items[i].Text != "--Select--" && campaignIdValue != null)
            {
                if (CampaignCondition == "")
                {
                    CampaignCondition = CampaignCondition + "( Campaign_Id =" + campaignIdValue;
                }
                else
                {
                    CampaignCondition = CampaignCondition + " OR Campaign_Id =" + campaignIdValue;
                }
            }
        }
        if (CampaignCondition != "")
        {
            CampaignCondition = CampaignCondition + ")";
            Condition = Condition + " AND " + CampaignCondition;
        }

        // Agents are matched by the item's display text, with single quotes doubled, rather than
        // by a numeric id.
        string AgentCondition = "";
        for (int i = 0; i < ddlAgentName.Items.Count; i++)
        {
            if (ddlAgentName.Items[i].Selected && ddlAgentName.Items[i].Text != "--Select--")
            {
                if (AgentCondition == "")
                {
                    AgentCondition = AgentCondition + "( Agent_Name ='" + ddlAgentName.Items[i].Text.Replace("'", "''") + "'";
                }
                else
                {
                    AgentCondition = AgentCondition + " OR Agent_Name ='" + ddlAgentName.Items[i].Text.Replace("'", "''") + "'";
                }
            }
        }
        if (AgentCondition != "")
        {
            AgentCondition = AgentCondition + ")";
            Condition = Condition + " AND " + AgentCondition;
        }

        // The built condition is handed on through session under this key. The report window
        // receives only the display parameters in its query string.
        Session["IPPhoneSearchCondition"] = Condition;

        // The typed dates are JavaScript-string encoded before going into the script. The hour and
        // minute come from the dropdowns and are added unencoded.
        ScriptManager.RegisterClientScriptBlock(this, GetType(), "",
            "window.open('Report.aspx?IPReportName=" + rbReportType.SelectedValue +
            "&ReportTo=" + ReportTo.SelectedValue +
            "&StartTime=" + HttpUtility.JavaScriptStringEncode(FromDate.Text.Trim()) + " " + FromHour.SelectedValue + ":" + FromMinut.SelectedValue +
            "&EndTime=" + HttpUtility.JavaScriptStringEncode(ToDate.Text.Trim()) + " " + ToHour.SelectedValue + ":" + ToMinute.SelectedValue +
            "','XLiteReport','channelmode=yes,resizable=yes,titlebar=no,scrollbars=yes')", true);
    }

    /// <summary>
    /// Returns the value re-printed as an invariant-culture integer, or null when it does not parse
    /// as a long. For example, " 42" gives "42" because NumberStyles.Integer allows surrounding
    /// whitespace, while "abc" gives null and is skipped by the callers.
    /// </summary>
    private static string ToIdLiteral(string value)
    {
        long id;
        if (long.TryParse(value, NumberStyles.Integer, CultureInfo.InvariantCulture, out id))
        {
            return id.ToString(CultureInfo.InvariantCulture);
        }
        return null;
    }
}
