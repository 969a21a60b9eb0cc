/*
 * Runs the agent console page for a logged-in agent, showing the agent's extension status, today's
 * break, wrap-up and login durations, branding and a tabbed dashboard read from per-process tables
 * whose names are built from Session["Pid"]. A timer tick refreshes the clock, stamps Last_Time on
 * the agent's extension row and logs out once that row's agent name is cleared; page load logs out
 * when the row's CRM_State is AdminLogout. DisplayDashBoard fills each tab through the shared
 * dtTemp table and the dr field. The callback tab goes through getCallBack, which also stores its
 * result in Session["Callback"] so that deleting a grid row can map the row index back to a
 * Master_Id.
 */
using System;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data;

public partial class AgentConsole : MyDataPage
{
    /// <summary>
    /// Scratch row that DisplayDashBoard reuses to build the Allocated, Total and Callback summary
    /// rows; it means something only during one call.
    /// </summary>
    DataRow dr;

    #region PageLoad
    /// <summary>
    /// Without an agent name in the session the request goes to login; otherwise the page checks
    /// for a forced logout, clears the error banner, and fills the labels and the dashboard only on
    /// the first request.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
        if (Session["Agent_Name"] == null)
        {
            // Passing false lets the request keep running instead of ending it here, so the Title
            // assignment at the bottom still executes after the redirect.
            Response.Redirect("login.aspx", false);
        }
        else
        {
            // The clock is refreshed on every request, postbacks included, and not only by the
            // timer.
            btnTime.Text = DateTime.Now.ToString("dd MMMM , yyyy hh : mm : ss tt");
            // Checking for force logout
            if (FunctionClassObj.ExecuteScalar("SELECT Count(Agent_Name) FROM Admin_Extention_Master " +
                "WHERE CRM_State = 'AdminLogout' " +
                "AND Agent_Name = '" + Convert.ToString(Session["Agent_Name"]) + "' " +
                "AND Extention_No = '" + Convert.ToString(Session["Extention_No"]) + "'") > 0)
            {
                // Log_Out does not redirect, so the rest of this load still runs after the
                // session's agent name has been set to null.
                Log_Out();
            }
            // The error banner is reset on every request, so an error shown on one postback
            // disappears on the next unless it is set again.
            ShowError.Visible = false;
            ErrorMessage.Text = String.Empty;
            // Labels keep their text through view state, so these queries run only on the first
            // request and are re-run later only by btnRefresh_Click.
            if (!IsPostBack)
            {
                //Hide_Phone_No
                Hide_Phone_No.Text = FunctionClassObj.ExecuteScalarString("SELECT ISNULL(Hide_Phone_No,0) FROM Process WHERE Pid=" + Session["Pid"].ToString());

                // Version text is fetched again below for the page title, on every request.
                lblSoftwareVersion.Text = FunctionClassObj.SoftwareVersion();
                // A PBX_Login of 1 maps to 'Login'; any other value, NULL included, maps to
                // 'Logout'.
                lblExtentionStatus.Text = FunctionClassObj.ExecuteScalarString("SELECT CASE WHEN PBX_Login = 1 THEN 'Login' ELSE 'Logout' END FROM Admin_Extention_Master WHERE Extention_No = '" + Session["Extention_No"].ToString() + "'");
                // Style 111 turns today's date into a date-only string, so the comparison starts
                // at midnight; Break seconds are summed since then, and ISNULL gives 0 when there
                // are no rows.
                lblBreakTime.Text = FunctionClassObj.SecToHour(FunctionClassObj.ExecuteScalar("select isnull(Sum(Datediff(Second,Log_Date,End_Time)),0) Duration from Ams_log where State='Break' And Log_Date >= convert(varchar, getdate(),111) And Agent_Name = '" + Convert.ToString(Session["Agent_Name"]) + "'"));
                // Login time runs from the earliest Login entry in the last 11 hours up to now:
                // with logins at 08:00 and 13:00 and the time now 18:00, 08:00 falls inside the
                // window and the result is 36000 seconds.
                lblLoginTime.Text = FunctionClassObj.SecToHour(FunctionClassObj.ExecuteScalar("SELECT Datediff(ss,MIN(Log_Date),GETDATE()) FROM AMS_Log WHERE State = 'Login'  AND Log_Date >=  DATEADD(hh,- 11,GETDATE()) And Agent_Name = '" + Convert.ToString(Session["Agent_Name"]) + "'"));
                // Same calculation as break time, for WrapUp entries.
                lblwrap.Text = FunctionClassObj.SecToHour(FunctionClassObj.ExecuteScalar("SELECT isnull(Sum(Datediff(Second,Log_Date,End_Time)),0) Duration from Ams_log where State = 'WrapUp' And Log_Date >= convert(varchar, getdate(),111) And Agent_Name = '" + Convert.ToString(Session["Agent_Name"]) + "'"));
                //Logo and BackGround
                dtTemp = FunctionClassObj.GetData("SELECT Company_Logo,Software_BackColor FROM Company_Setup");
                // The stored colour has no leading '#', so one is prefixed; only the first
                // Company_Setup row is used, and that row must exist.
                SoftwareBackColor.BgColor = "#" + dtTemp.Rows[0]["Software_BackColor"].ToString();
                Company_Logo.ImageUrl = dtTemp.Rows[0]["Company_Logo"].ToString();

                //Displaying Call Waiting Popup
                ClientScript.RegisterStartupScript(GetType(), "StartScript", "<script>fn_OpenPopUp('CallWaiting.aspx','CallWaiting')</script>");

                //Displaying AgentInfo
                lblLoinId.Text = Convert.ToString(Session["Agent_Name"]);
                // The agent panel is filled straight from the session values set at login.
                lblExtentionNo.Text = Convert.ToString(Session["Extention_No"]);
                lblCampaign.Text = Convert.ToString(Session["CampaignName"]);
                lblTerminal.Text = Convert.ToString(Session["ComputerName"]);

                //DisplayDash Board
                DisplayDashBoard(5);
            }
        }
        // Set on every request, including the redirect path, where CompanyName may be empty.
        Title = FunctionClassObj.SoftwareVersion() + " : Agent Console : " + Convert.ToString(Session["CompanyName"]);
    }
    #endregion

    #region PageEvents
    /// <summary>
    /// Heartbeat: on each tick the clock updates, Last_Time is stamped for this agent and
    /// extension, and the page logs out when the extension no longer carries an agent name.
    /// </summary>
    protected void Timer1_Tick(object sender, EventArgs e)
    {
        //Displaying Current Time
        btnTime.Text = DateTime.Now.ToString("dd MMMM , yyyy hh : mm : ss tt");
        if (Session["Extention_No"] != null)
        {
            // The agent name comes from lblLoinId, which is restored from view state, not from the
            // session, so the heartbeat still matches the row after the session's agent name is
            // cleared.
            FunctionClassObj.ExecuteCommand("UPDATE Admin_Extention_Master SET Last_Time = GETDATE()  WHERE Agent_Name = '" + lblLoinId.Text + "' AND Extention_No = '" + Convert.ToString(Session["Extention_No"]) + "'");
            //Checking For Forceful Logout
            if (FunctionClassObj.ExecuteScalar("SELECT Count(Extention_No) FROM Admin_Extention_Master WHERE Extention_No = '" + Convert.ToString(Session["Extention_No"]) + "' AND (Agent_Name IS NULL OR Agent_Name = '')") > 0)
            {
                // Fires when the extension row's Agent_Name is NULL or empty, the state that
                // Log_Out's own update leaves behind.
                Log_Out();
            }
        }

    }

    /// <summary>
    /// Deleting a callback row marks it done by setting Dialed and clearing Call_Again_Time, so the
    /// Dialed = 'False' filter in getCallBack leaves it out of the grid from then on.
    /// </summary>
    protected void gvCallBack_RowDeleting(object sender, GridViewDeleteEventArgs e)
    {
        // The timer is paused while the update and rebind run, and turned back on after them.
        Timer1.Enabled = false;
        // e.RowIndex is used as an index into the table that getCallBack last stored, so the grid
        // must be showing that same table in the same row order.
        dtTemp = (DataTable)Session["Callback"];
        FunctionClassObj.ExecuteCommand("UPDATE Campaign_" + Session["Pid"].ToString() + "_Mapping SET Dialed = 'True', Call_Again_Time = NULL " +
            "WHERE Customer_Id = " + dtTemp.Rows[e.RowIndex]["Master_Id"].ToString() + " AND Campaign_Id =" + Session["CampaignId"].ToString());
        // Rebinds through the submit handler so the agent's current date and DNC filters still
        // apply.
        btnSubmit_Click(sender, e);
        Timer1.Enabled = true;
    }
    #endregion

    #region  Log_Out Events

    /// <summary>
    /// The cancel flag is never set, so the control's logout goes ahead after the database state is
    /// cleared.
    /// </summary>
    protected void LoginStatus1_LoggingOut(object sender, LoginCancelEventArgs e)
    {
        Log_Out();
    }

    /// <summary>
    /// Second login status control, wired to the same logout.
    /// </summary>
    protected void LoginStatus2_LoggingOut(object sender, LoginCancelEventArgs e)
    {
        Log_Out();
    }

    /// <summary>
    /// The CRM state is updated first, while the session still holds the agent name. The extension
    /// row is then cleared only where both the client's remote address and the session's extension
    /// match, so a row registered from another address is left as it is.
    /// </summary>
    public void Log_Out()
    {
        UpdateCRMState("Logout");
        Session["Agent_Name"] = null;
        FunctionClassObj.ExecuteCommand("UPDATE Admin_Extention_Master SET Agent_Name = NULL,Campaign_Id = NULL,Caller_Id = NULL,Called_No = NULL,Log_In_Time = NULL,Break_Name = NULL WHERE Computer_Name = '" + Request.ServerVariables["remote_addr"] + "' AND Extention_No ='" + Convert.ToString(Session["Extention_No"]) + "'");
    }
    #endregion

    #region DashBoard Event
    /// <summary>
    /// The active tab index is passed straight through as the dashboard id, so the tab order must
    /// match the switch cases 0 to 5.
    /// </summary>
    protected void TabContainer1_ActiveTabChanged(object sender, EventArgs e)
    {
        Timer1.Enabled = false;
        DisplayDashBoard(TabContainer1.ActiveTabIndex);
        // Only UpdatePanel2 is refreshed, so the new grid appears without a full page postback.
        UpdatePanel2.Update();
        Timer1.Enabled = true;
    }
    /// <summary>
    /// Display DashBoard
    /// </summary>
    public void DisplayDashBoard(int dashBoardId)
    {
        // Holds the campaign allocation count for case 0, which uses it for both the Allocated and
        // the Total rows.
        string Allocated;
        switch (dashBoardId)
        {
            // Whole-campaign summary: the grouped disposition counts sit between an Allocated row
            // at the top and Total and Callback rows at the bottom. For example, dispositions A=3
            // and B=2 with 10 allocated give Allocated 10, A 3, B 2, Total 10, Callback n.
            case 0:  // For Total disposition DashBoard
                dtTemp = FunctionClassObj.GetData("SELECT Disposition,COUNT(Campaign_Id) AS Call FROM Campaign_" + Session["Pid"].ToString() + "_Mapping WHERE Agent_Id = '" + Convert.ToString(Session["Agent_Name"]) + "' AND Campaign_Id = " + Convert.ToString(Session["CampaignId"]) + " GROUP BY Disposition ORDER BY Disposition ");
                Allocated = FunctionClassObj.ExecuteScalarString("SELECT COUNT(Agent_Id) TotalCall FROM Campaign_" + Session["Pid"].ToString() + "_Mapping WHERE Agent_Id = '" + Convert.ToString(Session["Agent_Name"]) + "' AND Campaign_Id = " + Convert.ToString(Session["CampaignId"]));
                // dr[0] and dr[1] are set by position, so they fill the Disposition and Call
                // columns of the query.
                dr = dtTemp.NewRow();
                dr[0] = "Allocated";
                dr[1] = Allocated;
                dtTemp.Rows.InsertAt(dr, 0);
                dr = dtTemp.NewRow();
                dr[0] = "Total";
                dr[1] = Allocated;
                dtTemp.Rows.Add(dr);
                dr = dtTemp.NewRow();
                dr[0] = "Callback";
                // The table gets the alias Campaign_Mapping so the session's CallBack_Condition
                // text can refer to it; that condition must begin with AND.
                dr[1] = FunctionClassObj.ExecuteScalarString("SELECT Count(Agent_Id) FROM Campaign_" + Session["Pid"].ToString() + "_Mapping Campaign_Mapping WHERE Call_Again_Time IS NOT NULL " + Session["CallBack_Condition"].ToString());

                dtTemp.Rows.Add(dr);

                gvDispositionCampaign.Caption = "<center><b>Disposition Summery (Campaign)</b></center>";
                gvDispositionCampaign.DataSource = dtTemp;
                gvDispositionCampaign.DataBind();
                break;

            // Today's summary: Allocated still counts the whole campaign, while Total and Callback
            // count only rows whose Last_Call_Time falls from midnight today onward.
            case 1: //For Today disposition DashBoard
                dtTemp = FunctionClassObj.GetData("SELECT Disposition,COUNT(Agent_Id) AS Call FROM Campaign_" + Session["Pid"].ToString() + "_Mapping WHERE Agent_Id = '" + Convert.ToString(Session["Agent_Name"]) + "' AND Campaign_Id = " + Convert.ToString(Session["CampaignId"]) + " AND Last_Call_Time >= convert(varchar, GETDATE(),111) GROUP BY Disposition ORDER BY Disposition ");
                dr = dtTemp.NewRow();
                dr[0] = "Allocated";
                dr[1] = FunctionClassObj.ExecuteScalarString("SELECT COUNT(Agent_Id) TotalCall FROM Campaign_" + Session["Pid"].ToString() + "_Mapping WHERE Agent_Id = '" + Convert.ToString(Session["Agent_Name"]) + "' AND Campaign_Id = " + Convert.ToString(Session["CampaignId"]));

                dtTemp.Rows.InsertAt(dr, 0);
                dr = dtTemp.NewRow();
                dr[0] = "Total";
                dr[1] = FunctionClassObj.ExecuteScalarString("SELECT COUNT(Agent_Id) TotalCall FROM Campaign_" + Session["Pid"].ToString() + "_Mapping WHERE Agent_Id = '" + Convert.ToString(Session["Agent_Name"]) + "' AND Campaign_Id = " + Convert.ToString(Session["CampaignId"]) + " AND Last_Call_Time >= convert(varchar, GETDATE(),111) ");

                dtTemp.Rows.Add(dr);
                dr = dtTemp.NewRow();
                dr[0] = "Callback";
                dr[1] = FunctionClassObj.ExecuteScalarString("SELECT Count(Agent_Id) FROM Campaign_" + Session["Pid"].ToString() + "_Mapping Campaign_Mapping WHERE Call_Again_Time IS NOT NULL " + Session["CallBack_Condition"].ToString() + " AND Last_Call_Time >= convert(varchar, GETDATE(),111)");
                dtTemp.Rows.Add(dr);
                gvDispositionToday.Caption = "<center><b>Disposition Summery Today</b></center>";
                gvDispositionToday.DataSource = dtTemp;
                gvDispositionToday.DataBind();
                break;

            // Missed calls for today, where style 103 compares dates as dd/mm/yyyy strings. When
            // phone numbers are hidden, Phone_No is left out of both the select and the grouping,
            // so counts come per Master_Id.
            case 2: //For Missed Call
                string gvMisedCallQuery = "";
                if (Convert.ToBoolean(Hide_Phone_No.Text))
                {
                    gvMisedCallQuery = "SELECT Master_ID [Master ID],Count(Phone_No) Missed_Call FROM Process_" + Session["pid"].ToString() +
                        "_Log WHERE CallType = 'Missed' " +
                        "AND Agent_Name = '" + Session["Agent_Name"].ToString() + "' " +
                        "AND Campaign_Id = " + Session["CampaignId"].ToString() + " " +
                        "AND CONVERT(VARCHAR,End_Time,103) = CONVERT(VARCHAR,GETDATE(),103) " +
                        " GROUP BY Master_Id";

                }
                else
                {
                    gvMisedCallQuery = "SELECT Phone_No [Phone No],Master_ID [Master ID],Count(Phone_No) Missed_Call FROM Process_" + Session["pid"].ToString() +
                        "_Log WHERE CallType = 'Missed' " +
                        "AND Agent_Name = '" + Session["Agent_Name"].ToString() + "' " +
                        "AND Campaign_Id = " + Session["CampaignId"].ToString() + " " +
                        "AND CONVERT(VARCHAR,End_Time,103) = CONVERT(VARCHAR,GETDATE(),103) " +
                        "GROUP BY Phone_No,Master_Id";
                }
                dtTemp = FunctionClassObj.GetData(gvMisedCallQuery);
                gvMissedCall.Caption = "<center><b>Missed Call Details</b></center>";
                gvMissedCall.DataSource = dtTemp;
                gvMissedCall.DataBind();
                break;

            // The callback tab shows only callbacks that are already due.
            case 3: //For CallBack
                getCallBack(" AND Call_Again_Time <= GETDATE()");
                break;
            case 4:
                break;
            // Runs on first load, so the dashboard opens on the process script.
            case 5:
                // The script is stored HTML-encoded; decoding it puts it into the literal as
                // markup.
                LiteralScript.Text = Server.HtmlDecode(FunctionClassObj.ExecuteScalarString("SELECT Script FROM Script_Master,Process WHERE Script_Master.Script_Id = Process.Agent_Dashboard_Script AND Pid = " + Convert.ToString(Session["pid"])));
                break;
        }
    }
    /// <summary>
    /// Refreshes the today tab and re-runs the same label queries as first load; the other tabs are
    /// not reloaded.
    /// </summary>
    protected void btnRefresh_Click(object sender, EventArgs e)
    {
        DisplayDashBoard(1);
        lblExtentionStatus.Text = FunctionClassObj.ExecuteScalarString("SELECT CASE WHEN PBX_Login = 1 THEN 'Login' ELSE 'Logout' END FROM Admin_Extention_Master WHERE Extention_No = '" + Session["Extention_No"].ToString() + "'");
        lblBreakTime.Text = FunctionClassObj.SecToHour(FunctionClassObj.ExecuteScalar("select isnull(Sum(Datediff(Second,Log_Date,End_Time)),0) Duration from Ams_log where State='Break' And Log_Date >= convert(varchar, getdate(),111) And Agent_Name = '" + Convert.ToString(Session["Agent_Name"]) + "'"));
        lblLoginTime.Text = FunctionClassObj.SecToHour(FunctionClassObj.ExecuteScalar("SELECT Datediff(ss,MIN(Log_Date),GETDATE()) FROM AMS_Log WHERE State = 'Login'  AND Log_Date >=  DATEADD(hh,- 11,GETDATE()) And Agent_Name = '" + Convert.ToString(Session["Agent_Name"]) + "'"));
        lblwrap.Text = FunctionClassObj.SecToHour(FunctionClassObj.ExecuteScalar("SELECT isnull(Sum(Datediff(Second,Log_Date,End_Time)),0) Duration from Ams_log where State = 'WrapUp' And Log_Date >= convert(varchar, getdate(),111) And Agent_Name = '" + Convert.ToString(Session["Agent_Name"]) + "'"));
    }

    /// <summary>
    /// Builds the callback date filter. With both dates set, it matches a range from the first date
    /// and time to the second; with only the first date, it matches that exact time. The hour and
    /// minute lists are appended, so "09" and "30" give "&lt;date&gt; 09:30".
    /// </summary>
    protected void btnSubmit_Click(object sender, EventArgs e)
    {
        string SQLCondition = "";
        if (!String.IsNullOrEmpty(Callback_Date.Text) && !String.IsNullOrEmpty(Callback_DateFrom.Text))
        {
            SQLCondition = " AND Call_Again_Time >= '" + EscapeSql(FunctionClassObj.DateToMDY(Callback_Date.Text) + " " + Callback_DateHr.SelectedValue + ":" + Callback_DateMM.SelectedValue) + "' AND Call_Again_Time <= '" + EscapeSql(FunctionClassObj.DateToMDY(Callback_DateFrom.Text) + " " + Callback_DateFromHr.SelectedValue + ":" + Callback_DateFromMm.SelectedValue) + "'";
        }
        else if (!String.IsNullOrEmpty(Callback_Date.Text))
        {
            SQLCondition = " AND Call_Again_Time = '" + EscapeSql(FunctionClassObj.DateToMDY(Callback_Date.Text) + " " + Callback_DateHr.SelectedValue + ":" + Callback_DateMM.SelectedValue) + "'";
        }
        // For a process that allows DNC, an empty filter becomes due-now and DNC-flagged rows are
        // excluded.
        if (FunctionClassObj.ExecuteScalar("SELECT 1 FROM Process WHERE Allow_Set_DNC = 1 AND pid = " + FunctionClassObj.StringToInt(Convert.ToString(Session["Pid"]))) == 1)
        {
            SQLCondition = (String.IsNullOrEmpty(SQLCondition) ? " AND Call_Again_Time <= GETDATE()" : SQLCondition) + " AND (IsDNC IS NULL OR IsDNC = 0) ";
        }

        // With no filter at all, the grid falls back to callbacks that are already due.
        if (String.IsNullOrEmpty(SQLCondition))
            getCallBack(" AND Call_Again_Time <= GETDATE()");
        else
            getCallBack(SQLCondition);
    }

    /// <summary>
    /// Reads the callback chosen by the button's CommandArgument, copies its numbers, time and type
    /// into the session, and then rebinds the grid with the same date filter as submit but without
    /// the DNC step.
    /// </summary>
    protected void DialPhone_No_Click(object sender, EventArgs e)
    {
        Button btn = (Button)sender;
        if (btn != null)
        {
            dtTemp = FunctionClassObj.GetData("SELECT Phone_No,Call_Again_Time,Call_Again_Type,CASE WHEN Campaign_Mapping.Call_Again_PhoneNo IS NULL THEN Phone_No ELSE Campaign_Mapping.Call_Again_PhoneNo END Call_Again_PhoneNo FROM Process_" + Session["Pid"].ToString() + "_Master t1 JOIN Campaign_" + Session["Pid"].ToString() + "_Mapping Campaign_Mapping ON T1.Master_Id = Campaign_Mapping.Customer_Id WHERE SrNo =" + FunctionClassObj.StringToInt(btn.CommandArgument));
            // When no row matches the argument, the session is left unchanged and the grid is not
            // rebound.
            if (dtTemp.Rows.Count > 0)
            {
                // The callback number falls back to the master Phone_No when Call_Again_PhoneNo is
                // NULL.
                Session["CallBackPhoneNo"] = dtTemp.Rows[0]["Call_Again_PhoneNo"].ToString();
                Session["CallBackTime"] = dtTemp.Rows[0]["Call_Again_Time"].ToString();
                Session["Phone_No"] = dtTemp.Rows[0]["Phone_No"].ToString();
                Session["SrNo"] = btn.CommandArgument;
                Session["CallAgainType"] = dtTemp.Rows[0]["Call_Again_Type"].ToString();
                string SQLCondition = "";
                if (!String.IsNullOrEmpty(Callback_Date.Text) && !String.IsNullOrEmpty(Callback_DateFrom.Text))
                {
                    SQLCondition = " AND Call_Again_Time >= '" + EscapeSql(FunctionClassObj.DateToMDY(Callback_Date.Text) + " " + Callback_DateHr.SelectedValue + ":" + Callback_DateMM.SelectedValue) + "' AND Call_Again_Time <= '" + EscapeSql(FunctionClassObj.DateToMDY(Callback_DateFrom.Text) + " " + Callback_DateFromHr.SelectedValue + ":" + Callback_DateFromMm.SelectedValue) + "'";
                }
                else if (!String.IsNullOrEmpty(Callback_Date.Text))
                {
                    SQLCondition = " AND Call_Again_Time = '" + EscapeSql(FunctionClassObj.DateToMDY(Callback_Date.Text) + " " + Callback_DateHr.SelectedValue + ":" + Callback_DateMM.SelectedValue) + "'";
                }
                if (String.IsNullOrEmpty(SQLCondition))
                    getCallBack(" AND Call_Again_Time <= GETDATE()");
                else
                    getCallBack(SQLCondition);
            }
        }
    }

    /// <summary>
    /// Lists undialed callbacks, numbered by row_number in Call_Again_Time order, and joins each
    /// master to its latest log through MAX(Log_Id) per Master_Id. The session's CallBack_Condition
    /// and SQLCondition are appended after Dialed = 'False', so each must begin with " AND".
    /// </summary>
    public void getCallBack(string SQLCondition)
    {
        string callBackQuery = "SELECT row_number() over (Order By Call_Again_Time) SrNo,p1.Master_ID,p1.Phone_No PhoneNo,Campaign_Mapping.Agent_Id AgentName,Campaign_Master.Campaign_Name [CampaignName],CASE WHEN Campaign_Mapping.Call_Again_PhoneNo IS NULL THEN p1.Phone_No ELSE Campaign_Mapping.Call_Again_PhoneNo END [CallBackPhoneNo],Convert(Varchar,Call_Again_Time) [ScheduledCallBackTime],Campaign_Mapping.SrNo SrNo1 " +
        " FROM Process_" + Session["Pid"].ToString() + "_Master p1 " +
        " LEFT JOIN Branch_Master ON Branch_Master.Branch_Id = p1.Branch_Id " +
        " LEFT JOIN  (SELECT Master_Id,MAX(Log_Id) Max_Log_Id FROM Process_" + Session["Pid"].ToString() + "_Log GROUP BY Master_Id) Max_Process_Log " +
        " ON Max_Process_Log.Master_Id = p1.Master_Id " +
        " LEFT JOIN Process_" + Session["Pid"].ToString() + "_Log ON Max_Process_Log.Max_Log_Id = Process_" + Session["Pid"].ToString() + "_Log.Log_Id " +
        " JOIN Campaign_" + Session["Pid"].ToString() + "_Mapping Campaign_Mapping ON p1.Master_Id = Campaign_Mapping.Customer_Id " +
        "JOIN Campaign_Master ON Campaign_Mapping.Campaign_Id = Campaign_Master.Campaign_Id " +
        "WHERE Dialed = 'False' " + Session["CallBack_Condition"].ToString() + SQLCondition + " ORDER BY Call_Again_Time";

        dtTemp = FunctionClassObj.GetData(callBackQuery);
        // Kept in the session so that gvCallBack_RowDeleting can map a grid row index back to a
        // Master_Id on a later postback.
        Session["Callback"] = dtTemp;
        gvCallBack.Caption = "<center><b>CallBack Details</b></center>";
        gvCallBack.DataSource = dtTemp;
        gvCallBack.DataBind();

        // The columns are hidden by fixed index into gvCallBack.Columns, so reordering the grid's
        // columns changes which columns are hidden.
        if (Convert.ToBoolean(Hide_Phone_No.Text))
        {
            gvCallBack.Columns[2].Visible = false;
            gvCallBack.Columns[5].Visible = false;
        }
        else
        {
            gvCallBack.Columns[1].Visible = false;
        }

    }

    /// <summary>
    /// Doubles each single quote so the value stays inside a quoted SQL literal, for example it's
    /// becomes it''s; null is returned as null.
    /// </summary>
    private static string EscapeSql(string value)
    {
        return value == null ? null : value.Replace("'", "''");
    }
    #endregion
}
