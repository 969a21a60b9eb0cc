/*
 * Turns the Admin Report filters into SQL text, then either sends SMS to the matching records or
 * hands a report query to a preview window. The search click first requires a process. It then
 * builds record filters with Condition and adds the campaign and file ids. For Send SMS it passes
 * a master-table query to SendTemplateSMS; otherwise it joins CallLogQuery, the record filters,
 * the campaign filters and CallConditions into one query kept in Session. Every filter piece
 * begins with " AND ", so the pieces only work appended after a "WHERE 1 = 1".
 */
using System;
using System.Data;
using System.Web.UI;
using System.Web.UI.WebControls;

/// <summary>
/// The search of Admin Report: the process's calls (Call Log, PBX Call Log) that every filter of
/// the page selects, kept for the report window, or the records that the record filters select,
/// sent the chosen SMS template.
/// </summary>
public partial class cp_AdminReport
{
    protected void imgBtnSearch_Click(object sender, ImageClickEventArgs e)
    {
        // A process must be chosen before any query is built or any SMS is sent.
        if (pid <= 0)
        {
            DisplayMessage("Select the process.");
            return;
        }
        // The record filters: Master Id, Phone No, the master fields, the branch, the campaigns and files.
        string records = Condition(PlaceHolder_Master, tableMaster, "Master_Id", "") + Condition(PlaceHolder_Master, tableMaster, "Phone_No", "");
        // Each dtProcessMaster row names one extra master field and its type, and adds whatever
        // filter its controls hold.
        foreach (DataRow dr in dtProcessMaster.Rows)
        {
            records += Condition(PlaceHolder_Master, tableMaster, dr["Field_Name"].ToString(), dr["Field_Type"].ToString());
        }
        if (Branch_Name.SelectedIndex > 0)
        {
            records += " AND " + tableMaster + ".Branch_Id = " + FunctionClassObj.StringToInt(Branch_Name.SelectedValue);
        }
        string campaigns = SelectedValues(Campaign_Name), files = SelectedValues(File_Name);
        // With no campaign or file chosen, mapping stays empty and the SMS query below gets no
        // subquery.
        string mapping = (campaigns == "" ? "" : " AND " + tableCampaign + ".Campaign_Id IN (" + campaigns + ")")
            + (files == "" ? "" : " AND " + tableCampaign + ".File_Id IN (" + files + ")");
        if (rdoReportType.SelectedValue == "Send SMS")
        {
            // Campaign and file filters become a subquery on Customer_Id, so each master record is
            // returned once rather than once per campaign row.
            int sent = SendTemplateSMS("SELECT * FROM " + tableMaster + " WHERE 1 = 1" + records
                + (mapping == "" ? "" : " AND " + tableMaster + ".Master_Id IN (SELECT Customer_Id FROM " + tableCampaign + " WHERE 1 = 1" + mapping + ")"));
            // count is the number of rows SendTemplateSMS found, while sent counts only the
            // replies reported as successful.
            DisplayMessage(sent + " of " + count + " SMS sent.");
            return;
        }
        Session["searchQuery"] = CallLogQuery() + records + mapping + CallConditions();
        Session["reportHeading"] = rdoReportType.SelectedValue;
        // ReportTo index 1 opens the Excel preview; any other choice opens the page preview with
        // the records-per-page value converted to a number.
        ScriptManager.RegisterClientScriptBlock(this, GetType(), "", ReportTo.SelectedIndex == 1 ? "window.open('../Admin/PreviewReportExcel.aspx')"
            : "window.open('../Admin/PreviewReport.aspx?recordPerPageQ=" + FunctionClassObj.StringToInt(txtRecordPerPage.Text) + "')", true);
    }

    // The process's calls, each with its record, its campaign row and the names of its campaign,
    // file and branch; the columns are the ticked Fields, all of them when none is ticked.
    string CallLogQuery()
    {
        string fields = "";
        // SelectedIndex is -1 when nothing is ticked, and then every Field is listed.
        bool all = rdoReportFields.SelectedIndex < 0;
        foreach (ListItem item in rdoReportFields.Items)
        {
            // Each Field taken adds a leading comma, so ticking [Phone_No] and [City] gives
            // ",[Phone_No],[City]"; Substring(1) below drops the first comma.
            fields += item.Selected || all ? "," + item.Value : "";
        }
        // A Field that more than one of the tables holds is taken from one of them.
        foreach (string name in new string[] { "Master_Id", "Phone_No" })
        {
            // The shared names are qualified so the joins do not make them ambiguous; [Phone_No]
            // becomes tableMaster.[Phone_No].
            fields = fields.Replace("[" + name + "]", tableMaster + ".[" + name + "]");
        }
        foreach (string name in new string[] { "Unique_Id", "Call_Connected", "DID_No" })
        {
            fields = fields.Replace("[" + name + "]", tableLog + ".[" + name + "]");
        }
        // The master join is inner, so only calls with a record appear. Campaign, file and branch
        // are left joins, and their columns are NULL when no row matches.
        return "SELECT " + fields.Substring(1) + " FROM " + tableLog + " JOIN " + tableMaster + " ON " + tableLog + ".Master_Id = " + tableMaster + ".Master_Id"
            + " LEFT JOIN " + tableCampaign + " ON " + tableLog + ".SrNo = " + tableCampaign + ".SrNo"
            + " LEFT JOIN Campaign_Master ON " + tableCampaign + ".Campaign_Id = Campaign_Master.Campaign_Id"
            + " LEFT JOIN File_Master ON " + tableCampaign + ".File_Id = File_Master.File_Id"
            + " LEFT JOIN Branch_Master ON " + tableMaster + ".Branch_Id = Branch_Master.Branch_Id WHERE 1 = 1";
    }

    // The call filters: From, Call Status, Last Disposition, Hangup Cause, Agent, Team Leader,
    // Group, the log fields, Report Option and Disposed.
    string CallConditions()
    {
        string sql = "";
        if (FunctionClassObj.IsDate(Start_Time.Text.Trim()))
        {
            // A From text that is not a date adds no filter.
            sql += " AND " + tableLog + ".Start_Time >= " + Literal(FunctionClassObj.ConvertMdy(Start_Time.Text.Trim()));
        }
        string statuses = Literals(Call_Status), causes = SelectedValues(lstHangup_Cause);
        // Statuses go in as quoted text, while hangup cause codes go in as numbers.
        sql += (statuses == "" ? "" : " AND " + tableLog + ".CallStatus IN (" + statuses + ")") + (causes == "" ? "" : " AND " + tableLog + ".HangupCause_Code IN (" + causes + ")");
        if (Last_Disposition.SelectedIndex > 0)
        {
            // The "NULL" item matches a NULL Disposition, which also covers calls that have no
            // campaign row through the left join.
            sql += " AND " + tableCampaign + ".Disposition" + (Last_Disposition.SelectedValue == "NULL" ? " IS NULL" : " = " + Literal(Last_Disposition.SelectedValue));
        }
        if (Agent_Name.SelectedIndex > 0)
        {
            sql += " AND " + tableLog + ".Agent_Name = " + Literal(Agent_Name.SelectedValue);
        }
        if (Team_Leader.SelectedIndex > 0)
        {
            // The ddlTLOperator value is placed as given between the column and the id.
            sql += " AND " + tableLog + ".Team_Leader_Id " + ddlTLOperator.SelectedValue + " " + FunctionClassObj.StringToInt(Team_Leader.SelectedValue);
        }
        if (Group_Name.SelectedIndex > 0)
        {
            sql += " AND " + tableLog + ".Team_Leader_Id IN (SELECT User_Id FROM User_Master WHERE Group_Id = " + FunctionClassObj.StringToInt(Group_Name.SelectedValue) + ")";
        }
        foreach (DataRow dr in dtProcessLog.Rows)
        {
            sql += Condition(PlaceHolder_Log, tableLog, dr["Field_Name"].ToString(), dr["Field_Type"].ToString());
        }
        if (rdoReportOption.SelectedValue == "Last Call")
        {
            // Only the log row named as the campaign row's last is kept; calls without a campaign
            // row drop out, because the comparison with NULL is not true.
            sql += " AND " + tableLog + ".Log_Id = " + tableCampaign + ".Last_Log_Id";
        }
        if (rbDisposed.SelectedValue != "All")
        {
            // Agent keeps calls with an agent name; the other choice keeps calls whose name is
            // NULL or empty, which ISNULL treats alike.
            sql += " AND ISNULL(" + tableLog + ".Agent_Name,'') " + (rbDisposed.SelectedValue == "Agent" ? "<>" : "=") + " ''";
        }
        return sql;
    }

    // The filter one field's controls give: a number or date range (From_, To_), text
    // contained, the chosen list values, or a ticked box.
    string Condition(PlaceHolder placeHolder, string table, string field, string fieldType)
    {
        // Brackets in the name are doubled so it stays one identifier; "a]b" gives [a]]b].
        string column = " AND " + table + ".[" + field.Replace("]", "]]") + "]";
        Control control = placeHolder.FindControl(field);
        string condition = Bound(placeHolder, column + " >= ", "From_", field, fieldType) + Bound(placeHolder, column + " <= ", "To_", field, fieldType);
        if (control is TextBox && ((TextBox)control).Text.Trim() != "")
        {
            string text = ((TextBox)control).Text.Trim();
            // Master_Id matches exactly as a number and Phone_No exactly as text. Any other text
            // matches as a substring, so "Pune" gives LIKE '%Pune%'.
            condition += field == "Master_Id" ? column + " = " + FunctionClassObj.StringToInt(text)
                : field == "Phone_No" ? column + " = " + Literal(text) : column + " LIKE " + Literal("%" + text + "%");
        }
        else if (control is ListControl)
        {
            string values = Literals((ListControl)control);
            condition += values == "" ? "" : column + " IN (" + values + ")";
        }
        else if (control is CheckBox && ((CheckBox)control).Checked)
        {
            // An unticked box adds nothing, so a checkbox can only require 1.
            condition += column + " = 1";
        }
        return condition;
    }

    string Bound(PlaceHolder placeHolder, string comparison, string prefix, string field, string fieldType)
    {
        // Bound boxes are named prefix plus field, such as From_City; a missing or empty box gives
        // no bound.
        TextBox box = placeHolder.FindControl(prefix + field) as TextBox;
        if (box == null || box.Text.Trim() == "")
        {
            return "";
        }
        if (fieldType == "Decimal")
        {
            // Decimal fields compare as numbers, and every other type is compared as a date.
            return comparison + FunctionClassObj.StringToDecimal(box.Text.Trim());
        }
        DropDownList hours = placeHolder.FindControl(prefix + "HH_" + field) as DropDownList;
        DropDownList minutes = placeHolder.FindControl(prefix + "MM_" + field) as DropDownList;
        // When the HH_ dropdown exists, MM_ is read too; with 09 and 30 the converted date gets "
        // 09:30" appended.
        return comparison + Literal(FunctionClassObj.ConvertMdy(box.Text.Trim()) + (hours == null ? "" : " " + hours.SelectedValue + ":" + minutes.SelectedValue));
    }

    static string Literal(string value)
    {
        // Single quotes are doubled and null becomes an empty literal; O'Neil gives 'O''Neil'.
        return "'" + (value ?? "").Replace("'", "''") + "'";
    }

    // The chosen values of a list as quoted literals, without its "--Select--" item.
    static string Literals(ListControl list)
    {
        string values = "";
        foreach (ListItem item in list.Items)
        {
            if (item.Selected && item.Value != "" && item.Value != "--Select--")
            {
                values += (values == "" ? "" : ",") + Literal(item.Value);
            }
        }
        return values;
    }

    string SelectedValues(ListBox list)
    {
        string values = "";
        foreach (ListItem item in list.Items)
        {
            if (item.Selected && item.Value != "--Select--")
            {
                // Ids pass through StringToInt and are joined by commas; chosen ids 3 and 7 give
                // "3,7".
                values += (values == "" ? "" : ",") + FunctionClassObj.StringToInt(item.Value);
            }
        }
        return values;
    }
}
