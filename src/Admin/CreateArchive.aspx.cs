/*
 * Admin page that lists the files of a chosen process and campaign that are marked for deletion,
 * with call statistics for each file. For each file the user can unmark, archive or delete it,
 * after re-entering the admin password. Page_Load checks rights and fills the process list,
 * choosing a process fills the campaign list, and Search runs BindGrid. Save only opens a modal
 * popup; its OK handler reads each row's checkboxes, whose ToolTip holds the file id, and applies
 * the chosen actions. Table names are built from the selected process id, so every query depends
 * on Process_Name's current selection.
 */
using System;
using System.Data;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using System.Transactions;

public partial class CreateArchive : MyDataPage, System.Web.SessionState.IRequiresSessionState
{
    /// <summary>
    /// Rights are checked on every request using the page's file name, the name without extension
    /// and the session user id; the add, edit and delete labels are passed by ref for the base page
    /// to set.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {

        base.IsAuthenticatedUser(System.IO.Path.GetFileName(HttpContext.Current.Request.Url.AbsolutePath),
                                 System.IO.Path.GetFileNameWithoutExtension(HttpContext.Current.Request.Url.AbsolutePath),
                                 Convert.ToString(Session["UserId"]), ref lblAddRight, ref lblEditRight, ref lblDelRight);
        // The process list is bound only on first load, so a postback keeps the user's selection.
        // It holds only processes the user may view and whose status is true; quotes in the user
        // id are doubled before being placed in the SQL.
        if (!IsPostBack)
        {
            FunctionClassObj.BindDropDown(ref Process_Name, "SELECT Process.Pid,Process.Process_Name FROM Process_Rights JOIN Process ON Process.Pid = Process_Rights.Process_Id WHERE User_Id = '" + Convert.ToString(Session["UserID"]).Replace("'", "''") + "' AND process_status ='True' AND View_Process = 'True' ORDER BY Process_Name");
        }
    }
    /// <summary>
    /// Rebinds the campaign list to the active campaigns of the newly selected process.
    /// </summary>
    protected void Process_Name_SelectedIndexChanged(object sender, EventArgs e)
    {
        FunctionClassObj.BindDropDown(ref sCampaign_Name, "SELECT Campaign_Id,Campaign_Name FROM Campaign_Master WHERE Status ='True' AND Process_Id = " + FunctionClassObj.StringToInt(Process_Name.SelectedValue) + " ORDER BY Campaign_Name");
        // Sets the first item's value to "0", so BindGrid reads a zero campaign id if that item
        // stays selected.
        sCampaign_Name.Items[0].Value = "0";
    }

    /// <summary>
    /// Header checkbox that sets the isDelete box in every grid row to its own state; the two
    /// handlers below do the same for the Archive and isUnmark boxes.
    /// </summary>
    protected void chkDeleteAll_CheckedChanged(object sender, EventArgs e)
    {
        for (int i = 0; i < gvFileName.Rows.Count; i++)
        {
            ((CheckBox)gvFileName.Rows[i].Cells[0].FindControl("isDelete")).Checked = ((CheckBox)sender).Checked;
        }
    }

    protected void chkSelectAllForArchive_CheckedChanged(object sender, EventArgs e)
    {
        for (int i = 0; i < gvFileName.Rows.Count; i++)
        {
            ((CheckBox)gvFileName.Rows[i].Cells[0].FindControl("Archive")).Checked = ((CheckBox)sender).Checked;
        }
    }

    protected void chkUnmark_CheckedChanged(object sender, EventArgs e)
    {
        for (int i = 0; i < gvFileName.Rows.Count; i++)
        {
            ((CheckBox)gvFileName.Rows[i].Cells[0].FindControl("isUnmark")).Checked = ((CheckBox)sender).Checked;
        }
    }
    /// <summary>
    /// Builds one aggregate row per file marked for deletion and mapped to the selected campaign.
    /// DialedNumber counts rows that are dialed or rescheduled (Dialed = 0 with a Call_Again_Time).
    /// NotDialed counts the remaining Dialed = 0 rows, and it splits into FreshNumber (no
    /// disposition and no hangup cause) plus CallAgain (either one set). So for rows whose Dialed
    /// is 0 or 1, DialedNumber + NotDialed equals Total.
    /// </summary>
    private void BindGrid()
    {
        string sSQL = "SELECT File_Master.File_Id,File_Name,COUNT(SrNo) Total, " + "SUM(CASE WHEN (Dialed = 1 OR (Dialed = 0 AND Call_Again_Time IS NOT NULL)) THEN 1 ELSE 0 END) DialedNumber, " + "SUM(CASE WHEN (Dialed = 1 AND Disposition IS NOT NULL) THEN 1 ELSE 0 END) AgentDisposed, " + "SUM(CASE WHEN (Dialed = 1 AND Disposition IS NULL AND Hangup_Cause IS NOT NULL ) THEN 1 ELSE 0 END) SystemDisposed, " + "SUM(CASE WHEN (Dialed = 0 AND Call_Again_Time IS NULL) THEN 1 ELSE 0 END) NotDialed, " + "SUM(CASE WHEN (Dialed = 0 AND Call_Again_Time IS NULL AND Disposition is  NULL AND Hangup_Cause IS NULL) THEN 1 ELSE 0 END) FreshNumber, " + "SUM(CASE WHEN (Dialed = 0 AND Call_Again_Time IS NOT NULL AND Last_Call_Time IS NOT NULL) THEN 1 ELSE 0 END) Resheduled, " + "SUM(CASE WHEN (Dialed = 0 AND Call_Again_Time IS NULL AND (Disposition is NOT NULL OR Hangup_Cause IS NOT NULL)) THEN 1 ELSE 0 END) CallAgain " + "FROM File_Master JOIN Campaign_" + Process_Name.SelectedValue + "_Mapping C1 ON C1.File_id = File_Master.File_Id " + " WHERE Mark_For_Deletion = 1 AND C1.Campaign_Id =" + FunctionClassObj.StringToInt(sCampaign_Name.SelectedValue);



        // With both ids above zero the filter is an inclusive range, e.g. 5 and 9 keep files 5
        // through 9. With only the first id it is an exact match, and with only the second it
        // keeps every id up to it. With neither, no file filter is added.
        if (FunctionClassObj.StringToInt(File_Id.Text) > 0 && FunctionClassObj.StringToInt(File_Id_To.Text) > 0)
        {
            sSQL = sSQL + " AND File_Master.File_Id >= " + FunctionClassObj.StringToInt(File_Id.Text) + " AND File_Master.File_Id <= " + FunctionClassObj.StringToInt(File_Id_To.Text) ;
        }
        else if (FunctionClassObj.StringToInt(File_Id.Text) > 0)
        {
            sSQL = sSQL + " AND File_Master.File_Id = " + FunctionClassObj.StringToInt(File_Id.Text);
        }
        else if (FunctionClassObj.StringToInt(File_Id_To.Text) > 0)
        {
            sSQL = sSQL + " AND File_Master.File_Id <= " + FunctionClassObj.StringToInt(File_Id_To.Text);
        }
        sSQL = sSQL + " GROUP BY File_Master.File_Id,File_Name,IsActive ORDER BY File_Master.File_Id";
        // The result is kept in dtMain and bound; an empty result hides the grid and shows an
        // error instead.
        dtMain = FunctionClassObj.GetData(sSQL);
        if (dtMain.Rows.Count > 0)
        {
            gvFileName.DataSource = dtMain;
            gvFileName.DataBind();
            gvFileName.Visible = true;
        }
        else
        {
            Master.DisplayError("No File Found for this campaign.");
            gvFileName.Visible = false;
        }
    }

    /// <summary>
    /// Saving does nothing but open the password popup; the real work happens in btnOk_Click.
    /// </summary>
    protected void imgBtnSave_Click(object sender, ImageClickEventArgs e)
    {
        Modalpopupextender2.Show();
    }
    /// <summary>
    /// Resets the process choice and rebinds the campaign list with a query filtering on Process_Id
    /// = -1, then hides the grid.
    /// </summary>
    protected void imgBtnCancel_Click(object sender, ImageClickEventArgs e)
    {
        Process_Name.SelectedIndex = 0;
        FunctionClassObj.BindDropDown(ref sCampaign_Name, "SELECT Campaign_Id,Campaign_Name FROM Campaign_Master WHERE Status ='True' AND Process_Id =-1 ORDER BY Campaign_Name");
        gvFileName.Visible = false;
    }
    /// <summary>
    /// Applies the checked actions to each grid row in the order unmark, archive, delete. A row can
    /// have more than one of these checked, and each runs in turn. Any exception ends the loop and
    /// is shown as an error, so the summary message is not displayed for that click.
    /// </summary>
    protected void btnOk_Click(object sender, EventArgs e)
    {

        try
        {
            string sFileId = "";
            // The hash of the entered password must equal the stored User_Pwd of the user named
            // 'admin'; otherwise nothing is changed.
            if (FunctionClassObj.GetHash(Admin_Password.Text.Trim()) == FunctionClassObj.ExecuteScalarString("SELECT User_Pwd FROM User_Master WHERE User_Name = 'admin'"))
            {
                int iTotalDeletedFiles = 0, iTotalArchived = 0;
                for (int i = 0; i < gvFileName.Rows.Count; i++)
                {
                    CheckBox isDelete = (CheckBox)gvFileName.Rows[i].Cells[0].FindControl("isDelete");
                    CheckBox isArchive = (CheckBox)gvFileName.Rows[i].Cells[0].FindControl("Archive");
                    CheckBox isUnmark = (CheckBox)gvFileName.Rows[i].Cells[0].FindControl("isUnmark");
                    // Clearing Mark_For_Deletion makes the file drop out of BindGrid, whose query
                    // keeps only Mark_For_Deletion = 1.
                    if (isUnmark.Checked)
                    {
                        FunctionClassObj.ExecuteCommand("UPDATE File_Master SET Mark_For_Deletion = 0 WHERE File_Id = " + FunctionClassObj.StringToInt(isUnmark.ToolTip));
                    }
                    if(isArchive.Checked)
                    {
                        sFileId = isArchive.ToolTip;
                        // The archive table name takes the current day in ddMMyyyy form, so all
                        // files archived for a process on the same day go into one table.
                        ArchiveMasterTable(DateTime.Now.ToString("ddMMyyyy"), sFileId);
                        iTotalArchived = iTotalArchived + 1;
                    }
                    // Runs three deletes in order. First the log rows reached through this file's
                    // mapping rows. Then master rows whose customer is mapped only by this file:
                    // the EXCEPT drops customers that another file also maps, e.g. a customer
                    // mapped in files 4 and 7 survives deleting file 4. Last, the mapping rows
                    // themselves. The mapping goes last because the first two statements find
                    // their rows through it.
                    if (isDelete.Checked)
                    {
                        FunctionClassObj.ExecuteCommand("DELETE Process_" + Process_Name.SelectedValue + "_Log" + " FROM Campaign_" + Process_Name.SelectedValue + "_Mapping WHERE Campaign_" + Process_Name.SelectedValue + "_Mapping.SrNo = Process_" + Process_Name.SelectedValue + "_Log.SrNo" +
                                                        " AND File_Id = " + FunctionClassObj.StringToInt(isDelete.ToolTip) + ";" +
                                                        "DELETE Process_" + Process_Name.SelectedValue + "_Master FROM (" +
                                                        "SELECT Customer_Id FROM Campaign_" + Process_Name.SelectedValue + "_Mapping WHERE File_Id = " + FunctionClassObj.StringToInt(isDelete.ToolTip) +
                                                        " EXCEPT " +
                                                        "SELECT Customer_Id FROM Campaign_" + Process_Name.SelectedValue + "_Mapping WHERE File_Id <> " + FunctionClassObj.StringToInt(isDelete.ToolTip) +
                                                        ") t1 " +
                                                        "WHERE t1.Customer_Id = Process_" + Process_Name.SelectedValue + "_Master.Master_Id;" +
                                                        "DELETE Campaign_" + Process_Name.SelectedValue + "_Mapping WHERE File_Id = " + FunctionClassObj.StringToInt(isDelete.ToolTip));
                        // The File_Master row is removed only for ids above 1, and only when no
                        // mapping row in this process still points at the file.
                        if (FunctionClassObj.StringToInt(isDelete.ToolTip) > 1)
                        {
                            FunctionClassObj.ExecuteCommand("IF NOT EXISTS(SELECT File_Id FROM Campaign_" + Process_Name.SelectedValue + "_Mapping WHERE File_Id = " + FunctionClassObj.StringToInt(isDelete.ToolTip) + ")" +
                                                            "DELETE File_Master WHERE File_Id = " + FunctionClassObj.StringToInt(isDelete.ToolTip));
                        }
                        iTotalDeletedFiles += 1;
                    }
                }
                // Rebinding after the loop drops unmarked, archived and deleted files from the
                // grid.
                BindGrid();
                Master.DisplayMessage(iTotalDeletedFiles.ToString() + " file(s) Deleted and " + iTotalArchived + " file(s) Archived successfully");
            }
            else
            {
                Master.DisplayMessage("Invalid Password.Unable to process the request.");
            }
        }
        catch (Exception Ex)
        {
            Master.DisplayError("Error : " + Ex.Message);
        }

    }
    protected void imgBtnSearch_Click(object sender, ImageClickEventArgs e)
    {
        BindGrid();
    }

    /// <summary>
    /// Copies every row of one file into the day's archive table for the selected process, then
    /// removes that file's data from the live tables. The archive rows join master, branch,
    /// mapping, campaign, file, log, hangup cause and team leader data. All commands run inside a
    /// TransactionScope, so they take effect only if Complete is reached; an exception leaves the
    /// scope without Complete and the work is rolled back.
    /// </summary>
    public void ArchiveMasterTable(string sDateOfArchive,string sFileId)
    {
        using (TransactionScope transactionScope = new TransactionScope())
        {
            try
            {

                string sSelectCommand = " t1.[Master_Id],t1.[Phone_No],t1.[Branch_Id],[SAN_InsertDate],[SAN_FileName]";
                // The process's own master fields are added to the column list, except fields of
                // type I-Frame.
                DataTable dtFieldName = FunctionClassObj.GetData("SELECT Field_Name FROM Process_Master WHERE Pid = " + FunctionClassObj.StringToInt(Process_Name.SelectedValue) + " AND Field_Type NOT IN('I-Frame')");
                for (int k = 0; k < dtFieldName.Rows.Count; k++)
                {
                    sSelectCommand = sSelectCommand + "," + dtFieldName.Rows[k]["Field_Name"].ToString();
                }

                // Two hangup cause columns are renamed. The mapping's code and name become
                // Last_HangupCause_Code and Last_Hangup_Cause, and the log's phone number becomes
                // Phone_No_Dialed. This keeps them apart from the same-named log columns added
                // later.
                sSelectCommand = sSelectCommand + ",[Branch_Name],Campaign_" + Process_Name.SelectedValue + "_Mapping.[SrNo],Campaign_" + Process_Name.SelectedValue + "_Mapping.[Campaign_Id],[Customer_Id],[Dialed],[Agent_Id],[Call_Again_Time],[Last_Call_Time],[Disposition],[No_Of_Attempts],[Do_Not_Call],[DNC_Reason],[Call_Again_PhoneNo],Campaign_" + Process_Name.SelectedValue + "_Mapping.[Hangup_Cause] [Last_HangupCause_Code],HangupCause_Master.[Hangup_Cause] [Last_Hangup_Cause],[Stop_Calling],[Last_Log_Id],File_Master.[File_Id],[File_Name],[Campaign_Name],[Log_Id],t2.[Phone_No] [Phone_No_Dialed],[Extention_No],[Agent_Name],[Team_Leader_Id],[User_Name] [Team_Leader_Name],[Start_Time],[Pick_Time],[End_Time],[Duration],[CallType],[CallStatus],t2.[Unique_Id],t2.[Call_Connected],[Call_Count],[isAlternateNo],[CallBack_Dialed_PhoneNo],[CallBack_Dial_Time]";
                // The process's extra log fields are appended after the fixed log columns.
                dtFieldName = FunctionClassObj.GetData("SELECT Field_Name FROM Process_Log WHERE Pid = " + FunctionClassObj.StringToInt(Process_Name.SelectedValue));
                for (int k = 0; k < dtFieldName.Rows.Count; k++)
                {
                    sSelectCommand = sSelectCommand + "," + dtFieldName.Rows[k]["Field_Name"].ToString();
                }
                sSelectCommand = sSelectCommand + ",t2.[HangupCause_Code],t3.Hangup_Cause";

                // The WHERE on the mapping's File_Id drops master rows with no mapping for this
                // file. A mapping row with several log rows yields one archive row per log row.
                string sTableMasterFromCommand = " FROM Process_" + FunctionClassObj.StringToInt(Process_Name.SelectedValue) + "_Master t1" +
                                                " LEFT JOIN Branch_Master ON Branch_Master.Branch_Id = t1.Branch_Id" +
                                                " LEFT JOIN (SELECT Campaign_" + Process_Name.SelectedValue + "_Mapping.*,[Campaign_Name],[Process_Id],[Startdate] ,[Enddate],[Status],[Agent_Mapping],[Type],[Dial_Mode],[Allow_Camp_Transfer],[Pacing] ,[Default_Campaign],[Wrap_Up_Time],[ACD_Code],[Campaign_Color],[Enable_Dial],[Retain_Callback] ,[Prifix_To_Dial] FROM Campaign_" + Process_Name.SelectedValue + "_Mapping" +
                                                " JOIN Campaign_Master ON Campaign_" + Process_Name.SelectedValue + "_Mapping.Campaign_Id = Campaign_Master.Campaign_Id AND Process_Id = " + FunctionClassObj.StringToInt(Process_Name.SelectedValue) + ") Campaign_" + Process_Name.SelectedValue + "_Mapping ON t1.Master_Id = Campaign_" + Process_Name.SelectedValue + "_Mapping.Customer_Id" +
                                                " LEFT JOIN File_Master ON File_Master.File_Id = Campaign_" + Process_Name.SelectedValue + "_Mapping.File_Id" +
                                                " LEFT JOIN Process_" + FunctionClassObj.StringToInt(Process_Name.SelectedValue) + "_Log t2 ON t2.SrNo = Campaign_" + Process_Name.SelectedValue + "_Mapping.SrNo" +
                                                " LEFT JOIN HangupCause_Master ON Campaign_" + Process_Name.SelectedValue + "_Mapping.Hangup_Cause = HangupCause_Master.HangupCause_Code" +
                                                " LEFT JOIN HangupCause_Master t3 ON t2.HangupCause_Code = t3.HangupCause_Code" +
                                                " LEFT JOIN User_Master ON t2.Team_Leader_Id = User_Master.User_Id" +
                                                " WHERE Campaign_" + Process_Name.SelectedValue + "_Mapping.File_Id = " + FunctionClassObj.StringToInt(sFileId);

                // The first archive of the day creates the table with SELECT INTO, and later
                // archives that day INSERT into it. Both use the same column list, so the columns
                // must line up with the existing table.
                if (FunctionClassObj.IsTableExist("Process_" + Process_Name.SelectedValue + "_Archive_" + sDateOfArchive))
                {
                    FunctionClassObj.ExecuteCommand("INSERT INTO Process_" + Process_Name.SelectedValue + "_Archive_" + sDateOfArchive +
                                                                " SELECT " + sSelectCommand + sTableMasterFromCommand);
                }
                else
                {
                    FunctionClassObj.ExecuteCommand("SELECT " + sSelectCommand + " INTO Process_" + Process_Name.SelectedValue + "_Archive_" + sDateOfArchive + " " + sTableMasterFromCommand);
                }
                // Removes the live data with the same three ordered deletes that btnOk_Click uses
                // for deletion.
                FunctionClassObj.ExecuteCommand("DELETE Process_" + Process_Name.SelectedValue + "_Log" + " FROM Campaign_" + Process_Name.SelectedValue + "_Mapping WHERE Campaign_" + Process_Name.SelectedValue + "_Mapping.SrNo = Process_" + Process_Name.SelectedValue + "_Log.SrNo" +
                                                       " AND File_Id = " + FunctionClassObj.StringToInt(sFileId) + ";" +
                                                       "DELETE Process_" + Process_Name.SelectedValue + "_Master FROM (" +
                                                       "SELECT Customer_Id FROM Campaign_" + Process_Name.SelectedValue + "_Mapping WHERE File_Id = " + FunctionClassObj.StringToInt(sFileId) +
                                                       " EXCEPT " +
                                                       "SELECT Customer_Id FROM Campaign_" + Process_Name.SelectedValue + "_Mapping WHERE File_Id <> " + FunctionClassObj.StringToInt(sFileId) +
                                                       ") t1 " +
                                                       "WHERE t1.Customer_Id = Process_" + Process_Name.SelectedValue + "_Master.Master_Id;" +
                                                       "DELETE Campaign_" + Process_Name.SelectedValue + "_Mapping WHERE File_Id = " + FunctionClassObj.StringToInt(sFileId));
                // As with deletion, File_Master keeps ids of 1 and below and any file still
                // referenced by a mapping row.
                if (FunctionClassObj.StringToInt(sFileId) > 1)
                {
                    FunctionClassObj.ExecuteCommand("IF NOT EXISTS(SELECT File_Id FROM Campaign_" + Process_Name.SelectedValue + "_Mapping WHERE File_Id = " + FunctionClassObj.StringToInt(sFileId) + ")" +
                                                    " DELETE File_Master WHERE File_Id = " + FunctionClassObj.StringToInt(sFileId));
                }
                // Ranks the rows of the whole day's archive table by Log_Id and SrNo. Deleting the
                // rows ranked 2 means a pair archived twice collapses to one row.
                FunctionClassObj.ExecuteCommand(
                "WITH CTE(RowRank,Log_Id,SrNo) " +
                "AS " +
                "(SELECT ROW_NUMBER() OVER(PARTITION BY Log_Id,SrNo ORDER BY Log_Id DESC) RowRank,Log_Id,SrNo FROM Process_" + Process_Name.SelectedValue + "_Archive_" + sDateOfArchive + ") " +
                "DELETE CTE WHERE RowRank = 2");
                transactionScope.Complete();
            }
            catch (Exception ex)
            {
                // The error is shown here and also by the caller's catch after the rethrow.
                Master.DisplayError("Error : " + ex.Message);
                // The caller counts the file as archived only when this returns.
                throw;
            }
        }
    }
}
