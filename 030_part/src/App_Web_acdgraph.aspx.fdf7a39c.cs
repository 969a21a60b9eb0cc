using System;
using System.Globalization;
using System.Web.UI;
using ASP;

public class Admin_ACDGraph : MyDataPage, System.Web.SessionState.IRequiresSessionState
{
    protected System.Web.Profile.DefaultProfile Profile => (System.Web.Profile.DefaultProfile)base.Context.Profile;

    protected ASP.global_asax ApplicationInstance => (ASP.global_asax)(object)base.Context.ApplicationInstance;

    protected global::System.Web.UI.WebControls.ListBox ddlProcess;

    protected global::System.Web.UI.WebControls.ListBox ddlCAmpaign;

    protected global::System.Web.UI.WebControls.RadioButtonList rbReportType;

    protected global::System.Web.UI.WebControls.RadioButtonList rbCallEndAt;

    protected global::System.Web.UI.WebControls.RadioButtonList rbCallType;

    protected global::System.Web.UI.WebControls.RadioButtonList rbCallType1;

    protected global::System.Web.UI.WebControls.RadioButtonList rbReportType2;

    protected global::System.Web.UI.WebControls.ImageButton imgBtnSearch;

    protected global::System.Web.UI.WebControls.Panel pnlSearchBtn;

    protected global::AjaxControlToolkit.AlwaysVisibleControlExtender pnlSearchBtn_AlwaysVisibleControlExtender;

    protected global::System.Web.UI.WebControls.ListBox ddlAgentName;

    protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator1;

    protected global::AjaxControlToolkit.ValidatorCalloutExtender RequiredFieldValidator1_ValidatorCalloutExtender;

    protected global::System.Web.UI.WebControls.ListBox Acd_Status;

    protected global::System.Web.UI.WebControls.RadioButtonList Disconnected_by;

    protected global::System.Web.UI.WebControls.DropDownList ddlfromCompare;

    protected global::System.Web.UI.WebControls.TextBox FromDate;

    protected global::System.Web.UI.WebControls.DropDownList FromHour;

    protected global::System.Web.UI.WebControls.DropDownList FromMinut;

    protected global::System.Web.UI.WebControls.DropDownList ddlToCompare;

    protected global::System.Web.UI.WebControls.TextBox ToDate;

    protected global::System.Web.UI.WebControls.DropDownList ToHour;

    protected global::System.Web.UI.WebControls.DropDownList ToMinute;

    protected global::System.Web.UI.WebControls.DropDownList ddlDidFrom;

    protected global::System.Web.UI.WebControls.TextBox Did_From;

    protected global::System.Web.UI.WebControls.DropDownList ddlDIDTo;

    protected global::System.Web.UI.WebControls.TextBox Did_To;

    protected global::System.Web.UI.WebControls.DropDownList ddlExtFrom;

    protected global::System.Web.UI.WebControls.TextBox txtExtentionNo;

    protected global::System.Web.UI.WebControls.DropDownList ddlExtTo;

    protected global::System.Web.UI.WebControls.TextBox txtToExtentionNo;

    protected global::System.Web.UI.WebControls.DropDownList ddlCalled;

    protected global::System.Web.UI.WebControls.TextBox txtCalled;

    protected global::System.Web.UI.WebControls.DropDownList ddlToCalled;

    protected global::System.Web.UI.WebControls.TextBox txtToCalled;

    protected global::System.Web.UI.WebControls.DropDownList ddlTrunkFrom;

    protected global::System.Web.UI.WebControls.TextBox txtTrunkFrom;

    protected global::System.Web.UI.WebControls.DropDownList ddlTrunkTo;

    protected global::System.Web.UI.WebControls.TextBox txtTrunkTo;

    protected global::System.Web.UI.WebControls.DropDownList ddlIVROption;

    protected global::System.Web.UI.WebControls.TextBox txtIVROption;

    protected global::System.Web.UI.WebControls.DropDownList ddlIVROptionTo;

    protected global::System.Web.UI.WebControls.TextBox txtIVROptionTo;

    protected global::System.Web.UI.WebControls.DropDownList ddlFromHour;

    protected global::System.Web.UI.WebControls.DropDownList ddlFromMinute;

    protected global::System.Web.UI.WebControls.DropDownList ddlToHour;

    protected global::System.Web.UI.WebControls.DropDownList ddlToMinute;

    protected global::System.Web.UI.WebControls.TextBox txtMinDuration;

    protected global::System.Web.UI.WebControls.CompareValidator CompareValidator5;

    protected global::System.Web.UI.WebControls.TextBox txtMaxDuration;

    protected global::System.Web.UI.WebControls.CompareValidator CompareValidator6;

    protected global::System.Web.UI.WebControls.Label lblMessage;

    protected global::AjaxControlToolkit.CalendarExtender CalendarExtender1;

    protected global::AjaxControlToolkit.CalendarExtender CalendarExtender2;

    protected global::System.Web.UI.UpdatePanel UpdatePanel1;

    protected void Page_Load(object sender, EventArgs e)
    {
        if (!base.IsPostBack)
        {
            FunctionClassObj.BindListBox(ref ddlProcess, "SELECT Pid,Process_Name FROM Process WHERE IsClosed = 0 AND IsBackend = 0 ORDER BY Process_Name");
            FunctionClassObj.BindListBox(ref ddlAgentName, "SELECT Agent_Name,Agent_Name AgentName FROM Admin_Agent_Master WHERE Disable ='False' ORDER BY Agent_Name");
            FunctionClassObj.BindListBox(ref Acd_Status, "SELECT Value_Name,Display_Name FROM CDR_State_Master ORDER BY Display_Name");
            FromDate.Text = (ToDate.Text = DateTime.Now.ToString("dd/MM/yyyy"));
            ToHour.SelectedValue = "23";
            ToMinute.SelectedValue = "59";
        }
    }

    protected void imgBtnSearch_Click(object sender, ImageClickEventArgs e)
    {
        string text = string.Empty;
        string text2 = string.Empty;
        if (ContainsQuote(txtCalled.Text, txtToCalled.Text, txtExtentionNo.Text, txtToExtentionNo.Text, Did_From.Text, Did_To.Text, txtIVROption.Text, txtIVROptionTo.Text, txtTrunkFrom.Text, txtTrunkTo.Text, FromDate.Text, ToDate.Text))
        {
            lblMessage.Text = "Invalid character in filter value";
            lblMessage.Visible = true;
            return;
        }
        if (!IsNumberOrEmpty(txtMinDuration.Text) || !IsNumberOrEmpty(txtMaxDuration.Text))
        {
            lblMessage.Text = "Duration must be a number";
            lblMessage.Visible = true;
            return;
        }
        if (txtCalled.Text.Trim() != "")
        {
            object[] obj = new object[6] { text, " AND CDR.called_no ", null, null, null, null };
            string num = ddlCalled.SelectedValue;
            obj[2] = num;
            obj[3] = " ''";
            obj[4] = txtCalled.Text.Trim();
            obj[5] = "''";
            text = string.Concat(obj);
        }
        if (txtToCalled.Text.Trim() != "")
        {
            object[] obj2 = new object[6] { text, " AND CDR.called_no ", null, null, null, null };
            string num = ddlToCalled.SelectedValue;
            obj2[2] = num;
            obj2[3] = " ''";
            obj2[4] = txtToCalled.Text.Trim();
            obj2[5] = "''";
            text = string.Concat(obj2);
        }
        if (txtExtentionNo.Text.Trim() != "")
        {
            object[] obj3 = new object[6] { text, " AND CDR.phone_no ", null, null, null, null };
            string num = ddlExtFrom.SelectedValue;
            obj3[2] = num;
            obj3[3] = " ''";
            obj3[4] = txtExtentionNo.Text.Trim();
            obj3[5] = "''";
            text = string.Concat(obj3);
        }
        if (txtToExtentionNo.Text.Trim() != "")
        {
            object[] obj4 = new object[6] { text, " AND CDR.phone_no ", null, null, null, null };
            string num = ddlExtTo.SelectedValue;
            obj4[2] = num;
            obj4[3] = " ''";
            obj4[4] = txtToExtentionNo.Text.Trim();
            obj4[5] = "''";
            text = string.Concat(obj4);
        }
        if (Did_From.Text.Trim() != "")
        {
            object[] obj5 = new object[6] { text, " AND CDR.did_No ", null, null, null, null };
            string num = ddlDidFrom.SelectedValue;
            obj5[2] = num;
            obj5[3] = " ''";
            obj5[4] = Did_From.Text.Trim();
            obj5[5] = "''";
            text = string.Concat(obj5);
        }
        if (Did_To.Text.Trim() != "")
        {
            object[] obj6 = new object[6] { text, " AND CDR.did_No ", null, null, null, null };
            string num = ddlDIDTo.SelectedValue;
            obj6[2] = num;
            obj6[3] = " ''";
            obj6[4] = Did_To.Text.Trim();
            obj6[5] = "''";
            text = string.Concat(obj6);
        }
        if (txtIVROption.Text.Trim() != "")
        {
            object[] obj7 = new object[6] { text, " AND CDR.LastIVRDigit ", null, null, null, null };
            string num = ddlIVROption.SelectedValue;
            obj7[2] = num;
            obj7[3] = " ''";
            obj7[4] = txtIVROption.Text.Trim();
            obj7[5] = "''";
            text = string.Concat(obj7);
        }
        if (txtIVROptionTo.Text.Trim() != "")
        {
            object[] obj8 = new object[6] { text, " AND CDR.LastIVRDigit ", null, null, null, null };
            string num = ddlIVROptionTo.SelectedValue;
            obj8[2] = num;
            obj8[3] = " ''";
            obj8[4] = txtIVROptionTo.Text.Trim();
            obj8[5] = "''";
            text = string.Concat(obj8);
        }
        if (rbCallEndAt.SelectedIndex == 1)
        {
            text += " AND acd_time IS NULL ";
        }
        if (rbCallEndAt.SelectedIndex == 2)
        {
            text += " AND agent_Time IS NULL AND acd_time IS NOT NULL ";
        }
        if (rbCallEndAt.SelectedIndex == 3)
        {
            text += " AND agent_Time IS NOT NULL ";
        }
        string text3 = "";
        int i;
        for (i = 0; i < ddlAgentName.Items.Count; i++)
        {
            if (ddlAgentName.Items[i].Selected && ddlAgentName.Items[i].Text != "--Select--")
            {
                if (text3 != "")
                {
                    text3 += " OR ";
                }
                text3 = text3 + " CDR.Agent_Name = ''" + ddlAgentName.Items[i].Text.Replace("'", "''''") + "''";
            }
        }
        if (text3 != "")
        {
            text = text + " AND (" + text3 + ")";
        }
        text3 = "";
        int j;
        for (j = 0; j < ddlCAmpaign.Items.Count; j++)
        {
            if (ddlCAmpaign.Items[j].Selected && ddlCAmpaign.Items[j].Text != "--Select--")
            {
                if (text3 != "")
                {
                    text3 += ",";
                }
                text3 += ddlCAmpaign.Items[j].Value;
            }
        }
        if (text3 != "")
        {
            text = text + " AND CDR.ACD_Code IN(" + text3 + ")";
        }
        if (FromDate.Text.Trim() != "")
        {
            object[] obj9 = new object[10] { text, " AND start_Time ", null, null, null, null, null, null, null, null };
            string num = ddlfromCompare.SelectedValue;
            obj9[2] = num;
            obj9[3] = "''";
            obj9[4] = FunctionClassObj.ConvertMdy(FromDate.Text.Trim());
            obj9[5] = " ";
            num = FromHour.SelectedValue;
            obj9[6] = num;
            obj9[7] = ":";
            num = FromMinut.SelectedValue;
            obj9[8] = num;
            obj9[9] = "''";
            text = string.Concat(obj9);
        }
        if (ToDate.Text.Trim() != "")
        {
            object[] obj10 = new object[10] { text, " AND start_Time ", null, null, null, null, null, null, null, null };
            string num = ddlToCompare.SelectedValue;
            obj10[2] = num;
            obj10[3] = "''";
            obj10[4] = FunctionClassObj.ConvertMdy(ToDate.Text.Trim());
            obj10[5] = " ";
            num = ToHour.SelectedValue;
            obj10[6] = num;
            obj10[7] = ":";
            num = ToMinute.SelectedValue;
            obj10[8] = num;
            obj10[9] = "''";
            text = string.Concat(obj10);
        }
        if (txtMinDuration.Text.Trim() != "")
        {
            text = text + " AND durn >= " + txtMinDuration.Text.Trim();
        }
        if (txtMaxDuration.Text.Trim() != "")
        {
            text = text + " AND durn <= " + txtMaxDuration.Text.Trim();
        }
        if (txtTrunkFrom.Text.Trim() != "")
        {
            object[] obj11 = new object[6] { text, " AND trunk_no ", null, null, null, null };
            string num = ddlTrunkFrom.SelectedValue;
            obj11[2] = num;
            obj11[3] = "''";
            obj11[4] = txtTrunkFrom.Text.Trim();
            obj11[5] = "''";
            text = string.Concat(obj11);
        }
        if (txtTrunkTo.Text.Trim() != "")
        {
            object[] obj12 = new object[6] { text, " AND trunk_no ", null, null, null, null };
            string num = ddlTrunkTo.SelectedValue;
            obj12[2] = num;
            obj12[3] = "''";
            obj12[4] = txtTrunkTo.Text.Trim();
            obj12[5] = "''";
            text = string.Concat(obj12);
        }
        if (ddlFromHour.SelectedIndex > 0 || ddlFromMinute.SelectedIndex > 0)
        {
            object[] obj13 = new object[6]
            {
                text,
                " AND Convert(varchar,start_time,108) >=''",
                null,
                null,
                null,
                null
            };
            string num = ddlFromHour.SelectedValue;
            obj13[2] = num;
            obj13[3] = ":";
            num = ddlFromMinute.SelectedValue;
            obj13[4] = num;
            obj13[5] = ":00''";
            text = string.Concat(obj13);
        }
        if (ddlToHour.SelectedIndex > 0 || ddlToMinute.SelectedIndex > 0)
        {
            object[] obj14 = new object[6]
            {
                text,
                " AND Convert(varchar,start_time,108) <=''",
                null,
                null,
                null,
                null
            };
            string num = ddlToHour.SelectedValue;
            obj14[2] = num;
            obj14[3] = ":";
            num = ddlToMinute.SelectedValue;
            obj14[4] = num;
            obj14[5] = ":00''";
            text = string.Concat(obj14);
        }
        if (rbCallEndAt.SelectedIndex == 1)
        {
            text += " AND acd_time IS NULL";
        }
        if (rbCallEndAt.SelectedIndex == 2)
        {
            text += " AND acd_time IS NOT NULL AND agent_time IS NULL";
        }
        if (rbCallEndAt.SelectedIndex == 3)
        {
            text += " AND agent_time IS NOT NULL";
        }
        if (rbCallType.SelectedIndex == 1 && rbCallType.Enabled)
        {
            text += " AND out_in = ''In''";
        }
        if (rbCallType.SelectedIndex == 2 && rbCallType.Enabled)
        {
            text += " AND out_in = ''Out''";
        }
        if (rbCallType1.SelectedIndex == 1 && rbCallType1.Enabled)
        {
            text += " AND Call_Type <> -1";
        }
        if (Disconnected_by.SelectedIndex > 0 && Disconnected_by.Enabled)
        {
            text = text + " AND Reason LIKE ''" + Disconnected_by.SelectedValue + "'' ";
        }
        if (rbCallType1.SelectedIndex == 2 && rbCallType1.Enabled)
        {
            text += " AND Call_Type = -1";
        }
        if (Convert.ToString(base.Session["UserName"]) != "admin")
        {
            dtTemp = FunctionClassObj.GetData("SELECT Group_Id,Extention_From,Extention_To FROM User_Master WHERE User_Name = '" + Convert.ToString(base.Session["UserName"]).Replace("'", "''") + "'");
            if (!string.IsNullOrEmpty(dtTemp.Rows[0]["Extention_From"].ToString()) && !string.IsNullOrEmpty(dtTemp.Rows[0]["Extention_To"].ToString()))
            {
                text = text + " AND CDR.Phone_No >= ''" + dtTemp.Rows[0]["Extention_From"].ToString().Replace("'", "''''") + "'' AND CDR.Phone_No <= ''" + dtTemp.Rows[0]["Extention_To"].ToString().Replace("'", "''''") + "''";
            }
            else if (!string.IsNullOrEmpty(dtTemp.Rows[0]["Extention_From"].ToString()))
            {
                text = text + " AND CDR.Phone_No = ''" + dtTemp.Rows[0]["Extention_From"].ToString().Replace("'", "''''") + "''";
            }
            else if (!string.IsNullOrEmpty(dtTemp.Rows[0]["Extention_To"].ToString()))
            {
                text = text + " AND CDR.Phone_No = ''" + dtTemp.Rows[0]["Extention_To"].ToString().Replace("'", "''''") + "''";
            }
            if (FunctionClassObj.StringToInt(dtTemp.Rows[0]["Group_Id"].ToString()) > 0)
            {
                text = text + " AND (Admin_Extention_Master.Group_Id = " + dtTemp.Rows[0]["Group_Id"].ToString() + " OR DID_Master.Group_Id = " + dtTemp.Rows[0]["Group_Id"].ToString() + " )";
            }
        }
        base.Session["ACDGRaphCondition"] = text;
        if (rbReportType.SelectedIndex == 13)
        {
            text2 = "";
            if (string.IsNullOrEmpty(Did_From.Text.Replace("'", "").Trim()))
            {
                lblMessage.Text = "DID number required for email report";
                lblMessage.Visible = true;
                return;
            }
            if (Did_From.Text.Trim() != "")
            {
                object[] obj15 = new object[6] { text2, " AND DID_No ", null, null, null, null };
                string num = ddlDidFrom.SelectedValue;
                obj15[2] = num;
                obj15[3] = " '";
                obj15[4] = Did_From.Text.Trim();
                obj15[5] = "'";
                text2 = string.Concat(obj15);
            }
            if (Did_To.Text.Trim() != "")
            {
                object[] obj16 = new object[6] { text2, " AND DID_No ", null, null, null, null };
                string num = ddlDIDTo.SelectedValue;
                obj16[2] = num;
                obj16[3] = " '";
                obj16[4] = Did_To.Text.Trim();
                obj16[5] = "'";
                text2 = string.Concat(obj16);
            }
            base.Session["sDIDCondition"] = text2;
        }
        text3 = "";
        for (i = 0; i < Acd_Status.Items.Count; i++)
        {
            if (Acd_Status.Items[i].Selected && Acd_Status.Items[i].Text != "--Select--")
            {
                text3 = ((!(text3 == "")) ? (text3 + "," + Acd_Status.Items[i].Value) : (text3 + Acd_Status.Items[i].Value));
            }
        }
        base.Session["SelectACDFields"] = text3;
        lblMessage.Text = text;
        if (rbReportType2.SelectedIndex == 0)
        {
            global::System.Web.UI.ScriptManager.RegisterClientScriptBlock((global::System.Web.UI.Page)this, GetType(), "", "window.open('ACDGraphReport.aspx?ReportType=" + rbReportType.SelectedValue + "','Report','channelmode=yes,resizable=yes,titlebar=no,scrollbars=yes')", true);
        }
        else
        {
            global::System.Web.UI.ScriptManager.RegisterClientScriptBlock((global::System.Web.UI.Page)this, GetType(), "", "window.open('ExcelAutomationPage.aspx?ReportType=" + rbReportType.SelectedValue + "','Report','channelmode=yes,resizable=yes,titlebar=no,scrollbars=yes')", true);
        }
    }

    private static bool ContainsQuote(params string[] values)
    {
        foreach (string value in values)
        {
            if (value != null && value.IndexOf('\'') >= 0)
            {
                return true;
            }
        }
        return false;
    }

    private static bool IsNumberOrEmpty(string value)
    {
        string trimmed = (value ?? string.Empty).Trim();
        decimal number;
        return trimmed == "" || decimal.TryParse(trimmed, NumberStyles.AllowLeadingSign | NumberStyles.AllowDecimalPoint, CultureInfo.InvariantCulture, out number);
    }

    protected void ddlProcess_SelectedIndexChanged(object sender, EventArgs e)
    {
        string text = "0";
        for (int i = 0; i < ddlProcess.Items.Count; i++)
        {
            if (ddlProcess.Items[i].Selected && ddlProcess.Items[i].Text != "--Select--")
            {
                text = text + "," + ddlProcess.Items[i].Value;
            }
        }
        FunctionClassObj.BindListBox(ref ddlCAmpaign, "SELECT ACD_Code,Campaign_Name FROM Campaign_Master WHERE Status ='True' AND Process_Id IN (" + text + ") ORDER BY Campaign_Name");
        FunctionClassObj.BindListBox(ref ddlAgentName, "SELECT Agent_Name,Agent_Name AgentName FROM Admin_Agent_Master WHERE Disable ='False' AND PID IN (" + text + ")ORDER BY Agent_Name");
    }
}
