public partial class Admin_AddExtention
{
    protected global::System.Web.UI.WebControls.DropDownList Extention_No;
    protected global::System.Web.UI.WebControls.TextBox From_Top;
    protected global::System.Web.UI.WebControls.TextBox From_Left;
    protected global::System.Web.UI.WebControls.TextBox Alternate_No;
    protected global::System.Web.UI.WebControls.Label lblAddRight;
    protected global::System.Web.UI.WebControls.Label lblEditRight;
    protected global::System.Web.UI.WebControls.Label lblDelRight;
}
