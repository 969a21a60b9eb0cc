/*
 * Serves an admin page that shows extensions as positioned images and lets a chosen extension be
 * dialed. The browser calls GetExtensionDetail for a JSON array of extension rows, each with an
 * image name and top and left offsets, and calls DialExt to record an outgoing manual call. Both
 * are static page methods, so they share no page state, and DialExt reads only the session's
 * CampaignId. When the page starts, the caller id from the query string is stored in a hidden
 * field.
 */
#region NameSpaces
using System;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Xml.Linq;
using System.Linq.Expressions;
using System.Web.Script.Serialization;
using System.Web.Script.Services;
using System.Web.Services;
#endregion
/// <summary>
/// Server Site Class For SOS Page
/// </summary>
public class SOS : System.Web.UI.Page
{
    protected ScriptManager ScriptManager1;
    protected HiddenField CallerId;
    protected UpdatePanel UpdatePanel1;
    protected HtmlForm form1;

    /// <summary>
    /// Message Format For Serializeing
    /// </summary>
    public class MessageFromat
    {
        /// <summary>
        /// Alternat Number
        /// </summary>
        public string Called_No { get; set; }
        /// <summary>
        /// Computer Name
        /// </summary>
        public string Crm_State { get; set; }
        /// <summary>
        /// Extention Status
        /// </summary>
        public string PBX_Command { get; set; }
        /// <summary>
        /// Extention NUmber
        /// </summary>
        public string ExtentionNo { get; set; }
        /// <summary>
        /// Image For SOS
        /// </summary>
        public string ImageSrc { get; set; }
        /// <summary>
        /// y Value Of Image
        /// </summary>
        public string FromTop { get; set; }
        /// <summary>
        /// x Value Of Image
        /// </summary>
        public string FromLeft { get; set; }
        /// <summary>
        /// Extention Number UNuqe Id
        /// </summary>
        public string CallerId { get; set; }

    }
    #region PageMethods
    /// <summary>
    /// Dial to Extention
    /// </summary>
    /// <param name="ExtNo"> Extention Number</param>
    [WebMethod(EnableSession = true)]
    public static string DialExt(string ExtNo)
    {
        // Any failure, including a missing CampaignId in the session, comes back as the exception
        // message text instead of being thrown, so the caller always gets a string.
        try
        {
            FunciotnClass fnc = new FunciotnClass();
            MyDataPage MDP = new MyDataPage();
            // Extensions with no computer name are reached on their alternate number, and the
            // others on their own extension number. Single quotes are doubled before the value
            // goes into the SQL literal.
            string PhoneNO =
                fnc.ExecuteScalarString("select CASE WHEN Computer_name IS NULL OR Computer_name='' THEN Alt_No ELSE Extention_No END PhoneNo from Admin_Extention_Master where Extention_No='" + (ExtNo ?? "").Replace("'", "''") + "'");
            // The call id is the local time down to ten-thousandths of a second. The session value
            // is converted with StringToInt after ToString.
            MDP.UpdateCRMState("Manual", PhoneNO, DateTime.Now.ToString("yyyyMMdd-HHmmss-ffff"), fnc.StringToInt(HttpContext.Current.Session["CampaignId"].ToString()), "Out");
            return PhoneNO + " Dialed";
        }
        catch (Exception e)
        {
            return e.Message;
        }
    }
    /// <summary>
    /// For getting Extensions Detail
    /// </summary>
    /// <param name="ExtentionNo">Extention Number</param>
    /// <returns> JSon Serialized Array</returns>
    [ScriptMethod(ResponseFormat = ResponseFormat.Json)]
    [WebMethod]
    public static string GetExtensionDetail(string ExtentionNo)
    {
        FunciotnClass fnc = new FunciotnClass();
        // Image rules apply in order: a caller id equal to the extension gives yellow, one equal
        // to the alternate number gives blue, no computer name gives gray, and an IDLE or WRAPUP
        // state or a computer name gives black. A row matching none gets NULL, which ToString
        // turns into an empty string. Caller ids come from NO_CRM=0 rows, while only NO_CRM=1 rows
        // are listed, and a row joined to several caller ids appears once per match. An empty
        // ExtentionNo lists all rows, while null filters on an empty extension number.
        DataTable dtExtensions =
            fnc.GetData("SELECT CASE WHEN CallerId=Extention_NO THEN 'yellow.png' WHEN CallerId =Alt_No THEN 'blue.png' WHEN COMPUTER_NAME IS NULL OR COMPUTER_NAME='' THEN 'gray.png' WHEN STATE IN('IDLE','WRAPUP') OR COMPUTER_NAME!='' THEN 'black.png'  END Image_Src,CallerId,COMPUTER_NAME,STATE,Extention_No,Called_No,Crm_State,PBX_Command, ISNULL(From_Top,0) From_Top,ISNULL(From_Left,0) From_Left,ALT_NO FROM ADMIN_EXTENTION_MASTER  LEFT JOIN (SELECT CALLER_ID CallerId FROM ADMIN_EXTENTION_MASTER WHERE NO_CRM=0) AS NEWADMIN  ON (NEWADMIN.CallerId = ADMIN_EXTENTION_MASTER.Extention_No OR NEWADMIN.CallerId = ADMIN_EXTENTION_MASTER.Alt_No) WHERE NO_CRM=1 AND " +
            (ExtentionNo == "" ? "1=1" : "Extention_No='" + (ExtentionNo ?? "").Replace("'", "''") + "'"));
        if (dtExtensions.Rows.Count > 0)
        {
            MessageFromat[] messages = new MessageFromat[dtExtensions.Rows.Count];
            for (int i = 0; i < dtExtensions.Rows.Count; i++)
            {
                messages[i] = new MessageFromat();
                // Property names differ from their sources: Called_No holds ALT_NO, Crm_State
                // holds COMPUTER_NAME and PBX_Command holds STATE, so readers of the JSON must use
                // these names.
                messages[i].Called_No = dtExtensions.Rows[i]["ALT_NO"].ToString();
                messages[i].Crm_State = dtExtensions.Rows[i]["COMPUTER_NAME"].ToString();
                messages[i].PBX_Command = dtExtensions.Rows[i]["STATE"].ToString();
                messages[i].ExtentionNo = dtExtensions.Rows[i]["Extention_No"].ToString();
                messages[i].ImageSrc = dtExtensions.Rows[i]["Image_Src"].ToString();
                // The offsets default to 0 through ISNULL, so they are never empty.
                messages[i].FromTop = dtExtensions.Rows[i]["From_Top"].ToString();
                messages[i].FromLeft = dtExtensions.Rows[i]["From_Left"].ToString();
                messages[i].CallerId = dtExtensions.Rows[i]["CallerId"].ToString();

            }

            // Each element becomes a JSON object keyed by the property names.
            return new JavaScriptSerializer().Serialize(messages);
        }
        else
        {
            // No matching rows yields an empty string, not an empty JSON array.
            return "";
        }


    }
    #endregion
    #region Events
    /// <summary>
    /// Page Init Event
    /// </summary>
    protected void Page_Init(object sender, EventArgs e)
    {
        if (Request.QueryString["CallerId"] != null)
        {
            // The hidden field keeps its markup value when the query string has no CallerId.
            CallerId.Value = Request.QueryString["CallerId"];
        }
    }

    /// <summary>
    /// Page Load event
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {

    }
    #endregion

}
