/*
 * Edits the rows of the Predefined_No_Master table one record at a time (a name and a phone number
 * each), and offers a search tab whose result grid can be printed or exported. Page_Load sets the
 * table name and sort column, restores the current position, and on first load checks rights and
 * shows a record. Button handlers send command strings to MyButtonClick, and MyRefresh handles
 * those same strings. State between postbacks is kept in labels: lblMode ("Add", "Edit" or empty)
 * decides which buttons are enabled, lblCurrentPosition holds the record position, and lblRowId
 * and lblBreakId hold the shown record's keys.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
public partial class Admin_AgentBreakMaster : MyDataPage
{
    /// <summary>
    /// Casts Page.Master, so an InvalidCastException is thrown if the page runs under a master page
    /// of another type.
    /// </summary>
    public Administrator_MasterPage Master
    {
        get { return (Administrator_MasterPage)Page.Master; }
    }
    protected void Page_Load(object sender, EventArgs e)
    {

        // These are set on every request, before any handler runs, because the SQL in MyRefresh
        // and searchRecords is built from them.
        TableName = "Predefined_No_Master";
        TableOrderBy = "Predefined_Name";
        // Convert.ToInt32 throws a FormatException if the label text is not an integer, so the
        // label must always hold a number such as "0".
        currentPosition = Convert.ToInt32(lblCurrentPosition.Text);

        if (!IsPostBack)
        {
            // Passes the page file name and the name without extension (for example
            // "AgentBreakMaster.aspx" and "AgentBreakMaster") with the session user id, and fills
            // the three rights labels by ref; later code treats the text "False" as denied.
            IsAuthenticatedUser(System.IO.Path.GetFileName(HttpContext.Current.Request.Url.AbsolutePath), System.IO.Path.GetFileNameWithoutExtension(HttpContext.Current.Request.Url.AbsolutePath), Convert.ToString(Session["UserId"]), ref lblAddRight, ref lblEditRight, ref lblDelRight);
            GetData();
            DisplayData();
            // With no rows loaded, the mode is cleared, so the ButtonEnableDisable call below
            // leaves only Add enabled.
            if (dtMain.Rows.Count <= 0)
            {
                lblMode.Text= "";
            }        
        }
        Title = Title + " " + FunctionClassObj.ExecuteScalarString("SELECT Company_Name FROM Company_Setup");
        
        Master.registerpostback(printExcel);
        Master.registerpostback(printWord);
        // Button states are recomputed from lblMode on every request, postbacks included.
        ButtonEnableDisable(lblMode.Text);
    }
    public override void DisplayData()
    {
        if (dtMain.Rows.Count > 0)
        {
            // row_id feeds the delete and timestamp check through lblRowId, while Predefined_ID
            // feeds the update and the position lookup through lblBreakId.
            lblRowId.Text = dtMain.Rows[0]["row_id"].ToString();
            Emergency_Name.Text = dtMain.Rows[0]["Predefined_Name"].ToString();
            Phone_No.Text = dtMain.Rows[0]["Phone_No"].ToString();
            lblBreakId.Text = dtMain.Rows[0]["Predefined_ID"].ToString();
           
        }
        else
        {
            // When no row was loaded but the table has more than one record, the page moves to the
            // next record; with a count of 1 or 0, the fields are cleared instead.
            if (FunctionClassObj.ExecuteScalar("SELECT Count(Predefined_ID) FROM Predefined_No_Master") > 1)             
                MyButtonClick("Next");
            else
            ClearData();
        }
    }
   
    public override void ClearData()
    {
        // Only the two text boxes are cleared; the key and position labels keep their values.
        Emergency_Name.Text = Phone_No.Text = string.Empty;
    }
   
    #region Routines

    public override void MyRefresh(string command)
    {
        switch (command)
        {
            case "Add":
                // Any text other than "False" counts as permission.
                if (lblAddRight.Text == "False")
                {
                    DisplayError("Access Denied.");
                    cancel();
                    return;
                }
                lblMode.Text = "Add";              
                Emergency_Name.Focus();
                break;
            case "Delete":
                if (lblDelRight.Text == "False")
                {
                    DisplayError("Access Denied.");
                    return;
                }
                // rowId must be set from the label before base.MyRefresh("Delete") runs.
                rowId = Convert.ToInt32(lblRowId.Text);
                base.MyRefresh("Delete");
                AddUserLog("PREDEFINED Name : " + Emergency_Name.Text + " Deleted.");
                DisplayMessage("Record deleted successfully!!");
                // Once the table is empty, the labels are reset to "0" and the mode is cleared, so
                // only Add stays enabled.
                if (FunctionClassObj.ExecuteScalar("SELECT Count(Predefined_Id) FROM Predefined_No_Master ") == 0)
                {
                    lblMode.Text = "";
                    lblRowId.Text = "0";
                    lblCurrentPosition.Text = "0";
                    DisplayError("No record to delete.");
                }

                break;
            case "Save":
                // In Add mode the add right is checked; in any other mode, the edit right is
                // checked.
                if ((lblMode.Text == "Add" ? lblAddRight.Text : lblEditRight.Text) == "False")
                {
                    DisplayError("Access Denied.");
                    return;
                }
                // An empty mode means no record is loaded, so Save does nothing.
                if (lblMode.Text == "")
                    return;
                if (SaveCheck() == false)
                    return;
                if (lblMode.Text == "Add")
                {

                    // The insert and SCOPE_IDENTITY() run in one batch, so the new Predefined_ID
                    // comes back and is kept in lblBreakId. Single quotes are doubled, so O'Neil
                    // is stored as O'Neil.
                    lblBreakId.Text= FunctionClassObj.ExecuteScalarString("INSERT INTO " + TableName + "(Predefined_Name,Phone_No) VALUES('" + Emergency_Name.Text.Trim().Replace("'", "''") + "','" + Phone_No.Text.Trim().Replace("'", "''") + "');SELECT SCOPE_IDENTITY()");               
                    AddUserLog("Predefined Name : " + Emergency_Name.Text + " Added.");
                }
                else
                {
                    FunctionClassObj.ExecuteCommand("UPDATE " + TableName + " SET Predefined_Name = '" + Emergency_Name.Text.Trim().Replace("'", "''") + "',Phone_No ='" + Phone_No.Text.Trim().Replace("'", "''") + "' WHERE Predefined_ID = " + lblBreakId.Text);                   
                    AddUserLog("Predefined Name : " + Emergency_Name.Text + " Edited.");
                }
                DisplayMessage("Record saved sucessfully!!");
                // Finds the saved record's 1-based position in Predefined_Name order. For example,
                // with names A, B and C and the saved record C, the position is 3. GetData and
                // DisplayData then reload the form at that position.
                currentPosition = FunctionClassObj.ExecuteScalar("SELECT row_no FROM (SELECT *,row_number() Over (Order By " + TableOrderBy + ") AS row_no FROM " + TableName + ") AS " + TableName + " WHERE Predefined_Id = " + FunctionClassObj.StringToInt(lblBreakId.Text));
                lblCurrentPosition.Text = Convert.ToString(currentPosition);
                // After a save, the mode is always Edit, so the saved record stays editable.
                lblMode.Text = "Edit";  
                GetData();
                DisplayData();
                break;
            case "Cancel":
                // Cancel returns to Edit only if a record is currently loaded.
                if (dtMain.Rows.Count > 0)
                {
                    lblMode.Text = "Edit";
                }
                else
                    lblMode.Text = "";
                break;
            case "First":
            case "Next":
            case "Previous":
            case "Last":
                // Navigation writes currentPosition back to the label so the next postback starts
                // from it.
                lblCurrentPosition.Text = Convert.ToString(currentPosition);
                break;
        }
        // The early returns above skip this line, so the buttons stay as they were after an Access
        // Denied message or a failed check.
        ButtonEnableDisable(lblMode.Text);
    }
    #region SaveCheck
    /// <summary>
    /// Returns false and shows a message when the record changed since it was loaded (Edit mode
    /// only) or when another record has the same phone number. Duplicates are judged by Phone_No
    /// alone, not by name.
    /// </summary>
    bool SaveCheck()
    {
        rowId = Convert.ToInt32(lblRowId.Text);
        // In Add mode this check is skipped, because && stops at the first condition.
        if (lblMode.Text == "Edit" && FunctionClassObj.CheckTimeStamp(TableName, rowId) == false)
        {
            DisplayError("Record already Edited/Deleted by some other user.");
            return false;
        }
        else if (FunctionClassObj.CheckExisting(TableName, "Phone_No = '" + Phone_No.Text.Trim().Replace("'", "''") + "'", lblMode.Text, rowId) == true)
        {
            DisplayError("Record already Exists.");
            return false;
        }
        else
        {
            return true;
        }
    }
    #endregion


    #endregion

    #region Control Events
    protected void imgBtnAdd_Click(object sender, ImageClickEventArgs e)
    {
        MyButtonClick("Add");
    }
    protected void imgBtnSave_Click(object sender, ImageClickEventArgs e)
    {
        MyButtonClick("Save");
    }
    protected void imgBtnCancel_Click(object sender, ImageClickEventArgs e)
    {
        MyButtonClick("Cancel");
    }
    protected void imgBtnDelete_Click(object sender, ImageClickEventArgs e)
    {
        MyButtonClick("Delete");
    }
    protected void imgBtnFirst_Click(object sender, ImageClickEventArgs e)
    {
        MyButtonClick("First");
    }
    protected void imgBtnPrevious_Click(object sender, ImageClickEventArgs e)
    {
        MyButtonClick("Previous");
    }
    protected void imgBtnNext_Click(object sender, ImageClickEventArgs e)
    {
        MyButtonClick("Next");
    }
    protected void imgBtnLast_Click(object sender, ImageClickEventArgs e)
    {
        MyButtonClick("Last");
    }
    public void ButtonEnableDisable(string Mode)
    {
        // Add mode enables only Save and Cancel, so the user cannot navigate away in the middle of
        // an insert.
        if (Mode == "Add")
        {
            imgBtnSave.Enabled = imgBtnCancel.Enabled = true;
            imgBtnAdd.Enabled = imgBtnDelete.Enabled = imgBtnFirst.Enabled = false;
            imgBtnPrevious.Enabled = imgBtnNext.Enabled = imgBtnLast.Enabled = false;
        }
        else if (Mode == "Edit")
        {
            imgBtnSave.Enabled = imgBtnCancel.Enabled = imgBtnAdd.Enabled = imgBtnDelete.Enabled = true;
            imgBtnFirst.Enabled = imgBtnPrevious.Enabled = imgBtnNext.Enabled = imgBtnLast.Enabled = true;
        }
        else
        {
            // With no mode, only Add is enabled.
            imgBtnAdd.Enabled = true;
            imgBtnSave.Enabled = imgBtnCancel.Enabled = imgBtnDelete.Enabled = false;
            imgBtnFirst.Enabled = imgBtnPrevious.Enabled = imgBtnNext.Enabled = imgBtnLast.Enabled = false;

        }
    }
    #endregion
    #region Search Grid
    protected void BtnSearch_Click(object sender, EventArgs e)
    {
        searchRecords();
    }
    protected void ddSearch1_SelectedIndexChanged(object sender, EventArgs e)
    {
        // The second criterion's validator is enabled only when a second column is chosen.
        if (ddSearch1.SelectedValue != "--Select--")
        {
            RequiredFieldValidator2.Enabled = true;
        }
        else
        { RequiredFieldValidator2.Enabled = false; }
    }
    protected void TabContainer1_ActiveTabChanged(object sender, EventArgs e)
    {
        // Tab index 1 is the search tab; switching to it clears the search text and lists all
        // records.
        if (TabContainer1.ActiveTabIndex == 1)
        {
            txtSearch.Text = string.Empty;
            searchRecords();
        }
    }
    public void searchRecords()
    {
        try
        {
            string columnList = string.Empty;
            // Each ddSearch value carries a one-character type prefix that Substring(1) strips; a
            // prefix of "n" marks a numeric column. Items equal to "--Select--" are skipped.
            for (int i = 0; i < ddSearch.Items.Count; i++)
            {
                if (ddSearch.Items[i].Value != "--Select--")
                {
                    if (columnList == string.Empty)
                        columnList = ddSearch.Items[i].Value.Substring(1);
                    else
                        columnList = columnList + ", " + ddSearch.Items[i].Value.Substring(1);
                }
            }
            // SrNo uses the same TableOrderBy ordering as the position lookup, so a grid row's
            // SrNo can serve as the navigation position.
            string strSearchQuery = "SELECT * FROM (SELECT row_number() OVER (ORDER BY " + TableOrderBy + ") SrNo, " + columnList + " FROM " + TableName + ") " + TableName;
            // A filter is added only when search text is entered and a column is chosen.
            if (txtSearch.Text != string.Empty && ddSearch.SelectedValue != "--Select--")
            {
                strSearchQuery = strSearchQuery + " WHERE " + ddSearch.SelectedValue.Substring(1);
                // When a numeric column gets non-numeric text, the current record is reloaded and
                // the search stops without touching the grid.
                if (ddSearch.SelectedValue.Substring(0, 1) == "n")
                    if (FunctionClassObj.IsDecimal(txtSearch.Text.Trim()) == false)
                    {
                        Master.DisplayError("Search Value should be Numeric");
                        currentPosition = Convert.ToInt32(lblCurrentPosition.Text);
                        GetData();
                        DisplayData();
                        txtSearch.Focus();
                        return;
                    }
                // "Start With" gives LIKE 'x%', "End With" gives LIKE '%x', and "Like" gives LIKE
                // '%x%'. Any other selected value is appended as the operator text itself. Single
                // quotes are removed here rather than doubled.
                if (Search_Opr1.SelectedValue == "Start With")
                    strSearchQuery = strSearchQuery + " Like '" + txtSearch.Text.Trim().Replace("'", "") + "%' ";
                else if (Search_Opr1.SelectedValue == "End With")
                    strSearchQuery = strSearchQuery + " Like '%" + txtSearch.Text.Trim().Replace("'", "") + "' ";
                else if (Search_Opr1.SelectedValue == "Like")
                    strSearchQuery = strSearchQuery + " Like '%" + txtSearch.Text.Trim().Replace("'", "") + "%' ";
                else
                    strSearchQuery = strSearchQuery + Search_Opr1.SelectedValue + " '" + txtSearch.Text.Trim().Replace("'", "") + "' ";
                // The second criterion applies only inside the first filter, and it is joined by
                // the text of RadioButtonList1's selected value.
                if (ddSearch1.SelectedValue != "--Select--")
                {
                    strSearchQuery = strSearchQuery + RadioButtonList1.SelectedValue + " " + ddSearch1.SelectedValue.Substring(1);
                    if (ddSearch1.SelectedValue.Substring(0, 1) == "n")
                        if (FunctionClassObj.IsDecimal(txtSearch1.Text.Trim()) == false)
                        {
                            Master.DisplayError("Search Value should be Numeric");
                            currentPosition = Convert.ToInt32(lblCurrentPosition.Text);
                            GetData();
                            DisplayData();
                            txtSearch1.Focus();
                            return;
                        }
                    if (Search_Opr2.SelectedValue == "Start With")
                        strSearchQuery = strSearchQuery + " Like '" + txtSearch1.Text.Trim().Replace("'", "") + "%' ";
                    else if (Search_Opr2.SelectedValue == "End With")
                        strSearchQuery = strSearchQuery + " Like '%" + txtSearch1.Text.Trim().Replace("'", "") + "' ";
                    else if (Search_Opr2.SelectedValue == "Like")
                        strSearchQuery = strSearchQuery + " Like '%" + txtSearch1.Text.Trim().Replace("'", "") + "%' ";
                    else
                        strSearchQuery = strSearchQuery + Search_Opr2.SelectedValue + " '" + txtSearch1.Text.Trim().Replace("'", "") + "' ";
                }
            }
            dtTemp = FunctionClassObj.GetData(strSearchQuery);
            // When nothing matches, the grid is not rebound, so it keeps its earlier contents and
            // the position is left unchanged.
            if (dtTemp.Rows.Count == 0)
            {
                Master.DisplayError("No Record Found.");
            }
            else
            {
                // The first match's SrNo becomes the current position, so the form shows that
                // record.
                lblCurrentPosition.Text = dtTemp.Rows[0]["SrNo"].ToString();
                lblMode.Text = "Edit";
                dgvSearchGrid.DataSource = dtTemp;
                dgvSearchGrid.DataBind();
            }
            currentPosition = Convert.ToInt32(lblCurrentPosition.Text);
            GetData();
            DisplayData();
            // The search tab stays active after the form is reloaded.
            TabContainer1.ActiveTabIndex = 1;
        }
        catch (Exception ex)
        {
            // Any exception during the search is shown as a message instead of breaking the page.
            Master.DisplayError(ex.Message);
        }
    }
    #endregion
    #region DataGridPaging
    protected void dgvSearchGrid_ItemCommand(object source, System.Web.UI.WebControls.DataGridCommandEventArgs e)
    {
        if (e.CommandName == "Edit")
        {
            // The row's second cell text is taken as the position, so that cell must hold the SrNo
            // value.
            lblCurrentPosition.Text = e.Item.Cells[1].Text;
            currentPosition = Convert.ToInt32(lblCurrentPosition.Text);
            GetData();
            DisplayData();
            // Switches back to the form tab showing the chosen record.
            TabContainer1.ActiveTabIndex = 0;
        }

    }

    #endregion
    #region Print Routines
    protected void printButton_Click(object sender, ImageClickEventArgs e)
    {
        // use to pop in java sceipt
        dgvSearchGrid.Columns[0].Visible = false;
        // Renders the grid's HTML into a string and keeps it in Session["PrintMe"], and the client
        // script PrintOpen() is then run.
        System.IO.StringWriter stringWrite = new System.IO.StringWriter();
        System.Web.UI.HtmlTextWriter htmlWrite = new System.Web.UI.HtmlTextWriter(stringWrite);
        dgvSearchGrid.RenderControl(htmlWrite);
        Session["PrintMe"] = stringWrite.ToString();
        ScriptManager.RegisterClientScriptBlock(this, this.GetType(), "", "PrintOpen()", true);
    }
    protected void printExcel_Click(object sender, ImageClickEventArgs e)
    {
        // The first grid column is hidden before export so it does not appear in the file.
        dgvSearchGrid.Columns[0].Visible = false;
        ExportData(dgvSearchGrid, "AgentBreakMaster.xls", "Excel");
    }
    protected void printWord_Click(object sender, ImageClickEventArgs e)
    {
        dgvSearchGrid.Columns[0].Visible = false;
        // The file name and the format string are the only things that differ from the Excel
        // export.
        ExportData(dgvSearchGrid, "AgentBreakMaster.doc", "Word");
    }
    #endregion

    #region DisplayErrorMessage
    /// <summary>
    /// Both message helpers pass straight through to the master page.
    /// </summary>
    public void DisplayError(string error)
    {
        Master.DisplayError(error);
    }
    public override void DisplayMessage(string message)
    {
        Master.DisplayMessage(message);
    }


    #endregion



}
