/*
 * Builds the filter area of the admin report page and keeps its dependent lists in step with the
 * chosen process, campaigns and report. GetTableFields turns a DataTable of field definitions into
 * a Table of caption rows and input rows, picking each input from the row's Field_Type and
 * Control_Type, and adds it to the given placeholder. The controls it makes are assigned in turn
 * to page fields such as TextBox1 and DropDownList1, with IDs built from the field name. The
 * selection handlers rebind lists with SQL that has selected values pasted into it, so each first
 * checks those values with IsSqlNumber. Process_Name_SelectedIndexChanged records the process in
 * Session["SelectedProcess"] and rebinds only when it changes, Campaign_Name_SelectedIndexChanged
 * narrows File_Name to the chosen campaigns, and ddlReportName_SelectedIndexChanged loads a saved
 * report's settings from Report_Master.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data.SqlClient;
using System.Data;
using System.Text.RegularExpressions;

public partial class cp_AdminReport : MyDataPage
{
    /// <summary>
    /// Lays out one input per row of paraDt, l fields to a line, where each line is a row of bold
    /// captions above a row of controls, so a caption and its control share a column. The table is
    /// added to paraPlaceHolder only after every line is built. With tableType "Master", fixed
    /// Master Id and Phone No boxes come first; with "Log", a chk_ checkbox follows each field's
    /// control. Any exception is caught and its message shown in lblMessage. Nothing then reaches
    /// the placeholder, although calendar extenders made before the failure stay in UpdatePanel1.
    /// </summary>
    public void GetTableFields(DataTable paraDt, PlaceHolder paraPlaceHolder, string tableType, int l, int Font_Size)
    {
        try
        {
            // With l raised to 2, the first Master line holds just the two fixed boxes: to becomes
            // 0 below, so k runs only from -2 to -1.
            if (tableType == "Master" && l == 1)
            {
                l = 2;
            }
            // i and to bound the half-open range of paraDt row indexes placed on the current line,
            // and both move on by l after each line.
            int i = 0;
            int to = l;
            Table t2 = new Table();
            t2.HorizontalAlign = HorizontalAlign.Left;
            t2.CellPadding = 1;
            t2.CellSpacing = 0;
            t2.BorderWidth = 0;
            // r is the number of lines, rounded up. For example, 7 fields with l = 3 give 7 / 3 =
            // 2, plus 1 for the remainder, so 3 lines.
            int r = paraDt.Rows.Count / l;
            if (paraDt.Rows.Count % l != 0)
            {
                r++;
            }
            // Master starts at the virtual indexes -2 and -1 for the fixed boxes, so its first
            // line takes only l - 2 real fields and one extra line is allowed. With l = 3 and 5
            // fields, r becomes 3 and the lines cover k = -2..0, 1..3 and 4.
            if (tableType == "Master")
            {
                i = -2;
                to = to - 2;
                r++;
            }
            // A first row wider than the fields there are ends at the last field.
            if (to > paraDt.Rows.Count)
            {
                to = paraDt.Rows.Count;
            }

            // Each pass fills a caption row trl and a control row trd and appends both, captions
            // first.
            for (int tr = 0; tr < r; tr++)
            {
                TableRow trd = new TableRow();
                TableRow trl = new TableRow();
                for (int k = i; k < to; k++)
                {
                    // The negative indexes never touch paraDt; they draw the fixed Master Id and
                    // Phone No boxes, whose IDs don't depend on any field row.
                    if (k == -2)
                    {
                        TableCell ttbl = new TableCell();
                        ttbl.Text = "Master Id :";
                        ttbl.Font.Bold = true;
                        ttbl.Font.Size = Font_Size;
                        ttbl.HorizontalAlign = HorizontalAlign.Left;
                        trl.Cells.Add(ttbl);

                        ttbl = new TableCell();
                        ttbl.HorizontalAlign = HorizontalAlign.Left;
                        ttbl.VerticalAlign = VerticalAlign.Top;
                        // TextBox1 is a page field, so each new box replaces what it held; after
                        // the method it refers to the last text box made.
                        TextBox1 = new TextBox();
                        TextBox1.ID = "Master_Id";
                        TextBox1.Style["Position"] = "Static";
                        TextBox1.BorderColor = System.Drawing.Color.SteelBlue;
                        TextBox1.BorderStyle = BorderStyle.Solid;
                        TextBox1.BorderWidth = 1;
                        TextBox1.Font.Size = Font_Size;
                        trd.Cells.Add(ttbl);
                        ttbl.Controls.Add(TextBox1);
                    }
                    else if (k == -1)
                    {
                        TableCell ttbl = new TableCell();
                        ttbl.Text = "Phone No :";
                        ttbl.Font.Bold = true;
                        ttbl.Font.Size = Font_Size;
                        ttbl.HorizontalAlign = HorizontalAlign.Left;
                        trl.Cells.Add(ttbl);

                        ttbl = new TableCell();
                        ttbl.HorizontalAlign = HorizontalAlign.Left;
                        ttbl.VerticalAlign = VerticalAlign.Top;
                        TextBox1 = new TextBox();
                        TextBox1.ID = "Phone_No";
                        TextBox1.Style["Position"] = "Static";
                        TextBox1.BorderColor = System.Drawing.Color.SteelBlue;
                        TextBox1.BorderStyle = BorderStyle.Solid;
                        TextBox1.BorderWidth = 1;
                        TextBox1.Font.Size = Font_Size;
                        trd.Cells.Add(ttbl);
                        ttbl.Controls.Add(TextBox1);
                    }
                    else
                    {
                        // Every column read here must exist in paraDt. A DBNull in By_Other_DB
                        // makes Convert.ToBoolean throw, which ends in the catch and leaves the
                        // placeholder empty.
                        string vFieldDesc = paraDt.Rows[k]["Field_Description"].ToString();
                        string vFieldName = paraDt.Rows[k]["Field_Name"].ToString();
                        string vControlType = paraDt.Rows[k]["Control_Type"].ToString();
                        int vControlWidth = FunctionClassObj.StringToInt(paraDt.Rows[k]["Control_Width"].ToString());
                        int vControlLines = FunctionClassObj.StringToInt(paraDt.Rows[k]["Control_Lines"].ToString());
                        string vDefaultValue = paraDt.Rows[k]["Default_Value"].ToString();
                        string vQuery = paraDt.Rows[k]["Combo_Value"].ToString();
                        string vFieldType = paraDt.Rows[k]["Field_Type"].ToString();
                        Boolean vByOtherDB = System.Convert.ToBoolean(paraDt.Rows[k]["By_Other_DB"]);
                        TableCell tbl = new TableCell();
                        tbl.Text = vFieldDesc + ":";
                        tbl.Font.Bold = true;
                        tbl.Font.Size = Font_Size;
                        tbl.HorizontalAlign = HorizontalAlign.Left;
                        tbl.VerticalAlign = VerticalAlign.Top;
                        trl.Cells.Add(tbl);
                        tbl = new TableCell();
                        tbl.HorizontalAlign = HorizontalAlign.Left;
                        tbl.VerticalAlign = VerticalAlign.Top;
                        // Field_Type is tested before Control_Type, so a Decimal field always gets
                        // a From_/To_ pair of 50-pixel boxes for a range, whatever its control
                        // type.
                        if (vFieldType == "Decimal")
                        {
                            TextBox1 = new TextBox();
                            TextBox1.ID = "From_" + vFieldName;
                            TextBox1.ToolTip = "From " + vFieldDesc;
                            TextBox1.BorderColor = System.Drawing.Color.SteelBlue;
                            TextBox1.BorderStyle = BorderStyle.Solid;
                            TextBox1.BorderWidth = 1;
                            TextBox1.Width = 50;
                            TextBox1.ToolTip = "From";
                            TextBox1.Font.Size = Font_Size;
                            tbl.Controls.Add(TextBox1);
                            TextBox1 = new TextBox();
                            TextBox1.ID = "To_" + vFieldName;
                            TextBox1.ToolTip = "From " + vFieldDesc;
                            TextBox1.BorderColor = System.Drawing.Color.SteelBlue;
                            TextBox1.BorderStyle = BorderStyle.Solid;
                            TextBox1.BorderWidth = 1;
                            TextBox1.Width = 50;
                            TextBox1.Font.Size = Font_Size;
                            TextBox1.ToolTip = "To";
                            tbl.Controls.Add(TextBox1);
                            // In Log mode a chk_ checkbox named after the field goes beside the
                            // control; every control branch below ends with the same block.
                            if (tableType == "Log")
                            {
                                CheckBox1 = new CheckBox();
                                CheckBox1.ID = "chk_" + vFieldName;
                                CheckBox1.Style["Position"] = "Static";
                                tbl.Controls.Add(CheckBox1);
                            }
                        }
                        else if (vControlType == "Text Box")
                        {
                            // This branch uses the bare field name as the ID, unlike the From_/To_
                            // range branches.
                            TextBox1 = new TextBox();
                            TextBox1.ID = vFieldName;
                            TextBox1.Style["Position"] = "Static";
                            TextBox1.BorderColor = System.Drawing.Color.SteelBlue;
                            TextBox1.BorderStyle = BorderStyle.Solid;
                            TextBox1.BorderWidth = 1;
                            TextBox1.Font.Size = Font_Size;
                            tbl.Controls.Add(TextBox1);
                            if (tableType == "Log")
                            {
                                CheckBox1 = new CheckBox();
                                CheckBox1.ID = "chk_" + vFieldName;
                                CheckBox1.Style["Position"] = "Static";
                                tbl.Controls.Add(CheckBox1);
                            }
                        }
                        else if (vControlType == "Combo Box")
                        {
                            DropDownList1 = new DropDownList();
                            DropDownList1.ID = vFieldName;
                            DropDownList1.Style["Position"] = "Static";
                            DropDownList1.BorderColor = System.Drawing.Color.SteelBlue;
                            DropDownList1.BorderStyle = BorderStyle.Solid;
                            DropDownList1.BorderWidth = 1;
                            DropDownList1.Font.Size = Font_Size;
                            // With By_Other_DB set, Combo_Value holds a SQL query rather than a
                            // value list. Each @@…@@ token in it is replaced by the quoted literal
                            // '%_%' before BindDropDown runs it, so for example LIKE @@City@@
                            // becomes LIKE '%_%'.
                            if (vByOtherDB)
                            {
                                if (vQuery.Contains("@@"))
                                {
                                    // The lazy .*? is followed by one more character before the
                                    // closing @@, so a token needs at least one character between
                                    // its @@ pairs; @@@@ alone does not match.
                                    string matchPattern = @"@@.*?.@@";
                                    MatchCollection matchCollection = Regex.Matches(vQuery, matchPattern);
                                    foreach (Match match in matchCollection)
                                    {
                                        // Replace swaps every copy of the matched text, so a token
                                        // that appears twice is fully handled on its first match.
                                        vQuery = vQuery.Replace(match.Value, "'%_%'");
                                    }
                                }
                                FunctionClassObj.BindDropDown(ref DropDownList1, vQuery);
                            }
                            else
                            {
                                // Otherwise Combo_Value is a comma-separated list. A leading
                                // --Select-- item with an empty value comes first, so "a,b" gives
                                // three items: --Select--, a and b.
                                string[] strItems = vQuery.Split(',');
                                DropDownList1.Items.Add("--Select--");
                                DropDownList1.Items[0].Value = "";
                                foreach (string strItem in strItems)
                                {
                                    DropDownList1.Items.Add(strItem);
                                }
                            }
                            tbl.Controls.Add(DropDownList1);
                            if (tableType == "Log")
                            {
                                CheckBox1 = new CheckBox();
                                CheckBox1.ID = "chk_" + vFieldName;
                                CheckBox1.Style["Position"] = "Static";
                                tbl.Controls.Add(CheckBox1);
                            }
                        }
                        else if (vControlType == "List Box")
                        {
                            ListBox1 = new ListBox();
                            ListBox1.ID = vFieldName;
                            ListBox1.Style["Position"] = "Static";
                            ListBox1.BorderColor = System.Drawing.Color.SteelBlue;
                            ListBox1.BorderStyle = BorderStyle.Solid;
                            ListBox1.BorderWidth = 1;
                            ListBox1.Font.Size = Font_Size;
                            // Same @@ token handling as the combo box branch, bound through
                            // BindListBox instead.
                            if (vByOtherDB)
                            {
                                if (vQuery.Contains("@@"))
                                {
                                    string matchPattern = @"@@.*?.@@";
                                    MatchCollection matchCollection = Regex.Matches(vQuery, matchPattern);
                                    foreach (Match match in matchCollection)
                                    {
                                        vQuery = vQuery.Replace(match.Value, "'%_%'");
                                    }
                                }
                                FunctionClassObj.BindListBox(ref ListBox1, vQuery);
                            }
                            else
                            {
                                string[] strItems = vQuery.Split(',');
                                ListBox1.Items.Add("--Select--");
                                ListBox1.Items[0].Value = "";
                                foreach (string strItem in strItems)
                                {
                                    ListBox1.Items.Add(strItem);
                                }
                            }
                            tbl.Controls.Add(ListBox1);
                            if (tableType == "Log")
                            {
                                CheckBox1 = new CheckBox();
                                CheckBox1.ID = "chk_" + vFieldName;
                                CheckBox1.Style["Position"] = "Static";
                                tbl.Controls.Add(CheckBox1);
                            }
                        }
                        else if (vControlType == "Radio Button")
                        {
                            RadioButtonList1 = new RadioButtonList();
                            RadioButtonList1.ID = vFieldName;
                            RadioButtonList1.Style["Position"] = "Static";
                            RadioButtonList1.BorderColor = System.Drawing.Color.SteelBlue;
                            RadioButtonList1.BorderStyle = BorderStyle.Solid;
                            RadioButtonList1.BorderWidth = 1;
                            RadioButtonList1.Font.Size = Font_Size;
                            // Control_Lines of 2 lays the radio options side by side; any other
                            // value keeps the default vertical layout. Unlike the lists, no
                            // --Select-- item is added, so no option starts selected.
                            if (vControlLines == 2)
                            {
                                RadioButtonList1.RepeatDirection = RepeatDirection.Horizontal;
                            }
                            string[] strItems = vQuery.Split(',');
                            foreach (string strItem in strItems)
                            {
                                RadioButtonList1.Items.Add(strItem);
                            }
                            tbl.Controls.Add(RadioButtonList1);
                            if (tableType == "Log")
                            {
                                CheckBox1 = new CheckBox();
                                CheckBox1.ID = "chk_" + vFieldName;
                                CheckBox1.Style["Position"] = "Static";
                                tbl.Controls.Add(CheckBox1);
                            }
                        }
                        else if (vControlType == "Check Box")
                        {
                            // The field's own checkbox takes the bare name, so in Log mode it sits
                            // next to a second checkbox named chk_ plus the name.
                            CheckBox1 = new CheckBox();
                            CheckBox1.ID = vFieldName;
                            CheckBox1.Style["Position"] = "Static";
                            CheckBox1.Font.Size = Font_Size;
                            tbl.Controls.Add(CheckBox1);
                            if (tableType == "Log")
                            {
                                CheckBox1 = new CheckBox();
                                CheckBox1.ID = "chk_" + vFieldName;
                                CheckBox1.Style["Position"] = "Static";
                                tbl.Controls.Add(CheckBox1);
                            }
                        }
                        else if (vControlType == "Date Time Picker")
                        {
                            // A date filter is a From_/To_ range. The From_ box is 100 pixels wide
                            // for Date Time and 80 for a plain date, while the To_ box below is
                            // always 100.
                            TextBox1 = new TextBox();
                            TextBox1.ID = "From_" + vFieldName;
                            TextBox1.ToolTip = "From " + vFieldDesc;
                            TextBox1.Style["Position"] = "Static";
                            TextBox1.BorderColor = System.Drawing.Color.SteelBlue;
                            TextBox1.BorderStyle = BorderStyle.Solid;
                            TextBox1.BorderWidth = 1;
                            TextBox1.Font.Size = Font_Size;
                            if (vFieldType == "Date Time")
                            {
                                TextBox1.Width = 100;
                            }
                            else
                            {
                                TextBox1.Width = 80;
                            }
                            tbl.Controls.Add(TextBox1);
                            if (vFieldType == "Date Time")
                            {
                                DropDownList1 = new DropDownList();
                                DropDownList1.ID = "From_HH_" + vFieldName;
                                DropDownList1.Style["Position"] = "Static";
                                DropDownList1.BorderColor = System.Drawing.Color.SteelBlue;
                                DropDownList1.BorderStyle = BorderStyle.Solid;
                                DropDownList1.BorderWidth = 1;
                                DropDownList1.Font.Size = Font_Size;
                                // Hours run from 00 to 23 and minutes from 00 to 59, zero-padded
                                // below 10, so every item is two digits.
                                for (int h = 0; h < 24; h++)
                                {
                                    if (h < 10)
                                    {
                                        DropDownList1.Items.Add("0" + h.ToString());
                                    }
                                    else
                                    {
                                        DropDownList1.Items.Add(h.ToString());
                                    }
                                }
                                tbl.Controls.Add(DropDownList1);
                                DropDownList1 = new DropDownList();
                                DropDownList1.ID = "From_MM_" + vFieldName;
                                DropDownList1.ToolTip = tableType;
                                DropDownList1.Style["Position"] = "Static";
                                DropDownList1.BorderColor = System.Drawing.Color.SteelBlue;
                                DropDownList1.BorderStyle = BorderStyle.Solid;
                                DropDownList1.BorderWidth = 1;
                                DropDownList1.Font.Size = Font_Size;
                                for (int m = 0; m < 60; m++)
                                {
                                    if (m < 10)
                                    {
                                        DropDownList1.Items.Add("0" + m.ToString());
                                    }
                                    else
                                    {
                                        DropDownList1.Items.Add(m.ToString());
                                    }
                                }
                                tbl.Controls.Add(DropDownList1);
                            }
                            // The extender is added to UpdatePanel1's content container, not to
                            // the cell, and finds its box through TargetControlID. That ID must
                            // therefore match the From_ box created above, and picked dates are
                            // written into it as dd/MM/yyyy.
                            AjaxControlToolkit.CalendarExtender DC1 = new AjaxControlToolkit.CalendarExtender();
                            DC1.ID = "From_Calender_" + vFieldName;
                            DC1.Enabled = true;
                            DC1.Format = "dd/MM/yyyy";
                            DC1.TargetControlID = "From_" + vFieldName;
                            UpdatePanel1.ContentTemplateContainer.Controls.Add(DC1);

                            // A one-space label separates the From group from the To group inside
                            // the same cell.
                            Label lblSpace = new Label();
                            lblSpace.Text = " ";
                            tbl.Controls.Add(lblSpace);

                            TextBox1 = new TextBox();
                            TextBox1.ID = "To_" + vFieldName;
                            TextBox1.ToolTip = "To " + vFieldDesc;
                            TextBox1.Style["Position"] = "Static";
                            TextBox1.BorderColor = System.Drawing.Color.SteelBlue;
                            TextBox1.BorderStyle = BorderStyle.Solid;
                            TextBox1.BorderWidth = 1;
                            TextBox1.Font.Size = Font_Size;
                            TextBox1.Width = 100;
                            tbl.Controls.Add(TextBox1);
                            if (vFieldType == "Date Time")
                            {
                                DropDownList1 = new DropDownList();
                                DropDownList1.ID = "To_HH_" + vFieldName;
                                DropDownList1.Style["Position"] = "Static";
                                DropDownList1.BorderColor = System.Drawing.Color.SteelBlue;
                                DropDownList1.BorderStyle = BorderStyle.Solid;
                                DropDownList1.BorderWidth = 1;
                                DropDownList1.Font.Size = Font_Size;
                                for (int h = 0; h < 24; h++)
                                {
                                    if (h < 10)
                                    {
                                        DropDownList1.Items.Add("0" + h.ToString());
                                    }
                                    else
                                    {
                                        DropDownList1.Items.Add(h.ToString());
                                    }
                                }
                                tbl.Controls.Add(DropDownList1);
                                DropDownList1 = new DropDownList();
                                DropDownList1.ID = "To_MM_" + vFieldName;
                                DropDownList1.ToolTip = tableType;
                                DropDownList1.Style["Position"] = "Static";
                                DropDownList1.BorderColor = System.Drawing.Color.SteelBlue;
                                DropDownList1.BorderStyle = BorderStyle.Solid;
                                DropDownList1.BorderWidth = 1;
                                DropDownList1.Font.Size = Font_Size;
                                for (int m = 0; m < 60; m++)
                                {
                                    if (m < 10)
                                    {
                                        DropDownList1.Items.Add("0" + m.ToString());
                                    }
                                    else
                                    {
                                        DropDownList1.Items.Add(m.ToString());
                                    }
                                }
                                tbl.Controls.Add(DropDownList1);
                            }
                            // Same pairing for the To_ box: the extender's TargetControlID must
                            // equal the To_ text box ID.
                            AjaxControlToolkit.CalendarExtender DC2 = new AjaxControlToolkit.CalendarExtender();
                            DC2.ID = "To_Calender_" + vFieldName;
                            DC2.Enabled = true;
                            DC2.Format = "dd/MM/yyyy";
                            DC2.TargetControlID = "To_" + vFieldName;
                            UpdatePanel1.ContentTemplateContainer.Controls.Add(DC2);

                            if (tableType == "Log")
                            {
                                CheckBox1 = new CheckBox();
                                CheckBox1.ID = "chk_" + vFieldName;
                                CheckBox1.Style["Position"] = "Static";
                                tbl.Controls.Add(CheckBox1);
                            }
                        }
                        // The control cell is added after the branches, so a Control_Type matching
                        // none of them still yields an empty cell and the columns stay aligned
                        // with the captions.
                        trd.Cells.Add(tbl);
                    }
                }
                t2.Rows.Add(trl);
                t2.Rows.Add(trd);
                // Both bounds move on by l, and to is clamped to the row count so the last line
                // stops at the final field. With 5 fields, l = 3 and to = 4, the sum 7 is clamped
                // to 5.
                i = i + l;
                if (to + l <= paraDt.Rows.Count)
                {
                    to = to + l;
                }
                else
                {
                    to = paraDt.Rows.Count;
                }
            }
            paraPlaceHolder.Controls.Add(t2);
        }
        catch (Exception ex)
        {
            lblMessage.Text = ex.Message;
            lblMessage.Visible = true;
        }
    }
    /// <summary>
    /// Returns whether value parses as a 64-bit integer under the default integer style, which
    /// allows surrounding white space and a leading sign; null or empty input returns false. The
    /// handlers call it before pasting a selected value into SQL text.
    /// </summary>
    private static bool IsSqlNumber(string value)
    {
        long number;
        return long.TryParse(value, out number);
    }
    protected void Process_Name_SelectedIndexChanged(object sender, EventArgs e)
    {
        // Runs only for a numeric process id, since that value is pasted into every query below.
        if (Process_Name.SelectedValue != "--Select--" && IsSqlNumber(Process_Name.SelectedValue))
        {
            ListItem listItem;
            // Starts as a single space, which never equals a numeric process id, so the lists are
            // always rebound when no process is stored yet.
            string sessionSelectedProcessValue = " ";
            string sqlReportMasterQuery = "";
            // A non-admin user with field selection disabled sees only reports granted through
            // Process_Rights_Reports and flagged Disable_field_Selection = 1. The session user id
            // has its single quotes doubled because it sits inside a quoted literal.
            if (Convert.ToString(Session["User_Name"]) != "admin" && Disable_Field_Selection == 1)
            {
                sqlReportMasterQuery = "SELECT Distinct RM.Report_Id,RM.Report_Name FROM Report_Master RM INNER JOIN Process_Rights_Reports PRR ON RM.Report_Id = PRR.Report_Id INNER JOIN User_Master UM ON PRR.User_Id = UM.User_Id WHERE Pid = " + Process_Name.SelectedValue + " AND Disable_field_Selection = 1 AND PRR.User_Id = '" + Convert.ToString(Session["UserID"]).Replace("'", "''") + "' ORDER BY Report_Name ";
            }
            else
            {
                sqlReportMasterQuery = "SELECT Report_Id,Report_Name FROM Report_Master WHERE pid = " + Process_Name.SelectedValue + " ORDER BY Report_Name ";
            }
            if (Session["SelectedProcess"] != null)
            {
                sessionSelectedProcessValue = Session["SelectedProcess"].ToString();
            }
            // The lists are rebuilt only when the process differs from the stored one, so running
            // this handler again for the same process leaves their items and selections as they
            // are.
            if (Process_Name.SelectedValue != sessionSelectedProcessValue)
            {
                // Templates with Process_Id 0, and agents with Pid 0 below, are listed for every
                // process alongside the process's own.
                FunctionClassObj.BindDropDown(ref SMS_Template, "SELECT Template_Id,Template_Name FROM Template_Master WHERE Process_Id = 0 OR Process_Id = " + Process_Name.SelectedValue + " ORDER BY Template_Name");
                FunctionClassObj.BindListBox(ref Campaign_Name, "SELECT Campaign_Id,Campaign_Name FROM Campaign_Master WHERE Process_Id = " + Process_Name.SelectedValue + " ORDER BY Campaign_Name");
                FunctionClassObj.BindListBox(ref Call_Status, "SELECT Call_Status,Call_Status CallStatus FROM CallStatus WHERE Pid = " + Process_Name.SelectedValue + " ORDER BY Call_Status");
                FunctionClassObj.BindDropDown(ref Last_Disposition, "SELECT Call_Status,Call_Status CallStatus FROM CallStatus WHERE Pid = " + Process_Name.SelectedValue + " ORDER BY Call_Status");
                // A NULL choice with the value NULL is inserted at position 1, right after the
                // first item.
                Last_Disposition.Items.Insert(1, "NULL");
                Last_Disposition.Items[1].Value = "NULL";
                FunctionClassObj.BindDropDown(ref Report_Name, sqlReportMasterQuery);
                FunctionClassObj.BindDropDown(ref Agent_Name, "SELECT Agent_Name,Agent_Name AgentName FROM Admin_Agent_Master WHERE Pid = 0 OR Pid = " + Process_Name.SelectedValue + " ORDER BY Agent_Name");
                // The mapping table name is built from the process id, giving one
                // Campaign_<id>_Mapping table per process; files marked for deletion are left out.
                FunctionClassObj.BindListBox(ref File_Name, "SELECT DISTINCT File_Master.File_Id,File_Name FROM File_Master JOIN Campaign_" + Process_Name.SelectedValue + "_Mapping C1 ON C1.File_id = File_Master.File_Id WHERE Mark_For_Deletion = 0 ORDER BY File_Name");
                // The first 26 field choices are kept. Everything after them, left from an earlier
                // process, is removed before this process's fields are appended.
                while (rdoReportFields.Items.Count > 26)
                {
                    rdoReportFields.Items.Remove(rdoReportFields.Items[26]);
                }
                // Fields whose control is an I-Frame or a Label are not offered as report fields.
                dtProcessMaster = FunctionClassObj.GetData("SELECT * FROM Process_Master WHERE Pid = " + Process_Name.SelectedValue + " AND Control_Type != 'I-Frame' AND Control_Type != 'Label'");
                for (int i = 0; i < dtProcessMaster.Rows.Count; i++)
                {
                    // Each choice shows the description and carries a SQL column expression as its
                    // value: the bracketed field name, or for Date Time fields
                    // CONVERT(Varchar,[name],13), which formats the value in SQL Server style 13.
                    if (dtProcessMaster.Rows[i]["Field_Type"].ToString() == "Date Time")
                    {
                        listItem = new ListItem(dtProcessMaster.Rows[i]["Field_Description"].ToString(), " CONVERT(Varchar," + "[" + dtProcessMaster.Rows[i]["Field_Name"].ToString() + "]" + ",13)");
                    }
                    else
                    {
                        listItem = new ListItem(dtProcessMaster.Rows[i]["Field_Description"].ToString(), "[" + dtProcessMaster.Rows[i]["Field_Name"].ToString() + "]");
                    }
                    rdoReportFields.Items.Add(listItem);
                }
                dtProcessLog = FunctionClassObj.GetData("SELECT * FROM Process_Log WHERE Pid = " + Process_Name.SelectedValue);
                // Log fields are appended after the master fields in the same way; here the Date
                // Time expression also ends with a space.
                for (int j = 0; j < dtProcessLog.Rows.Count; j++)
                {
                    if (dtProcessLog.Rows[j]["Field_Type"].ToString() == "Date Time")
                    {
                        listItem = new ListItem(dtProcessLog.Rows[j]["Field_Description"].ToString(), " CONVERT(Varchar," + "[" + dtProcessLog.Rows[j]["Field_Name"].ToString() + "]" + ",13) ");
                    }
                    else
                    {
                        listItem = new ListItem(dtProcessLog.Rows[j]["Field_Description"].ToString(), "[" + dtProcessLog.Rows[j]["Field_Name"].ToString() + "]");
                    }
                    rdoReportFields.Items.Add(listItem);
                }
                // Stored only after all binding succeeds, so if a query throws, the old process
                // stays recorded and the next change rebinds again.
                Session["SelectedProcess"] = Process_Name.SelectedValue;
            }
        }
    }
    protected void Campaign_Name_SelectedIndexChanged(object sender, EventArgs e)
    {
        // Collects the numeric values of every selected campaign into an IN list; its closing
        // parenthesis is added when the query is built. --Select-- and non-numeric items are
        // skipped, so selecting 4 and 9 gives " AND C1.Campaign_Id IN(4,9".
        string campaignId = string.Empty;

        foreach (ListItem item in Campaign_Name.Items)
        {
            if (item.Selected && item.Value != "--Select--" && IsSqlNumber(item.Value))
            {
                if (string.IsNullOrEmpty(campaignId))
                {
                    campaignId = " AND C1.Campaign_Id IN(" + item.Value;
                }
                else
                {
                    campaignId += "," + item.Value;
                }
            }
        }
        // With campaigns chosen, File_Name shows only their files. With none chosen but a process
        // past the first entry, it shows all of that process's files; otherwise the list is left
        // unchanged.
        if (!string.IsNullOrEmpty(campaignId) && IsSqlNumber(Process_Name.SelectedValue))
        {
            FunctionClassObj.BindListBox(ref File_Name, "SELECT DISTINCT File_Master.File_Id,File_Name FROM File_Master JOIN Campaign_" + Process_Name.SelectedValue + "_Mapping C1 ON C1.File_id = File_Master.File_Id WHERE Mark_For_Deletion = 0 " + campaignId + ") ORDER BY File_Name");
        }
        else if (Process_Name.SelectedIndex > 0 && IsSqlNumber(Process_Name.SelectedValue))
        {
            FunctionClassObj.BindListBox(ref File_Name, "SELECT DISTINCT File_Master.File_Id,File_Name FROM File_Master JOIN Campaign_" + Process_Name.SelectedValue + "_Mapping C1 ON C1.File_id = File_Master.File_Id WHERE Mark_For_Deletion = 0 ORDER BY File_Name");
        }
    }
    protected void ddlReportName_SelectedIndexChanged(object sender, EventArgs e)
    {
        // A non-numeric selection becomes the literal NULL, and Report_Id = NULL matches no row in
        // the queries below.
        string reportId = IsSqlNumber(Report_Name.SelectedValue) ? Report_Name.SelectedValue : "NULL";
        // Choosing a saved report, or having field selection disabled, locks the field and type
        // lists and loads the report's stored options. The ISNULL defaults give index 0 for the
        // report option and index 2 for disposed.
        if (Report_Name.SelectedIndex > 0 || Disable_Field_Selection == 1)
        {
            rdoReportFields.Enabled = rdoReportType.Enabled = false;
            // The scalar results are used directly as list indexes, so the stored numbers have to
            // be valid positions in rdoReportOption and rbDisposed.
            rdoReportOption.SelectedIndex = FunctionClassObj.ExecuteScalar("SELECT ISNULL(Last_Call_Log,0) FROM Report_Master WHERE Report_Id =" + reportId);
            rbDisposed.SelectedIndex = FunctionClassObj.ExecuteScalar("SELECT ISNULL(Disposed_By,2) FROM Report_Master WHERE Report_Id =" + reportId);
            // The report option stays editable only when the report has no stored Report_Query,
            // whether NULL or empty; the CASE then returns 1, which converts to true.
            rdoReportOption.Enabled = Convert.ToBoolean(FunctionClassObj.ExecuteScalar("SELECT CASE WHEN Report_Query IS NULL OR Report_Query = '' THEN 1 ELSE 0 END isReportQuery FROM Report_Master WHERE Report_Id =" + reportId));
        }
        else
        {
            rdoReportFields.Enabled = rdoReportType.Enabled = true;
        }
        if (Report_Name.SelectedIndex > 0)
        {
            // When call recording is True, the by-master-fields flag is forced to False; the
            // campaign-unique flag is always reset to False here.
            lblByMasterField.Text = FunctionClassObj.ExecuteScalarString("SELECT By_Master_Fields FROM Report_Master WHERE Report_Id = " + reportId);
            lblCampaign_Unique.Text = "False";
            lblWith_Call_Recording.Text = FunctionClassObj.ExecuteScalarString("SELECT With_Call_Recording FROM Report_Master WHERE Report_Id = " + reportId);
            if (lblWith_Call_Recording.Text == "True")
            {
                lblByMasterField.Text = "False";
            }
        }
        // Back on the first entry, both flags are cleared and Start_Time is reset to today's date
        // as dd/MM/yyyy.
        if (Report_Name.SelectedIndex == 0)
        {
            lblWith_Call_Recording.Text = lblByMasterField.Text = "False";
            Start_Time.Text = DateTime.Today.ToString("dd/MM/yyyy");
        }

    }
}
