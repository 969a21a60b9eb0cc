public partial class cp_ProcessCreation
{
    protected global::System.Web.UI.WebControls.TextBox txtPid;
    protected global::System.Web.UI.WebControls.GridView gvMaster;
    protected global::System.Web.UI.WebControls.GridView gvLog;
}
