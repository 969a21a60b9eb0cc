/*
 * Runs a one-record-at-a-time maintenance page for the Item_Master table, with a second tab for
 * searching and exporting. Page_Load sets the table name and sort column, and reads the current
 * position back from a label. On the first load it checks the user's rights and shows a record.
 * Each button passes a command string to the inherited MyButtonClick, and MyRefresh handles it;
 * the mode, row id and position are kept in labels between postbacks. After any change the page
 * calls GetData and then DisplayData, which fills the form from the first row of dtMain.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using System.IO;

public partial class ItemMaster : MyDataPage
{
    /// <summary>
    /// TableName and TableOrderBy are set on every request, before anything else runs, because the
    /// save position lookup and the search query both build SQL from them.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
        TableName = "Item_Master";
        TableOrderBy = "Item_Code";

        // The position is carried between postbacks only as label text, so every branch that
        // writes lblCurrentPosition writes digits; other text would make Convert.ToInt32 throw
        // here.
        currentPosition = Convert.ToInt32(lblCurrentPosition.Text);
        if (!IsPostBack)
        {
            // The rights check gets the page file name with and without its extension plus the
            // session user id. It fills the three rights labels by ref, and only on the first
            // load, so later postbacks compare against the text those labels already hold.
            IsAuthenticatedUser(Path.GetFileName(System.Web.HttpContext.Current.Request.Url.AbsolutePath), Path.GetFileNameWithoutExtension(System.Web.HttpContext.Current.Request.Url.AbsolutePath), Convert.ToString(Session["UserId"]),
                                    ref lblAddRight, ref lblEditRight, ref lblDelRight);
            GetData();
            DisplayData();

            // With no rows the mode becomes empty, so ButtonEnableDisable takes its default branch
            // and only Add is enabled.
            if (dtMain.Rows.Count <= 0)
            {
                lblMode.Text = "";
            }
        }

        Title += " " + FunctionClassObj.ExecuteScalarString("SELECT Company_Name FROM Company_Setup");
        Master.registerpostback(printExcel);
        Master.registerpostback(printWord);
        // Button states are recomputed on every request from the mode label; MyRefresh recomputes
        // them again after a command changes the mode.
        ButtonEnableDisable(lblMode.Text);
    }

    public override void DisplayData()
    {
        // Only row 0 is shown. Item_ID goes to lblPBXId, which is the key for the UPDATE in Save.
        // Row_Id goes to lblRowId, which Delete and SaveCheck use.
        if (dtMain.Rows.Count > 0)
        {
            lblRowId.Text = dtMain.Rows[0]["Row_Id"].ToString();
            Item_Code.Text = dtMain.Rows[0]["Item_Code"].ToString();
            Item_Rate.Text = dtMain.Rows[0]["Item_Rate"].ToString();

            // The category is chosen by its stored value through SelectValue rather than by index.
            FunctionClassObj.SelectValue(ref Item_Category, dtMain.Rows[0]["Item_Category"].ToString());

            lblPBXId.Text = dtMain.Rows[0]["Item_ID"].ToString();
        }
        else
        {
            ClearData();
        }
    }
    public override void ClearData()
    {
        Item_Code.Text = Item_Rate.Text = string.Empty;
        // The category is reset to the first entry of the list.
        Item_Category.SelectedIndex = 0;
    }
    /// <summary>
    /// The rights labels hold text, so each check compares the string "False" rather than a bool.
    /// </summary>
    public override void MyRefresh(string command)
    {
        switch (command)
        {
            case "Add":
                // A denied Add returns before the final ButtonEnableDisable call, so the buttons
                // keep the state Page_Load gave them.
                if (lblAddRight.Text == "False") { DisplayError("Access Denied."); cancel(); return; }
                lblMode.Text = "Add";
                // Add only switches the mode and moves focus; the fields still show the last
                // record until the user overwrites them.
                Item_Code.Focus();
                break;
            case "Delete":
                if (lblDelRight.Text == "False") { DisplayError("Access Denied."); return; }
                // The row id is read from lblRowId before the inherited delete runs.
                rowId = Convert.ToInt32(lblRowId.Text);
                base.MyRefresh("Delete");
                AddUserLog("Item : " + Item_Code.Text + " Deleted.");
                DisplayMessage("Record deleted successfully!!");
                // If the table is now empty, the mode, row id and position are reset to empty, 0
                // and 0. The "No record to delete." error then appears after the success message.
                if (FunctionClassObj.ExecuteScalar("SELECT Count(*) FROM Item_Master ") == 0)
                {
                    lblMode.Text = "";
                    lblRowId.Text = "0";
                    lblCurrentPosition.Text = "0";
                    DisplayError("No record to delete.");
                }
                break;
            case "Save":
                // The right to check depends on the mode: Add uses the add right, and Edit or an
                // empty mode uses the edit right. An empty mode then returns without saving.
                if ((lblMode.Text == "Add" ? lblAddRight.Text : lblEditRight.Text) == "False") { DisplayError("Access Denied."); return; }
                if (lblMode.Text == "")
                { return; }
                if (SaveCheck() == false)
                { return; }
                if (lblMode.Text == "Add")
                {
                    // Quotes in the code are doubled, so O'Neil is stored as 'O''Neil'. The rate
                    // goes through StringToDecimal, and SCOPE_IDENTITY returns the new Item_ID
                    // into lblPBXId so later saves update this row.
                    lblPBXId.Text = FunctionClassObj.ExecuteScalarString("INSERT INTO " + TableName + "(Item_Code,Item_Rate,Item_Category) VALUES('" + Item_Code.Text.Trim().Replace("'", "''") + "','" + FunctionClassObj.StringToDecimal(Item_Rate.Text.Trim().Replace("'", "''")) + "','" + Item_Category.SelectedValue + "');SELECT SCOPE_IDENTITY()");
                    AddUserLog("Item : " + Item_Code.Text + " Added.");
                }
                else
                {
                    // The UPDATE is keyed by Item_ID from lblPBXId, not by Row_Id.
                    FunctionClassObj.ExecuteCommand("UPDATE " + TableName + " SET Item_Code = '" + Item_Code.Text.Trim().Replace("'", "''") + "',Item_Rate = '" + FunctionClassObj.StringToDecimal(Item_Rate.Text.Trim().Replace("'", "''")) + "',Item_Category='" + Item_Category.SelectedValue + "' Where Item_ID = " + lblPBXId.Text);
                    AddUserLog("PBX IP : " + Item_Code.Text + " Edited.");
                }

                DisplayMessage("Record saved sucessfully!!");

                // Every row is numbered in Item_Code order, and the row_no of the saved code
                // becomes the new position. For example, with codes A10, B20 and C30, saving B20
                // gives position 2.
                currentPosition = FunctionClassObj.ExecuteScalar("SELECT row_no FROM (SELECT *,row_number() Over (Order By " + TableOrderBy + ") AS row_no FROM " + TableName + ") AS " + TableName + " WHERE " + TableOrderBy + " = '" + Item_Code.Text.Trim().Replace("'", "''") + "'");
                lblCurrentPosition.Text = Convert.ToString(currentPosition);
                // After a save the mode is always Edit, and the form is reloaded at the new
                // position.
                lblMode.Text = "Edit";
                GetData();
                DisplayData();
                break;
            case "Cancel":
                // Cancel only sets the mode: Edit when rows exist, empty otherwise. It does not
                // refill the fields.
                if (dtMain.Rows.Count > 0)
                {
                    lblMode.Text = "Edit"; break;
                }
                else
                {
                    lblMode.Text = ""; break;
                }
            case "First":
            case "Next":
            case "Previous":
            case "Last":
                // Navigation writes currentPosition back to the label so it survives to the next
                // postback.
                lblCurrentPosition.Text = Convert.ToString(currentPosition);
                break;
        }
        // This runs after every branch except the early returns taken on denied or failed
        // commands.
        ButtonEnableDisable(lblMode.Text);
    }

    /// <summary>
    /// For Edit, the timestamp check on the row id runs first. The duplicate-code check then gets
    /// the mode and row id along with the code filter. A false result stops Save before any write.
    /// </summary>
    private bool SaveCheck()
    {
        rowId = Convert.ToInt32(lblRowId.Text);
        if (lblMode.Text == "Edit")
        {
            if (!FunctionClassObj.CheckTimeStamp(TableName, rowId)) { DisplayError("Record already Edited/Deleted by some other user."); return false; }
        }

        if (FunctionClassObj.CheckExisting(TableName, "Item_Code = '" + Item_Code.Text.Trim().Replace("'", "''") + "'", lblMode.Text, rowId))
        { DisplayError("Record already Exists."); return false; }

        return true;
    }

    #region CRUD Operations
    /// <summary>
    /// Each handler only forwards its command name to the inherited MyButtonClick.
    /// </summary>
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

    #endregion

    /// <summary>
    /// In Add mode only Save and Cancel are enabled, so navigation and delete are off until the new
    /// record is saved or cancelled. Edit enables all eight buttons. Any other mode, including
    /// empty, enables Add only.
    /// </summary>
    public void ButtonEnableDisable(string Mode)
    {
        switch (Mode)
        {
            case "Add":
                imgBtnSave.Enabled = imgBtnCancel.Enabled = true;
                imgBtnAdd.Enabled = imgBtnDelete.Enabled = imgBtnFirst.Enabled = false;
                imgBtnPrevious.Enabled = imgBtnNext.Enabled = imgBtnLast.Enabled = false;
                break;

            case "Edit":
                imgBtnSave.Enabled = imgBtnCancel.Enabled = imgBtnAdd.Enabled = imgBtnDelete.Enabled = true;
                imgBtnFirst.Enabled = imgBtnPrevious.Enabled = imgBtnNext.Enabled = imgBtnLast.Enabled = true;
                break;

            default:
                imgBtnAdd.Enabled = true;
                imgBtnSave.Enabled = imgBtnCancel.Enabled = imgBtnDelete.Enabled = false;
                imgBtnFirst.Enabled = imgBtnPrevious.Enabled = imgBtnNext.Enabled = imgBtnLast.Enabled = false;
                break;
        }
    }

    #region SEARCH CODE

    protected void BtnSearch_Click(object sender, EventArgs e)
    {
        searchRecords();
    }

    protected void ddSearch1_SelectedIndexChanged(object sender, EventArgs e)
    {
        // The second condition's validator is on only while a second search field is chosen.
        if (ddSearch1.SelectedValue != "--Select--")
        {
            RequiredFieldValidator2.Enabled = true;
        }
        else
        {
            RequiredFieldValidator2.Enabled = false;
        }
    }

    protected void TabContainer1_ActiveTabChanged(object sender, EventArgs e)
    {
        // Opening the search tab (index 1) clears the text and runs the search unfiltered, which
        // lists all rows.
        if (TabContainer1.ActiveTabIndex == 1)
        {
            txtSearch.Text = string.Empty;
            searchRecords();
        }
    }

    /// <summary>
    /// Each search dropdown value is a one-character type prefix followed by a column name.
    /// Substring(1) gives the column, and a prefix of "n" marks a numeric column, so a value of
    /// "nItem_Rate" selects Item_Rate and triggers the numeric check.
    /// </summary>
    public void searchRecords()
    {
        try
        {
            string strfilter = string.Empty;

            // The selected columns are all dropdown options except the placeholder, joined with ",
            // ".
            for (int i = 0; i < ddSearch.Items.Count; i++)
            {
                if (ddSearch.Items[i].Value != "--Select--")
                {
                    if (strfilter == string.Empty)
                    { strfilter = ddSearch.Items[i].Value.Substring(1); }
                    else
                    { strfilter = strfilter + ", " + ddSearch.Items[i].Value.Substring(1); }
                }
            }

            // SrNo uses the same ordering as the position lookup in Save, so a SrNo can be used
            // directly as currentPosition.
            string mQry = "SELECT * FROM (SELECT row_number() OVER (ORDER BY " + TableOrderBy + ") SrNo, " + strfilter + " FROM " + TableName + ") " + TableName;

            // A WHERE clause is added only when both a search value and a field are given.
            if (txtSearch.Text != string.Empty && ddSearch.SelectedValue != "--Select--")
            {
                mQry += " WHERE " + ddSearch.SelectedValue.Substring(1);

                // When the numeric check fails, the form is redisplayed at the current position
                // and the search stops without touching the grid.
                if (ddSearch.SelectedValue.Substring(0, 1) == "n")
                {
                    if (FunctionClassObj.IsDecimal(txtSearch.Text.Trim()) == false)
                    {
                        Master.DisplayError("Search Value should be Numeric");
                        currentPosition = Convert.ToInt32(lblCurrentPosition.Text);
                        GetData();
                        DisplayData();
                        txtSearch.Focus();
                        return;
                    }
                }

                // Start With produces Like 'ab%' for ab, End With produces '%ab', and Like
                // produces '%ab%'. Any other operator value is inserted as-is. Single quotes in
                // the search text are removed rather than doubled.
                if (Search_Opr1.SelectedValue == "Start With")
                { mQry = mQry + " Like '" + txtSearch.Text.Trim().Replace("'", "") + "%' "; }
                else if (Search_Opr1.SelectedValue == "End With")
                { mQry = mQry + " Like '%" + txtSearch.Text.Trim().Replace("'", "") + "' "; }
                else if (Search_Opr1.SelectedValue == "Like")
                { mQry = mQry + " Like '%" + txtSearch.Text.Trim().Replace("'", "") + "%' "; }
                else
                { mQry = mQry + " " + Search_Opr1.SelectedValue + " '" + txtSearch.Text.Trim().Replace("'", "") + "' "; }

                // The second condition is read only inside the first condition's block, so it is
                // ignored when the first is empty. RadioButtonList1's value is placed directly
                // between the two conditions.
                if (ddSearch1.SelectedValue != "--Select--")
                {
                    mQry = mQry + RadioButtonList1.SelectedValue + " " + ddSearch1.SelectedValue.Substring(1);
                    if (ddSearch1.SelectedValue.Substring(0, 1) == "n")
                    {
                        if (FunctionClassObj.IsDecimal(txtSearch1.Text.Trim()) == false)
                        {
                            Master.DisplayError("Search Value should be Numeric");
                            currentPosition = Convert.ToInt32(lblCurrentPosition.Text);
                            GetData();
                            DisplayData();
                            txtSearch1.Focus();
                            return;
                        }
                    }

                    if (Search_Opr2.SelectedValue == "Start With")
                    { mQry = mQry + " Like '" + txtSearch1.Text.Trim().Replace("'", "") + "%' "; }
                    else if (Search_Opr2.SelectedValue == "End With")
                    { mQry = mQry + " Like '%" + txtSearch1.Text.Trim().Replace("'", "") + "' "; }
                    else if (Search_Opr2.SelectedValue == "Like")
                    { mQry = mQry + " Like '%" + txtSearch1.Text.Trim().Replace("'", "") + "%' "; }
                    else
                    { mQry = mQry + " " + Search_Opr2.SelectedValue + " '" + txtSearch1.Text.Trim().Replace("'", "") + "' "; }
                }
            }

            dtTemp = FunctionClassObj.GetData(mQry);
            if (dtTemp.Rows.Count == 0)
            {
                Master.DisplayError("No Record Found.");
            }
            else
            {
                // The first hit's SrNo becomes the position, and the mode becomes Edit.
                lblCurrentPosition.Text = dtTemp.Rows[0]["SrNo"].ToString();
                lblMode.Text = "Edit";
                dgvSearchGrid.DataSource = dtTemp;
                dgvSearchGrid.DataBind();
            }
            // The form is reloaded even when nothing matched, in which case it stays at the
            // previous position.
            currentPosition = Convert.ToInt32(lblCurrentPosition.Text);
            GetData();
            DisplayData();
            TabContainer1.ActiveTabIndex = 1;
        }
        catch (Exception ex)
        {
            // Any exception during the search is shown to the user as its message.
            Master.DisplayError(ex.Message);
        }
    }

    protected void dgvSearchGrid_ItemCommand(object source, DataGridCommandEventArgs e)
    {
        if (e.CommandName == "Edit")
        {
            // The second cell of the grid row holds the SrNo, which becomes the position shown on
            // the form tab.
            lblCurrentPosition.Text = e.Item.Cells[1].Text;
            currentPosition = Convert.ToInt32(lblCurrentPosition.Text);
            GetData();
            DisplayData();
            TabContainer1.ActiveTabIndex = 0;
        }
    }

    #endregion

    #region Export Print
    protected void printButton_Click(object sender, ImageClickEventArgs e)
    {
        // The first grid column is hidden and the grid is rendered to HTML. That HTML is stored in
        // the session under PrintMe, and the client-side PrintOpen script is queued.
        dgvSearchGrid.Columns[0].Visible = false;
        StringWriter stringWrite = new StringWriter();
        HtmlTextWriter htmlWrite = new HtmlTextWriter(stringWrite);
        dgvSearchGrid.RenderControl(htmlWrite);
        Session["PrintMe"] = stringWrite.ToString();

        ScriptManager.RegisterClientScriptBlock(this, GetType(), "", "PrintOpen()", true);
    }

    protected void printExcel_Click(object sender, ImageClickEventArgs e)
    {
        // Before export the first column is hidden as for printing; the file name and format are
        // passed to the inherited ExportData.
        dgvSearchGrid.Columns[0].Visible = false;
        ExportData(dgvSearchGrid, "PBXMaster.xls", "Excel");
    }

    protected void printWord_Click(object sender, ImageClickEventArgs e)
    {
        dgvSearchGrid.Columns[0].Visible = false;
        ExportData(dgvSearchGrid, "PBXMaster.doc", "Word");
    }
    #endregion

    /// <summary>
    /// Errors and messages are both passed on to the master page.
    /// </summary>
    public void DisplayError(String error)
    {
        Master.DisplayError(error);
    }
    public override void DisplayMessage(String message)
    {
        Master.DisplayMessage(message);
    }
}
