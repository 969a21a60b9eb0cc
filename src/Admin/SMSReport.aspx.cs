/*
 * Runs an admin page that reports on SMS_Log rows across tabs: a summary report opened in a
 * separate preview window, and grids of all, sent and not-sent messages, where not-sent ones can
 * be resent. First load hides the print, export and resend buttons, checks the session user's
 * rights to this page, and fills the process, branch and status dropdowns. Each later handler
 * builds SQL text from its tab's filter controls and then either binds a grid or passes the query
 * to PreviewReport.aspx through Session. Branch and phone details live in per-process tables named
 * Process_<pid>_Master, so the summary needs a chosen process before its joins can be written.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Data.SqlClient;
using System.Data;

public partial class SMSReport : MyDataPage
{
    /// <summary>
    /// Holds the query built by the All, Sent and Outbox handlers; a new page instance is created
    /// per request, so it does not survive postbacks, and btnSubmit_Click uses a local of the same
    /// name instead.
    /// </summary>
    public string sqlString = "";
    protected void Page_Load(object sender, EventArgs e)
    {
        // Setup runs only on the first request, so postbacks do not rebind the dropdowns and wipe
        // the user's selections.
        if (!IsPostBack)
        {
            // Each tab's buttons stay hidden until that tab's search returns rows; its handler
            // then shows them.
            printButton.Visible = printButton1.Visible = printButton2.Visible = false;
            printExcel.Visible = printExcel1.Visible = printExcel2.Visible = false;
            printWord.Visible = printWord1.Visible = printWord2.Visible = false;
            ResendSMS.Visible = refreshButton2.Visible = false;

            // Passes the page file name with and without extension plus the session user id; the
            // three rights labels go by ref so the call can set them.
            IsAuthenticatedUser(System.IO.Path.GetFileName(System.Web.HttpContext.Current.Request.Url.AbsolutePath), System.IO.Path.GetFileNameWithoutExtension(System.Web.HttpContext.Current.Request.Url.AbsolutePath), Convert.ToString(Session["UserId"]), ref lblAddRight, ref lblEditRight, ref lblDelRight);

            // Offers only processes on which the session user has View_Process set.
            FunctionClassObj.BindDropDown(ref Process_Name, "SELECT Process.Pid,Process.Process_Name FROM Process_Rights JOIN Process ON Process.Pid = Process_Rights.Process_Id WHERE User_Id = '" + Convert.ToString(Session["UserID"]) + "' AND View_Process = 'True' ORDER BY Process_Name");
            // WHERE 1 = 1 gives BranchCondition() a clause to append its condition to.
            FunctionClassObj.BindDropDown(ref Branch_Name, "SELECT Branch_Id,Branch_Name FROM Branch_Master WHERE 1 = 1 " + BranchCondition() + " ORDER BY Branch_Name");
            // Cuts each status at the first "<!", keeping the text before it, before the distinct
            // list below is read: for "OK<!x", CHARINDEX gives 3 and SUBSTRING(...,0,3) returns
            // "OK".
            FunctionClassObj.ExecuteCommand("UPDATE SMS_Log SET Delivery_Status = Substring(Delivery_Status,0,CHARINDEX('<!', delivery_status))  WHERE CHARINDEX('<!', delivery_status) > 0");
            // The status text serves as both value and label, so filtering compares against the
            // exact stored string.
            FunctionClassObj.BindDropDown(ref Delivery_Status, "SELECT DISTINCT Delivery_Status Delivery_StatusId,Delivery_Status FROM SMS_Log");
            // Convert.ToInt32 of a missing query value gives 0, the first tab; the refresh and
            // resend redirects pass Active to come back to the same tab.
            TabContainer1.ActiveTabIndex = Convert.ToInt32(Request.QueryString["Active"]);
        }
        // Runs on every request, postbacks included, appending the company name to the title.
        Title = Title + " " + FunctionClassObj.ExecuteScalarString("SELECT TOP 1 Company_Name FROM Company_Setup");
    }
    protected void gvSMS_RowCreated(object sender, GridViewRowEventArgs e)
    {
        //---------------for add sort image in gridview column heading----------------//
        if (e.Row.RowType == DataControlRowType.Header)
        {
            // Only the header row gets the arrow, placed on the column the grid is sorted by.
            int ColumnIndex = GetSortColumnIndex();
            if (ColumnIndex != -1)
            {
                AddSortImage(ColumnIndex, e.Row);
            }
        }
    }
    /// <summary>
    /// Returns the index of the first column whose SortExpression equals the grid's current one, or
    /// -1 when none match.
    /// </summary>
    private int GetSortColumnIndex()
    {
        foreach (DataControlField field in gvSMS.Columns)
        {
            if (field.SortExpression == gvSMS.SortExpression)
            {
                return gvSMS.Columns.IndexOf(field);
            }
        }

        return -1;
    }
    private void AddSortImage(int columnIndex, GridViewRow headerRow)
    {
        // up.gif for ascending, down.gif for any other direction; the image is added after the
        // header cell's existing controls.
        System.Web.UI.WebControls.Image sortImage = new System.Web.UI.WebControls.Image();

        if (gvSMS.SortDirection == SortDirection.Ascending)
        {
            sortImage.ImageUrl = "~/Images/up.gif";
            sortImage.AlternateText = "Ascending Order";
        }
        else
        {
            sortImage.ImageUrl = "~/Images/down.gif";
            sortImage.AlternateText = "Descending Order";
        }
        headerRow.Cells[columnIndex].Controls.Add(sortImage);
    }
    protected void ddlProcessName_SelectedIndexChanged(object sender, EventArgs e)
    {
        // When a real process is chosen, campaigns are narrowed to active ones of that process and
        // users to its agents; choosing the placeholder leaves both lists as they were.
        if (Process_Name.SelectedValue != "--Select--")
        {
            FunctionClassObj.BindDropDown(ref Campaign_Name, "SELECT Campaign_Id,Campaign_Name FROM Campaign_Master WHERE Status ='True' AND Process_Id = " + Process_Name.SelectedValue + " ORDER BY Campaign_Name");
            FunctionClassObj.BindDropDown(ref User_Name, "SELECT Agent_Name AgentId,Agent_Name FROM Admin_Agent_Master WHERE Pid = '" + Process_Name.SelectedValue + "' ORDER BY Agent_Name");
        }
    }
    protected void gvSMS_SelectedIndexChanging(object sender, GridViewSelectEventArgs e)
    {
        int index = e.NewSelectedIndex;
        string val = gvSMS.Rows[index].Cells[1].Text;
        // Writes the selected row's second cell straight into the response output.
        Response.Write(val);

    }
    protected void printButton_Click(object sender, ImageClickEventArgs e)
    {
    }
    protected void printExcel_Click(object sender, ImageClickEventArgs e)
    {
    }
    protected void printWord_Click(object sender, ImageClickEventArgs e)
    {
    }
    protected void lnkDeliveryStatus_Click(object sender, EventArgs e)
    {
        // The clicked link's CommandArgument carries the Log_Id of the row whose details fill the
        // popup.
        DataTable dt = FunctionClassObj.GetData("SELECT Log_Id,Process_Name,SMS_Log.Pid,Log_Date,Phone_No,Delivery_Status,SMS_LOG.User_Name,SMS_Message FROM SMS_Log JOIN Process ON SMS_Log.Pid = Process.Pid WHERE Log_Id = " + ((LinkButton)sender).CommandArgument);

        if (dt.Rows.Count > 0)
        {
            lblSrNo.Text = dt.Rows[0]["Log_Id"].ToString();
            lblProcess.Text = dt.Rows[0]["Process_Name"].ToString();
            lblPhoneNo.Text = dt.Rows[0]["Phone_No"].ToString();
            lblUserName.Text = dt.Rows[0]["User_Name"].ToString();
            lblDate.Text = dt.Rows[0]["Log_Date"].ToString();
            // Table name comes from the row's PId, e.g. pid 5 queries Process_5_Master, matching
            // the master row by the logged phone number.
            lblBranch.Text = FunctionClassObj.ExecuteScalarString("SELECT Branch_Name FROM Process_" + dt.Rows[0]["PId"].ToString() + "_Master JOIN Branch_Master ON Process_" + dt.Rows[0]["PId"].ToString() + "_Master.Branch_Id = Branch_Master.Branch_Id WHERE Phone_No = '" + dt.Rows[0]["Phone_No"].ToString() + "'");
            lblDeliveryStatus.Text = dt.Rows[0]["Delivery_Status"].ToString();
            lblMessage.Text = dt.Rows[0]["SMS_Message"].ToString();
        }

        // The popup opens even when no row was found, with the labels keeping their earlier text.
        ModalPopupExtender1.Show();
    }
    protected void btnSubmit_Click(object sender, EventArgs e)
    {
        string searchQuery = "";
        string sqlString = "";
        // Index 0 is the placeholder, and <= 0 also catches -1 for no selection, so every later
        // use of the process id has a value.
        if (Process_Name.SelectedIndex <= 0)
        {
            DisplayError("Please select the process.");
            return;
        }
        
        // A bound is added only for text IsDate accepts; it joins ConvertMdy's date with the hh:mm
        // dropdowns, e.g. 09 and 30 give "09:30".
        if (FunctionClassObj.IsDate(FromDate.Text.Trim()))
        {
            searchQuery = searchQuery + " AND Log_Date >= '" + FunctionClassObj.ConvertMdy(FromDate.Text.Trim()) + " " + Fromhh.SelectedValue + ":" + Frommm.SelectedValue + "'";
        }
        if (FunctionClassObj.IsDate(ToDate.Text.Trim()))
        {
            searchQuery = searchQuery + " AND Log_Date <= '" + FunctionClassObj.ConvertMdy(ToDate.Text.Trim()) + " " + Tohh.SelectedValue + ":" + Tomm.SelectedValue + "'";
        }
        if (!string.IsNullOrEmpty(Phone_No.Text))
        {
            // Quotes are stripped from the phone rather than doubled; the column is qualified with
            // the chosen process's master table.
            searchQuery = searchQuery + " AND Process_" + Process_Name.SelectedValue + "_Master.Phone_No = '" + Phone_No.Text.Trim().Replace("'", "") + "'";
        }
        if (Branch_Name.SelectedValue != "--Select--")
        {
            searchQuery = searchQuery + " AND Process_" + Process_Name.SelectedValue + "_Master.Branch_Id = '" + Branch_Name.SelectedValue + "'";
        }
        if (Delivery_Status.SelectedValue != "--Select--")
        {
            // Doubling quotes keeps a status such as O'K a single SQL literal.
            searchQuery = searchQuery + " AND Delivery_Status = '" + Delivery_Status.SelectedValue.Replace("'", "''") + "'";
        }
        if (User_Name.SelectedValue != "--Select--")
        {
            searchQuery = searchQuery + " AND User_Name = '" + User_Name.SelectedValue.Replace("'", "''") + "'";
        }
        if (Campaign_Name.SelectedValue != "--Select--")
        {
            searchQuery = searchQuery + " AND Campaign_Id = '" + Campaign_Name.SelectedValue + "'";
        }
        if (Process_Name.SelectedIndex > 0)
        {
            searchQuery = searchQuery + " AND PId = '" + Process_Name.SelectedValue + "'";
        }

        // Appends the branch restriction from BranchCondition, given "Branch_Master".
        searchQuery = searchQuery + BranchCondition("Branch_Master");


        // User, Branch and the final else branch count messages grouped by one key; with date-wise
        // Yes, Log_Date joins the SELECT and GROUP BY, so each distinct timestamp becomes its own
        // row, in time order, shown with SQL Server style 13.
        if (rdoReportType.SelectedValue == "User")
        {
            sqlString = "SELECT ";
            if (rdoDateWise.SelectedValue == "Yes")
            {
                sqlString = sqlString + "convert(varchar,Log_Date,13) SMS_Date,";
            }
            // LEFT JOINs keep log rows with no master record, but any phone or branch filter on
            // the master table drops those rows, since their joined columns are NULL.
            sqlString = sqlString + "SMS_Log.User_Name [User Name],Count(User_Name) SMS FROM SMS_Log LEFT JOIN Process_" + Process_Name.SelectedValue + "_Master ON Process_" + Process_Name.SelectedValue + "_Master.Phone_No = SMS_Log.Phone_No LEFT JOIN Branch_Master ON Process_" + Process_Name.SelectedValue + "_Master.Branch_Id = Branch_Master.Branch_Id ";
            sqlString = sqlString + " WHERE 1 = 1 " + searchQuery;
            sqlString = sqlString + " GROUP BY User_Name";
            if (rdoDateWise.SelectedValue == "Yes")
            {
                sqlString = sqlString + ",Log_Date ORDER BY Log_Date";
            }
        }
        else if (rdoReportType.SelectedValue == "Branch")
        {
            sqlString = "SELECT ";
            if (rdoDateWise.SelectedValue == "Yes")
            {
                sqlString = sqlString + "convert(varchar,Log_Date,13) SMS_Date,";
            }
            sqlString = sqlString + "Branch_Name [Branch Name],Count(*) SMS FROM SMS_Log LEFT JOIN Process_" + Process_Name.SelectedValue + "_Master ON Process_" + Process_Name.SelectedValue + "_Master.Phone_No = SMS_Log.Phone_No LEFT JOIN Branch_Master ON Process_" + Process_Name.SelectedValue + "_Master.Branch_Id = Branch_Master.Branch_Id ";
            sqlString = sqlString + " WHERE 1 = 1 " + searchQuery;
            sqlString = sqlString + " GROUP BY Branch_Name";
            if (rdoDateWise.SelectedValue == "Yes")
            {
                sqlString = sqlString + ",Log_Date ORDER BY Log_Date";
            }
        }
        else if (rdoReportType.SelectedValue == "Details")
        {
            // Details lists every matching message numbered by date order, with no grouping, so
            // the date-wise choice has no effect here.
            sqlString = "SELECT Row_Number() over (order by Log_Date) SrNo,Convert(Varchar,Log_Date,13) SMS_Date,SMS_Log.Phone_No Phone_No,SMS_Message SMS,Delivery_Status,User_Name FROM SMS_Log LEFT JOIN Process_" + Process_Name.SelectedValue + "_Master ON Process_" + Process_Name.SelectedValue + "_Master.Phone_No = SMS_Log.Phone_No LEFT JOIN Branch_Master ON Process_" + Process_Name.SelectedValue + "_Master.Branch_Id = Branch_Master.Branch_Id  WHERE 1 = 1 " + searchQuery;
        }
        else
        {
            // Any report type other than User, Branch or Details falls here and groups by delivery
            // status.
            sqlString = "SELECT ";
            if (rdoDateWise.SelectedValue == "Yes")
            {
                sqlString = sqlString + "convert(varchar,Log_Date,13) SMS_Date,";
            }
            
            sqlString = sqlString + "Delivery_Status [Delivery Status],Count(*) SMS FROM SMS_Log LEFT JOIN Process_" + Process_Name.SelectedValue + "_Master ON Process_" + Process_Name.SelectedValue + "_Master.Phone_No = SMS_Log.Phone_No LEFT JOIN Branch_Master ON Process_" + Process_Name.SelectedValue + "_Master.Branch_Id = Branch_Master.Branch_Id ";
            sqlString = sqlString + " WHERE 1 = 1 " + searchQuery;
            sqlString = sqlString + " GROUP BY Delivery_Status";
            if (rdoDateWise.SelectedValue == "Yes")
            {
                sqlString = sqlString + ",Log_Date ORDER BY Log_Date";
            }
        }

        // Session carries the process name, pid, full query and heading to the preview window
        // opened below.
        Session["Process_Name"] = Process_Name.SelectedItem.Text;
        Session["pid"] = Process_Name.SelectedValue;
        Session["searchQuery"] = sqlString;
        Session["reportHeading"] = "SMS Summary Report";

        // The script runs in the browser after this postback's response loads, opening the preview
        // in a new window.
        ScriptManager.RegisterClientScriptBlock(this, GetType(), "", "window.open('PreviewReport.aspx?recordPerPageQ=0')", true);
    }
    protected void btnReset_Click(object sender, EventArgs e)
    {
        
    }
    protected void refreshButton_Click(object sender, ImageClickEventArgs e)
    {
        // A redirect rather than a postback makes the first-load setup run again while staying on
        // the current tab.
        Response.Redirect("SMSReport.aspx?Active=" + TabContainer1.ActiveTabIndex);
    }
    protected void ResendSMS_Click(object sender, ImageClickEventArgs e)
    {
        // For each outbox row whose CheckBox1 is checked, the checkbox Text is the Log_Id used to
        // look up the message and pid, and cell 1 gives the phone number.
        for (int i = 0; i < gvOutboxSMS.Rows.Count; i++)
        {
            CheckBox chkRow = (gvOutboxSMS.Rows[i].Cells[0].FindControl("CheckBox1") as CheckBox);
            if (chkRow.Checked)
            {
                string SMSMessage = FunctionClassObj.ExecuteScalarString("SELECT SMS_Message FROM SMS_Log WHERE Log_Id = '" + chkRow.Text + "'");
                // Sends with the company's authentication string, then logs a new entry with the
                // send response, session user name and the original row's pid.
                string sendResponse = FunctionClassObj.SendSMS(FunctionClassObj.ExecuteScalarString("SELECT TOP 1 Authentication_String FROM Company_Setup"), gvOutboxSMS.Rows[i].Cells[1].Text.Trim(), SMSMessage);
                FunctionClassObj.generateSMSLog(gvOutboxSMS.Rows[i].Cells[1].Text.Trim(), SMSMessage, sendResponse, Convert.ToString(Session["UserName"]), FunctionClassObj.ExecuteScalarString("SELECT Pid FROM SMS_Log WHERE Log_Id = '" + chkRow.Text + "'"));
            }
        }
        // Reloading afterwards clears the grid, so its rows must be searched again to see them.
        Response.Redirect("SMSReport.aspx?Active=" + TabContainer1.ActiveTabIndex);
    }
    protected void btnSubmitAllSMS_Click(object sender, EventArgs e)
    {
        // Lists every message, newest Log_Id first, with dates in SQL Server style 113; the date
        // and phone filters work as on the summary tab.
        sqlString = "SELECT Log_Id,convert(varchar,Log_Date,113) as Log_Date,Phone_No,Delivery_Status,SMS_Log.User_Name FROM SMS_Log WHERE 1 = 1";
        if (FunctionClassObj.IsDate(FromDateAllSMS.Text.Trim()))
        {
            sqlString = sqlString + " AND Log_Date >= '" + FunctionClassObj.ConvertMdy(FromDateAllSMS.Text.Trim()) + " " + FromhhAllSMS.SelectedValue + ":" + FrommmAllSMS.SelectedValue + "'";
        }
        if (FunctionClassObj.IsDate(ToDateAllSMS.Text.Trim()))
        {
            sqlString = sqlString + " AND Log_Date <= '" + FunctionClassObj.ConvertMdy(ToDateAllSMS.Text.Trim()) + " " + TohhAllSMS.SelectedValue + ":" + TommAllSMS.SelectedValue + "'";
        }
        if (!string.IsNullOrEmpty(Phone_NoAllSMS.Text))
        {
            sqlString = sqlString + " AND Phone_No = '" + Phone_NoAllSMS.Text.Trim().Replace("'", "") + "'";
        }

        sqlString = sqlString + " ORDER BY Log_Id DESC";

        dtTemp = FunctionClassObj.GetData(sqlString);

        gvSMS.DataSource = dtTemp;
        gvSMS.DataBind();

        // Print and export buttons for this tab appear only when rows came back.
        if (dtTemp.Rows.Count > 0)
        {
            printButton.Visible = printExcel.Visible = printWord.Visible = true;

        }
        else
        {
            printButton.Visible = printExcel.Visible = printWord.Visible = false;
        }
    }
    protected void btnSubmitSent_Click(object sender, EventArgs e)
    {
        // The Sent tab keeps only rows whose status contains "Sent Successfully".
        sqlString = "SELECT Log_Id,convert(varchar,Log_Date,113)as Log_Date,Phone_No,Delivery_Status,SMS_Log.User_Name FROM SMS_Log WHERE Delivery_Status LIKE '%Sent Successfully%' ";
        if (FunctionClassObj.IsDate(FromDateSent.Text.Trim()))
        {
            sqlString = sqlString + " AND  Log_Date >= '" + FunctionClassObj.ConvertMdy(FromDateSent.Text.Trim()) + " " + FromhhSent.SelectedValue + ":" + FrommmSent.SelectedValue + "'";
        }
        if (FunctionClassObj.IsDate(ToDateSent.Text.Trim()))
        {
            sqlString = sqlString + " AND Log_Date <= '" + FunctionClassObj.ConvertMdy(ToDateSent.Text.Trim()) + " " + TOhhSent.SelectedValue + ":" + TommSent.SelectedValue + "'";
        }
        if (!string.IsNullOrEmpty(Phone_NoSent.Text))
        {
            sqlString = sqlString + " AND Phone_No = '" + Phone_NoSent.Text.Trim().Replace("'", "") + "'";
        }

        sqlString = sqlString + "ORDER BY Log_Id DESC";

        dtTemp = FunctionClassObj.GetData(sqlString);

        gvSentSMS.DataSource = dtTemp;
        gvSentSMS.DataBind();

        if (dtTemp.Rows.Count > 0)
        {
            printButton1.Visible = printExcel1.Visible = printWord1.Visible = true;

        }
        else
        {
            printButton1.Visible = printExcel1.Visible = printWord1.Visible = false;
        }
    }
    protected void btnSubmitOut_Click1(object sender, EventArgs e)
    {
        // The Outbox tab keeps every row without "Sent Successfully" in its status; resend and
        // refresh appear here only, and only when rows came back.
        sqlString = "SELECT Log_Id,convert(varchar,Log_Date,113) as Log_Date,Phone_No,Delivery_Status,SMS_Log.User_Name FROM SMS_Log WHERE Delivery_Status NOT LIKE '%Sent Successfully%' ";
        if (FunctionClassObj.IsDate(FromDateOut.Text.Trim()))
        {
            sqlString = sqlString + " AND  Log_Date >= '" + FunctionClassObj.ConvertMdy(FromDateOut.Text.Trim()) + " " + FromhhOut.SelectedValue + ":" + FrommmOut.SelectedValue + "'";
        }
        if (FunctionClassObj.IsDate(ToDateOut.Text.Trim()))
        {
            sqlString = sqlString + " AND Log_Date <= '" + FunctionClassObj.ConvertMdy(ToDateOut.Text.Trim()) + " " + TOhhOut.SelectedValue + ":" + TommOut.SelectedValue + "'";
        }
        if (!string.IsNullOrEmpty(Phone_NoOut.Text))
        {
            sqlString = sqlString + " AND Phone_No = '" + Phone_NoOut.Text.Trim().Replace("'", "") + "'";
        }

        sqlString = sqlString + "ORDER BY Log_Id DESC";

        dtTemp = FunctionClassObj.GetData(sqlString);

        gvOutboxSMS.DataSource = dtTemp;
        gvOutboxSMS.DataBind();

        if (dtTemp.Rows.Count > 0)
        {
            printButton2.Visible = printExcel2.Visible = printWord2.Visible = ResendSMS.Visible = refreshButton2.Visible = true;
        }
        else
        {
            printButton2.Visible = printExcel2.Visible = printWord2.Visible = ResendSMS.Visible = refreshButton2.Visible = false;
        }
    }
}
