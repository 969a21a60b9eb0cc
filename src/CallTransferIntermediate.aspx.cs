/*
 * Lists every record for one caller's phone number so the agent can pick one before a transfer. On
 * first load, Page_Load reads Caller_Id and callmode from the query string. It then queries the
 * session process's tables for rows with that phone number, including campaign and file names and
 * the process's filterable fields, and binds them to the grid. A link click redirects to
 * CallTransfer.aspx with the call mode, the phone value and the clicked row's SrNo.
 */
using System;
using System.Data.SqlClient;
using System.Web;
using System.Web.Management;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Data;

public partial class CallTransferIntermediate : MyDataPage
    {
    #region Page Events

        protected void Page_Load(object sender, EventArgs e)
        {
        try
            {
            // Resets the error panel on every request so a message from an earlier request does
            // not carry over.
            ShowError.Visible = false;
            ErrorMessage.Text = string.Empty;

            // Passing false to Redirect does not end the response, so the rest of Page_Load still
            // runs.
            if (Session["Agent_Name"] == null)
                Response.Redirect("login.aspx?Status=Logout", false);

            if (!IsPostBack)
                {
                if (Request.QueryString["Caller_Id"] != null)
                    lblPhoneNo.Text = HttpUtility.HtmlEncode(FunctionClassObj.EncryptString(Request.QueryString["Caller_Id"]));
                else
                    Response.Redirect("CallWaiting.aspx");

                if (Request.QueryString["callmode"] != null)
                    lblcallmode.Text = HttpUtility.HtmlEncode(Request.QueryString["callmode"]);

                // Yields the allowed field names ordered by Order_No with a leading comma, such as
                // ",Name,City", so they can be appended directly after [File_Name].
                string strFilterFields = @"SELECT SUBSTRING((SELECT ',' + Field_Name FROM Process_Master WHERE Allow_Filter = 1 AND Pid = " + Session["pid"].ToString() + " ORDER BY Order_No FOR XML PATH('')),1,200000)";

                // Table names come from the process id: pid 7 gives Process_7_Master and
                // Campaign_7_Mapping. The left joins keep master rows that have no campaign
                // mapping.
                String strFilter = "SELECT ROW_NUMBER() OVER (ORDER BY SrNo) SN,SrNo,Phone_No,Campaign_Name,[File_Name]" + FunctionClassObj.ExecuteScalarString(strFilterFields) + @" FROM Process_" + Session["pid"] + "_Master " +
                                    " LEFT JOIN Campaign_" + Session["pid"] + "_Mapping ON Process_" + Session["pid"] + @"_Master.Master_Id = Campaign_" + Session["pid"] + @"_Mapping.Customer_Id " +
                                    " LEFT JOIN Campaign_Master ON Campaign_" + Session["pid"] + @"_Mapping.Campaign_Id = Campaign_master.Campaign_Id " +
                                    " LEFT JOIN File_Master ON Campaign_" + Session["pid"] + @"_Mapping.File_Id = file_master.File_Id " +
                                    " WHERE Phone_No = '" + lblPhoneNo.Text.Replace("'", "''") + "'";

                DataTable dtGridData = FunctionClassObj.GetData(strFilter);

                gvIntermediateData.DataSource = dtGridData;
                gvIntermediateData.DataBind();

                if (ViewState["SoftwareBackColor"] != null)
                    SoftwareBackColor.BgColor = Convert.ToString(ViewState["SoftwareBackColor"]);
                else
                    {
                    // The stored colour is prefixed with "#" and cached in ViewState.
                    string Back = "#" + FunctionClassObj.ExecuteScalarString("SELECT Software_BackColor FROM Process WHERE Pid = " + FunctionClassObj.StringToInt(Convert.ToString(Session["Pid"])) + "");

                    ViewState["SoftwareBackColor"] = Back;
                    SoftwareBackColor.BgColor = Back;
                    }
                }
            // Runs on postbacks too, appending the company name to the title.
            Title = Title + " " + Convert.ToString(Session["CompanyName"]);
            }
        catch (Exception ex)
            {
            ShowError.Visible = true;
            ErrorMessage.Text = ex.Message;
            }
        }

    #endregion

        public String StringToPhoneNo(String Value)
        {
        String Phoneno = string.Empty;

        // Keeps digits only, so "(555) 123-4567" becomes "5551234567".
        foreach (char c in Value)
            {
            if (c >= '0' && c <= '9')
                Phoneno += c;
            }

        return Phoneno;
        }
        protected void LinkButton2_Click(object sender, EventArgs e)
        {
        LinkButton LinkButton2 = (LinkButton)sender;
        // Passes the clicked link's CommandArgument as SrNo and sends the phone label through
        // EncryptString again.
        Response.Redirect("CallTransfer.aspx?callmode=" + lblcallmode.Text + "&Caller_Id=" + FunctionClassObj.EncryptString(lblPhoneNo.Text) + "&SrNo=" + LinkButton2.CommandArgument);
        }
    }
