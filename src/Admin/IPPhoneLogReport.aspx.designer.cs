public partial class Admin_IPPhoneLogReport
{
    protected global::System.Web.UI.WebControls.ListBox ddlProcess;
    protected global::System.Web.UI.WebControls.ListBox ddlCAmpaign;
    protected global::System.Web.UI.WebControls.ListBox ddlAgentName;
    protected global::System.Web.UI.WebControls.DropDownList ddlfromCompare;
    protected global::System.Web.UI.WebControls.TextBox FromDate;
    protected global::System.Web.UI.WebControls.DropDownList FromHour;
    protected global::System.Web.UI.WebControls.DropDownList FromMinut;
    protected global::System.Web.UI.WebControls.DropDownList ddlToCompare;
    protected global::System.Web.UI.WebControls.TextBox ToDate;
    protected global::System.Web.UI.WebControls.DropDownList ToHour;
    protected global::System.Web.UI.WebControls.DropDownList ToMinute;
    protected global::System.Web.UI.WebControls.DropDownList ddlExtFrom;
    protected global::System.Web.UI.WebControls.TextBox txtExtentionNo;
    protected global::System.Web.UI.WebControls.DropDownList ddlExtTo;
    protected global::System.Web.UI.WebControls.TextBox txtToExtentionNo;
    protected global::System.Web.UI.WebControls.RadioButtonList XliteStatus;
    protected global::System.Web.UI.WebControls.RadioButtonList rbReportType;
    protected global::System.Web.UI.WebControls.RadioButtonList ReportTo;
}
