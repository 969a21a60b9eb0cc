/*
 * Runs the shared admin page frame. On each request it redirects users with no UserId in session,
 * sets up the error and message banners, and shows the current page title and the user's
 * favourites. Content pages call DisplayError or DisplayMessage to show a banner and start Timer1,
 * whose tick hides and clears both banners. BindMenu builds a rights-based menu with a Home entry
 * first.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.Profile;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

public partial class Administrator_MasterPage : System.Web.UI.MasterPage
{
    FunciotnClass functionClassObj = new FunciotnClass();

    protected void Page_Load(object sender, EventArgs e)
    {
        if (Session["UserId"] == null)
        {
            // Passing true ends the response here, so nothing below runs for a request without a
            // session user.
            Response.Redirect("~/Admin/LoginMessage.aspx",true);
        }
        if (Request.UserAgent.IndexOf("AppleWebKit") > 0)
        {
            Request.Browser.Adapters.Clear();
        }
        // The flag is cleared once used, so the error banner stays up for one load only. Otherwise
        // both banners start hidden until a Display call later in the request.
        if (Convert.ToBoolean(Session["showErrorVisible"]))
        {
            ShowError.Visible = true;
            Session["showErrorVisible"] = null;
        }
        else
        {
            ShowError.Visible = false;
            ShowMessage.Visible = false;
        }

        // The logo and top menu are fetched only on the first load, not on postbacks.
        if (!IsPostBack)
        {
            Company_Logo.ImageUrl = functionClassObj.ExecuteScalarString("SELECT TOP 1 Company_Logo FROM Company_Setup");
            functionClassObj.getTopMenuElements(ref Menu1, Convert.ToString(Session["UserId"]), Convert.ToString(Session["isSuperAdmin"]) == "True");
            
        }
        // The file name of the requested path is matched against Form_Url. For example,
        // /Admin/Users.aspx gives Users.aspx, with quotes doubled for the SQL literal.
        lblPageName.Text = functionClassObj.ExecuteScalarString("SELECT Menu_Name FROM Menu_Master WHERE Form_Url = '" + System.IO.Path.GetFileName(HttpContext.Current.Request.Url.AbsolutePath).Replace("'", "''") + "'");

        DataTable dtFavorite = functionClassObj.GetData("SELECT Form_Url,Menu_Name,Left_Icon_Url From Menu_Master JOIN User_favorite_Menu ON User_favorite_Menu.Form_Id = Menu_Master.Form_Id Where isFavorite = 1 AND RegisteredModule = 1 and User_Id = '" + Convert.ToString(Session["UserId"]).Replace("'", "''") + "' ORDER BY User_favorite_Menu.ORDER_No");
        // With no favourite rows the list is bound only when it still shows some, to clear them.
        if (dtFavorite.Rows.Count > 0 || dlFavorite.Items.Count > 0)
        {
            dlFavorite.DataSource = dtFavorite;
            dlFavorite.DataBind();
        }



    }

    /// <summary>
    /// Makes the given control cause a full page postback instead of a partial one.
    /// </summary>
    public void registerpostback(Control trigger)
    {
        ScriptManager1.RegisterPostBackControl(trigger);
    }

    public void DisplayError(string error)
    {
        ShowError.Visible = true;
        ErrorMessage.Text = error;
        // Starts the timer whose tick hides the banner again.
        Timer1.Enabled = true;
    }

    public void DisplayMessage(string message)
    {
        ShowMessage.Visible = true;
        lblMessage.Text = message;
        Timer1.Enabled = true;
    }

    /// <summary>
    /// Clears both banners at once and stops itself, so a message lasts one timer interval.
    /// </summary>
    protected void Timer1_Tick(object sender, EventArgs e)
    {
        ShowMessage.Visible = ShowError.Visible = false;
        ErrorMessage.Text = lblMessage.Text = string.Empty;
        Timer1.Enabled = false;
    }

    protected void BindMenu()
    {
        DataTable dtMenu;
        // User id 1 gets every registered entry regardless of rights. An entry with no
        // Sub_Menu_Name moves up a level, showing its Menu_Name as Sub_Menu_Type with a null
        // Menu_Name.
        if (Convert.ToString(Session["UserId"]) == "1")
        {
            dtMenu = functionClassObj.GetData("SELECT  Left_Icon_Url,Menu_Type,ISNULL(Convert(Varchar,Sub_Menu_Name),Menu_Name) Sub_Menu_Type,CASE WHEN Sub_Menu_Name IS NULL THEN NULL ELSE Menu_Name END Menu_Name,'../Admin/'+Form_Url Form_Url  FROM Menu_Master WHERE RegisteredModule = 1 AND Menu_Type IS NOT NULL "
               + "ORDER BY CASE WHEN Menu_Type = 'MASTER' THEN 1 WHEN Menu_Type = 'Transaction' THEN 2 "
                 + "WHEN Menu_Type = 'TMSMaster' THEN 3 WHEN Menu_Type = 'CMSMaster' THEN 4 WHEN Menu_Type = 'CaseAssignment' THEN 5"
                 + " WHEN Menu_Type = 'Attendance' THEN 6 WHEN Menu_Type = 'Report' THEN 7 ELSE" +
                   " 8 END,Menu_Master.Sub_Menu_Type,Order_No");
        }
        else
        {
            // Other users see only forms their Rights_Master rows open.
            dtMenu = functionClassObj.GetData("SELECT Left_Icon_Url,Menu_Type,Sub_Menu_Type,Menu_Name ,'../Admin/'+Form_Url Form_Url  FROM Rights_Master JOIN Menu_Master ON Rights_Master.Form_Id = Menu_Master.Form_Id"
                     + " WHERE Form_Open = 1 AND User_Id = '" + Convert.ToString(Session["UserId"]).Replace("'", "''") + "' ORDER BY Sub_Menu_Type,Order_No");
        }
        // The row has only Menu_Type and Form_Url, so it becomes a first top-level item linking to
        // Home.aspx.
        DataRow homeRow = dtMenu.NewRow();
        homeRow["Menu_Type"] = "Home";
        homeRow["Form_Url"] = "../Admin/Home.aspx";
        dtMenu.Rows.InsertAt(homeRow, 0);
        Menu1.DataSource = dtMenu;
        // The pipe-separated fields set the menu levels in order: type, sub type, name.
        Menu1.DataFields = "Menu_Type|Sub_Menu_Type|Menu_Name";
        EO.Web.DataBinding dataBinding = new EO.Web.DataBinding();
        EO.Web.DataBinding iconBinding = new EO.Web.DataBinding();
        dataBinding.DataField = "Form_Url";
        dataBinding.Property = "NavigateUrl";
        iconBinding.DataField = "Left_Icon_Url";
        iconBinding.Property = "LeftIcon-Url";
        Menu1.EnableKeyboardNavigation = true;
        Menu1.Bindings.Add(dataBinding);
        Menu1.Bindings.Add(iconBinding);
        Menu1.DataBind();
    }
}
