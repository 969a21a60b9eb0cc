/*
 * Receives a lead over HTTP and checks its process, campaign and phone number against the
 * database. It then stores the number and each extra request field in a per-process master table
 * and links that record to a campaign in the matching mapping table. Page_Load runs top to bottom:
 * checks with early exits, picking or creating a File_Master row, an optional do-not-call lookup,
 * then one SQL batch built from all query-string and form pairs. The id the batch returns decides
 * whether a templated SMS goes out and whether "Success" or "Failed" is written, while any
 * exception's message becomes the response instead.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;

public partial class SQLServer : System.Web.UI.Page
{
    /// <summary>
    /// Shared by every query and SMS call below; ASP.NET creates a new page object per request, so
    /// each request gets its own instance.
    /// </summary>
    FunciotnClass FunciotnClassObj = new FunciotnClass();

    protected void Page_Load(object sender, EventArgs e)
    {
        try
        {

        // Each check writes a plain-text message and returns, so later steps can assume rows exist
        // for this process and campaign name and that PhoneNo is present. Single quotes are
        // doubled so the name stays inside the SQL string literal.
        if (FunciotnClassObj.ExecuteScalar("SELECT Count(PId) FROM Process WHERE Process_Name = '" + System.Convert.ToString(Request.QueryString["Process"]).Replace("%20", " ").Replace('+', ' ').Replace("'", "''") + "'") == 0)
        {
            Response.Write("Invalid Process Name.");
            return;
        }

        else if (FunciotnClassObj.ExecuteScalar("SELECT Count(Campaign_Id) FROM Campaign_Master WHERE Campaign_Name = '" + System.Convert.ToString(Request.QueryString["Campaign"]).Replace("%20", " ").Replace('+', ' ').Replace("'", "''") + "'") == 0)
        {
            Response.Write("Invalid Campaign Name.");
            return;
        }
        else if (Request.QueryString["PhoneNo"] == null)
        {
            Response.Write("Phone No Required.");
            return;
        }
        else if (FunciotnClassObj.IsPhoneNo(System.Convert.ToString(Request.QueryString["PhoneNo"])) == false)
        {
            Response.Write("Invalid Phone No.");
            return;
        }      

            // Quotes are doubled once here because the number is pasted into several SQL literals
            // below, including the DND lookup and the Phone_No matches.
            string strPhoneNo = System.Convert.ToString(Request.QueryString["PhoneNo"]).Replace("'", "''");

            // strFileName is written to SAN_FileName on the master row; it stays "External
            // Interface" unless a non-empty SANFileName is supplied.
            string strFileId = "1", strFileName = "External Interface";
            
            bool UpdateMaster = true;
            if (Request.QueryString["UpdateMaster"] != null)
            {
                // Only "0" or "false" in any letter case turn updating off; any other value, or no
                // parameter, leaves existing numbers to be overwritten.
                if (Request.QueryString["UpdateMaster"] == "0" || Request.QueryString["UpdateMaster"].ToLower() == "false")
                {
                    UpdateMaster = false;
                }
            }

            if (Request.QueryString["SANFileName"] != null && !string.IsNullOrEmpty(Request.QueryString["SANFileName"]))
            {
                strFileName = Request.QueryString["SANFileName"].Replace("'", "''");
            }

            // With IsFileWise=1 there is one file row per campaign per day, named "EI" + campaign
            // + two-digit day, full month name, four-digit year + ".ei". The batch either
            // refreshes the existing row and selects its id or inserts one and selects
            // Scope_Identity, so strFileId receives an id either way. strFileName is not changed
            // in this branch.
            if (Request.QueryString["IsFileWise"] != null && FunciotnClassObj.StringToInt(Request.QueryString["IsFileWise"]) == 1)
            {
                string strSQL2 = " IF((SELECT Count(File_Id) FROM File_Master WHERE File_Name = '" + "EI" + System.Convert.ToString(Request.QueryString["Campaign"]).Replace("%20", " ").Replace('+', ' ').Replace("'", "''") + DateTime.Now.ToString("ddMMMMyyyy") + ".ei" + "') > 0) " +
                              "BEGIN " +
                               "  UPDATE File_Master SET Updated_On = GETDATE(),Mark_for_Deletion = 0 WHERE File_Name = '" + "EI" + System.Convert.ToString(Request.QueryString["Campaign"]).Replace("%20", " ").Replace('+', ' ').Replace("'", "''") + DateTime.Now.ToString("ddMMMMyyyy") + ".ei" + "' " +
                               "  SELECT File_Id FROM File_Master WHERE File_Name = '" + "EI" + System.Convert.ToString(Request.QueryString["Campaign"]).Replace("%20", " ").Replace('+', ' ').Replace("'", "''") + DateTime.Now.ToString("ddMMMMyyyy") + ".ei" + "'" +
                              " END " +
                              " ELSE " +
                               "   BEGIN " +
                                   "   INSERT INTO File_Master(File_Name,Inserted_On,IsActive,Mark_For_Deletion) VALUES('" + "EI" + System.Convert.ToString(Request.QueryString["Campaign"]).Replace("%20", " ").Replace('+', ' ').Replace("'", "''") + DateTime.Now.ToString("ddMMMMyyyy") + ".ei" + "',GETDATE(),0,0)" +
                                   "   SELECT Scope_Identity() " +
                             "  END ";
                strFileId = FunciotnClassObj.ExecuteScalarString(strSQL2);
            }
            else
            {
                // Same refresh-or-insert, keyed by strFileName instead of the daily name.
                string strSQL2 = " IF((SELECT Count(File_Id) FROM File_Master WHERE File_Name = '" + strFileName + "') > 0) " +
                              "BEGIN " +
                               "  UPDATE File_Master SET Updated_On = GETDATE(),Mark_for_Deletion = 0 WHERE File_Name = '" + strFileName + "' " +
                               "  SELECT File_Id FROM File_Master WHERE File_Name = '" + strFileName + "'" +
                              " END " +
                              " ELSE " +
                               "   BEGIN " +
                                   "   INSERT INTO File_Master(File_Name,Inserted_On,IsActive,Mark_For_Deletion) VALUES('" + strFileName + "',GETDATE(),0,0)" +
                                   "   SELECT Scope_Identity() " +
                             "  END ";
                strFileId = FunciotnClassObj.ExecuteScalarString(strSQL2);
            }

        

        string QS = Request.Url.Query;
        // PhoneNo is known to be in the query, so Url.Query begins with '?', which Substring(1)
        // drops; the remaining raw pairs are split on '&'.
        String[] QSArray = QS.Substring(1).Split('&');
        
        // Form.ToString yields url-encoded pairs; an empty form gives "", which splits into one
        // empty element that the Length check below skips.
        string FS = Request.Form.ToString();
        String[] FSArray = FS.Split('&');

        // Query pairs come first, then form pairs; this order sets the extra column order in the
        // INSERT and the order of placeholder replacement.
        String[] BothArray = new String[QSArray.Length + FSArray.Length];
        
        
        QSArray.CopyTo(BothArray, 0);
        FSArray.CopyTo(BothArray, QSArray.Length);

        // The ids are kept as strings and pasted into table names, e.g. PId 7 gives
        // Process_7_Master and Campaign_7_Mapping.
        string strProcessId = FunciotnClassObj.ExecuteScalarString("SELECT PId FROM Process WHERE Process_Name = '" + System.Convert.ToString(Request.QueryString["Process"]).Replace("%20", " ").Replace('+', ' ').Replace("'", "''") + "'");
        string strCampaignId = FunciotnClassObj.ExecuteScalarString("SELECT Campaign_Id FROM Campaign_Master WHERE Campaign_Name = '" + System.Convert.ToString(Request.QueryString["Campaign"]).Replace("%20", " ").Replace('+', ' ').Replace("'", "''") + "'");

        int IsDNC = 0;

        // Table and column names for the do-not-call list come from data, and only the first
        // matching setup row is used.
        DataTable dtDND = FunciotnClassObj.GetData("SELECT DND_Table_Name,DND_Phone_No_Field_Name FROM Company_Setup WHERE DND_Table_Name IS NOT NULL AND DND_Table_Name !='' AND DND_Phone_No_Field_Name IS NOT NULL AND DND_Phone_No_Field_Name != ''");

        if (dtDND.Rows.Count > 0)
        {
            // IsDNC becomes 1 only when the process has Check_DNC = 1 and the DND table holds a
            // row with Opstype 'A' for this phone number.
            if (FunciotnClassObj.ExecuteScalar("SELECT 1 FROM Process WHERE Check_DNC = 1 AND pid = " + strProcessId) == 1)
            {
                if (FunciotnClassObj.ExecuteScalar("SELECT 1 FROM " + dtDND.Rows[0]["DND_Table_Name"].ToString() + " WHERE Opstype = 'A' AND " + dtDND.Rows[0]["DND_Phone_No_Field_Name"].ToString() + " = '" + strPhoneNo + "'") == 1)
                {
                    IsDNC = 1;
                }
            }
        }

        


        // The batch inserts when the number is absent or the process allows duplicate numbers;
        // fixed columns come first and the loop below appends the rest.
        string SQL = "DECLARE @Master_Id Int; IF NOT EXISTS(SELECT Phone_No FROM Process_" + strProcessId + "_Master WHERE Phone_No = '" + strPhoneNo + "') OR (SELECT Duplicate_No_In_Process FROM Process WHERE Pid = " + strProcessId + ") = 1 BEGIN INSERT INTO Process_" + strProcessId + "_Master (SAN_InsertDate,SAN_FileName,Phone_No,SAN_DNC";

        // SQLV collects values in the same order as the column list so one loop can extend both.
        string SQLV = ") VALUES(GETDATE(),'" + strFileName + "','" + strPhoneNo + "'," + IsDNC;

        foreach (String BothStr in BothArray)
        {
            // Splitting with a count of 2 keeps later '=' in the value: "Note=a=b" gives "Note"
            // and "a=b", both url-decoded. A pair with no '=' yields one element and is skipped.
            String[] keyValue = Array.ConvertAll(BothStr.Split(new char[] { '=' }, 2), Server.UrlDecode);

            

            if (keyValue.Length > 1)
            {
                // Control parameters are excluded without regard to case; every other key becomes
                // a master-table column, so it has to name one. Names lose ';' and quotes and get
                // ']' doubled for the brackets; values lose ';' and quotes, so "O'Neil" is stored
                // as "ONeil".
                if (keyValue[0].ToUpper() != "MODULE" && keyValue[0].ToUpper() != "ACTION" && keyValue[0].ToUpper() != "USERNAME" && keyValue[0].ToUpper() != "PASSWORD" && keyValue[0].ToUpper() != "PHONENO" && keyValue[0].ToUpper() != "CAMPAIGN" && keyValue[0].ToUpper() != "PROCESS" && keyValue[0].ToUpper() != "SETCALLBACK" && keyValue[0].ToUpper() != "SENDAUTOSMS" && keyValue[0].ToUpper() != "SMSTEMPLATEID" && keyValue[0].ToUpper() != "ISFILEWISE" && keyValue[0].ToUpper() != "UPDATEMASTER" && keyValue[0].ToUpper() != "SANFILENAME")
                {
                    SQL = SQL + ",[" + keyValue[0].Replace(";", "").Replace("'", "").Replace("]", "]]") + "]";
                    SQLV = SQLV + ",'" + keyValue[1].Replace(";", "").Replace("'", "") + "'";
                }
            }


        }

        // After an insert, @Master_Id holds the new row's identity.
        SQL = SQL + SQLV + "); SELECT @Master_Id = SCOPE_IDENTITY(); END ";

        // With updating on, an existing number's row is overwritten with the same fields and its
        // Master_Id read back. With it off, an existing number in a process without duplicates
        // leaves @Master_Id NULL.
        if (UpdateMaster == true)
        {
            SQL = SQL + " ELSE ";

            SQL = SQL + " BEGIN UPDATE Process_" + strProcessId + "_Master SET SAN_FileName = '" + strFileName + "',SAN_InsertDate = GETDATE(),SAN_DNC = " + IsDNC;

            foreach (String BothStr in BothArray)
            {
                String[] keyValue = Array.ConvertAll(BothStr.Split(new char[] { '=' }, 2), Server.UrlDecode);

                if (keyValue.Length > 1)
                {
                    if (keyValue[0].ToUpper() != "MODULE" && keyValue[0].ToUpper() != "ACTION" && keyValue[0].ToUpper() != "USERNAME" && keyValue[0].ToUpper() != "PASSWORD" && keyValue[0].ToUpper() != "PHONENO" && keyValue[0].ToUpper() != "CAMPAIGN" && keyValue[0].ToUpper() != "PROCESS" && keyValue[0].ToUpper() != "SETCALLBACK" && keyValue[0].ToUpper() != "SENDAUTOSMS" && keyValue[0].ToUpper() != "SMSTEMPLATEID" && keyValue[0].ToUpper() != "ISFILEWISE" && keyValue[0].ToUpper() != "UPDATEMASTER" && keyValue[0].ToUpper() != "SANFILENAME")
                    {
                        SQL = SQL + ",[" + keyValue[0].Replace(";", "").Replace("'", "").Replace("]", "]]") + "] = '" + keyValue[1].Replace(";", "").Replace("'", "") + "'";
                    }
                }
            }
            
            SQL = SQL + " WHERE Phone_No = '" + strPhoneNo + "';";

            SQL = SQL + " SELECT @Master_Id = Master_Id FROM Process_" + strProcessId + "_Master WHERE Phone_No = '" + strPhoneNo + "'; END";
        }

        // The link is keyed by campaign, customer and file id; a new link starts undialed with
        // zero attempts, while an existing one has its dialing state cleared so it is called
        // again.
        SQL = SQL + " IF @Master_Id IS NOT NULL AND NOT EXISTS(SELECT Customer_Id FROM Campaign_" + strProcessId + "_Mapping WHERE Customer_Id = @Master_Id AND Campaign_Id = " + strCampaignId + " AND File_Id = " + FunciotnClassObj.StringToInt(strFileId) + ")"+
        " INSERT INTO Campaign_" + strProcessId + "_Mapping (Campaign_Id,Customer_Id,Dialed,No_Of_Attempts,Do_Not_Call,Stop_Calling,File_Id) "+
        " Values(" + strCampaignId + ",@Master_Id,0,0,0,0,"+FunciotnClassObj.StringToInt(strFileId)+") ELSE " +
        " UPDATE Campaign_" + strProcessId + "_Mapping SET Dialed = 0,Call_Again_Time = NULL,Last_Call_Time = NULL,Disposition = NULL,No_Of_Attempts = 0,Do_Not_Call = NULL, Call_Connected = NULL, Unique_Id = NULL WHERE Campaign_Id = " + strCampaignId + " AND Customer_Id = @Master_Id AND File_Id = " + FunciotnClassObj.StringToInt(strFileId) + ";";

        // SetCallBack=1 schedules an immediate callback to this number on the link just written.
        if(FunciotnClassObj.StringToInt(System.Convert.ToString(Request.QueryString["SetCallBack"])) == 1)
            SQL = SQL + "UPDATE Campaign_" + strProcessId + "_Mapping SET Call_Again_PhoneNo = '" + strPhoneNo + "',Call_Again_Time = GETDATE() WHERE Customer_Id = @Master_Id AND Campaign_Id = " + strCampaignId + " AND File_Id = " + FunciotnClassObj.StringToInt(strFileId) + ";";




        // The trailing SELECT makes the master id the batch's scalar result; everything above runs
        // in this one call.
        int MasterId = FunciotnClassObj.ExecuteScalar(SQL + "SELECT @Master_Id");


        // Only an id of 1 or more counts as success, and only then is an SMS considered.
        if (MasterId >= 1)
        {
            #region Send Auto SMS
            string SMSTemplateId = "", strSMSMessage = "";

            // Any SendAutoSMS value enables sending, but a template id is also required; an empty
            // or missing template skips sending and still reports Success.
            if (Request.QueryString["SendAutoSMS"] != null && Request.QueryString["SMSTemplateId"] != null)
            {
                SMSTemplateId = Request.QueryString["SMSTemplateId"].Replace("'", "''");
                strSMSMessage = FunciotnClassObj.ExecuteScalarString("SELECT Template_Text FROM Template_Master WHERE Template_Id = '" + SMSTemplateId + "'");

                if (!string.IsNullOrEmpty(strSMSMessage))
                {
                    // Branch placeholders are filled from the branch linked to the master record;
                    // with no linked branch they stay as written.
                    DataTable dt = FunciotnClassObj.GetData("SELECT [Branch_Name],[Contact_Person],[Branch_Address],[Branch_PhoneNo],[Branch_EmailId] FROM Branch_Master JOIN Process_" + strProcessId + "_Master ON Process_" + strProcessId + "_Master.Branch_Id = Branch_Master.Branch_Id WHERE Master_Id = '" + MasterId + "'");

                    if (dt.Rows.Count > 0)
                    {
                        strSMSMessage = strSMSMessage.Replace("<<Branch_Name>>", dt.Rows[0]["Branch_Name"].ToString());
                        strSMSMessage = strSMSMessage.Replace("<<Branch_Contact_Person>>", dt.Rows[0]["Contact_Person"].ToString());
                        strSMSMessage = strSMSMessage.Replace("<<Branch_Address>>", dt.Rows[0]["Branch_Address"].ToString());
                        strSMSMessage = strSMSMessage.Replace("<<Branch_PhoneNo>>", dt.Rows[0]["Branch_PhoneNo"].ToString());
                        strSMSMessage = strSMSMessage.Replace("<<Branch_EmailId>>", dt.Rows[0]["Branch_EmailId"].ToString());
                    }

                    foreach (String BothStr in BothArray)
                    {
                        String[] keyValue = Array.ConvertAll(BothStr.Split(new char[] { '=' }, 2), Server.UrlDecode);

                        if (keyValue.Length > 1)
                        {
                            // Each remaining pair fills a matching <<Key>> placeholder,
                            // case-sensitively, e.g. "City=Pune" turns <<City>> into Pune. This
                            // list lacks UPDATEMASTER and SANFILENAME, so those keys also fill
                            // placeholders.
                            if (keyValue[0].ToUpper() != "MODULE" && keyValue[0].ToUpper() != "ACTION" && keyValue[0].ToUpper() != "USERNAME" && keyValue[0].ToUpper() != "PASSWORD" && keyValue[0].ToUpper() != "PHONENO" && keyValue[0].ToUpper() != "CAMPAIGN" && keyValue[0].ToUpper() != "PROCESS" && keyValue[0].ToUpper() != "SETCALLBACK" && keyValue[0].ToUpper() != "SENDAUTOSMS" && keyValue[0].ToUpper() != "SMSTEMPLATEID" && keyValue[0].ToUpper() != "ISFILEWISE")
                            {
                                strSMSMessage = strSMSMessage.Replace("<<" + keyValue[0].Replace(";", "").Replace("'", "") + ">>", keyValue[1].Replace(";", "").Replace("'", ""));
                            }
                        }
                    }

                    // The process's Authentication_String, the PhoneNo as received and the
                    // finished text are passed to SendSMS; its return value is logged with source
                    // "External API" and the process id.
                    string ReturnMsg = FunciotnClassObj.SendSMS(FunciotnClassObj.ExecuteScalarString("SELECT Authentication_String FROM Process WHERE Pid = '" + strProcessId + "'"), System.Convert.ToString(Request.QueryString["PhoneNo"]), strSMSMessage);
                    FunciotnClassObj.generateSMSLog(System.Convert.ToString(Request.QueryString["PhoneNo"]), strSMSMessage, ReturnMsg, "External API", strProcessId);
                }
            }
            #endregion
            Response.Write("Success");
        }
        else
        {
            Response.Write("Failed");
        }


        }
        catch (Exception ex)
        {
            // Any exception, including a failed SQL batch, ends the request with its message as
            // the whole response.
            Response.Write(ex.Message);
        }
    }
}
