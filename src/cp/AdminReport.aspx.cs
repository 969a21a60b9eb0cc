/*
 * Builds the filter form for an admin call report and adjusts it to the signed-in user and the
 * chosen process. On first load, Page_Load fills the lookup lists and stores per-user settings in
 * Session. On every request, postbacks included, it checks the user's export right and, if a
 * process is selected, reads that process's settings and field definitions. GetTableFields then
 * lays out the master and log fields in their placeholders. The user id is read from
 * Session["UserID"] and placed in each user query with single quotes doubled.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Profile;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

using System.Web.SessionState;

public partial class cp_AdminReport : MyDataPage, IRequiresSessionState
{
    protected ScriptManagerProxy ScriptManagerProxy1;
    protected DropDownList Process_Name;
    protected DropDownList Report_Name;
    protected RadioButtonList RbtCallType;
    protected RadioButtonList rdoCallStatus;
    protected RadioButtonList rbAlternateNo;
    protected RadioButtonList rbMasterData;
    protected ListBox Campaign_Name;
    protected ListBox File_Name;
    protected ListBox Call_Status;
    protected ListBox lstHangup_Cause;
    protected DropDownList Branch_Name;
    protected DropDownList AgentName_Operator;
    protected DropDownList Agent_Name;
    protected TextBox Start_Time;
    protected DropDownList start_timeHr;
    protected DropDownList starttimeMm;
    protected TextBox End_Time;
    protected DropDownList end_timeHr;
    protected DropDownList end_timeMm;
    protected TextBox Call_Again_Time;
    protected DropDownList Call_Again_TimeHH;
    protected DropDownList Call_Again_TimeMM;
    protected TextBox Call_Again_TimeTo;
    protected DropDownList Call_Again_TimeToHH;
    protected DropDownList Call_Again_TimeToMM;
    protected TextBox Extention_No;
    protected TextBox txtToEXTNo;
    protected TextBox Last_Time;
    protected DropDownList ddlLastHr;
    protected DropDownList ddlLastMin;
    protected TextBox Last_TimeTo;
    protected DropDownList ddlLAstTimeToHr;
    protected DropDownList ddlLastTimeMin;
    protected DropDownList ddlTLOperator;
    protected DropDownList Team_Leader;
    protected DropDownList ddlGroupNameOperator;
    protected DropDownList Group_Name;
    protected DropDownList Last_Disposition_Operator;
    protected DropDownList Last_Disposition;
    protected DropDownList Callback_Type;
    protected TextBox LastIVRDigit;
    protected TextBox DID_No;
    protected DropDownList Call_Duration_Operator_From;
    protected TextBox Call_Duration;
    protected DropDownList Call_Duration_Operator_To;
    protected TextBox Call_Duration_To;
    protected RadioButtonList rbDisposed;
    protected Label Label1;
    protected Label lblmsg;
    protected Label lblByMasterField;
    protected Label lblCampaign_Unique;
    protected Label lblWith_Call_Recording;
    protected PlaceHolder PlaceHolder_Master;
    protected PlaceHolder PlaceHolder_Log;
    protected RadioButtonList rdoReportType;
    protected RadioButtonList rdoReportOption;
    protected CheckBoxList rdoReportFields;
    protected TextBox txtRecordPerPage;
    protected RadioButtonList ReportTo;
    protected DropDownList SMS_Template;
    protected ImageButton imgBtnSearch;
    protected Panel pnlSearchBtn;
    protected AjaxControlToolkit.AlwaysVisibleControlExtender pnlSearchBtn_AlwaysVisibleControlExtender;
    protected Label lblMessage;
    protected Label lblCurrentPosition;
    protected Label lblRowId;
    protected Label lblMode;
    protected Label lblAddRight;
    protected Label lblEditRight;
    protected Label lblDelRight;
    protected AjaxControlToolkit.CalendarExtender CalendarExtender1;
    protected AjaxControlToolkit.CalendarExtender CalendarExtender2;
    protected AjaxControlToolkit.CalendarExtender CalendarExtender3;
    protected AjaxControlToolkit.CalendarExtender CalendarExtender4;
    protected UpdatePanel UpdatePanel1;
    protected UpdateProgress UpdateProgress1;

    /// <summary>
    /// Holds the single Process row for the selected process: column counts, font size and the
    /// Excel-only flag read later in Page_Load.
    /// </summary>
    public DataTable dtProcess;
    public DataTable dtProcessMaster;
    public DataTable dtProcessLog;
    public DataTable dtSearch;
    public DataTable dtSMS;

    public TextBox TextBox1;
    public ListBox ListBox1;
    public DropDownList DropDownList1;
    public CheckBox CheckBox1;
    public RadioButtonList RadioButtonList1;
    public Label lbl1;

    /// <summary>
    /// pid and the three table names are set only when a process with a positive id is selected;
    /// otherwise they keep their defaults for the request.
    /// </summary>
    int pid;
    string tableMaster, tableLog, tableCampaign;
    /// <summary>
    /// Read from User_Master on every request; a value of 1 locks the field and report type
    /// selectors.
    /// </summary>
    int Disable_Field_Selection;

    public int count;
    public int messageSent;

    /// <summary>
    /// Typed access to the request's profile, cast to the DefaultProfile class.
    /// </summary>
    protected DefaultProfile Profile
    {
        get { return (DefaultProfile)base.Context.Profile; }
    }

    protected new ASP.global_asax ApplicationInstance
    {
        get
        {
            return (ASP.global_asax)base.Context.ApplicationInstance;
        }
    }

    public new ReportMasterPage Master
    {
        get { return (ReportMasterPage)base.Master; }
    }

    /// <summary>
    /// Work on first load and work on every request are split by IsPostBack; anything after that
    /// block runs again on each postback.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
        // Clears any message left in view state so each request starts with an empty message.
        lblMessage.Text = "";
        if (!IsPostBack)
        {

            // Defaults the start date to today as two-digit day, two-digit month and four-digit
            // year.
            Start_Time.Text = System.DateTime.Today.ToString("dd/MM/yyyy");

            // Lists only open processes on which this user has the View_Report right, sorted by
            // name.
            FunctionClassObj.BindDropDown(ref Process_Name, "SELECT Process.Pid,Process.Process_Name FROM Process_Rights JOIN Process ON Process.Pid = Process_Rights.Process_Id WHERE User_Id = '" + Convert.ToString(Session["UserID"]).Replace("'", "''") + "' AND View_Report = 'True' AND IsClosed = 0 ORDER BY Process_Name");
            FunctionClassObj.BindDropDown(ref Branch_Name, "SELECT Branch_Id,Branch_Name FROM Branch_Master WHERE 1 = 1 " + BranchCondition() + " ORDER BY Branch_Name");
            FunctionClassObj.BindDropDown(ref Group_Name, "SELECT Group_Id,Group_Name FROM User_Mastre_Group_Rights ORDER BY Group_Name");
            FunctionClassObj.BindDropDown(ref Agent_Name, "SELECT Agent_Name,Agent_Name AgentName FROM Admin_Agent_Master ORDER BY Agent_Name");
            FunctionClassObj.BindListBox(ref lstHangup_Cause, "SELECT HangupCause_Code,Hangup_Cause FROM HangupCause_Master ORDER BY Hangup_Cause");



            Session["SelectedProcess"] = "";
            // Session["Display_Report_Status"] keeps the raw Disable_Field_Selection value from
            // first load, while the field below is read again on each request.
            Session["Display_Report_Status"] = FunctionClassObj.ExecuteScalar("SELECT Disable_Field_Selection FROM User_Master WHERE User_ID = '" + Convert.ToString(Session["UserID"]).Replace("'", "''") + "'");

            Session["User_Name"] = FunctionClassObj.ExecuteScalarString("SELECT User_Name FROM User_Master WHERE User_Id = '" + Convert.ToString(Session["UserID"]).Replace("'", "''") + "'");

            // The user named "admin" takes the SQL display flag from Company_Setup; every other
            // user takes it from their own User_Master row.
            if (Convert.ToString(Session["User_Name"]) == "admin")
            {
                lblMessage.Visible = Convert.ToBoolean(FunctionClassObj.ExecuteScalar("SELECT Show_Sql_Statement FROM Company_Setup"));
            }
            else
            {
                lblMessage.Visible = Convert.ToBoolean(FunctionClassObj.ExecuteScalar("SELECT Show_Sql_Statement FROM User_Master WHERE User_Id = '" + Convert.ToString(Session["UserID"]).Replace("'", "''") + "'"));
            }

            // The user named "admin", and users whose IsTeamLeader session value is "False", can
            // pick any user who is the team leader of at least one agent.
            if ((Convert.ToString(Session["User_Name"]) == "admin") || (Convert.ToString(Session["IsTeamLeader"]) == "False"))
            {
                FunctionClassObj.BindDropDown(ref Team_Leader, "SELECT Distinct Um.User_Id ,Um.User_Name FROM User_Master Um INNER JOIN Admin_Agent_Master AAm ON UM.User_Id = AAm.Team_Leader_Id");
            }
            else
            {
                // A team leader gets only their own row, and the operator and leader lists are
                // then locked.
                FunctionClassObj.BindDropDown(ref Team_Leader, "SELECT User_Id,User_Name FROM User_Master WHERE User_Name = '" + Convert.ToString(Session["User_Name"]).Replace("'", "''") + "'");

                ddlTLOperator.SelectedIndex = 0;
                ddlTLOperator.Enabled = false;
                // Index 1, not 0, is selected, so the list must hold at least two items after
                // binding for this line to work.
                Team_Leader.SelectedIndex = 1;
                Team_Leader.Enabled = false;
            }

        }


        // Counts Export_Data rights for the current process. With no process selected,
        // StringToInt's result for the empty value goes into the query. A count above zero enables
        // ReportTo; otherwise it is forced to its first option and disabled.
        if (FunctionClassObj.ExecuteScalar("SELECT Count(Export_Data) FROM Process_Rights WHERE Export_Data = 1 AND User_Id = '" + Convert.ToString(Session["UserID"]).Replace("'", "''") + "' AND Process_Id = '" + FunctionClassObj.StringToInt(Process_Name.SelectedValue) + "'") > 0)
        {
            ReportTo.Enabled = true;
        }
        else
        {
            ReportTo.SelectedIndex = 0;
            ReportTo.Enabled = false;
        }

        // Table names come from the process id; for pid 7 they are Process_7_Master, Process_7_Log
        // and Campaign_7_Mapping.
        if (FunctionClassObj.StringToInt(Process_Name.SelectedValue) > 0)
        {
            Session["Process_Name"] = Process_Name.SelectedItem.Text;
            pid = FunctionClassObj.StringToInt(Process_Name.SelectedValue);
            tableMaster = "Process_" + pid + "_Master";
            tableLog = "Process_" + pid + "_Log";
            tableCampaign = "Campaign_" + pid + "_Mapping";

            dtProcess = FunctionClassObj.GetData("SELECT No_of_Master_Column,No_of_Log_Column,Font_Size,Call_Log_Report_Only_Excel FROM Process WHERE Pid = " + pid + "");

            // Returning here skips the field lock check and the title suffix below for this
            // request.
            if (dtProcess.Rows.Count <= 0)
            {
                lblMessage.Text = "Process Not Found !! ";
                return;
            }

            // Iframe, HTML editor and label fields are left out, since they have no value to
            // filter on.
            dtProcessMaster = FunctionClassObj.GetData("SELECT * FROM Process_Master WHERE Pid = " + pid + " AND Field_Type NOT IN('I-Frame','Html Editor') AND Control_Type != 'Label'");
            dtProcessLog = FunctionClassObj.GetData("SELECT * FROM Process_Log WHERE Pid = " + pid + " AND Field_Type NOT IN ('I-Frame','Html Editor') AND Control_Type != 'Label'");

            if (dtProcessMaster.Rows.Count > 0)
            {
                // The field layout is built again on each request, using the process's master
                // column count and font size.
                GetTableFields(dtProcessMaster, PlaceHolder_Master, "Master", FunctionClassObj.StringToInt(dtProcess.Rows[0]["No_of_Master_Column"].ToString()), FunctionClassObj.StringToInt(dtProcess.Rows[0]["Font_Size"].ToString()));
            }
            else
            {
                // Without master fields the method ends here, so log fields, the Excel-only rule,
                // field locking and the title are skipped.
                DisplayMessage("There is no Master Table For this Process !");
                return;
            }
            if (dtProcessLog.Rows.Count > 0)
            {
                GetTableFields(dtProcessLog, PlaceHolder_Log, "Log", FunctionClassObj.StringToInt(dtProcess.Rows[0]["No_of_Log_Column"].ToString()), FunctionClassObj.StringToInt(dtProcess.Rows[0]["Font_Size"].ToString()));
            }

            // This runs after the export check, so its result decides ReportTo. "True" forces the
            // second option and locks it; any other value enables ReportTo again.
            if (dtProcess.Rows[0]["Call_Log_Report_Only_Excel"].ToString() == "True")
            {
                ReportTo.SelectedIndex = 1;
                ReportTo.Enabled = false;
            }
            else
            {
                ReportTo.Enabled = true;
            }
        }

        Disable_Field_Selection = FunctionClassObj.ExecuteScalar("SELECT Disable_Field_Selection FROM User_Master WHERE User_Id = '" + Convert.ToString(Session["UserID"]).Replace("'", "''") + "'");

        // Only the value 1 locks the selectors; other values leave their enabled state as it is.
        if (Disable_Field_Selection == 1)
        {
            rdoReportFields.Enabled = rdoReportType.Enabled = false;
        }

        // Adds the company name from Company_Setup, after a space, to the page title.
        Title = Title + " " + FunctionClassObj.ExecuteScalarString("SELECT Company_Name FROM Company_Setup");
    }
}
