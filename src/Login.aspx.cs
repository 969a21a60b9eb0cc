/*
 * Page_Load fills the extension and process lists on the first request and leaves the campaign
 * list empty; choosing a process then fills it with that process's campaigns whose Status is
 * 'True'. The user button matches the trimmed name and hashed password in User_Master, copies the
 * user's id, name and flags into the session, sets a forms cookie and redirects. The agent button
 * needs an extension, process and campaign chosen and an enabled agent with that name and hashed
 * password. It then fills the session, claims the extension row, records a Login state through
 * UpdateCRMState and redirects.
 */
using System;
using System.Data;
using System.Web.Security;
using System.Web.UI.WebControls;

/// <summary>
/// Sign-in: a user of User_Master goes to the admin frame; an agent of Admin_Agent_Master takes an
/// extension for a process and campaign and goes to the agent console.
/// </summary>
public partial class _Login : MyDataPage
{
    protected void Page_Load(object sender, EventArgs e)
    {
        // The lists are filled only on the first request, so a postback does not rebind them and
        // lose the user's choices.
        if (!IsPostBack)
        {
            FunctionClassObj.BindDropDown(ref ddlExtention, "SELECT Extention_No,Extention_No ExtentionNo FROM Admin_Extention_Master ORDER BY Extention_No");
            FunctionClassObj.BindDropDown(ref ddlProcess, "SELECT Pid,Process_Name FROM Process WHERE IsClosed = 0 ORDER BY Process_Name");
            // WHERE 1 = 0 matches no row, so no campaign can be chosen until a process is picked.
            FunctionClassObj.BindDropDown(ref ddlCampaign, "SELECT Campaign_Id,Campaign_Name FROM Campaign_Master WHERE 1 = 0");
        }
    }

    protected void ddlProcess_SelectedIndexChanged(object sender, EventArgs e)
    {
        // StringToInt turns the selected value into a number before it is joined into the SQL
        // text.
        FunctionClassObj.BindDropDown(ref ddlCampaign, "SELECT Campaign_Id,Campaign_Name FROM Campaign_Master WHERE Status = 'True' AND Process_Id = " + FunctionClassObj.StringToInt(ddlProcess.SelectedValue) + " ORDER BY Campaign_Name");
    }

    protected void btnLogin_Click(object sender, EventArgs e)
    {
        // Only the hash of the password is compared, and unlike the user name the password text is
        // not trimmed.
        DataTable dtUser = FunctionClassObj.GetData("SELECT User_Id,User_Name,isSuperAdmin,IsTeamLeader FROM User_Master WHERE User_Name = @p0 AND User_Pwd = @p1", txtUserName.Text.Trim(), FunctionClassObj.GetHash(txtPassword.Text));
        if (dtUser.Rows.Count == 0)
        {
            lblMessage.Text = "Invalid user name or password.";
            return;
        }
        Session["UserId"] = dtUser.Rows[0]["User_Id"].ToString();
        Session["UserName"] = Session["User_Name"] = dtUser.Rows[0]["User_Name"].ToString();
        Session["isSuperAdmin"] = dtUser.Rows[0]["isSuperAdmin"].ToString();
        Session["IsTeamLeader"] = dtUser.Rows[0]["IsTeamLeader"].ToString();
        // Passing false makes the authentication cookie non-persistent, so it lasts only for the
        // browser session.
        FormsAuthentication.SetAuthCookie(dtUser.Rows[0]["User_Name"].ToString(), false);
        Response.Redirect("~/Admin/Default.aspx");
    }

    protected void btnAgentLogin_Click(object sender, EventArgs e)
    {
        string sPassword = FunctionClassObj.GetHash(txtAgentPassword.Text);
        // Index 0 is treated as "nothing chosen", and an empty list gives -1, so each list needs a
        // later item selected.
        if (ddlExtention.SelectedIndex <= 0 || ddlProcess.SelectedIndex <= 0 || ddlCampaign.SelectedIndex <= 0)
        {
            lblMessage.Text = "Select the extension, process and campaign.";
            return;
        }
        // Disable = 'False' admits only enabled agents, and a count of 0 means no such agent
        // matched.
        if (FunctionClassObj.ExecuteScalar("SELECT COUNT(Agent_Name) FROM Admin_Agent_Master WHERE Agent_Name = @p0 AND Agent_Password = @p1 AND Disable = 'False'", txtAgentName.Text.Trim(), sPassword) == 0)
        {
            lblMessage.Text = "Invalid agent name or password.";
            return;
        }
        Session["Agent_Name"] = txtAgentName.Text.Trim();
        Session["Agent_Pwd"] = sPassword;
        Session["Extention_No"] = ddlExtention.SelectedValue;
        Session["Pid"] = ddlProcess.SelectedValue;
        Session["CampaignId"] = ddlCampaign.SelectedValue;
        Session["CampaignName"] = ddlCampaign.SelectedItem.Text;
        Session["CompanyName"] = FunctionClassObj.ExecuteScalarString("SELECT TOP 1 Company_Name FROM Company_Setup");
        Session["ComputerName"] = Request.ServerVariables["remote_addr"];
        // Quotes are doubled so that a name such as O'Neil becomes O''Neil and stays inside the
        // SQL literal of this fragment.
        Session["CallBack_Condition"] = " AND Campaign_Mapping.Agent_Id = '" + txtAgentName.Text.Trim().Replace("'", "''") + "'";
        // The extension's call fields are cleared and its login and last times are reset before
        // the new state is recorded.
        FunctionClassObj.ExecuteCommand("UPDATE Admin_Extention_Master SET Agent_Name = @p0,Campaign_Id = @p1,Caller_Id = NULL,Called_No = NULL,Log_In_Time = GETDATE(),Last_Time = GETDATE(),Break_Name = NULL,Computer_Name = @p2 WHERE Extention_No = @p3",
            Session["Agent_Name"], FunctionClassObj.StringToInt(ddlCampaign.SelectedValue), Session["ComputerName"], ddlExtention.SelectedValue);
        // UpdateCRMState reads Agent_Name and Extention_No from the session, so it must run after
        // those values are stored above.
        UpdateCRMState("Login");
        FormsAuthentication.SetAuthCookie(Convert.ToString(Session["Agent_Name"]), false);
        Response.Redirect("AgentConsole.aspx");
    }
}
