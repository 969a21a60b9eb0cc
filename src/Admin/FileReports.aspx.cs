using System;
using System.IO;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

/// <summary>
/// Report search page for files: the user picks a process, then campaigns, then files, and the
/// search builds a filter that is handed to a report page opened in a new window.
/// </summary>
public class Admin_FileReports : MyDataPage
{
   /// <summary>
   /// Its selected value is placed right before the quoted date text, so each item's value works as
   /// the comparison operator for Inserted_On.
   /// </summary>
   protected DropDownList ddlFromDate;
   protected TextBox From_Date;
   protected DropDownList DdlToDate;
   protected TextBox To_Date;
   /// <summary>
   /// An index above 2 sends the search to the preview page. Any other index goes to Report.aspx.
   /// Its value is passed on as the report name or heading.
   /// </summary>
   protected RadioButtonList ReportType;
   protected DropDownList Process_Name;
   protected CompareValidator CompareValidator1;
   protected ListBox sCampaign_Name;
   protected ListBox File_Name;
   /// <summary>
   /// Index 1 keeps active files only and index 2 keeps inactive files only. Any other index adds
   /// no status filter.
   /// </summary>
   protected RadioButtonList File_Status;
   protected ImageButton imgBtnSearch;
   protected AjaxControlToolkit.CalendarExtender CalendarExtender1;
   protected AjaxControlToolkit.CalendarExtender Calendarextender2;
   protected AjaxControlToolkit.ValidatorCalloutExtender ValidatorCalloutExtender1;
   protected Label lblCurrentPosition;
   protected Label lblRowId;
   protected Label lblMode;
   protected Label lblAddRight;
   protected Label lblEditRight;
   protected Label lblDelRight;

   protected void Page_Load(object sender, EventArgs e)
   {
      try
      {
         // The page file name, the name without extension and the session user id are checked. The
         // three rights labels are passed by ref so the check can fill them in.
         this.IsAuthenticatedUser(Path.GetFileName(HttpContext.Current.Request.Url.AbsolutePath), Path.GetFileNameWithoutExtension(HttpContext.Current.Request.Url.AbsolutePath), Convert.ToString(Session["UserId"]), ref lblAddRight, ref lblEditRight, ref lblDelRight);
         // The process list is bound only on the first load, because rebinding on postback would
         // reset the selection that the other handlers read.
         if (!Page.IsPostBack)
         {
            // Only processes the user has rights to and that are not closed are listed.
            FunctionClassObj.BindDropDown(ref Process_Name, "SELECT Process.Pid,Process.Process_Name FROM Process_Rights JOIN Process ON Process.Pid = Process_Rights.Process_Id WHERE User_Id = '" + Convert.ToString(Session["UserID"]).Replace("'", "''") + "' AND IsClosed = 0 Order By Process.Process_Name");
         }
      }
      catch(Exception Ex)
      {
         DisplayError(Ex.Message);
      }
   }

   protected void imgBtnSearch_Click(object sender, ImageClickEventArgs e)
   {
      // Each filter adds a leading " AND ", so the result is meant to be appended to an existing
      // WHERE clause. For example, campaigns 3 and 7 with the Active status give " AND
      // Campaign_Master.Campaign_Id IN (3,7) AND File_Master.IsActive = 1".
      string strCondition = "";
      if (From_Date.Text != "")
      {
         strCondition = strCondition + " AND Inserted_On " + ddlFromDate.SelectedValue + "'" + From_Date.Text.Trim().Replace("'", "''") + "'";
      }
      if(To_Date.Text != "")
      {
        strCondition = strCondition + " AND Inserted_On " + DdlToDate.SelectedValue + "'" + To_Date.Text.Trim().Replace("'", "''") + "'";
        
      }

      string CampaignCondition = "";
      // The selected campaign ids are joined with commas and the placeholder item is skipped.
      for(int i = 0;i<sCampaign_Name.Items.Count;i++)
      {
         if (sCampaign_Name.Items[i].Selected && sCampaign_Name.Items[i].Value != "--Select--")
            if (CampaignCondition == "")
               CampaignCondition = sCampaign_Name.Items[i].Value;
            else
               CampaignCondition = CampaignCondition + "," + sCampaign_Name.Items[i].Value;
      }
      if(CampaignCondition != "")
         strCondition = strCondition + " AND Campaign_Master.Campaign_Id IN (" + CampaignCondition + ")";

      string FileCondition = "";
      for (int i = 0; i < File_Name.Items.Count; i++)
      {
         if (File_Name.Items[i].Selected && File_Name.Items[i].Value != "--Select--")
            if (FileCondition == "")
               FileCondition = File_Name.Items[i].Value;
            else
               FileCondition = FileCondition + "," + File_Name.Items[i].Value;
      }
      if (FileCondition != "")
         strCondition = strCondition + " AND File_Master.File_Id IN (" + FileCondition + ")";

      if(File_Status.SelectedIndex == 1)
         strCondition = strCondition + " AND File_Master.IsActive = 1";
      if (File_Status.SelectedIndex == 2)
         strCondition = strCondition + " AND File_Master.IsActive = 0";

      // The condition is stored in session before either branch runs, so both report windows can
      // reach it.
      Session["FileCondition"] = strCondition;
      if (ReportType.SelectedIndex > 2)
      {
        
         Session["Process_Name"] = Process_Name.SelectedItem.Text;
         Session["searchQuery"] = strCondition;
         Session["pid"] = Process_Name.SelectedValue;
         Session["reportHeading"] = ReportType.SelectedValue;
         
         // The script is registered for the response, so the browser opens the preview after this
         // postback returns.
         ScriptManager.RegisterClientScriptBlock(Page, GetType(), "", "window.open('PreviewReport.aspx?recordPerPageQ=0')", true);
      }
      else
      {
         // The dates are URL-encoded because they travel in the query string, along with the
         // process id and report name.
         ScriptManager.RegisterClientScriptBlock(this, GetType(), "", "window.open('Report.aspx?ProcessId=" + Process_Name.SelectedValue + "&FromDate=" + HttpUtility.UrlEncode(From_Date.Text.Trim()) + "&ToDate=" + HttpUtility.UrlEncode(To_Date.Text.Trim()) + "&FileReports=FileReport&ReportName=" + ReportType.SelectedValue + "','Report','channelmode=yes,resizable=yes,titlebar=no,scrollbars=yes')", true);
      }
   }

   protected void Process_Name_SelectedIndexChanged(object sender, EventArgs e)
   {
      // A placeholder selection skips rebinding, so the campaign list keeps whatever items it
      // already had.
      if(Process_Name.SelectedValue != "--Select--")
         FunctionClassObj.BindListBox(ref sCampaign_Name, "SELECT Campaign_Id,Campaign_Name FROM Campaign_Master WHERE Status ='True' AND Process_Id = " + Process_Name.SelectedValue  + " ORDER BY Campaign_Name");
   }

   protected void Campaign_Name_SelectedIndexChanged(object sender, EventArgs e)
   {
      string CampaignIds = "";
      for (int i = 0; i < sCampaign_Name.Items.Count; i++)
      {
         if (sCampaign_Name.Items[i].Selected && sCampaign_Name.Items[i].Value != "--Select--")
            if (CampaignIds == "")
               CampaignIds = sCampaign_Name.Items[i].Value;
            else
               CampaignIds = CampaignIds + "," + sCampaign_Name.Items[i].Value;
      }
      if (CampaignIds != "")
      {
         CampaignIds = "IN (" + CampaignIds + ")";
         // The mapping table name is built from the process id, so process 5 reads
         // Campaign_5_Mapping. DISTINCT is needed because one file can map to several selected
         // campaigns.
         FunctionClassObj.BindListBox(ref File_Name, "SELECT DISTINCT File_Master.File_Id,File_Name FROM File_Master JOIN Campaign_" + Process_Name.SelectedValue + "_Mapping C1 ON C1.File_id = File_Master.File_Id WHERE Mark_For_Deletion = 0 AND Campaign_Id " + CampaignIds + " ORDER BY File_Name");
      }

   }

}
