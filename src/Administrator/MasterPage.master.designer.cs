public partial class Administrator_MasterPage
{
    protected global::System.Web.UI.HtmlControls.HtmlHead Head1;
    protected global::System.Web.UI.ScriptManager ScriptManager1;
    protected global::AjaxControlToolkit.AlwaysVisibleControlExtender AlwaysVisibleControlExtender1;
    protected global::System.Web.UI.WebControls.Image Company_Logo;
    protected global::EO.Web.Menu Menu1;
    protected global::System.Web.UI.WebControls.Label lblPageName;
    protected global::System.Web.UI.WebControls.ContentPlaceHolder ContentPlaceHolder2;
    protected global::System.Web.UI.WebControls.Label lblMessage;
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl ShowMessage;
    protected global::System.Web.UI.WebControls.Label ErrorMessage;
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl ShowError;
    protected global::System.Web.UI.Timer Timer1;
    protected global::System.Web.UI.UpdatePanel UpdatePanel3;
    protected global::System.Web.UI.WebControls.Panel Panel1;
    protected global::System.Web.UI.WebControls.ContentPlaceHolder ContentPlaceHolder1;
    protected global::System.Web.UI.HtmlControls.HtmlForm form1;
    protected global::System.Web.UI.WebControls.DataList dlFavorite;
}
