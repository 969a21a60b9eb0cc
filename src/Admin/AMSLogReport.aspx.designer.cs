public partial class Admin_AMSLogReport
{
    protected global::System.Web.UI.WebControls.RadioButtonList rbBreakTime;
    protected global::System.Web.UI.WebControls.RadioButtonList ReportTo;
}
