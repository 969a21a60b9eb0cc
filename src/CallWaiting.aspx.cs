/*
 * Runs a call-centre agent's waiting screen: on first load it reads the process settings, the
 * agent's extension state and the day's and month's sales targets into labels and view state, and
 * then a timer postback polls the extension row on each tick. Depending on the extension's
 * CRM_State and State columns, a tick counts down a break, raises an email ticket, logs a missed
 * call, flags a ringing call or redirects an answered call to CallTransfer.aspx. Buttons let the
 * agent dial a number by hand, switch between break and ready, and turn manual dialing on or off.
 * Counters kept in view state pace the callback checks, and Session values carry the call's start
 * time, pick time, disposition and serial numbers to the transfer pages.
 */
using System;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

public partial class _CallWaiting : MyDataPage, System.Web.SessionState.IRequiresSessionState
{
    protected void Page_Load(object sender, EventArgs e)
    {
        try
        {
            // The error panel is hidden and emptied on every request, so a message shows only for
            // the request whose catch block set it.
            ShowError.Visible = false;
            ErrorMessage.Text = string.Empty;

            // A missing Agent_Name in the session sends the browser to the login page with a
            // logout status.
            if (Session["Agent_Name"] == null)
            {
                Response.Redirect("login.aspx?Status=Logout", false);
            }

            if (!IsPostBack)
            {
                // Show_Caller_Id holds the process's Hide_Phone_No flag, with NULL read as 0;
                // Timer1_Tick shows the caller's number only when this converts to false.
                Show_Caller_Id.Text = FunctionClassObj.ExecuteScalarString("SELECT ISNULL(Hide_Phone_No,0) FROM PROCESS WHERE PID ="+ Convert.ToString(Session["Pid"]));
                // Popup_Length is the minimum length a raw Caller_Id must reach before Timer1_Tick
                // handles it; 0 turns the check off.
                Popup_Length.Text = FunctionClassObj.ExecuteScalarString("SELECT Popup_Length FROM Process WHERE Pid=" + Convert.ToString(Session["Pid"]));
                btnTime.Text = System.DateTime.Now.ToString("dd MMMM , yyyy hh : mm : ss tt");
                // The background colour is read from the Process table once and cached in view
                // state, and later loads reuse the cached value.
                if (ViewState["SoftwareBackColor"] != null)
                {
                    SoftwareBackColor.BgColor = ViewState["SoftwareBackColor"].ToString();
                }
                else
                {
                    ViewState["SoftwareBackColor"] = SoftwareBackColor.BgColor = "#" + FunctionClassObj.ExecuteScalarString("SELECT Software_BackColor FROM Process WHERE Pid = " + FunctionClassObj.StringToInt(Convert.ToString(Session["Pid"])));
                }
                // Stored in view state through the CallbackPopupTime property and used as the
                // look-ahead window, in minutes, for the callback popup query in Timer1_Tick; 0
                // turns the popup off.
                CallbackPopupTime = FunctionClassObj.ExecuteScalar("SELECT TOP 1 Callback_Popup_Time FROM Process WHERE Pid = " + FunctionClassObj.StringToInt(Convert.ToString(Session["Pid"])));
                // A Manual_On flag already set on this extension, for example by ManualDial on an
                // earlier visit, restores the button to its "Manual Dial Off" look so that the
                // next click turns manual dialing off.
                if (FunctionClassObj.ExecuteScalar("SELECT Count(Extention_No) FROM Admin_Extention_Master WHERE Manual_On = 1 AND Extention_No = '" + Convert.ToString(Session["Extention_No"]) + "'") > 0)
                {
                    btnManualDialOn.Text = "Manual Dial Off";
                    btnManualDialOn.BackColor = System.Drawing.Color.Red;
                    No_Callback_On_Manual.Text = FunctionClassObj.ExecuteScalarString("SELECT No_Callback_On_Manual FROM Process WHERE Pid = " + Convert.ToString(Session["Pid"]));
                }
                // An agent still on break when the page opens gets only the break view, and the
                // break length is loaded in seconds for the countdown in Timer1_Tick.
                if (FunctionClassObj.ExecuteScalarString("SELECT CRM_State FROM Admin_Extention_Master WHERE Extention_No = '" + Convert.ToString(Session["Extention_No"]) + "'") == "Break")
                {
                    lblPhoneNo.Visible = txtCaller_Id.Visible = btnDial.Visible = false;
                    lblSelectDisposition.Visible = ddlDisposition.Visible = false;
                    Label1.Text = "State : On Break";
                    // Break_Time is stored in minutes and multiplied by 60 here, so a 15-minute
                    // break gives 900 in lblBreakTime.
                    lblBreakTime.Text = FunctionClassObj.ExecuteScalarString("SELECT Break_Time * 60 FROM Agent_Break_Master JOIN Admin_Extention_Master ON Agent_Break_Master.Break_Name = Admin_Extention_Master.Break_Name WHERE Extention_No = @p0", Convert.ToString(Session["Extention_No"]));
                    btnManualDialOn.Visible = false;
                }
                else
                {
                    // ExecuteScalar yields an integer, and Convert.ToBoolean turns any non-zero
                    // Manual_Dialing value into true, so one setting shows or hides the
                    // manual-dial button, the phone label, the number box and the dial button
                    // together.
                    btnManualDialOn.Visible = lblPhoneNo.Visible = txtCaller_Id.Visible = btnDial.Visible = Convert.ToBoolean(FunctionClassObj.ExecuteScalar("SELECT Manual_Dialing FROM Process WHERE Pid = " + Session["Pid"].ToString()));
                    lblSelectDisposition.Visible = ddlDisposition.Visible = ddlBreak.Visible = lblbreak.Visible = CompareValidator2.Enabled = Label2.Visible = true;
                }

                // Only statuses marked Agent_Selectable for this process are offered, and each
                // status text serves as both value and display text.
                FunctionClassObj.BindDropDown(ref ddlDisposition, "SELECT Call_Status,Call_Status CallStatus FROM CallStatus WITH (NOLOCK) WHERE Agent_Selectable = 1 and Pid = " + Session["Pid"].ToString() + "  ORDER BY Call_Status ");
                FunctionClassObj.BindDropDown(ref ddlBreak, "SELECT Break_Id,Break_Name FROM Agent_Break_Master WHERE Break_Id > 0 ORDER BY Break_Name");
                // "Fresh Call" goes in at index 1, which leaves index 0 to the first entry
                // BindDropDown placed there.
                ddlDisposition.Items.Insert(1, "Fresh Call");
                // Pressing Enter (key code 13) in the number box clicks the dial button from
                // client script and returns false, so the keystroke does not also submit the form
                // in the default way.
                txtCaller_Id.Attributes.Add("onkeydown", "if(event.which || event.keyCode){" +
                    "if ((event.which == 13) || (event.keyCode == 13)) {" +
                    "document.getElementById('" + btnDial.UniqueID + "').click();return false;}} else {return true}; ");

                // Clearing these means a disposition or serial number left over from an earlier
                // call is not carried into the next one.
                Session["LastSrNo"] = null;
                Session["Disposition"] = null;
                UpdatePanel2.Update();
                txtCaller_Id.Focus();

                //for agent target
                lblTargetCommitted.Text = FunctionClassObj.ExecuteScalarString("SELECT Target_Amount FROM Agent_Target_Master WHERE Agent_Name = '" + Session["Agent_Name"].ToString() + "' AND CONVERT(Varchar,Target_Date,103) =  CONVERT(Varchar,GETDATE(),103)");
                string tempAchievedTarget = FunctionClassObj.ExecuteScalarString("SELECT SUM(premium) FROM Process_1_Log WHERE Agent_Name = '" + Session["Agent_Name"].ToString() + "' AND CONVERT(Varchar,Start_Time,103) =  CONVERT(Varchar,GETDATE(),103) AND CallStatus = 'Sale Closed'");
                // StringToDecimal turns the SUM, which is empty when there are no 'Sale Closed'
                // rows, into a number before it is shown.
                lblTargetAchived.Text = FunctionClassObj.StringToDecimal(tempAchievedTarget).ToString();
                // The monthly figures repeat the daily ones, with the match made on the month and
                // year of the target date and of the call start time.
                lblTargetCommitted0.Text = FunctionClassObj.ExecuteScalarString("SELECT SUM(Target_Amount) FROM Agent_Target_Master WHERE Agent_Name = '" + Session["Agent_Name"].ToString() + "' AND MONTH(Target_Date) = MONTH(GETDATE()) AND YEAR(Target_Date) = YEAR(GETDATE())");
                tempAchievedTarget = FunctionClassObj.ExecuteScalarString("SELECT SUM(premium) FROM Process_1_Log WHERE Agent_Name = '" + Session["Agent_Name"].ToString() + "' AND MONTH(Start_Time) = MONTH(GETDATE()) AND YEAR(Start_Time) = YEAR(GETDATE()) AND CallStatus = 'Sale Closed'");
                lblTargetAchived0.Text = FunctionClassObj.StringToDecimal(tempAchievedTarget).ToString();
                //End
            }

            // Another page can leave a callback number and serial number in the session, and the
            // agent is then sent straight to the transfer page in callback mode, with the number
            // reduced to digits and encrypted.
            if (Session["CallBackPhoneNo"] != null && Session["SrNo"] != null)
            {
                Response.Redirect("CallTransfer.aspx?callmode=callbackdialing&Caller_Id=" + FunctionClassObj.EncryptString(StringToPhoneNo(Session["Phone_No"].ToString())) + "&SrNo=" + Session["SrNo"].ToString());
            }
            else if (Session["Agent_Name"] != null && Session["Phone_No"] != null && Session["LogId"] == null && Session["SrNo"] != null)
            {
                Response.Redirect("CallTransfer.aspx?callmode=manualdialing&Caller_Id=" + FunctionClassObj.EncryptString(StringToPhoneNo(Session["Phone_No"].ToString())) + "&SrNo=" + Session["SrNo"].ToString());
            }
            Title = this.Title + " " + System.Convert.ToString(Session["CompanyName"]);

        }
        catch (Exception ex)
        {
            ShowError.Visible = true;
            ErrorMessage.Text = ex.Message;
        }
    }

    /// <summary>
    /// Set only inside Timer1_Tick for the current request and not kept across postbacks.
    /// </summary>
    private string Caller_Id;
    private string State;

    /// <summary>
    /// Counts timer ticks that had no call and no email, kept in view state so the count survives
    /// each postback; it starts at 0 when no value is stored.
    /// </summary>
    public int CallbackCheckTime
    {
        get
        {
            if (ViewState["CallbackCheckTime"] == null)
                return 0;
            else
                return FunctionClassObj.StringToInt(ViewState["CallbackCheckTime"].ToString());
        }

        set
        {
            ViewState["CallbackCheckTime"] = value;
        }
    }

    /// <summary>
    /// Counts ticks since the callback popup last opened, from 0 up to 10; Timer1_Tick checks for
    /// due callbacks only once this reaches 10.
    /// </summary>
    public int LastCallBackCount
    {
        get
        {
            if (ViewState["LastCallBackCount"] == null)
                return 0;
            else
                return FunctionClassObj.StringToInt(ViewState["LastCallBackCount"].ToString());
        }
        set
        {
            ViewState["LastCallBackCount"] = value;
        }
    }

    /// <summary>
    /// Look-ahead window in minutes for due callbacks, loaded once in Page_Load; an empty view
    /// state reads as 0, which skips the popup check.
    /// </summary>
    public int CallbackPopupTime
    {
        get
        {
            if (ViewState["CallbackPopupTime"] == null)
                return 0;
            else
                return FunctionClassObj.StringToInt(ViewState["CallbackPopupTime"].ToString());
        }
        set
        {
            ViewState["CallbackPopupTime"] = value;
        }
    }

    /// <summary>
    /// Each tick reads the extension's CRM_State first. "Break" runs the countdown, "email" shows
    /// the assigned ticket, and any other state goes on to look for an active caller on the
    /// extension.
    /// </summary>
    protected void Timer1_Tick(object sender, EventArgs e)
    {
        try
        {
            btnTime.Text = DateTime.Now.ToString("dd MMMM , yyyy hh : mm : ss tt");
            string tempState = FunctionClassObj.ExecuteScalarString("SELECT CRM_State FROM Admin_Extention_Master WHERE Extention_No = '" + Session["Extention_No"].ToString() + "'");

            if (tempState == "Break")
            {
                // Remaining break seconds are the allowed seconds in lblBreakTime minus the
                // seconds since State_Time. For example, 900 allowed and 300 elapsed leaves 600,
                // and the value goes below zero once the break runs over.
                lblBreakTimer.Text = FunctionClassObj.SecToHour(FunctionClassObj.StringToInt(lblBreakTime.Text) - FunctionClassObj.ExecuteScalar("SELECT DateDiff(ss,State_Time,Getdate()) FROM Admin_Extention_Master WHERE Extention_No = '" + Session["Extention_No"].ToString() + "'"));
            }
            else if (tempState.ToLower().Trim() == "email")
            {
                // In the email state lblCaller_Id holds a ticket id, not a phone number, and any
                // id above 0 shows the open link.
                lblCaller_Id.Text = FunctionClassObj.ExecuteScalarString("SELECT Ticket_Id FROM Admin_Extention_Master WHERE Extention_No = '" + Session["Extention_No"].ToString() + "'");
                if (FunctionClassObj.StringToDecimal(lblCaller_Id.Text) > 0)
                {
                    lnkShowDetail.Visible = true;
                    Label1.Text = "You have a new Email";
                    Page.Title = "You have a new Email";
                    btnAgentState.Visible = false;
                    // The start time is set only once, so later ticks keep the moment the email
                    // first appeared.
                    if (string.IsNullOrEmpty(lblStartTime.Text))
                        Session["Start_Time"] = lblStartTime.Text = DateTime.Now.ToString();
                }
            }
            else
            {
                // Rows come back only when the extension has a Caller_Id, and the Client_Id column
                // is turned into an empty string when NULL.
                dtTemp = FunctionClassObj.GetData("SELECT Caller_Id,State,SrNo,ISNULL(Client_Id,'') Client_Id,ACD_Code_Ext FROM Admin_Extention_Master WHERE Caller_Id IS NOT NULL AND Extention_No = '" + Session["Extention_No"].ToString() + "'");
                if (dtTemp.Rows.Count > 0)
                {
                    // The length test runs on the raw Caller_Id before the digits are picked out.
                    // With Popup_Length 4, a caller id of "123" is skipped on this tick and
                    // nothing is changed.
                    if (FunctionClassObj.StringToInt(Popup_Length.Text) == 0 || (dtTemp.Rows[0]["Caller_Id"].ToString().Length >= FunctionClassObj.StringToInt(Popup_Length.Text)))
                    {
                        lblCaller_Id.Text = Caller_Id = StringToPhoneNo(dtTemp.Rows[0]["Caller_Id"].ToString());
                        ACD_Code.Text = dtTemp.Rows[0]["ACD_Code_Ext"].ToString().Trim();
                        // ACD_Code is kept in a label so that lnkShowDetail_Click can get the same
                        // campaign id after a later postback.
                        string campaignId = getCampaignId(ACD_Code.Text);
                        if (!string.IsNullOrEmpty(Caller_Id))
                        {
                            // The start time is recorded on the first tick that sees the call, and
                            // later ticks keep it. btnDial_Click reads a non-empty value here as
                            // "a call is in progress".
                            if (string.IsNullOrEmpty(lblStartTime.Text))
                            {
                                Session["Start_Time"] = lblStartTime.Text = DateTime.Now.ToString();
                            }
                            if (string.IsNullOrEmpty(Master_Id.Text))
                            {
                                // The Master_Id label keeps its text across postbacks, so the
                                // lookup runs only on the first tick of a call.
                                Master_Id.Text = FunctionClassObj.GetMasterId(Session["pid"].ToString(), Caller_Id);
                            }
                            State = dtTemp.Rows[0]["State"].ToString().Trim();

                            btnAgentState.Visible = true;
                            // WRAP or IDLE while a Caller_Id is still on the extension is logged
                            // as a missed call: a log row and a 'Missed' disposition on the
                            // campaign mapping, after which the screen goes back to waiting.
                            if (State == "WRAP" || State == "IDLE")
                            {
                                string tempSrNo = "0";
                                string tempMasterId = FunctionClassObj.GetMasterId(Session["pid"].ToString(), Caller_Id);
                                // The extension's SrNo is used when it is positive; otherwise
                                // getCampaignSrNo finds one for the master record, process and
                                // campaign.
                                if (FunctionClassObj.StringToInt(dtTemp.Rows[0]["SrNo"].ToString()) > 0)
                                    tempSrNo = dtTemp.Rows[0]["SrNo"].ToString();
                                else
                                {
                                    tempSrNo = FunctionClassObj.getCampaignSrNo(FunctionClassObj.StringToInt(tempMasterId), FunctionClassObj.StringToInt(Session["pid"].ToString()), FunctionClassObj.StringToInt(campaignId), 1).ToString();
                                }

                                // Duration is the elapsed seconds divided by 60 as a decimal, plus
                                // the leftover seconds divided by 100, with both parts measured
                                // from lblStartTime to the server's GETDATE().
                                FunctionClassObj.ExecuteCommand("INSERT INTO Process_" + Session["pid"].ToString() + "_Log (Master_Id,Phone_No,Extention_No,Agent_Name,Start_Time,End_Time,Duration,CallType,CallStatus,Campaign_Id,SrNo,isAlternateNo) " +
        "VALUES(" + tempMasterId + ",'" + Caller_Id + "','" + Convert.ToString(Session["Extention_No"]) + "','" + Convert.ToString(Session["Agent_Name"]) +
        "','" + lblStartTime.Text + "',GETDATE(),convert(decimal(10,2),convert(int,(DateDiff(second,'" + lblStartTime.Text + "',GETDATE()))) / 60 + ((convert(decimal(10,2),(DateDiff(second,'" + lblStartTime.Text + "',GETDATE()))) % 60)/100))," +
        "'Missed','Missed','" + campaignId + "','" + tempSrNo + "',0);" +
        "UPDATE Campaign_" + Session["pid"].ToString() + "_Mapping SET Disposition = 'Missed' WHERE SrNo = '" + FunctionClassObj.StringToInt(tempSrNo) + "'");
                                UpdateCRMState("Missed");
                                lnkShowDetail.Visible = false;
                                CallingTable.Visible = true;
                                Label1.Text = "Waiting for call...";
                                Page.Title = "Call Waiting";
                                // Clearing the start time lets the next call record a fresh start
                                // and allows btnDial_Click to dial again.
                                Session["Start_Time"] = lblStartTime.Text = "";

                            }
                            else if (State == "INCOMING")
                            {
                                UpdateCRMState("Incoming");
                                Session["Start_Time"] = lblStartTime.Text;
                                Session["Pick_Time"] = DateTime.Now.ToString();

                                // Without a client id, a call with no serial number whose digits
                                // match more than one master record goes to the intermediate page
                                // so one record can be picked; other calls go straight to
                                // CallTransfer.aspx with the campaign and serial number.
                                if (string.IsNullOrEmpty(dtTemp.Rows[0]["Client_Id"].ToString()))
                                {
                                    if (FunctionClassObj.StringToInt(dtTemp.Rows[0]["SrNo"].ToString()) == 0 && FunctionClassObj.ExecuteScalar("SELECT COUNT(Master_Id) FROM Process_" + Session["pid"].ToString() + "_Master WHERE Phone_No = '" + StringToPhoneNo(lblCaller_Id.Text) + "'") > 1)
                                    {
                                        Response.Redirect("CallTransferIntermediate.aspx?callmode=manualdialing&Caller_Id=" + FunctionClassObj.EncryptString(StringToPhoneNo(lblCaller_Id.Text)));
                                    }
                                    else
                                        Response.Redirect("CallTransfer.aspx?callmode=incomingcall&Caller_Id=" + FunctionClassObj.EncryptString(StringToPhoneNo(lblCaller_Id.Text)) + "&Campaign_Id=" + campaignId + "&SrNo=" + FunctionClassObj.StringToInt(dtTemp.Rows[0]["SrNo"].ToString()));
                                }
                                else
                                {
                                    // With a client id, the raw Client_Id text is passed on
                                    // unchanged in the query string.
                                    Response.Redirect("CallTransfer.aspx?callmode=incomingcall&Caller_Id=" + FunctionClassObj.EncryptString(StringToPhoneNo(lblCaller_Id.Text)) + "&Campaign_Id=" + campaignId + "&SrNo=" + FunctionClassObj.StringToInt(dtTemp.Rows[0]["SrNo"].ToString()) + "&ClientId=" + dtTemp.Rows[0]["Client_Id"].ToString());
                                }
                            }
                            else
                            {
                                // The state is written only when it is not already "Ringing", so
                                // repeated ticks during one ringing call do not write it again.
                                if (FunctionClassObj.ExecuteScalarString("SELECT CRM_State FROM Admin_Extention_Master WHERE Extention_No = '" + Session["Extention_No"].ToString() + "'") != "Ringing")
                                {
                                    UpdateCRMState("Ringing");
                                }
                                lnkShowDetail.Visible = true;
                                // With the hide flag false, the caller's digits are shown in the
                                // prompt; otherwise a generic message is shown.
                                if (!Convert.ToBoolean(Show_Caller_Id.Text))
                                {
                                    Label1.Text = "You have call from : " + Caller_Id;
                                }
                                else
                                {
                                    Label1.Text = "You have a new call ";
                                }
                                Page.Title = "You have a call";
                                btnAgentState.Visible = false;
                            }
                        }

                    }
                }
                else
                {
                    // With no caller on the extension, the newest unchecked ticket assigned to
                    // this agent in this process is looked for, and its id is kept in
                    // lblCaller_Id.
                    lblCaller_Id.Text = FunctionClassObj.ExecuteScalarString("SELECT TOP 1 Ticket_Id FROM Ticket_Master WHERE Process_Id = " + Session["Pid"].ToString() + " AND isAssigned = 1 AND Assigned_To = '" + Session["Agent_Name"].ToString() + "' AND (isChecked = 0 OR isChecked IS NULL) ORDER BY Start_Date DESC");
                    if (FunctionClassObj.StringToInt(lblCaller_Id.Text) > 0)
                    {
                        // Storing the ticket id on the extension and moving to the EMail state
                        // sends the following ticks into the email branch above.
                        FunctionClassObj.ExecuteCommand("UPDATE Admin_Extention_Master SET Ticket_Id = " + lblCaller_Id.Text + " WHERE Extention_No = '" + Session["Extention_No"].ToString() + "'");
                        UpdateCRMState("EMail");
                        lnkShowDetail.Visible = true;
                        Label1.Text = "You have a new Email";
                        Page.Title = "You have a new Email";
                        btnAgentState.Visible = false;

                    }
                    else
                    {

                        // The callback procedure runs only after more than 60 idle ticks, and then
                        // on every tick after that. A result of exactly one row opens the transfer
                        // page, while 0 rows or several rows leave the agent waiting.
                        if (CallbackCheckTime > 60 && FunctionClassObj.GetData("getCallBack @ProcessId = '" + Convert.ToString(Session["Pid"]) + "',@CampaignId = '" + Convert.ToString(Session["CampaignId"]) + "',@AgentName = '" + Session["Agent_Name"].ToString() + "'").Rows.Count == 1)
                        {
                            Response.Redirect("CallTransfer.aspx");
                        }
                        else
                        {
                            CallbackCheckTime++;
                        }
                        btnAgentState.Text = "Break";
                        btnAgentState.BackColor = System.Drawing.Color.Red;
                        Label1.Text = "State : Waiting for Call ...";
                    }
                }

            }

            // Keeps the counter from climbing again on a tick that has just opened the popup and
            // reset it to 0.
            bool callbackPopupShown = false;
            // The due-callback query runs only when a popup window is set and at least 10 ticks
            // have passed since the last popup; with no due callbacks the counter stays at 10, so
            // the query runs on each tick after that.
            if (CallbackPopupTime != 0 && LastCallBackCount >= 10)
            {
                // Session["CallBack_Condition"] is appended after "Dialed = 0" as it stands, so it
                // must be empty or begin with a connective such as AND. A window of 15 counts
                // callbacks due from one day ago up to 15 minutes from now.
                if (FunctionClassObj.ExecuteScalar("SELECT COUNT(SrNo) FROM Process_" + Convert.ToString(Session["Pid"]) + "_Master t1 " +
                  "JOIN Campaign_" + Session["pid"].ToString() + "_Mapping Campaign_Mapping ON t1.Master_Id = Campaign_Mapping.Customer_Id " +
                  "JOIN Campaign_Master ON Campaign_Mapping.Campaign_Id = Campaign_Master.Campaign_Id " +
                  "WHERE Dialed = 0 " + Convert.ToString(Session["CallBack_Condition"]) + " AND Call_Again_Time > (GETDATE() - 1) AND Call_Again_Time <= DATEADD(MI," + CallbackPopupTime + ",GETDATE())") > 0)
                {
                    LastCallBackCount = 0;
                    // The popup is opened in the browser through a client script block that calls
                    // fn_OpenPopUp.
                    ScriptManager.RegisterClientScriptBlock(this, GetType(), "", "fn_OpenPopUp('CallBackManagement.aspx','CallBackManagement')", true);
                    callbackPopupShown = true;
                }
            }
            if (!callbackPopupShown && LastCallBackCount < 10)
                LastCallBackCount += 1;
        }
        catch (Exception ex)
        {
            ShowError.Visible = true;
            ErrorMessage.Text = ex.Message;
        }
    }

    /// <summary>
    /// Opens the call or email the agent clicked. For an email, the ticket in lblCaller_Id is first
    /// marked as checked by this agent.
    /// </summary>
    protected void lnkShowDetail_Click(object sender, EventArgs e)
    {
        try
        {
            if (Label1.Text == "You have a new Email")
            {
                FunctionClassObj.ExecuteCommand("UPDATE Ticket_Master SET isChecked = 1,Checked_By = '" + Session["Agent_Name"].ToString() + "',Checked_On = GETDATE() WHERE Ticket_Id = " + lblCaller_Id.Text);
            }

            // A start time is supplied here only when no tick recorded one; the pick time is
            // always the moment of the click.
            if (string.IsNullOrEmpty(lblStartTime.Text))
                Session["Start_Time"] = DateTime.Now.ToString();
            Session["Pick_Time"] = DateTime.Now.ToString();
            // The extension row is read again without the Caller_Id filter. If no row exists,
            // Rows[0] throws and the catch block shows the message.
            dtTemp = FunctionClassObj.GetData("SELECT Caller_Id,State,SrNo,ISNULL(Client_Id,'') Client_Id,ACD_Code_Ext FROM Admin_Extention_Master WHERE Extention_No = '" + Session["Extention_No"].ToString() + "'");
            if (string.IsNullOrEmpty(dtTemp.Rows[0]["Client_Id"].ToString()))
            {
                if (FunctionClassObj.StringToInt(dtTemp.Rows[0]["SrNo"].ToString()) == 0 && FunctionClassObj.ExecuteScalar("SELECT COUNT(Master_Id) FROM Process_" + Session["pid"].ToString() + "_Master WHERE Phone_No = '" + StringToPhoneNo(lblCaller_Id.Text) + "'") > 1)
                {
                    Response.Redirect("CallTransferIntermediate.aspx?callmode=manualdialing&Caller_Id=" + FunctionClassObj.EncryptString(StringToPhoneNo(lblCaller_Id.Text)));
                }
                else
                    Response.Redirect("CallTransfer.aspx?callmode=incomingcall&Caller_Id=" + FunctionClassObj.EncryptString(StringToPhoneNo(lblCaller_Id.Text)) + "&Campaign_Id=" + getCampaignId(ACD_Code.Text) + "&SrNo=" + FunctionClassObj.StringToInt(dtTemp.Rows[0]["SrNo"].ToString()));
            }
            else
            {
                // Unlike the timer path, the client id is passed through StringToInt here, so a
                // value that is not a number becomes 0.
                Response.Redirect("CallTransfer.aspx?callmode=incomingcall&Caller_Id=" + FunctionClassObj.EncryptString(StringToPhoneNo(lblCaller_Id.Text)) + "&Campaign_Id=" + getCampaignId(ACD_Code.Text) + "&SrNo=" + FunctionClassObj.StringToInt(dtTemp.Rows[0]["SrNo"].ToString()) + "&ClientId=" + FunctionClassObj.StringToInt(dtTemp.Rows[0]["Client_Id"].ToString()));
            }

        }
        catch (Exception ex)
        {
            ShowError.Visible = true;
            ErrorMessage.Text = ex.Message;
        }
    }

    /// <summary>
    /// Manual dialing is allowed only while no call is in progress, which is when lblStartTime is
    /// empty.
    /// </summary>
    protected void btnDial_Click(object sender, EventArgs e)
    {
        try
        {
            if (string.IsNullOrEmpty(lblStartTime.Text))
            {
                    // The polling timer is turned off before the redirect and turned back on only
                    // when the entered text contains no digits.
                    Timer1.Enabled = false;
                    if (!string.IsNullOrEmpty(StringToPhoneNo(txtCaller_Id.Text)))
                    {
                        // A number that matches more than one master record goes to the
                        // intermediate page so one can be picked; otherwise the master id is
                        // looked up and the transfer page opens in manual-dialing mode.
                        if (FunctionClassObj.ExecuteScalar("SELECT COUNT(Master_Id) FROM Process_" + Session["pid"].ToString() + "_Master WHERE Phone_No = '" + StringToPhoneNo(txtCaller_Id.Text) + "'") > 1)
                        {

                            Response.Redirect("CallTransferIntermediate.aspx?callmode=manualdialing&Caller_Id=" + FunctionClassObj.EncryptString(StringToPhoneNo(txtCaller_Id.Text.Trim())));
                        }
                        else
                        {
                            Master_Id.Text = FunctionClassObj.GetMasterId(Session["pid"].ToString(), StringToPhoneNo(txtCaller_Id.Text));
                            Response.Redirect("CallTransfer.aspx?callmode=manualdialing&Caller_Id=" + FunctionClassObj.EncryptString(StringToPhoneNo(txtCaller_Id.Text.Trim())));
                        }
                    }
                    else
                    {
                        Timer1.Enabled = true;
                    }
            }
            else
            {
                System.Web.UI.ScriptManager.RegisterClientScriptBlock(this, GetType(), "", "alert('You already have a call.Please attend that call first.')", true);
            }

        }
        catch (Exception ex)
        {
            ShowError.Visible = true;
            ErrorMessage.Text = ex.Message;
        }
    }

    /// <summary>
    /// Row indexes are read from the DataTable in Session["Callback"], so that table must list rows
    /// in the same order as the grid. The chosen customer is marked as dialed in the current
    /// campaign and their callback time is cleared.
    /// </summary>
    protected void gvCallBack_RowDeleting(object sender, GridViewDeleteEventArgs e)
    {
        Timer1.Enabled = false;
        dtTemp = (DataTable)Session["Callback"];
        FunctionClassObj.ExecuteCommand("UPDATE Campaign_" + Session["pid"].ToString() + "_Mapping WITH (ROWLOCK) SET Dialed = 'True', Call_Again_Time = NULL WHERE Customer_Id = " + dtTemp.Rows[e.RowIndex]["Master_Id"].ToString() + " and Campaign_Id =" + Session["CampaignId"].ToString());
        Timer1.Enabled = true;
    }
    /// <summary>
    /// The session holds the chosen disposition, and the "--Select--" entry clears it to null.
    /// </summary>
    protected void ddlDisposition_SelectedIndexChanged(object sender, EventArgs e)
    {
        if (ddlDisposition.SelectedValue != "--Select--")
        {
            Session["Disposition"] = ddlDisposition.SelectedValue;
        }
        else { Session["Disposition"] = null; }
    }

    /// <summary>
    /// The button text gives the current mode: "Ready" means the agent is on break and a click
    /// returns them to Idle; any other text starts a break of the type chosen in ddlBreak.
    /// </summary>
    protected void btnAgentState_Click(object sender, EventArgs e)
    {
        try
        {
            if (btnAgentState.Text == "Ready")
            {
                btnAgentState.Text = "Break";
                btnAgentState.BackColor = System.Drawing.Color.Red;
                Label1.Text = "State : Waiting for Call ...";
                UpdateCRMState("Idle");

                // Back from break, the manual-dial controls follow the process's Manual_Dialing
                // setting, as in Page_Load, and the disposition and break controls show again.
                btnManualDialOn.Visible = lblPhoneNo.Visible = txtCaller_Id.Visible = btnDial.Visible = Convert.ToBoolean(FunctionClassObj.ExecuteScalar("SELECT Manual_Dialing FROM Process WHERE Pid = " + Session["Pid"].ToString()));
                lblSelectDisposition.Visible = ddlDisposition.Visible = ddlBreak.Visible = lblbreak.Visible = Label2.Visible = true;
                CompareValidator2.Enabled = true;
                UpdatePanel2.Update();
                lblBreakTimer.Visible = false;
            }
            else
            {
                btnManualDialOn.Visible = false;
                CompareValidator2.Enabled = false;
                btnAgentState.Text = "Ready";
                btnAgentState.BackColor = System.Drawing.Color.Green;
                Label1.Text = "State : On Break (" + ddlBreak.SelectedItem.Text + ")";
                int breakId = FunctionClassObj.StringToInt(ddlBreak.SelectedValue);
                string breakName = ddlBreak.SelectedItem.Text;
                // The break length in minutes is turned into seconds. For example, 10 gives 600,
                // which is shown at once and then counted down on each timer tick.
                lblBreakTime.Text = FunctionClassObj.ExecuteScalarString("select break_time * 60 from Agent_Break_Master where break_id = " + breakId.ToString());
                lblBreakTimer.Text = FunctionClassObj.SecToHour(FunctionClassObj.StringToInt(lblBreakTime.Text));
                lblBreakTimer.Visible = true;
                UpdateCRMState("Break", breakName, breakId);
                lblPhoneNo.Visible = txtCaller_Id.Visible = btnDial.Visible = lblbreak.Visible = false;
                lblSelectDisposition.Visible = ddlDisposition.Visible = ddlBreak.Visible = Label2.Visible = false;
                ddlBreak.SelectedIndex = 0;
                UpdatePanel2.Update();
            }
        }
        catch (Exception ex)
        {
            ShowError.Visible = true;
            ErrorMessage.Text = ex.Message;
        }
    }

    
    /// <summary>
    /// Keeps only the ASCII digits 0 to 9 in their order, so "(12) 34-56" becomes "123456". Text
    /// with no digits gives an empty string, and a null value throws when the foreach runs.
    /// </summary>
    public string StringToPhoneNo(string Value)
    {
        string tempStr = string.Empty;
        foreach (char i in Value)
        {
            if (i >= '0' && i <= '9')
                tempStr = tempStr + i;
        }
        return tempStr;
    }

    /// <summary>
    /// The button's current text decides the action, so the text and the stored Manual_On flag have
    /// to stay in step.
    /// </summary>
    protected void btnManualDialOn_Click(object sender, EventArgs e)
    {
        ManualDial(btnManualDialOn.Text);
    }

    /// <summary>
    /// Turning manual dial on or off writes a row to AMS_Log with a zero duration and sets the
    /// extension's Manual_On flag, which Page_Load reads to restore the button.
    /// </summary>
    protected void ManualDial(String ManualDialString)
    {
        try
        {
            
            if (ManualDialString == "Manual Dial On")
            {
                btnManualDialOn.Text = "Manual Dial Off";
                btnManualDialOn.BackColor = System.Drawing.Color.Red;

                FunctionClassObj.ExecuteCommand("INSERT INTO AMS_Log(Log_Date,Extention_No,Agent_Name,State,Duration,Caller_Id,Called_No,Pid,Campaign_Id,End_Time,Break_Id)  Values(GETDATE(),'" + Convert.ToString(Session["Extention_No"]) + "','"
                + Convert.ToString(Session["Agent_Name"]) + "','Manual Dial On','00:00:00',NULL,NULL,'" + Convert.ToString(Session["Pid"]) + "','" + Convert.ToString(Session["CampaignId"]) + "',GETDATE(),NULL)");
                FunctionClassObj.ExecuteCommand("UPDATE Admin_Extention_Master SET Manual_On = 1 WHERE Extention_No = '" + Session["Extention_No"].ToString() + "'");

                // The process's No_Callback_On_Manual setting is loaded when manual dialing is
                // turned on, and the label is set to "False" when it is turned off.
                No_Callback_On_Manual.Text = FunctionClassObj.ExecuteScalarString("SELECT No_Callback_On_Manual FROM Process WHERE Pid = " + Convert.ToString(Session["Pid"]));
            }
            else
            {
                btnManualDialOn.Text = "Manual Dial On";
                btnManualDialOn.BackColor = System.Drawing.Color.Green;
                FunctionClassObj.ExecuteCommand("INSERT INTO AMS_Log(Log_Date,Extention_No,Agent_Name,State,Duration,Caller_Id,Called_No,Pid,Campaign_Id,End_Time,Break_Id)  Values(GETDATE(),'" + Convert.ToString(Session["Extention_No"]) + "','"
                + Convert.ToString(Session["Agent_Name"]) + "','Manual Dial Off','00:00:00',NULL,NULL,'" + Convert.ToString(Session["Pid"]) + "','" + Convert.ToString(Session["CampaignId"]) + "',GETDATE(),NULL)");

                FunctionClassObj.ExecuteCommand("UPDATE Admin_Extention_Master SET Manual_On = 0 WHERE Extention_No = '" + Session["Extention_No"].ToString() + "'");
                No_Callback_On_Manual.Text = "False";
            }

        }
        catch (Exception ex)
        {
            ShowError.Visible = true;
            ErrorMessage.Text = ex.Message;
            // The update panel is refreshed on failure so that the error text is sent back in the
            // partial-page response.
            UpdatePanel2.Update();
        }
    }
}
