using System;
using System.Collections.Specialized;
using System.Configuration;
using System.Data;
using System.Data.Odbc;
using System.Net;
using System.Net.Mail;
using System.Globalization;
using System.Security.Cryptography;
using System.Text;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

public class FunciotnClass
{
    public FunciotnClass()
    {
    }
    /// <summary>
    /// Runs the given SQL text unchanged through a new Database instance on each call.
    /// </summary>
    public DataTable GetData(string p_strSQL, params object[] p_Values)
    {
        return new Database().ProcessQuery(p_strSQL, p_Values);
    }
    /// <summary>
    /// Version of the running program, as its assembly carries it.
    /// </summary>
    public string SoftwareVersion()
    {
        return "Version " + typeof(FunciotnClass).Assembly.GetName().Version.ToString();
    }
    /// <summary>
    /// First column of the first row as text; empty when the query gives no row or NULL.
    /// </summary>
    public string ExecuteScalarString(string p_strSQL, params object[] p_Values)
    {
        return Convert.ToString(new Database().ExecuteScalar(p_strSQL, p_Values));
    }
    /// <summary>
    /// First column of the first row as a number (a bit as 1 or 0); 0 when it gives none.
    /// </summary>
    public int ExecuteScalar(string p_strSQL, params object[] p_Values)
    {
        object value = new Database().ExecuteScalar(p_strSQL, p_Values);
        return value is string || value == null || value == DBNull.Value ? StringToInt(Convert.ToString(value)) : Convert.ToInt32(value);
    }
    public void ExecuteCommand(string p_strSQL, params object[] p_Values)
    {
        new Database().ExecuteCommand(p_strSQL, p_Values);
    }
    /// <summary>
    /// The whole number that the text holds, else 0.
    /// </summary>
    public int StringToInt(string p_strValue)
    {
        int iValue;
        return int.TryParse(p_strValue, out iValue) ? iValue : 0;
    }
    public string DevelopedBy()
    {
        return "Example Softwares";
    }
    public string DevelopedByWebsite()
    {
        return "http://www.example.com";
    }
    /// <summary>
    /// The first 11 hexadecimal digits of the text's SHA-256: how passwords and software keys are kept.
    /// </summary>
    public string GetHash(string p_strText)
    {
        using (SHA256 sha = SHA256.Create())
            return BitConverter.ToString(sha.ComputeHash(Encoding.UTF8.GetBytes(p_strText ?? ""))).Replace("-", "").Substring(0, 11);
    }
    /// <summary>
    /// The program's reversible encoding of stored values: letters turn 13 places and digits 5,
    /// so the same call encodes and decodes.
    /// </summary>
    public string EncryptString(string p_strText)
    {
        char[] chars = (p_strText ?? "").ToCharArray();
        for (int i = 0; i < chars.Length; i++)
        {
            char c = chars[i];
            if (c >= 'a' && c <= 'z') chars[i] = (char)('a' + (c - 'a' + 13) % 26);
            else if (c >= 'A' && c <= 'Z') chars[i] = (char)('A' + (c - 'A' + 13) % 26);
            else if (c >= '0' && c <= '9') chars[i] = (char)('0' + (c - '0' + 5) % 10);
        }
        return new string(chars);
    }
    public bool isDemoCopyOfSoftware()
    {
        return EncryptString(ExecuteScalarString("SELECT TOP 1 isDemo FROM Company_Setup")) == "True";
    }
    /// <summary>
    /// Days from today to the stored AMC (or demo) end date; a missing date counts as long past.
    /// </summary>
    public int AMCExpiringDays()
    {
        DateTime dtAmcUpto;
        if (!DateTime.TryParse(EncryptString(ExecuteScalarString("SELECT TOP 1 AMC_Upto FROM Company_Setup")), CultureInfo.InvariantCulture, DateTimeStyles.None, out dtAmcUpto))
        {
            dtAmcUpto = DateTime.MinValue;
        }
        return (int)(dtAmcUpto.Date - DateTime.Today).TotalDays;
    }
    /// <summary>
    /// Binds the menu: every registered form for a super admin, else the forms Rights_Master opens
    /// to the user; Home first.
    /// </summary>
    public void getTopMenuElements(ref EO.Web.Menu p_Menu, string p_strUserId, bool p_bIsSuperAdmin)
    {
        DataTable dtMenu = p_bIsSuperAdmin
            ? GetData("SELECT Menu_Type,ISNULL(Sub_Menu_Name,Menu_Name) Sub_Menu_Type,CASE WHEN Sub_Menu_Name IS NULL THEN NULL ELSE Menu_Name END Menu_Name,'../Admin/'+Form_Url Form_Url FROM Menu_Master WHERE RegisteredModule = 1 AND Menu_Type IS NOT NULL ORDER BY Menu_Type,Sub_Menu_Type,Order_No")
            : GetData("SELECT Menu_Type,Sub_Menu_Type,Menu_Name,'../Admin/'+Form_Url Form_Url FROM Rights_Master JOIN Menu_Master ON Rights_Master.Form_Id = Menu_Master.Form_Id WHERE Form_Open = 1 AND RegisteredModule = 1 AND User_Id = @p0 ORDER BY Menu_Type,Sub_Menu_Type,Order_No", StringToInt(p_strUserId));
        DataRow drHome = dtMenu.NewRow();
        drHome["Menu_Type"] = "Home";
        drHome["Form_Url"] = "../Admin/Home.aspx";
        dtMenu.Rows.InsertAt(drHome, 0);
        p_Menu.DataSource = dtMenu;
        p_Menu.DataFields = "Menu_Type|Sub_Menu_Type|Menu_Name";
        EO.Web.DataBinding dataBinding = new EO.Web.DataBinding();
        dataBinding.DataField = "Form_Url";
        dataBinding.Property = "NavigateUrl";
        p_Menu.Bindings.Add(dataBinding);
        p_Menu.DataBind();
    }
    /// <summary>
    /// Fills the list from the query: value from the first column, text from the second, with
    /// "--Select--" first.
    /// </summary>
    public void BindDropDown(ref DropDownList p_ddl, string p_strSQL)
    {
        BindList(p_ddl, p_strSQL);
    }
    public void BindListBox(ref ListBox p_lst, string p_strSQL)
    {
        BindList(p_lst, p_strSQL);
    }
    void BindList(ListControl p_List, string p_strSQL)
    {
        BindList(p_List, GetData(p_strSQL));
    }
    void BindList(ListControl p_List, DataTable dt)
    {
        p_List.Items.Clear();
        p_List.Items.Add(new ListItem("--Select--"));
        foreach (DataRow dr in dt.Rows)
        {
            p_List.Items.Add(new ListItem(Convert.ToString(dr[1]), Convert.ToString(dr[0])));
        }
    }
    public decimal StringToDecimal(string p_strValue)
    {
        decimal dValue;
        return decimal.TryParse(p_strValue, NumberStyles.Number, CultureInfo.InvariantCulture, out dValue) ? dValue : 0;
    }
    public bool IsDecimal(string p_strValue)
    {
        decimal dValue;
        return decimal.TryParse(p_strValue, NumberStyles.Number, CultureInfo.InvariantCulture, out dValue);
    }
    /// <summary>
    /// Selects the item with the value, if the list has one.
    /// </summary>
    public void SelectValue(ref DropDownList p_ddl, string p_strValue)
    {
        SelectValue((ListControl)p_ddl, p_strValue);
    }
    public void SelectValue(ref RadioButtonList p_rbl, string p_strValue)
    {
        SelectValue((ListControl)p_rbl, p_strValue);
    }
    public void SelectValue(ref CheckBox p_chk, string p_strValue)
    {
        p_chk.Checked = p_strValue == "True";
    }
    void SelectValue(ListControl p_List, string p_strValue)
    {
        ListItem item = p_List.Items.FindByValue(p_strValue);
        if (item != null)
        {
            p_List.ClearSelection();
            item.Selected = true;
        }
    }
    /// <summary>
    /// Whether a record of the table meets the condition: any record when adding, another than
    /// the one being edited otherwise.
    /// </summary>
    public bool CheckExisting(string p_strTableName, string p_strCondition, string p_strMode, int p_iRowId)
    {
        return ExecuteScalar("SELECT COUNT(*) FROM " + p_strTableName + " WHERE " + p_strCondition + (p_strMode == "Add" ? "" : " AND Row_Id <> " + p_iRowId)) > 0;
    }
    /// <summary>
    /// Whether the record being edited is still there.
    /// </summary>
    public bool CheckTimeStamp(string p_strTableName, int p_iRowId)
    {
        return ExecuteScalar("SELECT COUNT(*) FROM " + p_strTableName + " WHERE Row_Id = " + p_iRowId) > 0;
    }
    /// <summary>
    /// Whether the text is a date as the pages take it: dd/MM/yyyy, with or without a time.
    /// </summary>
    public bool IsDate(string p_strValue)
    {
        DateTime dtValue;
        return DateTime.TryParseExact((p_strValue ?? "").Trim(), new string[] { "d/M/yyyy", "d/M/yyyy H:m", "d/M/yyyy H:m:s" }, CultureInfo.InvariantCulture, DateTimeStyles.None, out dtValue);
    }
    public bool IsTableExist(string p_strTableName)
    {
        return ExecuteScalar("SELECT COUNT(*) FROM INFORMATION_SCHEMA.TABLES WHERE LOWER(TABLE_NAME) = LOWER(@p0)", p_strTableName) > 0;
    }
    /// <summary>
    /// Swaps the day and the month of a date written with slashes, with or without a time:
    /// dd/MM/yyyy becomes MM/dd/yyyy and back. Null when the text is not such a date.
    /// </summary>
    public string ConvertMdy(string p_strDate)
    {
        string[] parts = (p_strDate ?? "").Trim().Split(new char[] { ' ' }, 2);
        string[] date = parts[0].Split('/');
        int iValue;
        if (date.Length != 3 || !int.TryParse(date[0], out iValue) || !int.TryParse(date[1], out iValue) || !int.TryParse(date[2], out iValue))
        {
            return null;
        }
        return date[1] + "/" + date[0] + "/" + date[2] + (parts.Length > 1 ? " " + parts[1] : "");
    }
    /// <summary>
    /// Fills the list from the query: value from the first column, text from the second.
    /// </summary>
    public void BindRadioButtonList(ref RadioButtonList p_rbl, string p_strSQL)
    {
        p_rbl.Items.Clear();
        foreach (DataRow dr in GetData(p_strSQL).Rows)
        {
            p_rbl.Items.Add(new ListItem(Convert.ToString(dr[1]), Convert.ToString(dr[0])));
        }
    }
    /// <summary>
    /// Posts the message to the SMS gateway named in web.config and returns its answer, or the
    /// reason it could not be reached.
    /// </summary>
    public string SendSMS(string p_strAuthString, string p_strPhoneNo, string p_strMessage)
    {
        try
        {
            using (WebClient client = new WebClient())
            {
                NameValueCollection values = new NameValueCollection();
                values["auth"] = p_strAuthString;
                values["to"] = p_strPhoneNo;
                values["text"] = p_strMessage;
                return Encoding.UTF8.GetString(client.UploadValues(ConfigurationManager.AppSettings["SMSGatewayUrl"], values));
            }
        }
        catch (WebException ex)
        {
            return ex.Message;
        }
    }
    public void generateSMSLog(string p_strPhoneNo, string p_strMessage, string p_strStatus, string p_strUserName, string p_strPid)
    {
        generateSMSLog(p_strPhoneNo, p_strMessage, p_strStatus, p_strUserName, p_strPid, 0);
    }
    public void generateSMSLog(string p_strPhoneNo, string p_strMessage, string p_strStatus, string p_strUserName, string p_strPid, int p_iCampaignId)
    {
        ExecuteCommand("INSERT INTO SMS_Log(Log_Date,Phone_No,SMS_Message,Delivery_Status,User_Name,Pid,Campaign_Id) VALUES(GETDATE(),@p0,@p1,@p2,@p3,@p4,@p5)",
            p_strPhoneNo, p_strMessage, p_strStatus, p_strUserName, StringToInt(p_strPid), p_iCampaignId);
    }
    /// <summary>
    /// Seconds as hh:mm:ss.
    /// </summary>
    public string SecToHour(int p_iSeconds)
    {
        return (p_iSeconds / 3600).ToString("00") + ":" + (Math.Abs(p_iSeconds) / 60 % 60).ToString("00") + ":" + (Math.Abs(p_iSeconds) % 60).ToString("00");
    }
    public string DateToMDY(string p_strDate)
    {
        return ConvertMdy(p_strDate);
    }
    /// <summary>
    /// Whether the text is a phone number: 10 to 16 digits.
    /// </summary>
    public bool IsPhoneNo(string p_strPhoneNo)
    {
        return System.Text.RegularExpressions.Regex.IsMatch(p_strPhoneNo ?? "", "^[0-9]{10,16}$");
    }
    /// <summary>
    /// The record of the process that holds the phone number; empty when there is none.
    /// </summary>
    public string GetMasterId(string p_strPid, string p_strPhoneNo)
    {
        return ExecuteScalarString("SELECT TOP 1 Master_Id FROM Process_" + StringToInt(p_strPid) + "_Master WHERE Phone_No = @p0 ORDER BY Master_Id", p_strPhoneNo);
    }
    /// <summary>
    /// The campaign row (SrNo) of the record in the campaign; with p_iAdd 1 the record is mapped to
    /// the campaign when it is not yet.
    /// </summary>
    public int getCampaignSrNo(int p_iMasterId, int p_iPid, int p_iCampaignId, int p_iAdd)
    {
        string sTable = "Campaign_" + p_iPid + "_Mapping";
        int iSrNo = ExecuteScalar("SELECT TOP 1 SrNo FROM " + sTable + " WHERE Customer_Id = @p0 AND Campaign_Id = @p1 ORDER BY SrNo DESC", p_iMasterId, p_iCampaignId);
        if (iSrNo == 0 && p_iAdd == 1)
        {
            iSrNo = ExecuteScalar("INSERT INTO " + sTable + "(Campaign_Id,Customer_Id,File_Id,Dialed,No_Of_Attempts) VALUES(@p0,@p1,0,1,0);SELECT SCOPE_IDENTITY()", p_iCampaignId, p_iMasterId);
        }
        return iSrNo;
    }
    /// <summary>
    /// Fills the list as BindDropDown does, from the ODBC data source named in web.config.
    /// </summary>
    public void ODBCBindDropDown(ref DropDownList p_ddl, string p_strSQL)
    {
        DataTable dt = new DataTable();
        using (OdbcDataAdapter adapter = new OdbcDataAdapter(p_strSQL, ConfigurationManager.AppSettings["ODBCConnectionString"]))
        {
            adapter.Fill(dt);
        }
        BindList(p_ddl, dt);
    }
    /// <summary>
    /// Sends an HTML e-mail through the SMTP server given; returns "Mail sent successfully." or
    /// the reason it failed.
    /// </summary>
    public string SendMail(string p_strTo, string p_strCc, string p_strBcc, string p_strFrom, string p_strSubject, string p_strBody, string p_strSmtpServer, string p_strUserName, string p_strPassword, string p_strPort, bool p_bSsl)
    {
        try
        {
            using (MailMessage message = new MailMessage(p_strFrom, p_strTo, p_strSubject, p_strBody))
            using (SmtpClient client = new SmtpClient(p_strSmtpServer, StringToInt(p_strPort)))
            {
                message.IsBodyHtml = true;
                if (!string.IsNullOrEmpty(p_strCc)) message.CC.Add(p_strCc);
                if (!string.IsNullOrEmpty(p_strBcc)) message.Bcc.Add(p_strBcc);
                client.EnableSsl = p_bSsl;
                if (!string.IsNullOrEmpty(p_strUserName)) client.Credentials = new NetworkCredential(p_strUserName, p_strPassword);
                client.Send(message);
            }
            return "Mail sent successfully.";
        }
        catch (Exception ex)
        {
            return ex.Message;
        }
    }
    public void generateEMailLog(string p_strFrom, string p_strTo, string p_strSubject, string p_strBody, string p_strStatus, string p_strAgentName, string p_strAccountId)
    {
        ExecuteCommand("INSERT INTO EMail_Log(Log_Date,Email_From,Email_To,Email_Subject,Email_Body,Delivery_Status,Agent_Name,Account_Id) VALUES(GETDATE(),@p0,@p1,@p2,@p3,@p4,@p5,@p6)",
            p_strFrom, p_strTo, p_strSubject, p_strBody, p_strStatus, p_strAgentName, StringToInt(p_strAccountId));
    }
    /// <summary>
    /// The number written with p_iWidth digits, zeros in front.
    /// </summary>
    public string CharSlNo(int p_iValue, int p_iWidth)
    {
        return p_iValue.ToString().PadLeft(p_iWidth, '0');
    }
    /// <summary>
    /// The registration number of this installation: the first 11 hexadecimal digits of the
    /// SHA-256 of the machine's name.
    /// </summary>
    public static string FingerPrint()
    {
        return new FunciotnClass().GetHash(Environment.MachineName);
    }
}
