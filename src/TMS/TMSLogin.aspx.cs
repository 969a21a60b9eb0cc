/*
 * Authenticates users of the TMS pages, fills the session with their identity, settings and
 * visibility lists, and then sends them to Default.aspx. On the first request only, Page_Load acts
 * on an Action query-string value. Logout clears the session and the forms ticket. Login checks a
 * name and a hashed password taken from the query string. Crmlogin reuses a name and password
 * already held in session. AdminLogin_Click runs a similar check for the form's text boxes and
 * also issues a forms-authentication cookie. Every successful login path ends with the same two
 * CSV queries, one for subordinates and one for queues.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Data.SqlClient;

public partial class TMS_TMSLogin : System.Web.UI.Page
{
    /// <summary>
    /// A single helper instance per page object handles every query, hash and conversion in this
    /// class.
    /// </summary>
    FunciotnClass FunciotnClassObj = new FunciotnClass();
    /// <summary>
    /// These are set from the query string in Page_Load and read only there. The page object lives
    /// for one request, so they carry nothing between requests.
    /// </summary>
    string sAction;
    string sLoginId;
    string sPassword;

    /// <summary>
    /// Doubles each single quote so the value can sit inside a quoted SQL literal; for example,
    /// O'Neil becomes O''Neil. A null value is returned as null.
    /// </summary>
    private static string SqlEscape(string value)
    {
        return value == null ? null : value.Replace("'", "''");
    }

    protected void Page_Load(object sender, EventArgs e)
    {
        // Only the first GET runs this block. Postbacks from the login button skip it, so the
        // query-string actions and the page decoration are not repeated.
        if (!IsPostBack)
        {
            // Reads SW_Modules, passes it through EncryptString and then StringToInt, and
            // registers a window-closing script when the result is below 2. The rest of Page_Load
            // still runs after this.
            if (FunciotnClassObj.StringToInt(FunciotnClassObj.EncryptString(FunciotnClassObj.ExecuteScalarString("SELECT SW_Modules FROM Company_Setup"))) < 2)
                ScriptManager.RegisterClientScriptBlock(this, this.GetType(), "Script", "this.close();", true);

            if (Request.QueryString["Action"] != null)
            {
                sAction = Convert.ToString(Request.QueryString["Action"]);
                sLoginId = Convert.ToString(Request.QueryString["LoginId"]);
                sPassword = Convert.ToString(Request.QueryString["Password"]);
                // The comparisons are lower-cased, so values such as LOGOUT or Login also match.
                // Logout is a separate if, so after signing out, control still reaches the login
                // checks below, which then do not match.
                if (sAction.ToLower() == "logout")
                {
                    // Removes the forms ticket and ends the session, so no values from the
                    // previous login remain.
                    FormsAuthentication.SignOut();
                    Session.Abandon();
                    Session.RemoveAll();
                }
                if (sAction.ToLower() == "login")
                {
                    // The password goes through GetHash before comparison, and both name and hash
                    // are quote-escaped. Only rows with isActive = 1 match, and only the first
                    // matching row is used.
                    DataTable dt_loginvalid = FunciotnClassObj.GetData("SELECT Login_Id,Manager_Id,Email_Id,Login_Name,Records_Per_Page,Refresh_Interval FROM TMS_Login_Master WHERE isActive = 1 AND Login_Name = '" + SqlEscape(sLoginId) + "' AND Login_Password = '" + SqlEscape(FunciotnClassObj.GetHash(sPassword)) + "'");
                    if (dt_loginvalid.Rows.Count > 0)
                    {
                        Session["iLoginId"] = dt_loginvalid.Rows[0]["Login_Id"].ToString();
                        Session["iManagerId"] = dt_loginvalid.Rows[0]["Manager_Id"].ToString();
                        Session["sAgentAccountId"] = dt_loginvalid.Rows[0]["Email_Id"].ToString();
                        Session["sLoginName"] = dt_loginvalid.Rows[0]["Login_Name"].ToString();
                        Session["iRecordsPerPage"] = dt_loginvalid.Rows[0]["Records_Per_Page"].ToString();
                        Session["iRefreshInterval"] = dt_loginvalid.Rows[0]["Refresh_Interval"].ToString();
                        // The recursive CTE starts at this login and keeps adding rows whose
                        // Manager_Id is already in the set, giving the login plus everyone below
                        // it at any depth. FOR XML PATH('') joins the ids into a string such as
                        // ',5,7,9', SUBSTRING keeps at most 200000 characters, and the leading '0'
                        // turns the result into '0,5,7,9'.
                        Session["sManagerOfId"] = "0" + FunciotnClassObj.ExecuteScalarString(@"WITH DTE  AS  
                                                                                                             (
                                                                                                                   SELECT Login_Id,Login_Name,Manager_Id FROM TMS_Login_Master WHERE Login_Id = " + FunciotnClassObj.StringToInt(Session["iLoginId"].ToString()) + @"
                                                                                                                   UNION ALL 

                                                                                                                  SELECT TMS_Login_Master.Login_Id,TMS_Login_Master.Login_Name,TMS_Login_Master.Manager_Id 
                                                                                                                  FROM TMS_Login_Master JOIN DTE ON TMS_Login_Master.Manager_Id = DTE.Login_Id
                                                                                                                    ) 
                                                                                                                 SELECT SUBSTRING((SELECT ',' +  CAST(Login_Id AS Varchar)FROM DTE ORDER BY Login_Id  FOR XML PATH('')),1,200000) AS CSV ");
                        // Uses the same CSV pattern for the queues this login may view (Queue_View
                        // = 1), for example '0,3,4'. Agent_Id comes from the row just read, not
                        // from the query string.
                        Session["sQueueId"] = "0" + FunciotnClassObj.ExecuteScalarString("SELECT SUBSTRING((SELECT ',' +  CAST(Queue_Id AS Varchar)FROM TMS_Agent_Queue_Master WHERE Queue_View = 1 AND Agent_Id = " + dt_loginvalid.Rows[0]["Login_Id"].ToString() + " ORDER BY Queue_Id FOR XML PATH('')),1,200000) AS CSV");
                        // Redirect ends the response, so the page decoration below does not run
                        // after a successful login. When no row matches, the page simply renders.
                        Response.Redirect("Default.aspx");
                    }
                }
                else if (sAction.ToLower() == "crmlogin")
                {
                    // Uses Agent_Name and Agent_Pwd that were already stored in session. The
                    // password is compared as stored, without GetHash. Manager_Id is neither
                    // selected nor stored on this path, so Session["iManagerId"] keeps whatever it
                    // held before.
                    DataTable dt_loginvalid = FunciotnClassObj.GetData("SELECT Login_Id,Email_Id,Login_Name,Records_Per_Page,Refresh_Interval FROM TMS_Login_Master WHERE isActive = 1 AND Login_Name = '" + SqlEscape(Convert.ToString(Session["Agent_Name"])) + "' AND Login_Password = '" + SqlEscape(Convert.ToString(Session["Agent_Pwd"])) + "'");
                    if (dt_loginvalid.Rows.Count > 0)
                    {
                        Session["iLoginId"] = dt_loginvalid.Rows[0]["Login_Id"].ToString();
                        Session["sAgentAccountId"] = dt_loginvalid.Rows[0]["Email_Id"].ToString();
                        Session["sLoginName"] = dt_loginvalid.Rows[0]["Login_Name"].ToString();
                        Session["iRecordsPerPage"] = dt_loginvalid.Rows[0]["Records_Per_Page"].ToString();
                        Session["iRefreshInterval"] = dt_loginvalid.Rows[0]["Refresh_Interval"].ToString();
                        Session["sManagerOfId"] = "0" + FunciotnClassObj.ExecuteScalarString(@"WITH DTE  AS  
                                                                                                             (
                                                                                                                   SELECT Login_Id,Login_Name,Manager_Id FROM TMS_Login_Master WHERE Login_Id = " + FunciotnClassObj.StringToInt(Session["iLoginId"].ToString()) + @"
                                                                                                                   UNION ALL 

                                                                                                                  SELECT TMS_Login_Master.Login_Id,TMS_Login_Master.Login_Name,TMS_Login_Master.Manager_Id 
                                                                                                                  FROM TMS_Login_Master JOIN DTE ON TMS_Login_Master.Manager_Id = DTE.Login_Id
                                                                                                                    ) 
                                                                                                                 SELECT SUBSTRING((SELECT ',' +  CAST(Login_Id AS Varchar)FROM DTE ORDER BY Login_Id  FOR XML PATH('')),1,200000) AS CSV ");

                        Session["sQueueId"] = "0" + FunciotnClassObj.ExecuteScalarString("SELECT SUBSTRING((SELECT ',' +  CAST(Queue_Id AS Varchar)FROM TMS_Agent_Queue_Master WHERE Queue_View = 1 AND Agent_Id = " + dt_loginvalid.Rows[0]["Login_Id"].ToString() + " ORDER BY Queue_Id FOR XML PATH('')),1,200000) AS CSV");
                        Response.Redirect("Default.aspx");
                    }
                }
            }
            // Branding for the page: the developer link, the logo from Company_Setup, and a title
            // built from the software version, developer and company name.
            HyperLink1.NavigateUrl = FunciotnClassObj.DevelopedByWebsite();
            HyperLink1.Text = "Developed By " + FunciotnClassObj.DevelopedBy();
            Company_Logo.ImageUrl = FunciotnClassObj.ExecuteScalarString("SELECT Company_Logo FROM Company_Setup");
            this.Title = this.Title + FunciotnClassObj.SoftwareVersion() + " Developed By " + FunciotnClassObj.DevelopedBy() + " Registered To " + FunciotnClassObj.ExecuteScalarString("SELECT Company_Name FROM Company_Setup");
            // Uses the same type and key as the registration near the top, so a second call adds
            // no new block. Either way, the close script is emitted on every first load that
            // reaches this line.
            ScriptManager.RegisterClientScriptBlock(this, this.GetType(), "Script", "this.close();", true);
        }
    }
        
    /// <summary>
    /// Handles the login button postback. It performs the same credential check and session filling
    /// as the query-string login but reads the text boxes, and it adds a forms-authentication
    /// cookie. The message of any exception is shown in lblMessage1.
    /// </summary>
    protected void AdminLogin_Click(object sender, EventArgs e)
    {
        try
        {
            // Here single quotes are removed rather than doubled, and both inputs are trimmed
            // before the password is hashed. A password containing a quote or leading or trailing
            // spaces is therefore checked without them.
            DataTable dt_loginvalid = FunciotnClassObj.GetData("SELECT Login_Id,Manager_Id,Email_Id,Login_Name,Records_Per_Page,Refresh_Interval FROM TMS_Login_Master WHERE isActive = 1 AND Login_Name = '" + TMSUserName.Text.Replace("'", "").Trim() + "' AND Login_Password = '" + FunciotnClassObj.GetHash(TMSPassword.Text.Replace("'", "").Trim()) + "'");
            if (dt_loginvalid.Rows.Count > 0)
            {
                Session["iLoginId"] = dt_loginvalid.Rows[0]["Login_Id"].ToString();
                Session["iManagerId"] = dt_loginvalid.Rows[0]["Manager_Id"].ToString();
                Session["sAgentAccountId"] = dt_loginvalid.Rows[0]["Email_Id"].ToString();
                Session["sLoginName"] = dt_loginvalid.Rows[0]["Login_Name"].ToString();
                Session["iRecordsPerPage"] = dt_loginvalid.Rows[0]["Records_Per_Page"].ToString();
                Session["iRefreshInterval"] = dt_loginvalid.Rows[0]["Refresh_Interval"].ToString();
                Session["sManagerOfId"] = "0" + FunciotnClassObj.ExecuteScalarString(@"WITH DTE  AS  
                                                                                                     (
                                                                                                           SELECT Login_Id,Login_Name,Manager_Id FROM TMS_Login_Master WHERE Login_Id = " + FunciotnClassObj.StringToInt(Session["iLoginId"].ToString()) + @"
                                                                                                           UNION ALL 

                                                                                                          SELECT TMS_Login_Master.Login_Id,TMS_Login_Master.Login_Name,TMS_Login_Master.Manager_Id 
                                                                                                          FROM TMS_Login_Master JOIN DTE ON TMS_Login_Master.Manager_Id = DTE.Login_Id
                                                                                                            ) 
                                                                                                         SELECT SUBSTRING((SELECT ',' +  CAST(Login_Id AS Varchar)FROM DTE ORDER BY Login_Id  FOR XML PATH('')),1,200000) AS CSV ");
                Session["sQueueId"] = "0" + FunciotnClassObj.ExecuteScalarString("SELECT SUBSTRING((SELECT ',' +  CAST(Queue_Id AS Varchar)FROM TMS_Agent_Queue_Master WHERE Queue_View = 1 AND Agent_Id = " + dt_loginvalid.Rows[0]["Login_Id"].ToString() + " ORDER BY Queue_Id FOR XML PATH('')),1,200000) AS CSV");
                // Issues the forms ticket for the raw user-name text; false makes it a session
                // cookie rather than a persistent one. The explicit redirect that follows sends
                // the user to Default.aspx in the TMS folder.
                FormsAuthentication.RedirectFromLoginPage(TMSUserName.Text, false);
                Response.Redirect("~/TMS/Default.aspx", true);
            }
            else
            {
                // Shown when no active row matches the trimmed name and the hashed password.
                lblMessage1.Text = "Please check invalid User Name or Password.";
            }
        }
        catch (Exception ex)
        {
            lblMessage1.Text = ex.Message;
        }

    }
}
