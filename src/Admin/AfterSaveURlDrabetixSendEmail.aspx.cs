/*
 * Runs as a page request after a save and sends email and SMS notifications for one record, chosen
 * by the Pid and Master_Id query values. Page_Load reads the record's master row and its newest
 * log row, and that log row's CallStatus decides whether the lead branch or the complaint branch
 * runs. Each branch loads a stored template, fills in placeholders from fixed values and then from
 * every master and log column, and hands the text to SendEmail or SendSMS. Both senders write a
 * log entry through FunciotnClassObj and echo a status line into the response.
 */
using System;
using System.Configuration;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.Profile;

public partial class AfterSaveURlDrabetixSendEmail : System.Web.UI.Page
{
    /// <summary>
    /// Shared helper for every database query, mail and SMS send and log write on this page, so one
    /// instance serves the whole request.
    /// </summary>
    FunciotnClass FunciotnClassObj = new FunciotnClass();
    /// <summary>
    /// Process id used to build the dealer lookup table name, giving Process_191_Master in every
    /// dealer query below.
    /// </summary>
    public string DealerSearchProcessId = "191";

    /// <summary>
    /// Does nothing unless Pid parses to a positive number. After that, a branch runs only when Pid
    /// is exactly "182" with a "qualified" status, or exactly "184" with a "priority" status.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
        // This default is replaced by the query value whenever the guard below passes, so it never
        // reaches the branch checks on its own.
        string Pid = "182";

        // The check is on the parsed value, but the branch tests below compare the raw query text,
        // so a value that parses as positive but is not literally "182" or "184" passes here and
        // then sends nothing.
        if (Request.QueryString["Pid"] != null && FunciotnClassObj.StringToInt(Request.QueryString["Pid"]) > 0)
        {           
            if (Request.QueryString["Pid"] != null)
            {
                Pid = Request.QueryString["Pid"];
            }
            else
            {
                Response.Write("Error : Pid Required");
                Pid = "0";
            }
            // A missing Master_Id writes an error into the response and continues with "0", so the
            // queries below run against Master_Id 0.
            string Master_Id;
            if (Request.QueryString["Master_Id"] != null)
            {
                Master_Id = Request.QueryString["Master_Id"];
            }
            else
            {
                Response.Write("Error : MasterId Required");
                Master_Id = "0";
            }
            // Both table names are built from the integer form of Pid, so the same numeric process
            // id selects the Process_N_Master and Process_N_Log tables.
            DataTable dtMaster = FunciotnClassObj.GetData("SELECT * FROM Process_" + FunciotnClassObj.StringToInt(Pid) + "_Master WHERE Master_Id = " + FunciotnClassObj.StringToInt(Master_Id));

            // TOP 1 with ORDER BY Log_Id DESC picks the most recent log entry for the record, and
            // its columns also feed the template placeholders below.
            DataTable dtLog = FunciotnClassObj.GetData("SELECT TOP 1 * FROM Process_" + FunciotnClassObj.StringToInt(Pid) + "_Log WHERE Master_Id = " + FunciotnClassObj.StringToInt(Master_Id) + " ORDER BY Log_Id DESC");
            string ProcessCallStatus = "";
            // With no log row the status stays empty, so neither branch condition can match and no
            // notification is sent.
            if (dtLog.Rows.Count > 0)
            {
                ProcessCallStatus = dtLog.Rows[0]["CallStatus"].ToString();
            }
            //----------------------------LEAD
            if (Pid == "182" && ProcessCallStatus.ToLower() == "qualified" && dtMaster.Rows.Count > 0)
            {
                string sCustNumber = dtMaster.Rows[0]["Phone_No"].ToString();
                string sCustEmail = dtMaster.Rows[0]["Email_Address"].ToString();
                // Doubling each single quote keeps a dealer code such as O'K inside the quoted SQL
                // literal as O''K. The lookup matches on dealer code alone, unlike the complaint
                // branch, which also matches the department.
                string dealer_email = FunciotnClassObj.ExecuteScalarString("SELECT Dealer__Contact_Email_Id FROM Process_" + DealerSearchProcessId + "_Master WHERE Dealer_Code = '" + dtMaster.Rows[0]["Assign_Dealer_Code"].ToString().Replace("'", "''") + "'");
                string dealer_contactNo = FunciotnClassObj.ExecuteScalarString("SELECT Dealer_Contact_Mobile_No FROM Process_" + DealerSearchProcessId + "_Master WHERE Dealer_Code = '" + dtMaster.Rows[0]["Assign_Dealer_Code"].ToString().Replace("'", "''") + "'");

                string carModelName = dtMaster.Rows[0]["Brand"].ToString();
                
                //---------Send Email to Cust

                DataTable dtTemplate = FunciotnClassObj.GetData("SELECT Email_Subject,Email_Content FROM Email_Template JOIN Drabetix_Email_Template_Master ON Drabetix_Email_Template_Master.EMail_Template_Id = Email_Template.Email_Template_Id WHERE Main_Type = 'Lead' AND Email_To_Type = 'Customer'");
                // Both strings start empty, so when no template row exists the check below sees an
                // empty subject and skips the customer email.
                string Email_Content = String.Empty;
                string Email_Subject = String.Empty;
                if (dtTemplate.Rows.Count > 0)
                {
                    Email_Content = dtTemplate.Rows[0]["Email_Content"].ToString();
                    Email_Subject = dtTemplate.Rows[0]["Email_Subject"].ToString();
                }
                // The customer email is sent only when the record has an address and the
                // 'Lead'/'Customer' template has a non-empty subject.
                if (!string.IsNullOrEmpty(sCustEmail) && !string.IsNullOrEmpty(Email_Subject))
                {
                    // The fixed placeholders are replaced first. For example, a subject "Ref
                    // ##Master_Id##" with Master_Id 57 becomes "Ref 57" before the column loops
                    // run.
                    Email_Subject = Email_Subject.Replace("##Phone_No##", dtMaster.Rows[0]["Phone_No"].ToString());
                    Email_Subject = Email_Subject.Replace("##Master_Id##", dtMaster.Rows[0]["Master_Id"].ToString());

                    Email_Content = Email_Content.Replace("##Phone_No##", dtMaster.Rows[0]["Phone_No"].ToString());
                    Email_Content = Email_Content.Replace("##Master_Id##", dtMaster.Rows[0]["Master_Id"].ToString());
                    Email_Content = Email_Content.Replace("##Dealer_Contact_Number##", dealer_contactNo);

                    // Every master column name becomes a ##Column## placeholder. Master is
                    // replaced before log, so a column present in both tables gets the master
                    // value, because the token is already gone when the log loop runs.
                    foreach (DataColumn dc in dtMaster.Columns)
                    {
                        Email_Subject = Email_Subject.Replace("##" + dc.ColumnName + "##", dtMaster.Rows[0][dc.ColumnName].ToString());
                        Email_Content = Email_Content.Replace("##" + dc.ColumnName + "##", dtMaster.Rows[0][dc.ColumnName].ToString());
                    }

                    // Log columns come from the newest log row. The outer status check only passes
                    // when that row exists, so Rows[0] is present here.
                    foreach (DataColumn dc in dtLog.Columns)
                    {
                        Email_Subject = Email_Subject.Replace("##" + dc.ColumnName + "##", dtLog.Rows[0][dc.ColumnName].ToString());
                        Email_Content = Email_Content.Replace("##" + dc.ColumnName + "##", dtLog.Rows[0][dc.ColumnName].ToString());
                    }

                    // The subject and body are filled in before Server.HtmlDecode runs, so
                    // entity-encoded markup such as &lt;b&gt; in the template, or in any
                    // substituted value, becomes real HTML. The agent name comes from the log row
                    // and only goes into the email log.
                    SendEmail(Pid, sCustEmail, "", Email_Subject, Server.HtmlDecode(Email_Content), dtLog.Rows[0]["Agent_Name"].ToString());
                }

                // Send SMS To Cust
                dtTemplate = FunciotnClassObj.GetData("SELECT Template_Text FROM Template_Master JOIN Drabetix_SMS_Template_Master ON Drabetix_SMS_Template_Master.Email_Template_Id = Template_Master.Template_Id WHERE Main_Type = 'Lead' AND Email_To_Type = 'Customer'");
                // SMS templates use <<Column>> markers instead of ##Column##. In this branch the
                // SMS is attempted even when the customer number is empty, and SendSMS then logs
                // whatever StringToDecimal makes of it.
                if (dtTemplate.Rows.Count > 0)
                {
                    // Reuses Email_Content as the SMS text buffer. The email has already been
                    // sent, so overwriting it here is harmless.
                    Email_Content = dtTemplate.Rows[0]["Template_Text"].ToString();
                    Email_Content = Email_Content.Replace("<<Phone_No>>", dtMaster.Rows[0]["Phone_No"].ToString());
                    Email_Content = Email_Content.Replace("<<Master_Id>>", dtMaster.Rows[0]["Master_Id"].ToString());
                    Email_Content = Email_Content.Replace("<<Dealer_Contact_Number>>", dealer_contactNo);

                    // Same fill order as the email: the fixed markers, then master columns, then
                    // log columns, so a master value wins over a log value that has the same name.
                    foreach (DataColumn dc in dtMaster.Columns)
                    {
                        Email_Content = Email_Content.Replace("<<" + dc.ColumnName + ">>", dtMaster.Rows[0][dc.ColumnName].ToString());
                    }

                    foreach (DataColumn dc in dtLog.Columns)
                    {
                        Email_Content = Email_Content.Replace("<<" + dc.ColumnName + ">>", dtLog.Rows[0][dc.ColumnName].ToString());
                    }

                    SendSMS(Pid, sCustNumber, Email_Content);
                }                
            }

            // This complaint branch notifies both the customer and the dealer side. Each of its
            // four sends is gated separately, so any of them can be skipped while the others still
            // go out.
            if (Pid == "184" && ProcessCallStatus.ToLower() == "priority" && dtMaster.Rows.Count > 0)
            {
                string sCustNumber = dtMaster.Rows[0]["Phone_No"].ToString();
                string sCustEmail = dtMaster.Rows[0]["Email_Address"].ToString();
                // The customer's Department is used as the Dept filter, so the dealer contact is
                // picked per department as well as per dealer code.
                string sCustLoc = dtMaster.Rows[0]["Department"].ToString();

                string dealer_email = string.Empty;
                string dealer_email2 = string.Empty;
                string dealer_contactNo = string.Empty;
                string dealer_contactNo2 = string.Empty;
                string sConcernPerson = string.Empty;

                // Five separate scalar queries use the same dealer code and Dept filter, one for
                // each of the dealer and manager email, name and mobile values. Each returned
                // string is used as it comes, and empty results are checked before each send
                // below.
                dealer_email = FunciotnClassObj.ExecuteScalarString("SELECT Dealer__Contact_Email_Id FROM Process_" + DealerSearchProcessId + "_Master WHERE Dealer_Code = '" + dtMaster.Rows[0]["Assign_Dealer_Code"].ToString().Replace("'", "''") + "' AND Dept = '" + sCustLoc.Replace("'", "''") + "'");
                sConcernPerson = FunciotnClassObj.ExecuteScalarString("SELECT Dealer_Contact_Name FROM Process_" + DealerSearchProcessId + "_Master WHERE Dealer_Code = '" + dtMaster.Rows[0]["Assign_Dealer_Code"].ToString().Replace("'", "''") + "' AND Dept = '" + sCustLoc.Replace("'", "''") + "'");
                dealer_contactNo = FunciotnClassObj.ExecuteScalarString("SELECT Dealer_Contact_Mobile_No FROM Process_" + DealerSearchProcessId + "_Master WHERE Dealer_Code = '" + dtMaster.Rows[0]["Assign_Dealer_Code"].ToString().Replace("'", "''") + "' AND Dept = '" + sCustLoc.Replace("'", "''") + "'");
                dealer_email2 = FunciotnClassObj.ExecuteScalarString("SELECT DALRETIX_Manager_Email_Id FROM Process_" + DealerSearchProcessId + "_Master WHERE Dealer_Code = '" + dtMaster.Rows[0]["Assign_Dealer_Code"].ToString().Replace("'", "''") + "' AND Dept = '" + sCustLoc.Replace("'", "''") + "'");
                dealer_contactNo2 = FunciotnClassObj.ExecuteScalarString("SELECT DALRETIX_Manager_Mobile_No FROM Process_" + DealerSearchProcessId + "_Master WHERE Dealer_Code = '" + dtMaster.Rows[0]["Assign_Dealer_Code"].ToString().Replace("'", "''") + "' AND Dept = '" + sCustLoc.Replace("'", "''") + "'");

                //---------Send Email to Cust

                DataTable dtTemplate = FunciotnClassObj.GetData("SELECT Email_Subject,Email_Content FROM Email_Template JOIN Drabetix_Email_Template_Master ON Drabetix_Email_Template_Master.EMail_Template_Id = Email_Template.Email_Template_Id WHERE Main_Type = 'Complaint' AND Email_To_Type = 'Customer'");
                // These start empty, so when the 'Complaint'/'Customer' template is missing the
                // subject check below skips both the substitution and the customer email.
                string Email_Content = string.Empty;
                string Email_Subject = string.Empty;
                if (dtTemplate.Rows.Count > 0)
                {
                    Email_Content = dtTemplate.Rows[0]["Email_Content"].ToString();
                    Email_Subject = dtTemplate.Rows[0]["Email_Subject"].ToString();
                }
                
                // Substitution depends only on the template, while the send below also needs a
                // customer address.
                if (!string.IsNullOrEmpty(Email_Subject))
                {
                    Email_Subject = Email_Subject.Replace("##Phone_No##", dtMaster.Rows[0]["Phone_No"].ToString());
                    Email_Subject = Email_Subject.Replace("##Master_Id##", dtMaster.Rows[0]["Master_Id"].ToString());

                    Email_Content = Email_Content.Replace("##Phone_No##", dtMaster.Rows[0]["Phone_No"].ToString());
                    Email_Content = Email_Content.Replace("##Master_Id##", dtMaster.Rows[0]["Master_Id"].ToString());
                    Email_Content = Email_Content.Replace("##Dealer_Contact_Number##", dealer_contactNo);
                    // ##Concern_Person_Name## is filled with the department-specific dealer
                    // contact name from the lookup above, and only the complaint templates use it.
                    Email_Content = Email_Content.Replace("##Concern_Person_Name##", sConcernPerson);

                    foreach (DataColumn dc in dtMaster.Columns)
                    {
                        Email_Subject = Email_Subject.Replace("##" + dc.ColumnName + "##", dtMaster.Rows[0][dc.ColumnName].ToString());
                        Email_Content = Email_Content.Replace("##" + dc.ColumnName + "##", dtMaster.Rows[0][dc.ColumnName].ToString());
                    }

                    foreach (DataColumn dc in dtLog.Columns)
                    {
                        Email_Subject = Email_Subject.Replace("##" + dc.ColumnName + "##", dtLog.Rows[0][dc.ColumnName].ToString());
                        Email_Content = Email_Content.Replace("##" + dc.ColumnName + "##", dtLog.Rows[0][dc.ColumnName].ToString());
                    }

                    // Skipping here leaves the filled text unused. Email_Subject and Email_Content
                    // are overwritten again before the dealer email.
                    if (!string.IsNullOrEmpty(sCustEmail))
                    {
                        SendEmail(Pid, sCustEmail, "", Email_Subject, Server.HtmlDecode(Email_Content), dtLog.Rows[0]["Agent_Name"].ToString());
                    }
                }

                // Send SMS To Cust
                dtTemplate = FunciotnClassObj.GetData("SELECT Template_Text FROM Template_Master JOIN Drabetix_SMS_Template_Master ON Drabetix_SMS_Template_Master.Email_Template_Id = Template_Master.Template_Id WHERE Main_Type = 'Complaint' AND Email_To_Type = 'Customer'");
                // Unlike the lead branch, the customer SMS here needs both a template row and a
                // non-empty customer number.
                if (dtTemplate.Rows.Count > 0 && !string.IsNullOrEmpty(sCustNumber))
                {
                    Email_Content = dtTemplate.Rows[0]["Template_Text"].ToString();
                    Email_Content = Email_Content.Replace("<<Phone_No>>", dtMaster.Rows[0]["Phone_No"].ToString());
                    Email_Content = Email_Content.Replace("<<Master_Id>>", dtMaster.Rows[0]["Master_Id"].ToString());

                    foreach (DataColumn dc in dtMaster.Columns)
                    {
                        Email_Content = Email_Content.Replace("<<" + dc.ColumnName + ">>", dtMaster.Rows[0][dc.ColumnName].ToString());
                    }

                    foreach (DataColumn dc in dtLog.Columns)
                    {
                        Email_Content = Email_Content.Replace("<<" + dc.ColumnName + ">>", dtLog.Rows[0][dc.ColumnName].ToString());
                    }
                    SendSMS(Pid, sCustNumber, Email_Content);
                }

                //---------Send Email to Dealer and DALRETIX Manager

                if (!string.IsNullOrEmpty(dealer_email))
                {
                    // The dealer template is loaded only when a dealer email was found, so a
                    // dealer with no address gets no email even when the template exists.
                    dtTemplate = FunciotnClassObj.GetData("SELECT Email_Subject,Email_Content FROM Email_Template JOIN Drabetix_Email_Template_Master ON Drabetix_Email_Template_Master.EMail_Template_Id = Email_Template.Email_Template_Id WHERE Main_Type = 'Complaint' AND Email_To_Type = 'Dealer'");

                    // This block reloads both subject and body from the dealer template, so
                    // nothing from the customer email carries over into it.
                    if (dtTemplate.Rows.Count > 0)
                    {
                        Email_Content = dtTemplate.Rows[0]["Email_Content"].ToString();
                        Email_Subject = dtTemplate.Rows[0]["Email_Subject"].ToString();                           

                        Email_Subject = Email_Subject.Replace("##Phone_No##", dtMaster.Rows[0]["Phone_No"].ToString());
                        Email_Subject = Email_Subject.Replace("##Master_Id##", dtMaster.Rows[0]["Master_Id"].ToString());

                        Email_Content = Email_Content.Replace("##Phone_No##", dtMaster.Rows[0]["Phone_No"].ToString());
                        Email_Content = Email_Content.Replace("##Master_Id##", dtMaster.Rows[0]["Master_Id"].ToString());
                        Email_Content = Email_Content.Replace("##Dealer_Contact_Number##", dealer_contactNo);
                        Email_Content = Email_Content.Replace("##Concern_Person_Name##", sConcernPerson);

                        foreach (DataColumn dc in dtMaster.Columns)
                        {
                            Email_Subject = Email_Subject.Replace("##" + dc.ColumnName + "##", dtMaster.Rows[0][dc.ColumnName].ToString());
                            Email_Content = Email_Content.Replace("##" + dc.ColumnName + "##", dtMaster.Rows[0][dc.ColumnName].ToString());
                        }

                        foreach (DataColumn dc in dtLog.Columns)
                        {
                            Email_Subject = Email_Subject.Replace("##" + dc.ColumnName + "##", dtLog.Rows[0][dc.ColumnName].ToString());
                            Email_Content = Email_Content.Replace("##" + dc.ColumnName + "##", dtLog.Rows[0][dc.ColumnName].ToString());
                        }

                        // The dealer address is the main recipient and the manager address goes as
                        // the copy. The manager address can be empty, and then the log recipient
                        // text ends with a trailing comma.
                        SendEmail(Pid, dealer_email, dealer_email2, Email_Subject, Server.HtmlDecode(Email_Content), dtLog.Rows[0]["Agent_Name"].ToString());
                    }
                }

                // Send SMS To Dealer and Zonal
                dtTemplate = FunciotnClassObj.GetData("SELECT Template_Text FROM Template_Master JOIN Drabetix_SMS_Template_Master ON Drabetix_SMS_Template_Master.Email_Template_Id = Template_Master.Template_Id WHERE Main_Type = 'Complaint' AND Email_To_Type = 'Dealer'");
                // Both dealer-side SMS messages depend on the dealer number, so the manager never
                // gets an SMS when the dealer number is empty, even if the manager number is set.
                if (dtTemplate.Rows.Count > 0 && !string.IsNullOrEmpty(dealer_contactNo))
                {
                    Email_Content = dtTemplate.Rows[0]["Template_Text"].ToString();
                    Email_Content = Email_Content.Replace("<<Phone_No>>", dtMaster.Rows[0]["Phone_No"].ToString());
                    Email_Content = Email_Content.Replace("<<Master_Id>>", dtMaster.Rows[0]["Master_Id"].ToString());
                    Email_Content = Email_Content.Replace("<<Dealer_Contact_Number>>", dealer_contactNo);

                    foreach (DataColumn dc in dtMaster.Columns)
                    {
                        Email_Content = Email_Content.Replace("<<" + dc.ColumnName + ">>", dtMaster.Rows[0][dc.ColumnName].ToString());
                    }

                    foreach (DataColumn dc in dtLog.Columns)
                    {
                        Email_Content = Email_Content.Replace("<<" + dc.ColumnName + ">>", dtLog.Rows[0][dc.ColumnName].ToString());
                    }

                    // The manager gets exactly the same text as the dealer, and each send writes
                    // its own SMS log entry and its own status line.
                    SendSMS(Pid, dealer_contactNo, Email_Content);
                    if (!string.IsNullOrEmpty(dealer_contactNo2))
                    {
                        SendSMS(Pid, dealer_contactNo2, Email_Content);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Sends through the first default email account found for process 182 or 184 and logs the
    /// result. If no account exists it logs an error with account id "0" instead of sending.
    /// </summary>
    public void SendEmail(string Pid, string emailID, string emailCc, string Email_Subject, string emailTemplate, string sAgentName)
    {
        // The account filter uses fixed process ids and isDefault = 1. If several rows match,
        // Rows[0] decides which account is used.
        DataTable dtProcessAccounts = FunciotnClassObj.GetData("SELECT account_Id,Email_Id,User_Name,Password,SMTP_Server,SMTP_IsSSl,SMTP_Port FROM Email_Accounts WHERE (Process_Id = '182' OR Process_Id = '184') AND isDefault = 1");
        if (dtProcessAccounts.Rows.Count > 0)
        {
            // SMTP_IsSSL is read as text and parsed by Convert.ToBoolean, so the stored value must
            // be "True" or "False" in some casing, or this call throws.
            string strRet = FunciotnClassObj.SendMail(emailID, emailCc, "", dtProcessAccounts.Rows[0]["Email_Id"].ToString(), Email_Subject, emailTemplate, dtProcessAccounts.Rows[0]["SMTP_Server"].ToString(), dtProcessAccounts.Rows[0]["User_Name"].ToString(), dtProcessAccounts.Rows[0]["Password"].ToString(), dtProcessAccounts.Rows[0]["SMTP_Port"].ToString(), Convert.ToBoolean(dtProcessAccounts.Rows[0]["SMTP_isSSL"].ToString()));

            FunciotnClassObj.generateEMailLog(dtProcessAccounts.Rows[0]["EMail_Id"].ToString(), emailID + "," + emailCc, Email_Subject, emailTemplate, strRet, sAgentName, dtProcessAccounts.Rows[0]["Account_Id"].ToString());
            Response.Write("<br>EMail Send Status : " + strRet);
        }
        else
        {
            // With no sending account, the log still records the intended recipient, with an empty
            // sender, an error message as the status and account id "0".
            FunciotnClassObj.generateEMailLog("", emailID, Email_Subject, emailTemplate, "Error sending email : no account is configured to send email from this processs.", sAgentName, "0");
            Response.Write("<br>Invalid Setting");
        }
    }
    
    /// <summary>
    /// Looks up the process's SMS authentication string and sends the message with it. The agent
    /// name and campaign for the log come from Session, not from the log row that SendEmail uses.
    /// </summary>
    public void SendSMS(string Pid, string phoneNo, string sSMSMessage)
    {
        // Pid is converted to an integer before it is placed inside the quotes, so only a numeric
        // value reaches this query.
        string sAuthString=FunciotnClassObj.ExecuteScalarString("SELECT Authentication_String FROM Process WHERE Pid = '" + FunciotnClassObj.StringToInt(Pid) + "'");
        if (!string.IsNullOrEmpty(sAuthString))
        {
            // The phone number goes through StringToDecimal and back to a string, so the text the
            // gateway receives is that numeric form, not the raw stored value.
            string strRet = FunciotnClassObj.SendSMS(sAuthString, FunciotnClassObj.StringToDecimal(phoneNo).ToString(), sSMSMessage);

            // The logged message is trimmed and has every single quote removed, so the log copy
            // can differ from the text actually sent. A missing CampaignId in Session is passed
            // through StringToInt.
            FunciotnClassObj.generateSMSLog(FunciotnClassObj.StringToDecimal(phoneNo).ToString(), sSMSMessage.Trim().Replace("'", ""), strRet.Trim(), Convert.ToString(Session["Agent_Name"]), Pid, FunciotnClassObj.StringToInt(Convert.ToString(Session["CampaignId"])));
            Response.Write("<br>SMS Send Status : " + strRet);
        }
        else
        {
            // With no authentication string configured, the attempt is still logged against the
            // number, with an error message in place of a gateway status.
            FunciotnClassObj.generateSMSLog(FunciotnClassObj.StringToDecimal(phoneNo).ToString(), sSMSMessage.Trim().Replace("'", ""), "Error sending SMS : no account is configured to send SMS from this processs.", Convert.ToString(Session["Agent_Name"]), Pid, FunciotnClassObj.StringToInt(Convert.ToString(Session["CampaignId"])));
            Response.Write("<br>Invalid Setting");
        }
    }
}
