/*
 * On the first load each of the two grids gets three blank rows. On save, the process id must be
 * positive and its Process_n_Master table must be absent. Rows with a field name or description
 * are then read from each grid and checked through IsValid, the master grid first. They are stored
 * through saveGridViewData and turned into the process's Master, Log and Log_Sub_Table tables,
 * followed by a fixed Campaign_n_Mapping table.
 */
using System;
using System.Data;
using System.Web.UI;
using System.Web.UI.WebControls;

/// <summary>
/// The page half of Process Creation: two grids of field definitions, and the save that
/// validates both, stores them and creates the process's tables.
/// </summary>
public partial class cp_ProcessCreation
{
    /// <summary>
    /// IsValid sets this flag before calling validateGridView and returns it afterwards, so
    /// whatever value it holds then is what IsValid reports.
    /// </summary>
    protected bool MSvalidationCheck;

    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            BindBlankRows(gvMaster);
            BindBlankRows(gvLog);
        }
    }

    // Three rows to fill, in order.
    void BindBlankRows(GridView gv)
    {
        DataTable dt = new DataTable();
        dt.Columns.Add("Order_No");
        dt.Columns.Add("Control_Width");
        dt.Columns.Add("Control_Lines");
        for (int i = 1; i <= 3; i++)
        {
            // Each row gets its order number and the defaults: row 2, for example, is (2, 200, 1).
            dt.Rows.Add(i, 200, 1);
        }
        gv.DataSource = dt;
        gv.DataBind();
    }

    // The filled rows of a grid, one column for each input control, named by its ID.
    DataTable ReadRows(GridView gv)
    {
        DataTable dt = new DataTable();
        foreach (GridViewRow row in gv.Rows)
        {
            DataRow dr = dt.NewRow();
            foreach (TableCell cell in row.Cells)
            {
                foreach (Control c in cell.Controls)
                {
                    if (!(c is TextBox || c is DropDownList || c is CheckBox)) continue;
                    // Columns are created the first time a control ID is seen, and values are
                    // stored under that ID; a CheckBox is stored as "True" or "False".
                    if (!dt.Columns.Contains(c.ID)) dt.Columns.Add(c.ID);
                    dr[c.ID] = c is TextBox ? ((TextBox)c).Text : c is DropDownList ? ((DropDownList)c).SelectedValue : ((CheckBox)c).Checked.ToString();
                }
            }
            // A row whose name and description are both blank, such as an untouched default row,
            // is left out.
            if (dr["Field_Name"].ToString().Trim() != "" || dr["Field_Description"].ToString().Trim() != "")
            {
                dt.Rows.Add(dr);
            }
        }
        return dt;
    }

    // A grid with no filled row has nothing to refuse.
    bool IsValid(DataTable dt, string gvName)
    {
        // Any filled row starts the check at false, so the grid passes only if validateGridView
        // sets the flag to true.
        MSvalidationCheck = dt.Rows.Count == 0;
        validateGridView(dt, gvName);
        return MSvalidationCheck;
    }

    protected void btnSave_Click(object sender, EventArgs e)
    {
        int iPid = FunctionClassObj.StringToInt(txtPid.Text);
        if (iPid <= 0)
        {
            DisplayMessage("Process Id Required.");
            return;
        }
        // The Master table's existence decides whether the process exists; an id of 7, for
        // example, checks Process_7_Master.
        if (FunctionClassObj.IsTableExist("Process_" + iPid + "_Master"))
        {
            DisplayMessage("Process " + iPid + " already exists.");
            return;
        }
        DataTable dtMaster = ReadRows(gvMaster);
        DataTable dtLog = ReadRows(gvLog);
        // The log grid is checked only when the master grid passes.
        if (!IsValid(dtMaster, " Master Table Fields ") || !IsValid(dtLog, " Log Table Fields "))
        {
            return;
        }
        // The definitions are stored before any table is created from them.
        saveGridViewData(dtMaster, "Process_Master");
        saveGridViewData(dtLog, "Process_Log");
        FunctionClassObj.ExecuteCommand(CreateTableFromDataTable(dtMaster, "Master"));
        FunctionClassObj.ExecuteCommand(CreateTableFromDataTable(dtLog, "Log"));
        // The log grid's definitions also build the Log_Sub_Table table.
        FunctionClassObj.ExecuteCommand(CreateTableFromDataTable(dtLog, "Log_Sub_Table"));
        FunctionClassObj.ExecuteCommand("CREATE TABLE Campaign_" + iPid + "_Mapping (SrNo Int IDENTITY(1,1) NOT NULL PRIMARY KEY,Campaign_Id Int,Customer_Id Int,File_Id Int,Agent_Id Varchar(30),Dialed Bit,No_Of_Attempts Int,Do_Not_Call Bit,DNC_Reason Varchar(100),Stop_Calling Bit,Call_Again_Time DateTime,Call_Again_PhoneNo Varchar(16),Call_Again_Type Varchar(30),Last_Call_Time DateTime,Disposition Varchar(50),Hangup_Cause Int,Call_Connected Bit,Unique_Id Varchar(30),Last_Log_Id Int)");
        DisplayMessage("Process " + iPid + " created.");
    }
}
