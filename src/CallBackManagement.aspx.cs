/*
 * Shows the signed-in agent the callbacks due for the session's process and lets them mark one as
 * dialled or choose one to dial. Page_Load closes the window if no agent is in session. Otherwise
 * it calls getCallBack on every request, which queries undialled mapping rows, binds them to
 * gvCallBack and keeps the table in Session["Callback"]. gvCallBack_RowDeleting uses that stored
 * table to find the customer, and DialPhone_No_Click copies the chosen callback's details into
 * session.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Profile;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

public class CallBackManagement : MyDataPage
{
    protected HtmlHead Head;
    protected ScriptManager ScriptManager1;
    protected Image Company_Logo;
    protected LoginName LoginName1;
    protected Label lblSoftwareVersion;
    protected HyperLink HyperLink2;
    protected HyperLink Report;
    protected LoginStatus LoginStatus2;
    protected LinkButton LinkButton1;
    protected GridView gvCallBack;
    protected UpdatePanel UpdatePanel2;
    protected HtmlTable SoftwareBackColor;
    protected HtmlForm form1;

    protected void Page_Load(object sender, EventArgs e)
    {
        // With no agent in session, a script closes the browser window and nothing is queried.
        if (Session["Agent_Name"] == null)
        {
            ScriptManager.RegisterClientScriptBlock(this, GetType(), "Script", "this.close();", true);
            return;
        }

        // This runs on postbacks too, before the event handlers, so Session["Callback"] matches
        // the grid the user just clicked on.
        getCallBack();

        if (!IsPostBack)
        {
            // Only the first row of Company_Setup is read, so the table must hold at least one
            // row.
            dtTemp = FunctionClassObj.GetData("SELECT Company_Logo,Software_BackColor FROM Company_Setup");
            SoftwareBackColor.BgColor = "#" + dtTemp.Rows[0]["Software_BackColor"].ToString();
            Company_Logo.ImageUrl = dtTemp.Rows[0]["Company_Logo"].ToString();
            lblSoftwareVersion.Text = FunctionClassObj.SoftwareVersion();
        }

    }

    protected void gvCallBack_RowDeleting(object sender, GridViewDeleteEventArgs e)
    {
        // Row indices match the DataTable that getCallBack keeps in Session["Callback"] with the
        // rows of the grid; the grid is bound again once the row is marked dialled.
        dtTemp = (DataTable)Session["Callback"];
        // Dialed becomes 'True', so the row fails getCallBack's Dialed = 'False' filter and drops
        // out of the rebound grid.
        FunctionClassObj.ExecuteCommand("UPDATE Campaign_" + Session["Pid"].ToString() + "_Mapping SET Dialed = 'True',Call_Again_Time = NULL WHERE Customer_Id = " + dtTemp.Rows[e.RowIndex]["Master_Id"].ToString() + " AND Campaign_Id =" + Convert.ToString(Session["CampaignId"]));
        getCallBack();
    }

    public void getCallBack()
    {
        // Callback_Popup_Time is in minutes and sets how far ahead callbacks are listed. With 15,
        // a callback due 10 minutes from now is shown, one due in 20 is not, and any older than a
        // day are dropped.
        int CallBackTime = FunctionClassObj.ExecuteScalar("SELECT Callback_Popup_Time FROM Process WHERE Pid = " + FunctionClassObj.StringToInt(Convert.ToString(Session["Pid"])));
        // SrNo is a display number ordered by callback time, and SrNo1 carries the mapping row's
        // own SrNo. Session["CallBack_Condition"] is inserted verbatim between clauses, so it must
        // be empty or start with AND/OR.
        string strSql = "SELECT row_number() over (Order By Call_Again_Time) SrNo,SrNo SrNo1,Master_Id,Phone_No [PhoneNo],Campaign_Mapping.Agent_Id AgentName,Campaign_Master.Campaign_Name [CampaignName],Campaign_Mapping.Call_Again_PhoneNo [CallBackPhoneNo],Convert(Varchar,Call_Again_Time) [ScheduledCallBackTime],Call_Again_Type,Disposition Last_Disposition FROM Process_" + Session["Pid"].ToString() + "_Master JOIN Campaign_" + Session["Pid"].ToString() + "_Mapping Campaign_Mapping ON Process_" + Session["Pid"].ToString() + "_Master.Master_Id = Campaign_Mapping.Customer_Id JOIN Campaign_Master ON Campaign_Mapping.Campaign_Id = Campaign_Master.Campaign_Id WHERE Dialed = 'False' " + Session["CallBack_Condition"].ToString() + " AND Call_Again_Time > (GETDATE() - 1) AND Call_Again_Time <= DATEADD(MI," + CallBackTime + ",GETDATE()) ";
        // Do-not-call rows are hidden only when the process has Allow_Set_DNC set to 1.
        if (FunctionClassObj.ExecuteScalar("SELECT 1 FROM Process WHERE Allow_Set_DNC = 1 AND pid = " + FunctionClassObj.StringToInt(Convert.ToString(Session["Pid"]))) == 1)
        {
            strSql += " AND (IsDNC IS NULL OR IsDNC = 0) ";
        }
        dtTemp = FunctionClassObj.GetData(strSql + " ORDER BY Call_Again_Time");
        Session["Callback"] = dtTemp;
        gvCallBack.DataSource = dtTemp;
        gvCallBack.DataBind();
    }

    protected void DialPhone_No_Click(object sender, EventArgs e)
    {
        var selectedButton = (Button)sender;
        if (selectedButton != null)
        {
            // CommandArgument holds the mapping SrNo, and the tooltip holds the callback number.
            var srNo = FunctionClassObj.StringToInt(selectedButton.CommandArgument);
            var pid = FunctionClassObj.StringToInt(Convert.ToString(Session["Pid"]));
            Session["CallBackPhoneNo"] = selectedButton.ToolTip;
            Session["CallBackTime"] = FunctionClassObj.ExecuteScalarString("SELECT Call_Again_Time FROM Campaign_" + pid + "_Mapping WHERE SrNo = " + srNo);
            Session["CallAgainType"] = FunctionClassObj.ExecuteScalarString("SELECT Call_Again_Type FROM Campaign_" + pid + "_Mapping WHERE SrNo = " + srNo);
            // TOP 1 keeps a single phone number even if the join matches several master rows.
            Session["Phone_No"] = FunctionClassObj.ExecuteScalarString("SELECT TOP 1 Phone_No FROM Process_" + pid + "_Master t1 JOIN Campaign_" + pid + "_Mapping Campaign_Mapping ON T1.Master_Id = Campaign_Mapping.Customer_Id WHERE SrNo =" + srNo);
            Session["SrNo"] = srNo.ToString();
            getCallBack();
        }
    }

    protected DefaultProfile Profile
    {
        get
        {
            return (DefaultProfile)Context.Profile;
        }
    }
    protected ASP.global_asax ApplicationInstance
    {
        get
        {
            return (ASP.global_asax)Context.ApplicationInstance;
        }
    }
}
