using System;
using System.Data;
using System.IO;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;

/// <summary>
/// Base of the program's data pages: the helper object, the current record of TableName in
/// TableOrderBy order with its moves, the user's rights on the page, the messages of the admin
/// master page, exports, the user log, the branch limit and the agent's CRM state.
/// </summary>
public class MyDataPage : System.Web.UI.Page
{
    protected FunciotnClass FunctionClassObj = new FunciotnClass();
    protected DataTable dtTemp = new DataTable();
    protected DataTable dtMain = new DataTable();

    public string TableName = string.Empty;
    public string TableOrderBy = string.Empty;
    public int currentPosition;
    public int rowId;

    public MyDataPage()
    {
    }

    /// <summary>
    /// dtMain holds the record at currentPosition (1 is the first in TableOrderBy order), the
    /// position kept within the records there are; Row_Id is the record's key.
    /// </summary>
    public void GetData()
    {
        int iCount = FunctionClassObj.ExecuteScalar("SELECT COUNT(*) FROM " + TableName);
        currentPosition = Math.Max(1, Math.Min(currentPosition, iCount));
        dtMain = FunctionClassObj.GetData("SELECT * FROM (SELECT *,row_number() OVER (ORDER BY " + TableOrderBy + ") AS Row_No FROM " + TableName + ") AS " + TableName + " WHERE Row_No = " + currentPosition);
    }

    public virtual void DisplayData()
    {
    }

    public virtual void ClearData()
    {
    }

    /// <summary>
    /// The page's own work for a command, after MyButtonClick's; the base deletes the record
    /// rowId names.
    /// </summary>
    public virtual void MyRefresh(string command)
    {
        if (command == "Delete")
        {
            FunctionClassObj.ExecuteCommand("DELETE FROM " + TableName + " WHERE Row_Id = " + rowId);
        }
    }

    /// <summary>
    /// First, Previous, Next and Last move to and show that record; Add clears the form; Cancel
    /// shows the current record again. Then the page's MyRefresh does its part; after a delete,
    /// the record now at the position is shown.
    /// </summary>
    public void MyButtonClick(string command)
    {
        switch (command)
        {
            case "First": currentPosition = 1; break;
            case "Previous": currentPosition--; break;
            case "Next": currentPosition++; break;
            case "Last": currentPosition = int.MaxValue; break;
            case "Add": ClearData(); break;
            case "Cancel": cancel(); break;
        }
        if (command == "First" || command == "Previous" || command == "Next" || command == "Last")
        {
            GetData();
            DisplayData();
        }
        MyRefresh(command);
        if (command == "Delete")
        {
            GetData();
            DisplayData();
        }
    }

    public void cancel()
    {
        GetData();
        DisplayData();
    }

    /// <summary>
    /// Sends the grid to the browser as an Excel or Word file.
    /// </summary>
    public void ExportData(DataGrid p_Grid, string p_strFileName, string p_strType)
    {
        StringWriter stringWrite = new StringWriter();
        p_Grid.RenderControl(new HtmlTextWriter(stringWrite));
        Response.Clear();
        Response.AddHeader("Content-Disposition", "attachment; filename=" + p_strFileName);
        Response.ContentType = p_strType == "Word" ? "application/msword" : "application/vnd.ms-excel";
        Response.Write(stringWrite.ToString());
        Response.End();
    }

    // A grid is rendered on its own for an export.
    public override void VerifyRenderingInServerForm(Control control)
    {
    }

    public new Administrator_MasterPage Master
    {
        get { return (Administrator_MasterPage)base.Master; }
    }

    HttpSessionState CurrentSession
    {
        get { return HttpContext.Current.Session; }
    }

    /// <summary>
    /// Sets the three labels to the user's add, edit and delete rights ("True"/"False") on the
    /// form whose file name is given; a user whose form is not open goes to unauthorize.aspx.
    /// A super admin has every right.
    /// </summary>
    public void IsAuthenticatedUser(string p_strFileName, string p_strPageName, string p_strUserId, ref Label p_lblAdd, ref Label p_lblEdit, ref Label p_lblDelete)
    {
        if (Convert.ToString(CurrentSession["isSuperAdmin"]) == "True")
        {
            p_lblAdd.Text = p_lblEdit.Text = p_lblDelete.Text = "True";
            return;
        }
        DataTable dtRights = FunctionClassObj.GetData("SELECT Form_Add,Form_Edit,Form_Delete FROM Rights_Master JOIN Menu_Master ON Rights_Master.Form_Id = Menu_Master.Form_Id WHERE Form_Open = 1 AND Form_Url = @p0 AND User_Id = @p1", p_strFileName, FunctionClassObj.StringToInt(p_strUserId));
        if (dtRights.Rows.Count == 0)
        {
            HttpContext.Current.Response.Redirect("~/Admin/unauthorize.aspx", true);
            return;
        }
        p_lblAdd.Text = dtRights.Rows[0]["Form_Add"].ToString();
        p_lblEdit.Text = dtRights.Rows[0]["Form_Edit"].ToString();
        p_lblDelete.Text = dtRights.Rows[0]["Form_Delete"].ToString();
    }

    public virtual void DisplayMessage(string message)
    {
        Master.DisplayMessage(message);
    }

    public virtual void DisplayError(string error)
    {
        Master.DisplayError(error);
    }

    public void AddUserLog(string p_strText)
    {
        FunctionClassObj.ExecuteCommand("INSERT INTO User_Log(User_Id,Log_Date,Log_Text) VALUES(@p0,GETDATE(),@p1)", FunctionClassObj.StringToInt(Convert.ToString(CurrentSession["UserId"])), p_strText);
    }

    /// <summary>
    /// " AND [table.]Branch_Id = n" for a user kept to one branch, else empty.
    /// </summary>
    public string BranchCondition()
    {
        return BranchCondition("");
    }

    public string BranchCondition(string p_strTableName)
    {
        int iBranchId = FunctionClassObj.ExecuteScalar("SELECT Branch_Id FROM User_Master WHERE User_Id = @p0", FunctionClassObj.StringToInt(Convert.ToString(CurrentSession["UserId"])));
        return iBranchId > 0 ? " AND " + (p_strTableName == "" ? "" : p_strTableName + ".") + "Branch_Id = " + iBranchId : "";
    }

    /// <summary>
    /// The campaign whose ACD code is given; the agent's own campaign when none has it.
    /// </summary>
    public string getCampaignId(string p_strAcdCode)
    {
        string sCampaignId = FunctionClassObj.ExecuteScalarString("SELECT TOP 1 Campaign_Id FROM Campaign_Master WHERE ACD_Code = @p0", FunctionClassObj.StringToInt(p_strAcdCode));
        return sCampaignId == "" ? Convert.ToString(CurrentSession["CampaignId"]) : sCampaignId;
    }

    /// <summary>
    /// Records the agent's new state: the open AMS_Log row of the agent ends, a row for the
    /// state begins, and the extension row shows it. A session with no agent records nothing.
    /// </summary>
    public void UpdateCRMState(string p_strState)
    {
        UpdateCRMState(p_strState, null, 0);
    }

    public void UpdateCRMState(string p_strState, string p_strBreakName, int p_iBreakId)
    {
        RecordState(p_strState, p_strBreakName, p_iBreakId, null, FunctionClassObj.StringToInt(Convert.ToString(CurrentSession["CampaignId"])));
    }

    /// <summary>
    /// A manual call: the state with the number dialled, its unique id, campaign and call type.
    /// </summary>
    public void UpdateCRMState(string p_strState, string p_strCalledNo, string p_strUniqueId, int p_iCampaignId, string p_strCallType)
    {
        RecordState(p_strState, null, 0, p_strCalledNo, p_iCampaignId);
        FunctionClassObj.ExecuteCommand("UPDATE Admin_Extention_Master SET Called_No = @p0,Campaign_Id = @p1,Unique_Id = @p2,Call_Type = @p3 WHERE Extention_No = @p4", p_strCalledNo, p_iCampaignId, p_strUniqueId, p_strCallType, Convert.ToString(CurrentSession["Extention_No"]));
    }

    void RecordState(string p_strState, string p_strBreakName, int p_iBreakId, string p_strCalledNo, int p_iCampaignId)
    {
        string sAgentName = Convert.ToString(CurrentSession["Agent_Name"]);
        string sExtentionNo = Convert.ToString(CurrentSession["Extention_No"]);
        if (sAgentName == "") return;
        FunctionClassObj.ExecuteCommand("UPDATE AMS_Log SET End_Time = GETDATE() WHERE End_Time IS NULL AND Agent_Name = @p0", sAgentName);
        FunctionClassObj.ExecuteCommand("INSERT INTO AMS_Log(Log_Date,Extention_No,Agent_Name,State,Called_No,Pid,Campaign_Id,Break_Id) VALUES(GETDATE(),@p0,@p1,@p2,@p3,@p4,@p5,@p6)",
            sExtentionNo, sAgentName, p_strState, p_strCalledNo, FunctionClassObj.StringToInt(Convert.ToString(CurrentSession["Pid"])), p_iCampaignId, p_iBreakId > 0 ? (object)p_iBreakId : null);
        FunctionClassObj.ExecuteCommand("UPDATE Admin_Extention_Master SET CRM_State = @p0,State_Time = GETDATE(),Break_Name = @p1 WHERE Extention_No = @p2", p_strState, p_strBreakName, sExtentionNo);
    }
}
