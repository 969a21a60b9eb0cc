public partial class Admin_AboutUs
{
    protected global::System.Web.UI.WebControls.Label lblVersion;
    protected global::System.Web.UI.WebControls.Label lblRegisteredTo;
    protected global::System.Web.UI.WebControls.Label lblLastUpdated;
    protected global::System.Web.UI.WebControls.Label lblLatestUpdate;
}
