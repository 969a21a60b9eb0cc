/*
 * Lets an administrator view and change the software registration stored in Company_Setup and
 * switch individual menu forms and reports on or off. On first load the page shows any error
 * passed in the query string, displays the machine fingerprint as the registration number, fills
 * the fields and grids, and covers the page with a password popup that btnConfirmOk must clear.
 * Saving checks the entered software key against hashes built from the form values and only then
 * writes the settings and each grid row's flag. Afterwards it reloads the data and the parent menu
 * frame.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Data.SqlClient;
using System.Drawing;

public partial class Update_Registration : System.Web.UI.Page
{
    /// <summary>
    /// One shared helper instance serves every handler for queries, commands, string conversion and
    /// hashing.
    /// </summary>
    FunciotnClass FunctionClassObj = new FunciotnClass();

    protected new System.Web.Profile.DefaultProfile Profile
    {
        get
        {
            return (System.Web.Profile.DefaultProfile)Context.Profile;
        }
    }

    new protected ASP.global_asax ApplicationInstance
    {
        get
        {
            return (ASP.global_asax)Context.ApplicationInstance;
        }
    }
    /// <summary>
    /// The cast throws InvalidCastException if the page is given any master other than
    /// ReportMasterPage.
    /// </summary>
    public new ReportMasterPage Master
    {
        get
        {
            return (ReportMasterPage)base.Master;
        }
    }
    protected void Page_Load(object sender, EventArgs e)
    {
        // Both panels are hidden at the start of every request, so a message only appears on the
        // request that set it.
        ShowError.Visible = ShowMessage.Visible = false;
        try
        {
            // Loading only on the first request keeps the data from overwriting the user's edits
            // on postback.
            if (!IsPostBack)
            {
                if (System.Convert.ToString(Request.QueryString["Error"]) == "ErrorValidatingSW")
                {
                    DisplayError("Error while validating Hardware Key with Software Key.Please contact Example Softwares for more details of error.");
                }

                if (System.Convert.ToString(Request.QueryString["Error"]) == "DemoCopyExpired")
                {
                    DisplayError("Your DEMO Copy of Example WeBCRM software has been expired.Please get it registerd by Example Softwares to continuoue using this software.");
                }
                // The fingerprint shown here is read back in imgBtnSave_Click as the first part of
                // the hashed key.
                lblRegistrationNo.Text = FunciotnClass.FingerPrint();
                DisplayData();
                // The popup stays up until btnConfirmOk_Click hides it after a correct password.
                Modalpopupextender2.Show();
            }
            // Runs on postbacks too; TOP 1 takes a single company name even if the table has
            // several rows.
            this.Title = this.Title + " " + FunctionClassObj.ExecuteScalarString("SELECT TOP 1 Company_Name FROM Company_Setup");
        }

        catch (Exception ex)
        {
            DisplayError(ex.Message);
        }
    }
    /// <summary>
    /// Restyles only the first cell of rows whose group is Menu_Type and leaves every other group
    /// as it is.
    /// </summary>
    private void helper_GroupHeader(string groupName, object[] values, GridViewRow row)
    {
        if (groupName == "Menu_Type")
        {
            row.BackColor = Color.FromArgb(65, 145, 169);
            row.Cells[0].ForeColor = Color.White;
            row.Cells[0].Font.Size = 8;
            row.Cells[0].Font.Name = "Verdana";
            row.Cells[0].Text = row.Cells[0].Text;
        }
    }

    protected void btnConfirmOk_Click(object sender, EventArgs e)
    {
        try
        {
            // The input is trimmed and stripped of single quotes, then compared with a fixed
            // prefix plus the server date as eight digits (ddMMyyyy), so the expected password
            // changes at server midnight.
            if (Admin_Password.Text.Trim().Replace("'", "").CompareTo("<ADMIN_PASSWORD_PREFIX>" + DateTime.Now.ToString("ddMMyyyy")) == 0)
            {
                Modalpopupextender2.Hide();
            }
            else
            {
                // The relative URL resolves against this page's Admin folder.
                Response.Redirect("unauthorize.aspx");
            }
        }
        catch (Exception ex)
        {
            ShowError.Visible = true;
            ErrorMessage.Text = "Error : " + ex.Message;
        }
    }

    public void DisplayData()
    {
        // Only the first row is used; if the table is empty, no field is filled and neither grid
        // is bound.
        DataTable dtCompanyDetails = FunctionClassObj.GetData("SELECT Max_Agent,Software_Key,SW_Modules,AMC_Upto,Start_Date,isDemo,IVRBlasting_On FROM Company_Setup");
        if (dtCompanyDetails.Rows.Count > 0)
        {
            // Every stored column goes through EncryptString before display, and imgBtnSave_Click
            // applies the same method when writing.
            Max_Agent.Text = FunctionClassObj.EncryptString(dtCompanyDetails.Rows[0]["Max_Agent"].ToString());
            Software_Key.Text = FunctionClassObj.EncryptString(dtCompanyDetails.Rows[0]["Software_Key"].ToString());
            // SelectValue takes the list by ref and selects the item that matches the given value.
            FunctionClassObj.SelectValue(ref isDemo, FunctionClassObj.EncryptString(dtCompanyDetails.Rows[0]["isDemo"].ToString()));
            FunctionClassObj.SelectValue(ref SW_Modules, FunctionClassObj.EncryptString(dtCompanyDetails.Rows[0]["SW_Modules"].ToString()));
            AMC_Upto.Text = FunctionClassObj.ConvertMdy(FunctionClassObj.EncryptString(dtCompanyDetails.Rows[0]["AMC_Upto"].ToString()));
            Start_Date.Text = FunctionClassObj.ConvertMdy(FunctionClassObj.EncryptString(dtCompanyDetails.Rows[0]["Start_Date"].ToString()));
            FunctionClassObj.SelectValue(ref IVRBlasting_On, FunctionClassObj.EncryptString(dtCompanyDetails.Rows[0]["IVRBlasting_On"].ToString()));

            // Groups follow a fixed order: Master, Transaction, TMSMaster, CaseAssignment,
            // Attendance, Report, then any other type. Within a group, rows sort by Sub_Menu_Type
            // and Order_No. ISNULL makes a missing flag 0, so its checkbox binds unchecked.
            gvFeatures.DataSource = FunctionClassObj.GetData("SELECT Form_Id,Menu_Type,Menu_Name,ISNULL(RegisteredModule,0) RegisteredModule FROM Menu_Master WHERE Menu_Type IS NOT NULL AND Menu_Type <> '' ORDER BY CASE WHEN Menu_Type = 'Master' THEN 0 WHEN Menu_Type = 'Transaction' THEN 1 WHEN Menu_Type = 'TMSMaster' THEN 2 WHEN Menu_Type = 'CaseAssignment' THEN 3 WHEN Menu_Type = 'Attendance' THEN 4 WHEN Menu_Type = 'Report' THEN 5 ELSE 6 END,Sub_Menu_Type,Order_No");
            gvFeatures.DataBind();

            gvReports.DataSource = FunctionClassObj.GetData("SELECT Auto_SrNo,Report_Type,Report_Name,Order_No,Report_Status FROM Registered_Report_Master ORDER BY Report_Type,Order_No");
            gvReports.DataBind();
        }
    }
    protected void imgBtnSave_Click(object sender, ImageClickEventArgs e)
    {
        // Normalises the typed values through StringToInt. On the SW_Modules list, setting Text
        // selects the item with that value.
        Max_Agent.Text = FunctionClassObj.StringToInt(Max_Agent.Text).ToString();
        SW_Modules.Text = FunctionClassObj.StringToInt(SW_Modules.Text).ToString();

        // Any key that is not 11 characters long is rejected before hashing.
        if (Software_Key.Text.Length == 11)
        {
            // The key is accepted if it matches either of two hashes. Both hash the agent count
            // and module value (each passed through CharSlNo with width 4) plus the AMC date with
            // its slashes removed. One prefixes the fingerprint and the other prefixes "DEMO", so
            // a demo key is not tied to this machine.
            if ((FunctionClassObj.GetHash(lblRegistrationNo.Text + FunctionClassObj.CharSlNo(FunctionClassObj.StringToInt(Max_Agent.Text), 4) + FunctionClassObj.CharSlNo(FunctionClassObj.StringToInt(SW_Modules.SelectedValue), 4) + AMC_Upto.Text.Replace("/", "")) != Software_Key.Text) && (FunctionClassObj.GetHash("DEMO" + FunctionClassObj.CharSlNo(FunctionClassObj.StringToInt(Max_Agent.Text), 4) + FunctionClassObj.CharSlNo(FunctionClassObj.StringToInt(SW_Modules.SelectedValue), 4) + AMC_Upto.Text.Replace("/", "")) != Software_Key.Text))
            {
                DisplayError("Invalid Software Key.");
                return;
            }
        }
        else
        {
            DisplayError("Invalid Software Key.");
            return;
        }

        string cmdString;
        // The statement has no WHERE clause, so every Company_Setup row receives these values,
        // while DisplayData reads only the first row.
        cmdString = "UPDATE Company_Setup SET Max_Agent = '" + FunctionClassObj.EncryptString(Max_Agent.Text)
                    + "',Software_Key = '" + FunctionClassObj.EncryptString(Software_Key.Text)
            + "',SW_Modules = '" + FunctionClassObj.EncryptString(SW_Modules.SelectedValue)
                    + "',AMC_Upto = '" + FunctionClassObj.EncryptString(FunctionClassObj.ConvertMdy(AMC_Upto.Text.Replace("'", "")))
                    + "',Start_Date = '" + FunctionClassObj.EncryptString(FunctionClassObj.ConvertMdy(Start_Date.Text))
                    + "',isDemo = '" + FunctionClassObj.EncryptString(isDemo.SelectedValue)
                    + "',IVRBlasting_On = '" + FunctionClassObj.EncryptString(IVRBlasting_On.Checked ? "True" : "False") + "'";

        // The company settings are written before the grid loops, so they stay saved even if a
        // loop below reports an error.
        FunctionClassObj.ExecuteCommand(cmdString);

        #region Features Update
        try
        {
            // Each row's checkbox carries its Form_Id in ToolTip. Every row is written, as 1 when
            // checked and 0 when not.
            for (int i = 0; i <= gvFeatures.Rows.Count - 1; i++)
            {
                CheckBox chkRegisteredModule = (CheckBox)gvFeatures.Rows[i].FindControl("RegisteredModule");
                if (chkRegisteredModule != null)
                {
                    if (chkRegisteredModule.Checked)
                    {
                        FunctionClassObj.ExecuteCommand("UPDATE Menu_Master SET RegisteredModule = 1 WHERE Form_Id = " + FunctionClassObj.StringToInt(chkRegisteredModule.ToolTip));
                    }
                    else
                    {
                        FunctionClassObj.ExecuteCommand("UPDATE Menu_Master SET RegisteredModule = 0 WHERE Form_Id = " + FunctionClassObj.StringToInt(chkRegisteredModule.ToolTip));
                    }
                }
            }
        }
        catch (Exception ex)
        {
            // The error is shown, but execution continues into the reports loop and the success
            // message.
            DisplayError("Error : " + ex.Message);
        }
        #endregion

        #region Reports Update
        try
        {
            // Same pattern for reports, with ToolTip holding Auto_SrNo.
            for (int i = 0; i <= gvReports.Rows.Count - 1; i++)
            {
                CheckBox chkRegisteredModule = (CheckBox)gvReports.Rows[i].FindControl("Report_Status");
                if (chkRegisteredModule != null)
                {
                    if (chkRegisteredModule.Checked)
                    {
                        FunctionClassObj.ExecuteCommand("UPDATE Registered_Report_Master SET Report_Status = 1 WHERE Auto_SrNo = " + FunctionClassObj.StringToInt(chkRegisteredModule.ToolTip));
                    }
                    else
                    {
                        FunctionClassObj.ExecuteCommand("UPDATE Registered_Report_Master SET Report_Status = 0 WHERE Auto_SrNo = " + FunctionClassObj.StringToInt(chkRegisteredModule.ToolTip));
                    }
                }
            }
        }
        catch (Exception ex)
        {
            DisplayError("Error : " + ex.Message);
        }
        #endregion

        // Rebinds from the database so the page shows what was actually stored.
        DisplayData();
        DisplayMessage("Your copy of software registered successfully.");

        // Reloads the parent window's menu frame so it picks up the changed module flags.
        ScriptManager.RegisterStartupScript(this, this.GetType(), "Script", "parent.menu.location.reload()", true);
    }
    protected void imgBtnCancel_Click(object sender, ImageClickEventArgs e)
    {
        // Cancelling discards unsaved edits by rebinding the stored values.
        DisplayData();
    }
    public void DisplayError(string error)
    {
        ShowError.Visible = true;
        ErrorMessage.Text = error;
    }

    public void DisplayMessage(string message)
    {
        ShowMessage.Visible = true;
        lblMessage.Text = message;
    }

    /// <summary>
    /// The first list item is treated as demo mode and relabels the expiry date field; any other
    /// item shows the AMC wording.
    /// </summary>
    protected void isDemo_SelectedIndexChanged(object sender, EventArgs e)
    {
        if (isDemo.SelectedIndex == 0)
        {
            AmcUptoLabel.Text = "Demo Upto";
        }
        else
        {
            AmcUptoLabel.Text = "AMC Upto";
        }
    }
    protected void btnConfirmCancel_Click(object sender, EventArgs e)
    {
        // Returns to the page recorded in session, or to the admin home when none is recorded.
        if (Session["LastPage"] != null)
        {
            Response.Redirect(Session["LastPage"].ToString());
        }
        else
        {
            Response.Redirect("~/Admin/Default.aspx");
        }
    }
    protected void ImageButton12_Click(object sender, ImageClickEventArgs e)
    {

        // Same navigation as btnConfirmCancel_Click.
        if (Session["LastPage"] != null)
        {
            Response.Redirect(Session["LastPage"].ToString());
        }
        else
        {
            Response.Redirect("~/Admin/Default.aspx");
        }
    }
}
