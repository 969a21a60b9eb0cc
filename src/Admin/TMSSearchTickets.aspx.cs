/*
 * Serves a ticket search page that makes sure a login session exists, fills the filter controls on
 * the first request, and on a search click queries tickets and binds them to a grid. Page_Load
 * redirects to the login page when there is neither a session login nor a CustomerId query string.
 * When only the query string is present, it rebuilds the session from the Agent_Name and Agent_Pwd
 * session values. getdata reads the session values that Page_Load sets, above all
 * Session["sManagerOfId"]. ASP.NET runs Page_Load before the click handler, so those values are in
 * place by the time getdata uses them.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

public class TMSSearchTickets : System.Web.UI.Page
{
    protected HtmlHead Head;
    protected ScriptManager ScriptManager1;
    protected Image Company_Logo;
    protected LoginName LoginName1;
    protected Label lblSoftwareVersion;
    protected HyperLink HyperLink2;
    protected HyperLink HyperLink1;
    protected HyperLink Report;
    protected HyperLink HyperLink3;
    protected LoginStatus LoginStatus2;
    protected LinkButton LinkButton1;
    protected TextBox Ticket_Id;
    protected TextBox Customer_id;
    protected TextBox Start_Date;
    protected AjaxControlToolkit.CalendarExtender CalendarExtender1;
    protected TextBox Start_Date_to;
    protected AjaxControlToolkit.CalendarExtender Start_Date_To_CalendarExtender;
    protected DropDownList Ticket_Status;
    protected DropDownList Ticket_Priority;
    protected DropDownList Ticket_Queue;
    protected DropDownList Agent_Name;
    protected TextBox Phone_No;
    protected RadioButtonList rdoClosed;
    protected RadioButtonList rdoLocked;
    protected RadioButtonList rdoAssigned;
    protected Button btnSearch;
    protected Button btnReset;
    protected Label ErrorMessage;
    protected HtmlGenericControl ShowError;
    protected GridView gvSearchResult;
    protected Panel Panel1;
    protected UpdatePanel UpdatePanel2;
    protected HyperLink HyperLink4;
    protected HtmlForm form1;

    /// <summary>
    /// Helper that runs every query, conversion and drop-down binding on this page; each page
    /// instance creates its own.
    /// </summary>
    FunciotnClass FunciotnClassObj = new FunciotnClass();
    /// <summary>
    /// Sort expression kept in ViewState so it survives postbacks; with nothing stored it falls
    /// back to "Start_Date". getdata appends it as written after ORDER BY, and the code shown here
    /// never sets it.
    /// </summary>
    public string OrderBy
    {
        get
        {
            if (ViewState["OrderBy"] != null)
            {
                return ViewState["OrderBy"].ToString();
            }
            else
            {
                return "Start_Date";
            }
        }
        set { ViewState["OrderBy"] = value; }
    }

    protected void Page_Load(object sender, EventArgs e)
    {
        // Response.Redirect(string) ends the response, so with neither a login nor a CustomerId,
        // nothing below runs.
        if (Session["iLoginId"] == null && Request.QueryString["CustomerId"] == null)
        {
            Response.Redirect("~/TMS/TMSLogin.aspx");
        }
        else if(Session["iLoginId"] == null)
        {
            #region "Assign Login Session"

            // The session login is rebuilt from the stored agent name and password, with single
            // quotes doubled. Only an active row with both values matching counts as a login.
            System.Data.DataTable dtLogin = FunciotnClassObj.GetData("SELECT Login_Id,Email_Id,Login_Name,Records_Per_Page,Refresh_Interval FROM TMS_Login_Master WHERE isActive = 1 AND Login_Name = '" + Convert.ToString(Session["Agent_Name"]).Replace("'", "''") + "' AND Login_Password = '" + Convert.ToString(Session["Agent_Pwd"]).Replace("'", "''") + "'");
            if (dtLogin.Rows.Count > 0)
            {
                Session["iLoginId"] = dtLogin.Rows[0]["Login_Id"].ToString();
                Session["sAgentAccountId"] = dtLogin.Rows[0]["Email_Id"].ToString();
                Session["sLoginName"] = dtLogin.Rows[0]["Login_Name"].ToString();
                Session["iRecordsPerPage"] = dtLogin.Rows[0]["Records_Per_Page"].ToString();
                Session["iRefreshInterval"] = dtLogin.Rows[0]["Refresh_Interval"].ToString();

                // Starting the list at "0" keeps it non-empty even when the agent views no queue;
                // queues 3 and 7 give "0,3,7".
                string sQueueId = "0";
                // The argument reads Login_Id from the login query's first row before dtLogin is
                // replaced by the queue rows.
                dtLogin = FunciotnClassObj.GetData("SELECT Queue_Id FROM TMS_Agent_Queue_Master WHERE Queue_View = 1 AND Agent_Id = " + dtLogin.Rows[0]["Login_Id"].ToString());
                for (int i = 0; i < dtLogin.Rows.Count; i++)
                {
                    sQueueId = sQueueId + "," + dtLogin.Rows[i]["Queue_Id"].ToString();
                }
                Session["sQueueId"] = sQueueId;

                // The recursive CTE starts at this login and repeatedly adds logins whose
                // Manager_Id is already in the set, so it reaches reports at every depth. FOR XML
                // PATH('') joins the rows as ",id" pieces ordered by Login_Id. The leading "0"
                // turns login 5 with reports 9 and 12 into "0,5,9,12", ready for an IN list.
                Session["sManagerOfId"] = "0" + FunciotnClassObj.ExecuteScalarString("WITH DTE  AS  "
                                                                                    + "(     SELECT Login_Id,Login_Name,Manager_Id FROM TMS_Login_Master WHERE Login_Id = " + FunciotnClassObj.StringToInt(Session["iLoginId"].ToString()) + " "
                                                                                    + "     UNION ALL  "
                                                                                    + "      SELECT TMS_Login_Master.Login_Id,TMS_Login_Master.Login_Name,TMS_Login_Master.Manager_Id "
                                                                                    + "      FROM TMS_Login_Master JOIN DTE ON TMS_Login_Master.Manager_Id = DTE.Login_Id	 "
                                                                                    + " ) "
                                                                                    + " SELECT SUBSTRING((SELECT ',' +  CAST(Login_Id AS Varchar)"
                                                                                    + "FROM DTE ORDER BY Login_Id  FOR XML PATH('')),1,200000) AS CSV ");

            }
            else
            {
                // Stored credentials matched no active login, so the user goes back to the login
                // page.
                Response.Redirect("~/TMS/TMSLogin.aspx");
            }
            
            #endregion
        }

        // Setup runs once; on postbacks the controls keep their items and selections through
        // ViewState.
        if (!IsPostBack)
        {
            // When the Company_Setup value, passed through EncryptString and StringToInt, comes
            // out below 2, a client script that closes the browser window is registered.
            if (FunciotnClassObj.StringToInt(FunciotnClassObj.EncryptString(FunciotnClassObj.ExecuteScalarString("SELECT SW_Modules FROM Company_Setup"))) < 2) { ScriptManager.RegisterClientScriptBlock(this, this.GetType(), "Script", "this.close();", true); }

            // The same hierarchy query as above runs again on every first load, so a session from
            // a normal login also gets the manager scope that getdata needs.
            Session["sManagerOfId"] = "0" + FunciotnClassObj.ExecuteScalarString("WITH DTE  AS  "
                                                                                    + "(     SELECT Login_Id,Login_Name,Manager_Id FROM TMS_Login_Master WHERE Login_Id = " + FunciotnClassObj.StringToInt(Session["iLoginId"].ToString()) + " "
                                                                                    + "     UNION ALL  "
                                                                                    + "      SELECT TMS_Login_Master.Login_Id,TMS_Login_Master.Login_Name,TMS_Login_Master.Manager_Id "
                                                                                    + "      FROM TMS_Login_Master JOIN DTE ON TMS_Login_Master.Manager_Id = DTE.Login_Id	 "
                                                                                    + " ) "
                                                                                    + " SELECT SUBSTRING((SELECT ',' +  CAST(Login_Id AS Varchar)"
                                                                                    + "FROM DTE ORDER BY Login_Id  FOR XML PATH('')),1,200000) AS CSV ");
            // getdata ignores the item at index 0 of each of these lists and filters only on a
            // higher selection.
            FunciotnClassObj.BindDropDown(ref Ticket_Status, "SELECT Status_Id,Status_Name FROM TMS_Status_Master ORDER BY Order_No");
            FunciotnClassObj.BindDropDown(ref Ticket_Priority, "SELECT Priority_Id,Priority_Name FROM TMS_Priority_Master ORDER BY Order_No");
            FunciotnClassObj.BindDropDown(ref Ticket_Queue, "SELECT Queue_Id,Queue_Name FROM TMS_Queue_Master ORDER BY Queue_Name");
            // The agent list holds the current login plus its active direct reports, sorted by
            // name; UNION drops a duplicate of the current login. Deeper reports are not listed
            // here, though the search scope includes them.
            FunciotnClassObj.BindDropDown(ref Agent_Name, "SELECT Login_Id,Login_Name FROM TMS_Login_Master WHERE Login_Id = " + FunciotnClassObj.StringToInt(System.Convert.ToString(Session["iLoginId"])) + " UNION SELECT Login_Id,Login_Name FROM TMS_Login_Master WHERE isActive = 1 AND Manager_Id = " + FunciotnClassObj.StringToInt(System.Convert.ToString(Session["iLoginId"])) + " ORDER BY Login_Name");
            // The current login is preselected, so a search filters on it unless the user picks
            // another item.
            FunciotnClassObj.SelectValue(ref Agent_Name, Session["iLoginId"].ToString());
            // A CustomerId from the query string is written back as the integer from StringToInt,
            // so only its numeric form reaches the search.
            if (Request.QueryString["CustomerId"] != null) { Customer_id.Text = FunciotnClassObj.StringToInt(Convert.ToString(Request.QueryString["CustomerId"])).ToString(); }

            lblSoftwareVersion.Text = FunciotnClassObj.SoftwareVersion();
            HyperLink4.NavigateUrl = FunciotnClassObj.DevelopedByWebsite();
            HyperLink4.Text = "Developed By " + FunciotnClassObj.DevelopedBy();
            Company_Logo.ImageUrl = FunciotnClassObj.ExecuteScalarString("SELECT Company_Logo FROM Company_Setup");
            // The version, developer and registered company name are appended to the page title.
            Title = Title + " " + FunciotnClassObj.SoftwareVersion() + " Developed By " + FunciotnClassObj.DevelopedBy() + " Registered To " + FunciotnClassObj.ExecuteScalarString("SELECT Company_Name FROM Company_Setup");
        }
    }
    /// <summary>
    /// Empty handler; logging out goes ahead with no extra step.
    /// </summary>
    protected void LoginStatus2_LoggingOut(object sender, LoginCancelEventArgs e)
    {
    }
    protected void btnSearch_Click(object sender, EventArgs e) { getdata(); }
    public void getdata()
    {
        // Ticket_Id is shown as prefix, number and suffix joined together. Dates are formatted
        // with CONVERT style 100. "WHERE 1 = 1" lets every optional filter below start with AND,
        // whether or not any earlier filter was added.
        string sSql = "SELECT Ticket_Prefix + '' + Convert(Varchar,Ticket_Id) + '' + Ticket_Suffix Ticket_Id,Phone_No,Convert(Varchar,Start_Date,100) [Start_Date],[FROM] + '(' + Start_Mode + ')' Start_Mode,[Subject],Status_Name,Priority_Name,Queue_Name,Login_Name Agent_Name,Convert(Varchar,Last_Updated_On,100) Last_Updated_On FROM TMS_Ticket_Master  LEFT JOIN TMS_Status_Master ON TMS_Status_Master.Status_Id = TMS_Ticket_Master.Status_Id LEFT JOIN TMS_Priority_Master ON TMS_Priority_Master.Priority_Id = TMS_Ticket_Master.Priority_Id LEFT JOIN TMS_Queue_Master ON TMS_Queue_Master.Queue_Id = TMS_Ticket_Master.Queue_Id LEFT JOIN TMS_Login_Master ON TMS_Login_Master.Login_Id = TMS_Ticket_Master.Assigned_To  WHERE 1 = 1 ";
        // Single quotes are stripped before the blank check, so a box with only quotes or spaces
        // adds no filter.
        if (!string.IsNullOrEmpty(Ticket_Id.Text.Replace("'", "").Trim())) { sSql = sSql + " AND Ticket_Id = " + FunciotnClassObj.StringToInt(Ticket_Id.Text.Replace("'", "").Trim()); }
        if (!string.IsNullOrEmpty(Phone_No.Text.Replace("'", "").Trim())) { sSql = sSql + " AND Phone_No = '" + Phone_No.Text.Replace("'", "").Trim() + "'"; }
        // Customer filter applies only for values above zero, so 0 or a blank box means any
        // customer.
        if (FunciotnClassObj.StringToInt(Customer_id.Text) > 0) { sSql = sSql + " AND Customer_Id = " + FunciotnClassObj.StringToInt(Customer_id.Text); }

        // Both bounds are inclusive, and each applies on its own, so a search with only one bound
        // is open-ended on the other side.
        if (!string.IsNullOrEmpty(Start_Date.Text.Trim())) { sSql = sSql + " AND Start_Date >= '" + FunciotnClassObj.DateToMDY(Start_Date.Text.Replace("'", "").Trim()) + "'"; }
        if (!string.IsNullOrEmpty(Start_Date_to.Text.Trim())) { sSql = sSql + " AND Start_Date <= '" + FunciotnClassObj.DateToMDY(Start_Date_to.Text.Replace("'", "").Trim()) + "'"; }

        // Index 0 means no filter on that column; any higher index filters on its value as an
        // integer.
        if (Ticket_Status.SelectedIndex > 0) { sSql = sSql + " AND TMS_Ticket_Master.Status_Id = " + FunciotnClassObj.StringToInt(Ticket_Status.SelectedValue); }
        if (Ticket_Priority.SelectedIndex > 0) { sSql = sSql + " AND TMS_Ticket_Master.Priority_Id = " + FunciotnClassObj.StringToInt(Ticket_Priority.SelectedValue); }
        if (Ticket_Queue.SelectedIndex > 0) { sSql = sSql + " AND TMS_Ticket_Master.Queue_Id = " + FunciotnClassObj.StringToInt(Ticket_Queue.SelectedValue); }
        if (Agent_Name.SelectedIndex > 0) { sSql = sSql + " AND TMS_Ticket_Master.Assigned_To = " + FunciotnClassObj.StringToInt(Agent_Name.SelectedValue); }

        // For each radio list, index 1 keeps rows with the flag set to 1 and index 2 keeps rows
        // with 0 or NULL. Index 0, or no selection (-1), adds no filter.
        if (rdoAssigned.SelectedIndex == 1) { sSql += " AND TMS_Ticket_Master.isAssigned = 1 "; }
        if (rdoAssigned.SelectedIndex == 2) { sSql += " AND (TMS_Ticket_Master.isAssigned = 0 OR TMS_Ticket_Master.isAssigned IS NULL) "; }
        if (rdoClosed.SelectedIndex == 1) { sSql += " AND TMS_Ticket_Master.isClosed = 1 "; }
        if (rdoClosed.SelectedIndex == 2) { sSql += " AND (TMS_Ticket_Master.isClosed = 0 OR TMS_Ticket_Master.isClosed IS NULL) "; }
        if (rdoLocked.SelectedIndex == 1) { sSql += " AND TMS_Ticket_Master.isChecked = 1 "; }
        if (rdoLocked.SelectedIndex == 2) { sSql += " AND (TMS_Ticket_Master.isChecked = 0 OR TMS_Ticket_Master.isChecked IS NULL) "; }

        // Always added. It limits results to unassigned tickets and to tickets assigned to the
        // current login or anyone below it in the manager chain.
        sSql = sSql + " AND (TMS_Ticket_Master.Assigned_To IS NULL OR TMS_Ticket_Master.Assigned_To IN (" + Session["sManagerOfId"].ToString() + ")) ";

        // ORDER BY goes last because it must follow every WHERE condition.
        sSql = sSql + "ORDER BY " + OrderBy;
        System.Data.DataTable dt = FunciotnClassObj.GetData(sSql);
        // With no rows the grid is hidden and the message panel shows "0 Record(s) found." instead
        // of an empty grid.
        if (dt.Rows.Count > 0)
        {
            gvSearchResult.Visible = true;
            ShowError.Visible = false;
            gvSearchResult.DataSource = dt;
            gvSearchResult.DataBind();
        }
        else
        {
            gvSearchResult.Visible = false;
            ShowError.Visible = true;
            ErrorMessage.Text = "0 Record(s) found.";
        }
    }
}
