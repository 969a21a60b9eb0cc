using System;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Data.SqlClient;
using System.Web.Profile;

public class Admin_AMSLogReport : MyDataPage, System.Web.SessionState.IRequiresSessionState
{
    protected System.Web.UI.WebControls.DropDownList ddlExtFrom;
    protected System.Web.UI.WebControls.TextBox txtExtentionNo;
    protected System.Web.UI.WebControls.CompareValidator CompareValidator8;
    protected System.Web.UI.WebControls.DropDownList ddlExtTo;
    protected System.Web.UI.WebControls.TextBox txtToExtentionNo;
    protected System.Web.UI.WebControls.CompareValidator CompareValidator9;
    protected System.Web.UI.WebControls.RadioButtonList rbReportType;
    protected System.Web.UI.WebControls.ImageButton imgBtnSearch;
    protected System.Web.UI.WebControls.Panel pnlSearchBtn;
    protected AjaxControlToolkit.AlwaysVisibleControlExtender pnlSearchBtn_AlwaysVisibleControlExtender;
    protected System.Web.UI.WebControls.DropDownList ddlfromCompare;
    protected System.Web.UI.WebControls.TextBox FromDate;
    protected System.Web.UI.WebControls.DropDownList FromHour;
    protected System.Web.UI.WebControls.DropDownList FromMinut;
    protected System.Web.UI.WebControls.DropDownList ddlToCompare;
    protected System.Web.UI.WebControls.TextBox ToDate;
    protected System.Web.UI.WebControls.DropDownList ToHour;
    protected System.Web.UI.WebControls.DropDownList ToMinute;
    protected System.Web.UI.WebControls.DropDownList ddlCaller;
    protected System.Web.UI.WebControls.TextBox txtCaller;
    protected System.Web.UI.WebControls.CompareValidator CompareValidator1;
    protected System.Web.UI.WebControls.DropDownList ddlToCaller;
    protected System.Web.UI.WebControls.TextBox txtToCaller;
    protected System.Web.UI.WebControls.CompareValidator CompareValidator2;
    protected System.Web.UI.WebControls.DropDownList ddlCalled;
    protected System.Web.UI.WebControls.TextBox txtCalled;
    protected System.Web.UI.WebControls.CompareValidator CompareValidator3;
    protected System.Web.UI.WebControls.DropDownList ddlToCalled;
    protected System.Web.UI.WebControls.TextBox txtToCalled;
    protected System.Web.UI.WebControls.CompareValidator CompareValidator4;
    protected System.Web.UI.WebControls.ListBox ddlProcess;
    protected System.Web.UI.WebControls.ListBox ddlCAmpaign;
    protected System.Web.UI.WebControls.ListBox ddlAgentName;
    protected System.Web.UI.WebControls.ListBox ddlCallStatus;
    protected System.Web.UI.WebControls.TextBox txtMaxDuration;
    protected System.Web.UI.WebControls.CompareValidator CompareValidator6;
    protected System.Web.UI.WebControls.ListBox ddlBreak;
    protected System.Web.UI.WebControls.TextBox txtMinDuration;
    protected System.Web.UI.WebControls.CompareValidator CompareValidator5;
    protected System.Web.UI.WebControls.DropDownList ddlFromHr;
    protected System.Web.UI.WebControls.DropDownList ddlFromMin;
    protected System.Web.UI.WebControls.DropDownList ddlToHr;
    protected System.Web.UI.WebControls.DropDownList ddlToMin;
    protected System.Web.UI.WebControls.DropDownList Duration;
    protected System.Web.UI.WebControls.Label Label1;
    protected System.Web.UI.WebControls.Label Label3;
    protected System.Web.UI.WebControls.Label Label2;
    protected System.Web.UI.WebControls.Label Label4;
    protected System.Web.UI.WebControls.Label lblMessage;
    protected AjaxControlToolkit.CalendarExtender CalendarExtender1;
    protected AjaxControlToolkit.CalendarExtender CalendarExtender2;
    protected AjaxControlToolkit.ValidatorCalloutExtender ValidatorCalloutExtender1;
    protected AjaxControlToolkit.ValidatorCalloutExtender ValidatorCalloutExtender2;
    protected AjaxControlToolkit.ValidatorCalloutExtender ValidatorCalloutExtender3;
    protected AjaxControlToolkit.ValidatorCalloutExtender ValidatorCalloutExtender4;
    protected AjaxControlToolkit.ValidatorCalloutExtender ValidatorCalloutExtender5;
    protected AjaxControlToolkit.ValidatorCalloutExtender ValidatorCalloutExtender6;
    protected AjaxControlToolkit.ValidatorCalloutExtender ValidatorCalloutExtender8;
    protected AjaxControlToolkit.ValidatorCalloutExtender ValidatorCalloutExtender9;
    protected System.Web.UI.UpdatePanel UpdatePanel1;
    
    protected new DefaultProfile Profile
    {
        get
        {
            return ((DefaultProfile)(this.Context.Profile));
        }
    }
    
    protected new ASP.global_asax ApplicationInstance
    {
        get
        {
            return ((ASP.global_asax)(this.Context.ApplicationInstance));
        }
    }
    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            FromDate.Text = DateTime.Now.ToString("dd/MM/yyyy "); ToDate.Text = DateTime.Now.ToString("dd/MM/yyyy ");
            ToHour.SelectedValue = "23"; ToMinute.SelectedValue = "59";
            FunctionClassObj.BindListBox(ref ddlProcess, "SELECT Process.Pid,Process.Process_Name FROM Process_Rights JOIN Process ON Process.Pid = Process_Rights.Process_Id WHERE User_Id = '" + Convert.ToString(Session["UserID"]) + "' AND IsClosed = 0 AND IsBackend = 0 ORDER BY Process.Process_Name ");
            FunctionClassObj.BindListBox(ref ddlCallStatus, "SELECT Value_Name,Display_Name FROM AMS_State_Master ORDER BY Display_Name");
            FunctionClassObj.BindListBox(ref ddlBreak, "Select Break_Id,Break_Name from Agent_Break_Master order by break_name");

            FunctionClassObj.BindListBox(ref ddlAgentName, "SELECT Agent_Name,Agent_Name AgentName FROM Admin_Agent_Master WHERE Disable ='False' ORDER BY Agent_Name");
            if (Convert.ToString(Session["User_Name"]) == "admin" || Convert.ToString(Session["IsTeamLeader"]) == "False")
            {
                FunctionClassObj.BindListBox(ref ddlAgentName, "SELECT Agent_Name,Agent_Name AgentName FROM Admin_Agent_Master WHERE Disable ='False' ORDER BY Agent_Name");
            }
            else
            {
                FunctionClassObj.BindListBox(ref ddlAgentName, "SELECT Agent_Name,Agent_Name AgentName FROM Admin_Agent_Master WHERE Disable ='False' AND Team_Leader_Id = " + Convert.ToString(Session["UserId"]) + "  ORDER BY Agent_Name");
            }
        }
    }
    protected void ddlProcess_SelectedIndexChanged(object sender, EventArgs e)
    {
        string PId = "0";
        for (int i = 0; i < ddlProcess.Items.Count; i++)
        {
            if (ddlProcess.Items[i].Selected && ddlProcess.Items[i].Text != "--Select--")
            {
                PId = PId + "," + ddlProcess.Items[i].Value;
            }
        }
        FunctionClassObj.BindListBox(ref ddlCAmpaign, "SELECT Campaign_Id,Campaign_Name FROM Campaign_Master WHERE Status ='True' AND Process_Id IN (" + PId + ") ORDER BY Campaign_Name");
        if (Convert.ToString(Session["User_Name"]) == "admin" || Convert.ToString(Session["IsTeamLeader"]) == "False")
        {
            FunctionClassObj.BindListBox(ref ddlAgentName, "SELECT Agent_Name,Agent_Name AgentName FROM Admin_Agent_Master WHERE Disable ='False' AND PId IN (" + PId + ") ORDER BY Agent_Name");
        }
        else
        {
            FunctionClassObj.BindListBox(ref ddlAgentName, "SELECT Agent_Name,Agent_Name AgentName FROM Admin_Agent_Master WHERE Disable ='False' AND PId IN (" + PId + ") AND Team_Leader_Id = " + Convert.ToString(Session["UserId"]) + "  ORDER BY Agent_Name");
        }
    }
    protected void imgBtnSearch_Click(object sender, System.Web.UI.ImageClickEventArgs e)
    {
        FunctionClassObj.ExecuteCommand("UPDATE Ams_Log SET Pid = Process_Id FROM Campaign_Master WHERE Pid = 0 AND Campaign_Master.Campaign_Id = Ams_Log.Campaign_Id");

        string sPIds = string.Empty;
        int i;
        string strQry = string.Empty;

        if (Convert.ToString(Session["IsTeamLeader"]) == "True")
        {
            string strQry2 = "";
            strQry2 = FunctionClassObj.ExecuteScalarString("SELECT SUBSTRING((SELECT ',' +  Agent_Name FROM Admin_Agent_Master WHERE Team_Leader_Id = " + Convert.ToString(Session["UserId"]) + " FOR XML PATH('')),2,200000) AS CSV");
            if (!string.IsNullOrEmpty(strQry2))
            {
                strQry = strQry + " AND AMS_Log.Agent_Name IN(" + strQry2 + ")";
            }
            else
            {
                strQry = strQry + " AND AMS_Log.Agent_Name IS NULL";
            }
        }

        if (txtCaller.Text.Trim() != "")
            strQry = strQry + " AND Ams_Log.Caller_Id " + ddlCaller.SelectedValue + "'" + txtCaller.Text.Trim().Replace("'", "''") + "'";
        if (txtToCaller.Text.Trim() != "")
            strQry = strQry + " AND Ams_Log.Caller_Id " + ddlToCaller.SelectedValue + "'" + txtToCaller.Text.Trim().Replace("'", "''") + "'";
        if (txtCalled.Text.Trim() != "")
            strQry = strQry + " AND Ams_Log.Called_No " + ddlCalled.SelectedValue + "'" + txtCalled.Text.Trim().Replace("'", "''") + "'";
        if (txtToCalled.Text.Trim() != "")
            strQry = strQry + " AND Ams_Log.Called_No " + ddlToCalled.SelectedValue + "'" + txtToCalled.Text.Trim().Replace("'", "''") + "'";
        if (txtExtentionNo.Text.Trim() != "")
            strQry = strQry + " AND Ams_Log.Extention_No " + ddlExtFrom.SelectedValue + "'" + txtExtentionNo.Text.Trim().Replace("'", "''") + "'";
        if (txtToExtentionNo.Text.Trim() != "")
            strQry = strQry + " AND Ams_Log.Extention_No " + ddlExtTo.SelectedValue + "'" + txtToExtentionNo.Text.Trim().Replace("'", "''") + "'";

        sPIds = "";
        for (i = 0; i < ddlProcess.Items.Count; i++)
        {
            if (ddlProcess.Items[i].Selected && ddlProcess.Items[i].Text != "--Select--")
            {
                if (sPIds == "")
                {
                    sPIds = sPIds + "( Ams_Log.Pid =" + ddlProcess.Items[i].Value;
                }
                else
                {
                    sPIds = sPIds + " OR Ams_Log.Pid =" + ddlProcess.Items[i].Value;
                }
            }
        }
        if (sPIds != "")
        {
            sPIds = sPIds + ")";
            strQry = strQry + " AND " + sPIds;
        }

        string sCampaignIds = "";
        for (i = 0; i < ddlCAmpaign.Items.Count; i++)
        {
            if (ddlCAmpaign.Items[i].Selected && ddlCAmpaign.Items[i].Text != "--Select--")
            {
                if (sCampaignIds == "")
                {
                    sCampaignIds = sCampaignIds + "( Ams_Log.Campaign_Id =" + ddlCAmpaign.Items[i].Value;
                }
                else
                {
                    sCampaignIds = sCampaignIds + " OR Ams_Log.Campaign_Id =" + ddlCAmpaign.Items[i].Value;
                }
            }
        }
        if (sCampaignIds != "")
        {
            sCampaignIds = sCampaignIds + ")";
            strQry = strQry + " AND " + sCampaignIds;
        }

        string sAgentsIds = "";
        for (i = 0; i < ddlAgentName.Items.Count; i++)
        {
            if (ddlAgentName.Items[i].Selected && ddlAgentName.Items[i].Text != "--Select--")
            {
                if (sAgentsIds == "")
                {
                    sAgentsIds = sAgentsIds + "( Ams_Log.Agent_Name ='" + ddlAgentName.Items[i].Text.Replace("'", "''") + "'";
                }
                else
                {
                    sAgentsIds = sAgentsIds + " OR Ams_Log.Agent_Name ='" + ddlAgentName.Items[i].Text.Replace("'", "''") + "'";
                }
            }
        }
        if (sAgentsIds != "")
        {
            sAgentsIds = sAgentsIds + ")";
            strQry = strQry + " AND " + sAgentsIds;
        }

        string sCallStatus = "";
        for (i = 0; i < ddlCallStatus.Items.Count; i++)
        {
            if (ddlCallStatus.Items[i].Selected && ddlCallStatus.Items[i].Text != "--Select--")
            {
                if (sCallStatus == "")
                {
                    sCallStatus = sCallStatus + ddlCallStatus.Items[i].Value;
                }
                else
                {
                    sCallStatus = sCallStatus + "," + ddlCallStatus.Items[i].Value;
                }
            }
        }
        Session["SelectFields"] = Convert.ToString(sCallStatus);

        string sBreakIds = "";
        for (i = 0; i < ddlBreak.Items.Count; i++)
        {
            if (ddlBreak.Items[i].Selected && ddlBreak.Items[i].Text != "--Select--")
            {
                if (sBreakIds == "")
                {
                    sBreakIds = sBreakIds + "( Ams_Log.Break_Id =" + ddlBreak.Items[i].Value;
                }
                else
                {
                    sBreakIds = sBreakIds + " OR Ams_Log.Break_Id =" + ddlBreak.Items[i].Value;
                }
            }
        }
        if (sBreakIds != "")
        {
            sBreakIds = sBreakIds + ")";
            strQry = strQry + " AND " + sBreakIds;
        }

        strQry = strQry + " AND Ams_Log.Log_Date " + ddlfromCompare.SelectedValue + "'" + Convert.ToString(FunctionClassObj.ConvertMdy(FromDate.Text.Trim())).Replace("'", "''") + " " + FromHour.SelectedValue + ":" + FromMinut.SelectedValue + "'";
        if (ToDate.Text.Trim() != "")
            strQry = strQry + " AND Ams_Log.Log_Date " + ddlToCompare.SelectedValue + "'" + Convert.ToString(FunctionClassObj.ConvertMdy(ToDate.Text.Trim())).Replace("'", "''") + " " + ToHour.SelectedValue + ":" + ToMinute.SelectedValue + "'";
        if (txtMinDuration.Text.Trim() != "")
            strQry = strQry + " AND datediff(second,log_Date,End_Time) >=" + FunctionClassObj.StringToDecimal(txtMinDuration.Text.Trim()) * 60;
        if (txtMaxDuration.Text.Trim() != "")
            strQry = strQry + " AND datediff(second,log_Date,End_Time) <=" + FunctionClassObj.StringToDecimal(txtMaxDuration.Text.Trim()) * 60;

        if (ddlFromHr.SelectedIndex != 0 || ddlFromMin.SelectedIndex != 0)
        {
            strQry = strQry + " AND Ams_Log.Log_Date >='" + Convert.ToString(FunctionClassObj.ConvertMdy(FromDate.Text.Trim())).Replace("'", "''") + " " + ddlFromHr.SelectedValue + ":" + ddlFromMin.SelectedValue + "'";
        }
        if (ddlToHr.SelectedIndex != 0 || ddlToMin.SelectedIndex != 0)
        {
            strQry = strQry + " AND Ams_Log.Log_Date <='" + Convert.ToString(FunctionClassObj.ConvertMdy(FromDate.Text.Trim())).Replace("'", "''") + " " + ddlToHr.SelectedValue + ":" + ddlToMin.SelectedValue + "'";
        }

        Session["AMSsearchQuery"] = lblMessage.Text = strQry;
        if (rbReportType.SelectedValue == "Agent Summary")
        {
            ScriptManager.RegisterClientScriptBlock(this, this.GetType(), "", "window.open('AmsGraphReport.aspx?ReportType=AgentSummary&StartTime=" + FromDate.Text.Trim() + " " + FromHour.SelectedValue + ":" + FromMinut.SelectedValue + "&EndTime=" + ToDate.Text.Trim() + " " + ToHour.SelectedValue + ":" + ToMinute.SelectedValue + "','Report','channelmode=yes,resizable=yes,titlebar=no,scrollbars=yes')", true);
        }
        else if (rbReportType.SelectedValue == "Agent Date Wise Summary")
        {
            ScriptManager.RegisterClientScriptBlock(this, this.GetType(), "", "window.open('AmsGraphReport.aspx?ReportType=AgentDateWiseSummary&StartTime=" + FromDate.Text.Trim() + " " + FromHour.SelectedValue + ":" + FromMinut.SelectedValue + "&EndTime=" + ToDate.Text.Trim() + " " + ToHour.SelectedValue + ":" + ToMinute.SelectedValue + "','Report','channelmode=yes,resizable=yes,titlebar=no,scrollbars=yes')", true);
        }
        else if (rbReportType.SelectedValue == "Agent TimeWise Summary")
        {
            ScriptManager.RegisterClientScriptBlock(this, this.GetType(), "", "window.open('AmsGraphReport.aspx?ReportType=AgentTimeWiseSummary&Duration=" + Duration.SelectedValue + "&StartTime=" + FromDate.Text.Trim() + " " + FromHour.SelectedValue + ":" + FromMinut.SelectedValue + "&EndTime=" + ToDate.Text.Trim() + " " + ToHour.SelectedValue + ":" + ToMinute.SelectedValue + "','Report','channelmode=yes,resizable=yes,titlebar=no,scrollbars=yes')", true);
        }
        else if (rbReportType.SelectedValue == "Date Wise Summary")
        {
            ScriptManager.RegisterClientScriptBlock(this, this.GetType(), "", "window.open('AmsGraphReport.aspx?ReportType=DateWiseSummary&Duration=" + Duration.SelectedValue + "&StartTime=" + FromDate.Text.Trim() + " " + FromHour.SelectedValue + ":" + FromMinut.SelectedValue + "&EndTime=" + ToDate.Text.Trim() + " " + ToHour.SelectedValue + ":" + ToMinute.SelectedValue + "','Report','channelmode=yes,resizable=yes,titlebar=no,scrollbars=yes')", true);
        }
    }
}
