/*
 * Declares the server controls of a log report search form, which lets a user filter records by
 * extension, date and time, caller, called number, several multi-select lists, duration bounds and
 * report type, and starts the search from an image button. ASP.NET fills each protected field with
 * the control whose ID matches its name when the page builds its control tree. Two properties
 * return the current request's profile and application object as their specific types. The class
 * implements the session-state marker interface, so ASP.NET gives the page read-write session
 * access.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Data.SqlClient;
using System.Web.Profile;

public partial class Admin_AMSLogReport : MyDataPage, System.Web.SessionState.IRequiresSessionState
{
    /// <summary>
    /// Each "from" and "to" extension bound pairs a comparison dropdown with a textbox, and has its
    /// own CompareValidator.
    /// </summary>
    protected System.Web.UI.WebControls.DropDownList ddlExtFrom;
    protected System.Web.UI.WebControls.TextBox txtExtentionNo;
    protected System.Web.UI.WebControls.CompareValidator CompareValidator8;
    protected System.Web.UI.WebControls.DropDownList ddlExtTo;
    protected System.Web.UI.WebControls.TextBox txtToExtentionNo;
    protected System.Web.UI.WebControls.CompareValidator CompareValidator9;
    /// <summary>
    /// The selected report type and the search button that submits the filters.
    /// </summary>
    protected System.Web.UI.WebControls.RadioButtonList rbReportType;
    protected System.Web.UI.WebControls.ImageButton imgBtnSearch;
    protected System.Web.UI.WebControls.Panel pnlSearchBtn;
    protected AjaxControlToolkit.AlwaysVisibleControlExtender pnlSearchBtn_AlwaysVisibleControlExtender;
    /// <summary>
    /// Start and end of the date window: a date textbox plus hour and minute dropdowns on each
    /// side, with a comparison operator chosen per side.
    /// </summary>
    protected System.Web.UI.WebControls.DropDownList ddlfromCompare;
    protected System.Web.UI.WebControls.TextBox FromDate;
    protected System.Web.UI.WebControls.DropDownList FromHour;
    protected System.Web.UI.WebControls.DropDownList FromMinut;
    protected System.Web.UI.WebControls.DropDownList ddlToCompare;
    protected System.Web.UI.WebControls.TextBox ToDate;
    protected System.Web.UI.WebControls.DropDownList ToHour;
    protected System.Web.UI.WebControls.DropDownList ToMinute;
    /// <summary>
    /// Caller and called number use the same pattern as the extension bounds: operator dropdown,
    /// value textbox and a CompareValidator for each side.
    /// </summary>
    protected System.Web.UI.WebControls.DropDownList ddlCaller;
    protected System.Web.UI.WebControls.TextBox txtCaller;
    protected System.Web.UI.WebControls.CompareValidator CompareValidator1;
    protected System.Web.UI.WebControls.DropDownList ddlToCaller;
    protected System.Web.UI.WebControls.TextBox txtToCaller;
    protected System.Web.UI.WebControls.CompareValidator CompareValidator2;
    protected System.Web.UI.WebControls.DropDownList ddlCalled;
    protected System.Web.UI.WebControls.TextBox txtCalled;
    protected System.Web.UI.WebControls.CompareValidator CompareValidator3;
    protected System.Web.UI.WebControls.DropDownList ddlToCalled;
    protected System.Web.UI.WebControls.TextBox txtToCalled;
    protected System.Web.UI.WebControls.CompareValidator CompareValidator4;
    /// <summary>
    /// These ListBoxes allow more than one value to be chosen, unlike the single-choice dropdowns
    /// above.
    /// </summary>
    protected System.Web.UI.WebControls.ListBox ddlProcess;
    protected System.Web.UI.WebControls.ListBox ddlCAmpaign;
    protected System.Web.UI.WebControls.ListBox ddlAgentName;
    protected System.Web.UI.WebControls.ListBox ddlCallStatus;
    /// <summary>
    /// Minimum and maximum duration textboxes, each with its own CompareValidator.
    /// </summary>
    protected System.Web.UI.WebControls.TextBox txtMaxDuration;
    protected System.Web.UI.WebControls.CompareValidator CompareValidator6;
    protected System.Web.UI.WebControls.ListBox ddlBreak;
    protected System.Web.UI.WebControls.TextBox txtMinDuration;
    protected System.Web.UI.WebControls.CompareValidator CompareValidator5;
    /// <summary>
    /// Hour and minute range dropdowns, separate from the FromHour/ToHour pair attached to the
    /// dates.
    /// </summary>
    protected System.Web.UI.WebControls.DropDownList ddlFromHr;
    protected System.Web.UI.WebControls.DropDownList ddlFromMin;
    protected System.Web.UI.WebControls.DropDownList ddlToHr;
    protected System.Web.UI.WebControls.DropDownList ddlToMin;
    protected System.Web.UI.WebControls.DropDownList Duration;
    protected System.Web.UI.WebControls.Label Label1;
    protected System.Web.UI.WebControls.Label Label3;
    protected System.Web.UI.WebControls.Label Label2;
    protected System.Web.UI.WebControls.Label Label4;
    protected System.Web.UI.WebControls.Label lblMessage;
    /// <summary>
    /// Calendar pickers, presumably for the two date textboxes.
    /// </summary>
    protected AjaxControlToolkit.CalendarExtender CalendarExtender1;
    protected AjaxControlToolkit.CalendarExtender CalendarExtender2;
    /// <summary>
    /// Callout extenders show the numbered CompareValidators' messages beside the inputs they
    /// check.
    /// </summary>
    protected AjaxControlToolkit.ValidatorCalloutExtender ValidatorCalloutExtender1;
    protected AjaxControlToolkit.ValidatorCalloutExtender ValidatorCalloutExtender2;
    protected AjaxControlToolkit.ValidatorCalloutExtender ValidatorCalloutExtender3;
    protected AjaxControlToolkit.ValidatorCalloutExtender ValidatorCalloutExtender4;
    protected AjaxControlToolkit.ValidatorCalloutExtender ValidatorCalloutExtender5;
    protected AjaxControlToolkit.ValidatorCalloutExtender ValidatorCalloutExtender6;
    protected AjaxControlToolkit.ValidatorCalloutExtender ValidatorCalloutExtender8;
    protected AjaxControlToolkit.ValidatorCalloutExtender ValidatorCalloutExtender9;
    protected System.Web.UI.UpdatePanel UpdatePanel1;
    
    /// <summary>
    /// Hides an inherited member of the same name, so code in this class gets the profile as
    /// DefaultProfile rather than as a base type.
    /// </summary>
    protected new DefaultProfile Profile
    {
        get
        {
            // The cast throws InvalidCastException if the request's profile is not a
            // DefaultProfile.
            return (DefaultProfile)Context.Profile;
        }
    }
    
    /// <summary>
    /// Gives typed access to the running application object, so its own members can be used without
    /// a cast at each call site.
    /// </summary>
    protected new ASP.global_asax ApplicationInstance
    {
        get
        {
            // The cast throws InvalidCastException if the application instance is not an
            // ASP.global_asax.
            return (ASP.global_asax)Context.ApplicationInstance;
        }
    }
}
