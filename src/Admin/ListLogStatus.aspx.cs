/*
 * Shows per-file dialing counts for the campaigns held in session, with a grand-total row. On
 * first load, Page_Load fills the file list box and preselects entries. Each Timer1_Tick then
 * collects the selected names, appends them as a filter to the shared query from BuildStatusQuery,
 * runs it and binds the grid. Both queries take the mapping table name from the ProcessId query
 * string through SafeIdentifier, and the campaign list from Session["CampaignId"].
 */
using System;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data;
using System.Data.OleDb;

public partial class Admin_ListLogStatus : System.Web.UI.Page
{
    FunciotnClass FunctionClassObj = new FunciotnClass();
    /// <summary>
    /// Holds the latest tick's result and is replaced on every tick.
    /// </summary>
    DataTable dtTemp = new DataTable();

    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            // Without a campaign in session, client script closes the window instead of loading
            // data.
            if (Session["CampaignId"] != null)
            {
                if (Request.QueryString["Process"] != null)
                {
                    Title = Request.QueryString["Process"];
                    Title = Title + " : List Log Status";
                }
                FunctionClassObj.BindListBox(ref San_FileName, "SELECT DISTINCT t1.File_Id,File_Name FROM File_Master t1 JOIN Campaign_" + SafeIdentifier(Request.QueryString["ProcessId"]) + "_Mapping C1 ON t1.File_id = c1.File_Id WHERE File_Name IS NOT NULL AND Mark_For_Deletion = 0 AND C1.Campaign_Id IN(" + Convert.ToString(Session["CampaignId"]) + ") ORDER BY File_Name ");
                // Starts at index 1, so every item except the first is preselected.
                for (int i = 1; San_FileName.Items.Count > i; i++)
                {
                    San_FileName.Items[i].Selected = true;
                }
                lblQuery.Text = BuildStatusQuery();
            }
            else
            {
                ScriptManager.RegisterClientScriptBlock(this, this.GetType(), "Script", "this.close();", true);
            }
        }
    }

    /// <summary>
    /// Returns an unfinished statement whose derived table is left open, so the caller can append a
    /// file filter, a GROUP BY and the closing parenthesis. Connectivity is TotalAgentDisposed as a
    /// whole-number percentage of DialedNumber: 10 of 40 gives 25. It is 0 when either count is 0,
    /// which also avoids a division by zero.
    /// </summary>
    private string BuildStatusQuery()
    {
        return "SELECT File_Name,Total,DialedNumber,TotalAgentDisposed,AgentDisposed,SystemDisposed,NotDialed,FreshNumber,Resheduled,CallAgain " +
                    ",CASE WHEN (DialedNumber > 0 AND TotalAgentDisposed > 0) THEN Convert(DECIMAL(6,0),(Convert(DECIMAL,TotalAgentDisposed)/Convert(DECIMAL,DialedNumber)) * 100) ELSE 0 END Connectivity " +
                    "FROM (SELECT File_Name,COUNT(SrNo) Total, " +
                    "SUM(CASE WHEN (Dialed = 1 OR (Dialed = 0 AND Call_Again_Time IS NOT NULL)) THEN 1 ELSE 0 END) DialedNumber, " +
                    "SUM(CASE WHEN (Dialed = 1 AND Disposition IS NOT NULL) THEN 1 ELSE 0 END) AgentDisposed, " +
                    "SUM(CASE WHEN ((Dialed = 1  OR (Dialed = 0 AND Call_Again_Time IS NOT NULL)) AND Disposition IS NOT NULL) THEN 1 ELSE 0 END) TotalAgentDisposed, " +
                    "SUM(CASE WHEN (Dialed = 1 AND Disposition IS NULL AND Hangup_Cause IS NOT NULL ) THEN 1 ELSE 0 END) SystemDisposed, " +
                    "SUM(CASE WHEN (Dialed = 0 AND Call_Again_Time IS NULL) THEN 1 ELSE 0 END) NotDialed, " +
                    "SUM(CASE WHEN (Dialed = 0 AND Call_Again_Time IS NULL AND Disposition is  NULL AND Hangup_Cause IS NULL) THEN 1 ELSE 0 END) FreshNumber, " +
                    "SUM(CASE WHEN (Dialed = 0 AND Call_Again_Time IS NOT NULL AND Last_Call_Time IS NOT NULL) THEN 1 ELSE 0 END) Resheduled, " +
                    "SUM(CASE WHEN (Dialed = 0 AND Call_Again_Time IS NULL AND (Disposition is NOT NULL OR Hangup_Cause IS NOT NULL)) THEN 1 ELSE 0 END) CallAgain " +
                    " FROM File_Master JOIN Campaign_" + SafeIdentifier(Request.QueryString["ProcessId"]) + "_Mapping C1 ON C1.File_id = File_Master.File_Id " +
                    "JOIN Campaign_Master ON Campaign_Master.Campaign_Id = C1.Campaign_Id WHERE File_Master.isActive = 1 AND Status = 1 AND Mark_For_Deletion = 0 AND C1.Campaign_Id IN(" + Convert.ToString(Session["CampaignId"]) + ")";
    }

    /// <summary>
    /// Keeps only letters, digits and underscores, so "a-1;b" becomes "a1b". The value must not be
    /// null, because the foreach would throw.
    /// </summary>
    private static string SafeIdentifier(string value)
    {
        System.Text.StringBuilder sb = new System.Text.StringBuilder();
        foreach (char ch in value)
        {
            if (char.IsLetterOrDigit(ch) || ch == '_')
            {
                sb.Append(ch);
            }
        }
        return sb.ToString();
    }

    protected void Timer1_Tick(object sender, EventArgs e)
    {
        string FileCondition = string.Empty;
        for (int i = 0; San_FileName.Items.Count > i; i++)
        {
            if (San_FileName.Items[i].Selected == true)
            {
                // The first selected name opens a parenthesised OR group and later names extend
                // it, giving " AND (File_Name ='a' OR File_Name ='b' )". With nothing selected, no
                // filter is added and all files are counted. Single quotes in names are doubled
                // for the SQL literal.
                if (string.IsNullOrEmpty(FileCondition))
                {
                    FileCondition += " AND (File_Name ='" + San_FileName.Items[i].Text.Replace("'", "''") + "'";
                }
                else
                {
                    FileCondition += " OR File_Name ='" + San_FileName.Items[i].Text.Replace("'", "''") + "'";
                }
            }
        }
        if (!string.IsNullOrEmpty(FileCondition))
        {
            FileCondition += " )";
        }
        // WITH CUBE over File_Name adds a total row whose File_Name is NULL. The ORDER BY maps
        // NULL to 'zzzzzzzzzz' so that row sorts last.
        dtTemp = FunctionClassObj.GetData(BuildStatusQuery() + FileCondition + " GROUP BY File_Name WITH CUBE) AS t1 ORDER BY CASE WHEN File_Name IS NULL THEN 'zzzzzzzzzz' ELSE File_Name END");
        if (dtTemp.Rows.Count > 0)
        {
            gvCampaign.DataSource = dtTemp;
            gvCampaign.DataBind();
        }
        else
        {
            // With no rows, a blank row is bound so the grid still renders. Its cells are then
            // merged into one cell spanning all columns to show the message.
            dtTemp.Rows.Add(dtTemp.NewRow());
            gvCampaign.DataSource = dtTemp;
            gvCampaign.DataBind();
            int TotalColumns = gvCampaign.Rows[0].Cells.Count;
            gvCampaign.Rows[0].Cells.Clear();
            gvCampaign.Rows[0].Cells.Add(new TableCell());
            gvCampaign.Rows[0].Cells[0].ColumnSpan = TotalColumns;
            gvCampaign.Rows[0].Cells[0].Text = "Currently No file found.";
        }
    }
}
