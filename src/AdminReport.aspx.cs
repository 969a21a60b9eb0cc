using System;
using System.Data;
using System.Web.UI;
using System.Web.UI.WebControls;

/// <summary>
/// The search of Admin Report: the process's records that the master-field filters, campaigns
/// and files select, sent the chosen SMS template or kept for the report window.
/// </summary>
public partial class cp_AdminReport
{
    protected void imgBtnSearch_Click(object sender, ImageClickEventArgs e)
    {
        if (pid <= 0)
        {
            DisplayMessage("Select the process.");
            return;
        }
        string sql = "SELECT * FROM " + tableMaster + " WHERE 1 = 1" + Condition("Master_Id", "") + Condition("Phone_No", "");
        foreach (DataRow dr in dtProcessMaster.Rows)
        {
            sql += Condition(dr["Field_Name"].ToString(), dr["Field_Type"].ToString());
        }
        string campaigns = SelectedValues(Campaign_Name), files = SelectedValues(File_Name);
        if (campaigns != "" || files != "")
        {
            sql += " AND Master_Id IN (SELECT Customer_Id FROM " + tableCampaign + " WHERE 1 = 1" + (campaigns == "" ? "" : " AND Campaign_Id IN (" + campaigns + ")")
                + (files == "" ? "" : " AND File_Id IN (" + files + ")") + ")";
        }
        if (rdoReportType.SelectedValue == "Send SMS")
        {
            int sent = SendTemplateSMS(sql);
            DisplayMessage(sent + " of " + count + " SMS sent.");
            return;
        }
        Session["searchQuery"] = sql;
        Session["reportHeading"] = rdoReportType.SelectedValue;
        ScriptManager.RegisterClientScriptBlock(this, GetType(), "", ReportTo.SelectedIndex == 1 ? "window.open('../Admin/PreviewReportExcel.aspx')"
            : "window.open('../Admin/PreviewReport.aspx?recordPerPageQ=" + FunctionClassObj.StringToInt(txtRecordPerPage.Text) + "')", true);
    }

    // The filter one master field's controls give: a number or date range (From_, To_), text
    // contained, the chosen list values, or a ticked box.
    string Condition(string field, string fieldType)
    {
        string column = " AND [" + field.Replace("]", "]]") + "]";
        Control control = PlaceHolder_Master.FindControl(field);
        string condition = Bound(column + " >= ", "From_", field, fieldType) + Bound(column + " <= ", "To_", field, fieldType);
        if (control is TextBox && ((TextBox)control).Text.Trim() != "")
        {
            string text = ((TextBox)control).Text.Trim();
            condition += field == "Master_Id" ? column + " = " + FunctionClassObj.StringToInt(text)
                : field == "Phone_No" ? column + " = " + Literal(text) : column + " LIKE " + Literal("%" + text + "%");
        }
        else if (control is ListControl)
        {
            string values = "";
            foreach (ListItem item in ((ListControl)control).Items)
            {
                if (item.Selected && item.Value != "" && item.Value != "--Select--")
                {
                    values += (values == "" ? "" : ",") + Literal(item.Value);
                }
            }
            condition += values == "" ? "" : column + " IN (" + values + ")";
        }
        else if (control is CheckBox && ((CheckBox)control).Checked)
        {
            condition += column + " = 1";
        }
        return condition;
    }

    string Bound(string comparison, string prefix, string field, string fieldType)
    {
        TextBox box = PlaceHolder_Master.FindControl(prefix + field) as TextBox;
        if (box == null || box.Text.Trim() == "")
        {
            return "";
        }
        if (fieldType == "Decimal")
        {
            return comparison + FunctionClassObj.StringToDecimal(box.Text.Trim());
        }
        DropDownList hours = PlaceHolder_Master.FindControl(prefix + "HH_" + field) as DropDownList;
        DropDownList minutes = PlaceHolder_Master.FindControl(prefix + "MM_" + field) as DropDownList;
        return comparison + Literal(FunctionClassObj.ConvertMdy(box.Text.Trim()) + (hours == null ? "" : " " + hours.SelectedValue + ":" + minutes.SelectedValue));
    }

    static string Literal(string value)
    {
        return "'" + (value ?? "").Replace("'", "''") + "'";
    }

    string SelectedValues(ListBox list)
    {
        string values = "";
        foreach (ListItem item in list.Items)
        {
            if (item.Selected && item.Value != "--Select--")
            {
                values += (values == "" ? "" : ",") + FunctionClassObj.StringToInt(item.Value);
            }
        }
        return values;
    }
}
