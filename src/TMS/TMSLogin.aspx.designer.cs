public partial class TMS_TMSLogin
{
    protected global::System.Web.UI.HtmlControls.HtmlLink Link1;
    protected global::System.Web.UI.HtmlControls.HtmlLink Link2;
    protected global::System.Web.UI.HtmlControls.HtmlHead Head1;
    protected global::System.Web.UI.ScriptManager ScriptManager1;
    protected global::System.Web.UI.WebControls.Image Company_Logo;
    protected global::System.Web.UI.WebControls.Label ErrorMessage;
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl ShowError;
    protected global::System.Web.UI.WebControls.TextBox TMSUserName;
    protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldAdminUserName;
    protected global::System.Web.UI.WebControls.TextBox TMSPassword;
    protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldAdminPassword;
    protected global::System.Web.UI.WebControls.Label lblMessage1;
    protected global::System.Web.UI.WebControls.Button AdminLogin;
    protected global::AjaxControlToolkit.ValidatorCalloutExtender ValidatorCalloutExtender3;
    protected global::AjaxControlToolkit.ValidatorCalloutExtender ValidatorCalloutExtender4;
    protected global::AjaxControlToolkit.TabPanel TabPanel2;
    protected global::AjaxControlToolkit.TabContainer TabContainer1;
    protected global::System.Web.UI.WebControls.HyperLink HyperLink1;
    protected global::System.Web.UI.UpdatePanel UpdatePanel1;
    protected global::System.Web.UI.HtmlControls.HtmlForm form2;
}
