/*
 * Builds and sends templated SMS messages from the admin report page, and handles the report-type
 * and template selections that feed that send. Choosing a template loads its text into lblmsg.
 * SendTemplateSMS reads that text, uses GetFieldsFromSMS to list its <<Field>> placeholders, and
 * fills them per row of a query result before sending and logging each message. Choosing "PBX Call
 * Log" first checks that the PBX address answers a ping, and only "Send SMS" enables the template
 * list.
 */
using System;
using System.Data;
using System.Configuration;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Data.SqlClient;
using System.Net.NetworkInformation;

public partial class cp_AdminReport : MyDataPage
{
    /// <summary>
    /// Wraps the configured database name in square brackets, the T-SQL identifier delimiters.
    /// </summary>
    private string sDatabaseName = "[" + System.Configuration.ConfigurationManager.AppSettings["sDatabaseName"].ToString() + "]";

    public int iRange = 1000;
    public int iDuration = 20;


    protected void rdoReportType_SelectedIndexChanged(object sender, EventArgs e)
    {
        if (rdoReportType.SelectedValue == "PBX Call Log")
        {
            //below code is for check the ping to change the selectvalue as "Call Log" if San server is not working
            System.Net.NetworkInformation.Ping ping = new System.Net.NetworkInformation.Ping();
            string Ip_Address = FunctionClassObj.ExecuteScalarString("SELECT TOP 1 Ip_Address FROM Company_Setup");
            // With no PBX address, or no ping reply below (an address that does not resolve gives
            // none), the selection falls back to "Call Log".
            if (string.IsNullOrEmpty(Ip_Address))
            {
                rdoReportType.SelectedValue = "Call Log";
                DisplayMessage("SAN IP PBX Not Found !! GoTo Master->Company Setup->IP PBX Address and Wave File Address.");
            }
            else
            {
                System.Net.NetworkInformation.PingReply reply = null;
                try
                {
                    // Send can throw, for example on an unreachable or badly formed host; the
                    // empty catch leaves reply null so the check below treats it as a failed ping.
                    reply = ping.Send(Ip_Address);
                }
                catch (Exception)
                {
                }

                if (reply == null || reply.Status != System.Net.NetworkInformation.IPStatus.Success)
                {
                    rdoReportType.SelectedValue = "Call Log";
                    DisplayMessage("Not Able to Communicate to the SAN IP PBX at " + Ip_Address + ".");
                }
            }
            ping.Dispose();
        }

        // Runs after the PBX fallback, so the template list is enabled or disabled for the final
        // selection.
        if (rdoReportType.SelectedValue == "Send SMS")
        {
            SMS_Template.Enabled = true;
        }
        else
        {
            SMS_Template.Enabled = false;
        }
    }

    protected void SMS_Template_SelectedIndexChanged(object sender, EventArgs e)
    {
        if (SMS_Template.SelectedValue != "--Select--")
        {
            // The template text shown in lblmsg is the source that SendTemplateSMS and
            // GetFieldsFromSMS read later, so a template must be chosen here before sending.
            lblmsg.Text = FunctionClassObj.ExecuteScalarString("SELECT Template_Text FROM Template_Master WHERE Template_Id = " + FunctionClassObj.StringToInt(SMS_Template.SelectedValue));
        }

    }

    public int SendTemplateSMS(string sqlString)
    {
        try
        {
            // A Max_Length of 0 means no truncation, as the check before sending shows.
            int max_length = FunctionClassObj.ExecuteScalar("SELECT Max_Length FROM Template_Master WHERE Template_Id = " + FunctionClassObj.StringToInt(SMS_Template.SelectedValue));

            dtSMS = FunctionClassObj.GetData(sqlString);

            if (dtSMS.Rows.Count > 0)
            {
                count = dtSMS.Rows.Count;
                // With no authentication string for the chosen process, nothing is sent and
                // messageSent is returned unchanged.
                string authString = FunctionClassObj.ExecuteScalarString("SELECT Authentication_String FROM Process WHERE Pid = '" + FunctionClassObj.StringToInt(Process_Name.SelectedValue) + "'");
                if (!string.IsNullOrEmpty(authString))
                {
                    string field = GetFieldsFromSMS();
                    string smsText = lblmsg.Text.Trim();
                    string mobileNo = "";
                    string[] fldsArray = field.Split(new char[] { ' ' });

                    // Each row gets one message; smsText begins as the raw template and is rebuilt
                    // per row.
                    for (int j = 0; dtSMS.Rows.Count > j; j++)
                    {
                        if (fldsArray.Length > 0)
                        {
                            for (int k = 0; fldsArray.Length > k; k++)
                            {
                                bool hasColumn = false;
                                // The field list starts with a space, so Split yields an empty
                                // first entry that this check skips.
                                if (fldsArray[k].Trim() != "")
                                {
                                    hasColumn = dtSMS.Columns.Contains(fldsArray[k]);
                                    if (hasColumn)
                                    {
                                        smsText = smsText.Replace(("<<" + fldsArray[k] + ">>"), dtSMS.Rows[j][fldsArray[k]].ToString());
                                    }
                                    else
                                    {
                                        // A placeholder with no matching result column is removed,
                                        // not left as literal text.
                                        smsText = smsText.Replace(("<<" + fldsArray[k] + ">>"), "");
                                    }
                                }
                            }
                        }

                        // The result set must have a Phone_No column; otherwise the exception is
                        // caught and shown in lblMessage.
                        mobileNo = dtSMS.Rows[j]["Phone_No"].ToString();

                        if (max_length != 0 && smsText.Trim().Length > max_length)
                        {
                            smsText = smsText.Substring(0, max_length);
                        }
                        string status = FunctionClassObj.SendSMS(authString, mobileNo, smsText);

                        FunctionClassObj.generateSMSLog(mobileNo, smsText, status, Session["UserName"].ToString(), Process_Name.SelectedValue);

                        AddUserLog(" SMS Sent to " + mobileNo);

                        // Only this exact status text counts as a success; every attempt is still
                        // logged either way.
                        if (status == "SMS has been sent successfully.")
                        {
                            messageSent = messageSent + 1;

                        }
                        mobileNo = "";
                        // Resetting to the template matters because the loop above replaced the
                        // placeholders, and the next row needs them back.
                        smsText = lblmsg.Text.Trim();
                    }
                }
                else
                {
                    lblMessage.Visible = true;
                    lblMessage.Text = "Invalid Authentication String";
                }
            }
        }
        catch (Exception ex)
        {
            lblMessage.Visible = true;
            lblMessage.Text = ex.Message;
        }

        return messageSent;
    }

    /// <summary>
    /// Returns placeholder names, each with a leading space, assuming each opens with "&lt;&lt;"
    /// and closes with "&gt;&gt;". For "Hi &lt;&lt;Name&gt;&gt;, due &lt;&lt;Amt&gt;&gt;": "&lt;"
    /// at 3 gives a name start of 5, "&gt;" at 9 gives "Name", and start becomes 11; "&lt;" at 17
    /// gives "Amt" and start 24, which ends the loop with " Name Amt".
    /// </summary>
    public string GetFieldsFromSMS()
    {
        string field = "";
        string cSmsText = lblmsg.Text.Trim();
        int start = 0;
        int foundAtPos = 0;
        int foundAtPos1 = 0;
        while (cSmsText.Length > start)
        {
            foundAtPos = cSmsText.IndexOf("<", start);

            if (foundAtPos >= 0)
            {
                // Skips both opening angle brackets so the name starts after "<<".
                foundAtPos = foundAtPos + 2;
                foundAtPos1 = cSmsText.IndexOf(">", foundAtPos);
                if (foundAtPos1 > 0)
                {
                    field = field + " " + cSmsText.Substring(foundAtPos, foundAtPos1 - foundAtPos);
                }
                else
                {
                    break;
                }
            }
            if (foundAtPos == -1)
            {
                break;
            }
            // Skips past both closing brackets before searching again.
            start = foundAtPos1 + 2;
        }
        return field;
    }
}
