/*
 * Lists call-list files per process and campaign with per-file counts by dialing outcome, and
 * saves each file's active flag, deletion mark and priority. File_Options picks the MultiView1
 * view: view 0 filters one campaign's files into the editable gvFileName, and view 1 shows one
 * file's counts per campaign in the read-only GridView1. The process lists are filled on the first
 * request, and picking a process fills the campaign or file list. BindGrid then builds the SQL for
 * whichever view is active. Both queries join the table named Campaign_<process id>_Mapping, so a
 * process must be chosen before either grid can show rows.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Web.SessionState;

public class FileMaster : MyDataPage, IRequiresSessionState
{

    protected System.Web.UI.WebControls.ImageButton imgBtnSave;
    protected System.Web.UI.WebControls.ImageButton imgBtnCancel;
    protected System.Web.UI.UpdatePanel UpdatePanel2;
    protected System.Web.UI.WebControls.RadioButtonList File_Options;
    protected System.Web.UI.WebControls.DropDownList Process_Name;
    protected System.Web.UI.WebControls.ImageButton imgBtnProcessName;
    protected System.Web.UI.WebControls.CompareValidator CompareValidator2;
    protected System.Web.UI.WebControls.DropDownList sCampaign_Name;
    protected System.Web.UI.WebControls.ImageButton imgBtnCampaign;
    protected System.Web.UI.WebControls.CompareValidator CompareValidator1;
    protected System.Web.UI.WebControls.TextBox File_Id;
    protected System.Web.UI.WebControls.TextBox File_Id_To;
    protected System.Web.UI.WebControls.TextBox File_Name;
    protected System.Web.UI.WebControls.RadioButtonList File_Status;
    protected System.Web.UI.WebControls.ImageButton imgBtnSearch;
    protected System.Web.UI.WebControls.GridView gvFileName;
    protected System.Web.UI.WebControls.Panel Panel1;
    protected System.Web.UI.WebControls.View View1;
    protected System.Web.UI.WebControls.DropDownList DdlProcess;
    protected System.Web.UI.WebControls.CompareValidator CompareValidator3;
    protected System.Web.UI.WebControls.DropDownList DdlFileName;
    protected System.Web.UI.WebControls.CompareValidator CompareValidator4;
    protected System.Web.UI.WebControls.GridView GridView1;
    protected System.Web.UI.WebControls.Panel Panel2;
    protected System.Web.UI.WebControls.View View2;
    protected System.Web.UI.WebControls.MultiView MultiView1;
    protected AjaxControlToolkit.ValidatorCalloutExtender ValidatorCalloutExtender1;
    protected AjaxControlToolkit.ValidatorCalloutExtender ValidatorCalloutExtender2;
    protected System.Web.UI.UpdatePanel UpdatePanel1;
    protected System.Web.UI.WebControls.Label lblCurrentPosition;
    protected System.Web.UI.WebControls.Label lblRowId;
    protected System.Web.UI.WebControls.Label lblMode;
    protected System.Web.UI.WebControls.Label lblAddRight;
    protected System.Web.UI.WebControls.Label lblEditRight;
    protected System.Web.UI.WebControls.Label lblDelRight;

    /// <summary>
    /// Typed access to the master page, used for the DisplayMessage and DisplayError calls below.
    /// </summary>
    public new Administrator_MasterPage Master
    {
        get { return (Administrator_MasterPage)base.Master; }
    }

    #region " Page/User Control Events "
    protected void Page_Load(object sender, EventArgs e)
    {
        // Runs on every request, postbacks included, before any list is bound; the three right
        // labels are passed by ref so the call can set them.
        IsAuthenticatedUser(System.IO.Path.GetFileName(HttpContext.Current.Request.Url.AbsolutePath), System.IO.Path.GetFileNameWithoutExtension(HttpContext.Current.Request.Url.AbsolutePath), Convert.ToString(Session["UserId"]), ref lblAddRight, ref lblEditRight, ref lblDelRight);


        // Filled only on the first request, so postbacks do not rebind the lists over the user's
        // current selection.
        if (!IsPostBack)
        {
            // Both views use the same process list: processes the user has a rights row for, with
            // process_status and View_Process both true, sorted by name.
            FunctionClassObj.BindDropDown(ref Process_Name, "SELECT Process.Pid,Process.Process_Name FROM Process_Rights JOIN Process ON Process.Pid = Process_Rights.Process_Id WHERE User_Id = '" + Convert.ToString(Session["UserID"]) + "' AND process_status ='True' AND View_Process = 'True' ORDER BY Process_Name");
            FunctionClassObj.BindDropDown(ref DdlProcess, "SELECT Process.Pid,Process.Process_Name FROM Process_Rights JOIN Process ON Process.Pid = Process_Rights.Process_Id WHERE User_Id = '" + Convert.ToString(Session["UserID"]) + "' AND process_status ='True' AND View_Process = 'True' ORDER BY Process_Name");
        }
    }

    //check box
    protected void chkSelectAll_CheckedChanged(object sender, EventArgs e)
    {
        // Copies the header checkbox state into each row's isActive box; nothing is written until
        // Save.
        for (int i = 0; i < gvFileName.Rows.Count; i++)
        {
            CheckBox chkIsActive = (CheckBox)(gvFileName.Rows[i].Cells[0].FindControl("isActive"));
            chkIsActive.Checked = ((CheckBox)sender).Checked;
        }
    }

    protected void Process_Name_SelectedIndexChanged(object sender, EventArgs e)
    {
        // The first list item carries the "--Select--" text as its value, so this separates a real
        // process from the placeholder.
        if (Process_Name.SelectedValue != "--Select--")
        {
            FunctionClassObj.BindDropDown(ref sCampaign_Name, "SELECT Campaign_Id,Campaign_Name FROM Campaign_Master WHERE Status ='True' AND Process_Id = " + FunctionClassObj.StringToInt(Process_Name.SelectedValue) + " ORDER BY Campaign_Name");
        }
        else
        {
            // Process_Id -1 makes the query return no campaigns, clearing the list when no process
            // is chosen.
            FunctionClassObj.BindDropDown(ref sCampaign_Name, "SELECT Campaign_Id,Campaign_Name FROM Campaign_Master WHERE Status ='True' AND Process_Id =-1 ORDER BY Campaign_Name");
        }
        // Gives the placeholder the value "0" so it posts a number rather than its text.
        sCampaign_Name.Items[0].Value = "0";

    }

    #endregion

    #region " Button Events"

    protected void imgBtnSave_Click(object sender, ImageClickEventArgs e)
    {
        try
        {
            // Each row is its own UPDATE, so if one row throws, rows already handled stay saved
            // and the error is shown.
            for (int i = 0; i < gvFileName.Rows.Count; i++)
            {
                CheckBox chkIsActive = (CheckBox)(gvFileName.Rows[i].Cells[0].FindControl("isActive"));
                CheckBox Mark_For_Deletion = (CheckBox)(gvFileName.Rows[i].Cells[0].FindControl("Mark_For_Deletion"));
                TextBox File_Priority = (TextBox)(gvFileName.Rows[i].Cells[0].FindControl("File_Priority"));
                // A file marked for deletion is always saved as inactive, whatever its isActive
                // box shows.
                if (Mark_For_Deletion.Checked)
                {
                    chkIsActive.Checked = false;
                }

                // The row is matched by the file name held in the checkbox ToolTip, with
                // apostrophes doubled for the SQL literal, so every File_Master row with that name
                // gets these values; the booleans become the text 'True' or 'False'.
                FunctionClassObj.ExecuteCommand("UPDATE File_Master SET isActive = '" + chkIsActive.Checked + "',Mark_For_Deletion = '" + Mark_For_Deletion.Checked + "',File_Priority = " + FunctionClassObj.StringToInt(File_Priority.Text) + " WHERE File_Name ='" + chkIsActive.ToolTip.Replace("'", "''") + "'");
                AddUserLog("File Status Changed File " + chkIsActive.ToolTip + " isActive " + chkIsActive.Checked + " Mark_For_Deletion " + Mark_For_Deletion.Checked);
            }
            // Rebinding drops files just marked for deletion, because the view 0 query keeps only
            // Mark_For_Deletion = 0.
            BindGrid();
            Master.DisplayMessage("Record Saved.");
        }
        catch (Exception ex)
        {
            Master.DisplayError("Error : " + ex.Message);
        }
    }

    /// <summary>
    /// Resets the filter: first process item, campaign list emptied by the -1 query, grid hidden.
    /// </summary>
    protected void imgBtnCancel_Click(object sender, ImageClickEventArgs e)
    {
        Process_Name.SelectedIndex = 0;
        FunctionClassObj.BindDropDown(ref sCampaign_Name, "SELECT Campaign_Id,Campaign_Name FROM Campaign_Master WHERE Status ='True' AND Process_Id =-1 ORDER BY Campaign_Name");
        gvFileName.Visible = false;
    }

    #endregion

    /// <summary>
    /// Same as the select-all above, applied to the Mark_For_Deletion boxes.
    /// </summary>
    protected void chkSelectAllForDelete_CheckedChanged(object sender, EventArgs e)
    {
        for (int i = 0; i < gvFileName.Rows.Count; i++)
        {
            CheckBox chkMarkForDeletion = (CheckBox)(gvFileName.Rows[i].Cells[0].FindControl("Mark_For_Deletion"));
            chkMarkForDeletion.Checked = ((CheckBox)sender).Checked;
        }
    }

    /// <summary>
    /// Builds and runs the query for the active view. The count columns split each file's rows this
    /// way: AgentDisposed plus SystemDisposed equals the Dialed = 1 rows, and NotDialed splits into
    /// FreshNumber (no disposition and no hangup cause) plus CallAgain (either one present).
    /// DialedNumber also counts undialed rows that have a Call_Again_Time.
    /// </summary>
    private void BindGrid()
    {
        string Sql;
        if (MultiView1.ActiveViewIndex == 0)
        {
            Sql = "SELECT File_Master.File_Id,IsActive,File_Name,File_Priority,COUNT(SrNo) Total, SUM(CASE WHEN (Dialed = 1 OR (Dialed = 0 AND Call_Again_Time IS NOT NULL)) THEN 1 ELSE 0 END) DialedNumber,SUM(CASE WHEN Do_Not_Call = 1 THEN 1 ELSE 0 END) DND, SUM(CASE WHEN (Dialed = 1 AND Disposition IS NOT NULL) THEN 1 ELSE 0 END) AgentDisposed, SUM(CASE WHEN (Dialed = 1 AND Disposition IS NULL ) THEN 1 ELSE 0 END) SystemDisposed, SUM(CASE WHEN (Dialed = 0 AND Call_Again_Time IS NULL) THEN 1 ELSE 0 END) NotDialed, SUM(CASE WHEN (Dialed = 0 AND Call_Again_Time IS NULL AND Disposition is  NULL AND Hangup_Cause IS NULL) THEN 1 ELSE 0 END) FreshNumber, SUM(CASE WHEN (Dialed = 0 AND Call_Again_Time IS NOT NULL AND Last_Call_Time IS NOT NULL) THEN 1 ELSE 0 END) Resheduled, SUM(CASE WHEN (Dialed = 0 AND Call_Again_Time IS NULL AND (Disposition is NOT NULL OR Hangup_Cause IS NOT NULL)) THEN 1 ELSE 0 END) CallAgain FROM File_Master JOIN Campaign_" + FunctionClassObj.StringToInt(Process_Name.SelectedValue) + "_Mapping C1 ON C1.File_id = File_Master.File_Id  WHERE File_Name != 'Incoming Call' AND Mark_For_Deletion = 0 AND C1.Campaign_Id =" + FunctionClassObj.StringToInt(sCampaign_Name.SelectedValue);
            // ID range: with From 5 and To 9 the rows are 5 to 9 (>= here, <= below); with only
            // From 5, File_Id = 5; with only To 9, File_Id <= 9. A value of zero or less in a box
            // adds no bound.
            if (FunctionClassObj.StringToInt(File_Id.Text) > 0 && FunctionClassObj.StringToInt(File_Id_To.Text) > 0)
            {
                Sql += " AND File_Master.File_Id >= " + FunctionClassObj.StringToInt(File_Id.Text);
            }
            else if (FunctionClassObj.StringToInt(File_Id.Text) > 0)
            {
                Sql += " AND File_Master.File_Id = " + FunctionClassObj.StringToInt(File_Id.Text);
            }

            if (FunctionClassObj.StringToInt(File_Id_To.Text) > 0)
            {
                Sql += " AND File_Master.File_Id <= " + FunctionClassObj.StringToInt(File_Id_To.Text);
            }

            // File_Status index 1 keeps active files, index 2 inactive ones, and any other index
            // adds no filter.
            if (File_Status.SelectedIndex == 1)
            {
                Sql += " AND File_Master.IsActive = 1 ";
            }
            if (File_Status.SelectedIndex == 2)
            {
                Sql += " AND File_Master.IsActive = 0 ";
            }
            if (!string.IsNullOrEmpty(File_Name.Text))
            {
                // Apostrophes are removed, not doubled, so a typed name containing one is matched
                // without it.
                Sql = Sql + " AND File_Master.File_Name LIKE '%" + File_Name.Text.Replace("'", "") + "%'";
            }

            // The grid lists files by priority first, then by id.
            Sql = Sql + " GROUP BY File_Master.File_Id,File_Name,IsActive,File_Priority ORDER BY File_Priority,File_Master.File_Id";

            dtMain = FunctionClassObj.GetData(Sql);

            if (dtMain.Rows.Count > 0)
            {
                gvFileName.DataSource = dtMain;
                gvFileName.DataBind();
                gvFileName.Visible = true;
            }
            else
            {
                // An empty result shows an error and hides the grid, so stale rows from an earlier
                // search are not left on screen.
                Master.DisplayError("No File Found for this campaign.");
                gvFileName.Visible = false;
            }
        }
        else
        {
            // View 1 returns one row per campaign the chosen file is mapped to in the chosen
            // process, giving each campaign's own counts.
            Sql = "SELECT File_Name,Campaign_Name,COUNT(SrNo) Total, SUM(CASE WHEN (Dialed = 1 OR (Dialed = 0 AND Call_Again_Time IS NOT NULL)) THEN 1 ELSE 0 END) DialedNumber,SUM(CASE WHEN Do_Not_Call = 1 THEN 1 ELSE 0 END) DND, SUM(CASE WHEN (Dialed = 1 AND Disposition IS NOT NULL) THEN 1 ELSE 0 END) AgentDisposed, SUM(CASE WHEN (Dialed = 1 AND Disposition IS NULL) THEN 1 ELSE 0 END) SystemDisposed, SUM(CASE WHEN (Dialed = 0 AND Call_Again_Time IS NULL) THEN 1 ELSE 0 END) NotDialed, SUM(CASE WHEN (Dialed = 0 AND Call_Again_Time IS NULL AND Disposition is  NULL AND Hangup_Cause IS NULL) THEN 1 ELSE 0 END) FreshNumber, SUM(CASE WHEN (Dialed = 0 AND Call_Again_Time IS NOT NULL AND Last_Call_Time IS NOT NULL) THEN 1 ELSE 0 END) Resheduled, SUM(CASE WHEN (Dialed = 0 AND Call_Again_Time IS NULL AND (Disposition is NOT NULL OR Hangup_Cause IS NOT NULL)) THEN 1 ELSE 0 END) CallAgain FROM Campaign_" + FunctionClassObj.StringToInt(DdlProcess.SelectedValue) + "_Mapping Campaign_Mapping JOIN Campaign_Master ON Campaign_Master.Campaign_Id = Campaign_Mapping.Campaign_Id  JOIN File_Master ON File_Master.File_Id = Campaign_Mapping.File_Id WHERE Mark_For_Deletion = 0 AND File_Master.File_ID = " + FunctionClassObj.StringToInt(DdlFileName.SelectedValue) + " GROUP BY Campaign_Name,File_Name ORDER BY File_Name,Campaign_Name";

            dtMain = FunctionClassObj.GetData(Sql);

            if (dtMain.Rows.Count > 0)
            {
                GridView1.DataSource = dtMain;
                GridView1.DataBind();
                GridView1.Visible = true;
            }
            else
            {
                // Unlike view 0, an empty result here only hides the grid and shows no message.
                GridView1.Visible = false;
            }
        }
    }

    protected void File_Options_SelectedIndexChanged(object sender, EventArgs e)
    {
        // Returning to view 0 resets both selectors to their first item and re-enables Save and
        // Cancel, which only act on gvFileName.
        if (File_Options.SelectedIndex == 0)
        {
            Process_Name.SelectedIndex = sCampaign_Name.SelectedIndex = 0;
            MultiView1.ActiveViewIndex = 0;
            imgBtnCancel.Enabled = imgBtnSave.Enabled = true;
        }
        else
        {
            MultiView1.ActiveViewIndex = 1;
            // View 1 is read-only, so Save and Cancel are disabled and GridView1 stays hidden
            // until a file is picked.
            imgBtnCancel.Enabled = imgBtnSave.Enabled = GridView1.Visible = false;
        }
    }
    protected void DdlProcess_SelectedIndexChanged(object sender, EventArgs e)
    {
        if (DdlProcess.SelectedValue != "--Select--")
        {
            // DISTINCT is needed because one file can be mapped to several campaigns of the same
            // process.
            FunctionClassObj.BindDropDown(ref DdlFileName, "SELECT DISTINCT File_Master.[File_Id],[File_Name] FROM File_Master JOIN Campaign_" + FunctionClassObj.StringToInt(DdlProcess.SelectedValue) + "_Mapping ON Campaign_" + FunctionClassObj.StringToInt(DdlProcess.SelectedValue) + "_Mapping.File_Id = File_Master.File_Id ORDER BY [FILE_NAME]");
        }
        else
        {
            // WHERE 1 = 0 returns no rows, so the file list is cleared when no process is chosen.
            FunctionClassObj.BindDropDown(ref DdlFileName, "SELECT File_Id,File_Name FROM File_Master WHERE 1 = 0");
        }
        // Same "0" placeholder value as the campaign list, read by the view 1 query as File_ID.
        DdlFileName.Items[0].Value = "0";
    }
    protected void DdlFileName_SelectedIndexChanged(object sender, EventArgs e)
    {
        // Picking a file binds GridView1 at once, with no search click needed.
        BindGrid();
    }
    protected void imgBtnSearch_Click(object sender, ImageClickEventArgs e)
    {
        // Binds whichever view is active.
        BindGrid();
    }
    protected void imgBtnProcessName_Click(object sender, ImageClickEventArgs e)
    {
        // Opens the process page for the selected process id.
        Response.Redirect("ProcessMaster.aspx?Id=" + FunctionClassObj.StringToInt(Process_Name.SelectedValue));
    }
    protected void imgBtnCampaign_Click(object sender, ImageClickEventArgs e)
    {
        // Opens the campaign page for the selected campaign id.
        Response.Redirect("CampignMaster.aspx?Id=" + FunctionClassObj.StringToInt(sCampaign_Name.SelectedValue));
    }
}
