public partial class _Login
{
    protected global::System.Web.UI.WebControls.TextBox txtUserName;
    protected global::System.Web.UI.WebControls.TextBox txtPassword;
    protected global::System.Web.UI.WebControls.TextBox txtAgentName;
    protected global::System.Web.UI.WebControls.TextBox txtAgentPassword;
    protected global::System.Web.UI.WebControls.DropDownList ddlExtention;
    protected global::System.Web.UI.WebControls.DropDownList ddlProcess;
    protected global::System.Web.UI.WebControls.DropDownList ddlCampaign;
    protected global::System.Web.UI.WebControls.Label lblMessage;
}
