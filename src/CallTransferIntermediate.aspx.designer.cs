public partial class CallTransferIntermediate
{
    protected global::System.Web.UI.WebControls.Label ErrorMessage;
    protected global::System.Web.UI.WebControls.Label lblPhoneNo;
    protected global::System.Web.UI.WebControls.Label lblcallmode;
    protected global::System.Web.UI.WebControls.GridView gvIntermediateData;
    protected global::System.Web.UI.HtmlControls.HtmlTable SoftwareBackColor;
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl ShowError;
}
