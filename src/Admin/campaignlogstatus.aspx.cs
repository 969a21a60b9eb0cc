/*
 * Builds a SQL summary of per-campaign dialing progress on the first request, for the campaigns
 * listed in the session, and stores it in the label lblQuery so it lasts across postbacks. Each
 * tick of Timer1 runs that stored text through FunctionClassObj.GetData and binds the result to
 * gvCampaign, so Page_Load must run before a tick has a query to use. When no row comes back, the
 * grid shows a single message row instead.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data.SqlClient;
using System.Data;
using System.Text.RegularExpressions;

public partial class CampaignLogStatus : System.Web.UI.Page
{
    FunciotnClass FunctionClassObj = new FunciotnClass();
    /// <summary>
    /// Reassigned on every tick and holds the latest query result.
    /// </summary>
    DataTable dtTemp = new DataTable();
    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            if (Session["CampaignId"] != null)
            {
                if (Request.QueryString["Process"] != null) Title = HttpUtility.HtmlEncode(Request.QueryString["Process"] + " : Campaign Status");
                // Keeps only letters, digits and underscores, so "Sales-01" becomes "Sales01". The
                // value is pasted into the table name Campaign_<id>_Mapping.
                string processId = Regex.Replace(Request.QueryString["ProcessId"], "[^A-Za-z0-9_]", "");
                // Connectivity is agent-disposed calls as a percentage of dialed calls, rounded to
                // a whole number: 30 of 120 gives 25. It is 0 when either count is 0. A row counts
                // as dialed when Dialed = 1, or when Dialed = 0 with a call-again time set.
                lblQuery.Text = "SELECT Campaign_Name,Total,DialedNumber,TotalAgentDisposed,AgentDisposed,SystemDisposed,NotDialed,FreshNumber,Resheduled,CallAgain  ,CASE WHEN (DialedNumber > 0 AND TotalAgentDisposed > 0) THEN Convert(DECIMAL(6,0),(Convert(DECIMAL,TotalAgentDisposed)/Convert(DECIMAL,DialedNumber)) * 100) ELSE 0 END Connectivity  ,Agents FROM (SELECT Campaign_Master.Campaign_Id,Campaign_Name,Agents,Count(Campaign_" + processId + "_Mapping.SrNo) Total,  SUM(CASE WHEN (Dialed = 1 OR (Dialed = 0 AND Call_Again_Time IS NOT NULL)) THEN 1 ELSE 0 END) DialedNumber,   SUM(CASE WHEN (Dialed = 1 AND Disposition IS NOT NULL) THEN 1 ELSE 0 END) AgentDisposed,   SUM(CASE WHEN ((Dialed = 1  OR (Dialed = 0 AND Call_Again_Time IS NOT NULL)) AND Disposition IS NOT NULL) THEN 1 ELSE 0 END) TotalAgentDisposed,  SUM(CASE WHEN (Dialed = 1 AND Disposition IS NULL AND Hangup_Cause IS NOT NULL ) THEN 1 ELSE 0 END) SystemDisposed,   SUM(CASE WHEN (Dialed = 0 AND Call_Again_Time IS NULL) THEN 1 ELSE 0 END) NotDialed,   SUM(CASE WHEN (Dialed = 0 AND Call_Again_Time IS NULL AND Disposition is  NULL AND Hangup_Cause IS NULL) THEN 1 ELSE 0 END) FreshNumber,   SUM(CASE WHEN (Dialed = 0 AND Call_Again_Time IS NOT NULL AND Last_Call_Time IS NOT NULL) THEN 1 ELSE 0 END) Resheduled,   SUM(CASE WHEN (Dialed = 0 AND Call_Again_Time IS NULL AND (Disposition is NOT NULL OR Hangup_Cause IS NOT NULL)) THEN 1 ELSE 0 END) CallAgain  FROM Campaign_" + processId + "_Mapping   RIGHT OUTER JOIN Campaign_Master ON Campaign_Master.Campaign_id = Campaign_" + processId + "_Mapping.Campaign_Id   JOIN File_Master ON File_Master.File_Id = Campaign_" + processId + "_Mapping.File_Id    LEFT JOIN (SELECT Campaign_Id,COUNT(Campaign_Id) Agents FROM Admin_Extention_Master  WHERE Agent_Name IS NOT NULL  GROUP BY Campaign_Id ) AS T1 ON T1.Campaign_Id = Campaign_" + processId + "_Mapping.Campaign_Id  WHERE isActive = 1 AND Status = 1 AND Campaign_" + processId + "_Mapping.File_Id <> 1 AND Campaign_" + processId + "_Mapping.Campaign_Id IN(" + Convert.ToString(Session["CampaignId"]) + ")";
                lblQuery.Text += " GROUP BY Campaign_Master.Campaign_Id,Campaign_Name,Agents   ) AS t2  ORDER BY Campaign_Name ";
            }
            else
            {
                // With no campaign list in the session, no query is built, so the page asks the
                // browser to close its window.
                ScriptManager.RegisterClientScriptBlock(this, this.GetType(), "Script", "this.close();", true);
            }
        }

    }

    protected void Timer1_Tick(object sender, EventArgs e)
    {
        dtTemp = FunctionClassObj.GetData(lblQuery.Text);
        if (dtTemp.Rows.Count > 0)
        {
            gvCampaign.DataSource = dtTemp;
            gvCampaign.DataBind();
        }
        else
        {
            // A blank row makes the grid render one data row with one cell per column. Those cells
            // are then merged into one cell that spans the full width and holds the message.
            dtTemp.Rows.Add(dtTemp.NewRow());
            gvCampaign.DataSource = dtTemp;
            gvCampaign.DataBind();
            int TotalCell = gvCampaign.Rows[0].Cells.Count;
            gvCampaign.Rows[0].Cells.Clear();
            gvCampaign.Rows[0].Cells.Add(new TableCell());
            gvCampaign.Rows[0].Cells[0].ColumnSpan = TotalCell;
            gvCampaign.Rows[0].Cells[0].Text = "Currently No Active Campaign found.";
        }
    }
}
