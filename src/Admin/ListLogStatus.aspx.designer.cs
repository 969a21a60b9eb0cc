public partial class Admin_ListLogStatus
{
    protected global::System.Web.UI.WebControls.ListBox San_FileName;
    protected global::System.Web.UI.WebControls.GridView gvCampaign;
    protected global::System.Web.UI.WebControls.Label lblQuery;
}
