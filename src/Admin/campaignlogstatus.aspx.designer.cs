public partial class CampaignLogStatus
{
    protected global::System.Web.UI.WebControls.GridView gvCampaign;
    protected global::System.Web.UI.WebControls.Label lblQuery;
}
