/*
 * Looks up one phone number within a chosen process and shows the matching rows in three grids:
 * master, campaign mapping and log. The first load checks the user's rights and fills the process
 * list. A search then reads the master rows first, and the first row's Master_Id becomes the key
 * for the campaign and log queries. Each grid is cleared before the search, and a missing result
 * is reported through one shared message panel.
 */
using System;
using System.Data;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.IO;
public partial class SearchPhoneNo : MyDataPage
{
    protected void Page_Load(object sender, EventArgs e)
    {

        // With no user in session the method returns before the message reset and the list fill,
        // so the process list stays unfilled.
        if (Session["UserID"] == null)
        {
            return;

        }
        // The message is hidden again on every request, so only a step in this request can show
        // it.
        ShowError.Visible = false;
        ErrorMessage.Text = string.Empty;
        try
        {
            if (!IsPostBack)
            {
                // For a path ending in /SearchPhoneNo.aspx, this passes SearchPhoneNo.aspx and
                // SearchPhoneNo, with the three right labels by ref.
                IsAuthenticatedUser(Path.GetFileName(HttpContext.Current.Request.Url.AbsolutePath), Path.GetFileNameWithoutExtension(HttpContext.Current.Request.Url.AbsolutePath), Session["UserId"].ToString(), ref lblAddRight, ref lblEditRight, ref lblDelRight);
                // Lists only processes that this user may view and that are still open; each
                // item's value is the Pid, which the search later puts into table names.
                FunctionClassObj.BindDropDown(ref ddlProcessName, "SELECT Process.Pid,Process.Process_Name FROM Process_Rights JOIN Process ON Process.Pid = Process_Rights.Process_Id WHERE User_Id = '" + Session["UserID"].ToString() + "' AND View_Process = 'True' AND IsClosed = 0 ORDER BY Process_Name");
            }
        }
        catch (Exception ee)
        {
            ShowErrorMessage("Error : " + ee.Message);
        }

    }
    protected void imgBtnSearch_Click(object sender, ImageClickEventArgs e)
    {
        // When the selection is at index 0, nothing is cleared or searched.
        if (ddlProcessName.SelectedIndex > 0)
        {
            // A grid that this search leaves unfilled shows nothing of an earlier number.
            dgvMasterTable.DataSource = dgvCampaignMaster.DataSource = dgvLogMaster.DataSource = null;
            dgvMasterTable.DataBind();
            dgvCampaignMaster.DataBind();
            dgvLogMaster.DataBind();
            DataTable dtData;
            // The Pid names the table, so Pid 7 reads Process_7_Master; a quote in the number is
            // doubled, so O'1 becomes O''1.
            if ((dtData = FunctionClassObj.GetData("SELECT * FROM Process_" + ddlProcessName.SelectedValue + "_Master WHERE Phone_No = '" + txtPhoneNo.Text.Replace("'", "''") + "' ORDER BY Master_Id")).Rows.Count > 0)
            {
                // Rows are ordered by Master_Id, so the lowest one keys both queries below.
                lblMaster_Id.Text = dtData.Rows[0]["Master_Id"].ToString();
                dgvMasterTable.DataSource = dtData;
                dgvMasterTable.DataBind();

                if ((dtData = FunctionClassObj.GetData("SELECT * FROM Campaign_" + ddlProcessName.SelectedValue + "_Mapping LEFT JOIN File_Master ON Campaign_" + ddlProcessName.SelectedValue + "_Mapping.File_Id = File_Master.File_Id WHERE Customer_Id = " + lblMaster_Id.Text + " ORDER BY SrNo")).Rows.Count > 0)
                {
                    dgvCampaignMaster.DataSource = dtData;
                    dgvCampaignMaster.DataBind();
                }
                else
                {
                    // ShowErrorMessage replaces its text, so if both the campaign and log queries
                    // are empty, only the log message remains.
                    ShowErrorMessage("0 record found in Campaign Mapping Table.");
                }

                // Log rows match either the typed number or the master key.
                if ((dtData = FunctionClassObj.GetData("SELECT * FROM Process_" + ddlProcessName.SelectedValue + "_Log WHERE Phone_No = '" + txtPhoneNo.Text.Replace("'", "''") + "' OR Master_Id = '" + lblMaster_Id.Text + "' ORDER BY Master_Id")).Rows.Count > 0)
                {
                    lblLog_Id.Text = dtData.Rows[0]["Log_Id"].ToString();
                    dgvLogMaster.DataSource = dtData;
                    dgvLogMaster.DataBind();
                }
                else
                {
                    ShowErrorMessage("0 record found in Log Table.");
                }
            }
            else
            {
                ShowErrorMessage("0 record found in Master Table.");
            }
        }
    }
    /// <summary>
    /// Each call overwrites the text set by an earlier call in the same request.
    /// </summary>
    protected void ShowErrorMessage(string msg)
    {
        ShowError.Visible = true;
        ErrorMessage.Text = msg;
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
}
