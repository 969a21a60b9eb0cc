public partial class CreateArchive
{
    protected global::System.Web.UI.WebControls.DropDownList Process_Name;
    protected global::System.Web.UI.WebControls.DropDownList sCampaign_Name;
    protected global::System.Web.UI.WebControls.TextBox File_Id;
    protected global::System.Web.UI.WebControls.TextBox File_Id_To;
    protected global::System.Web.UI.WebControls.GridView gvFileName;
    protected global::System.Web.UI.WebControls.TextBox Admin_Password;
    protected global::AjaxControlToolkit.ModalPopupExtender Modalpopupextender2;
    protected global::System.Web.UI.WebControls.Label lblAddRight;
    protected global::System.Web.UI.WebControls.Label lblEditRight;
    protected global::System.Web.UI.WebControls.Label lblDelRight;
}
