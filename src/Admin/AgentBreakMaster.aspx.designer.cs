public partial class Admin_AgentBreakMaster
{
    protected global::AjaxControlToolkit.TabContainer TabContainer1;
    protected global::System.Web.UI.WebControls.TextBox Emergency_Name;
    protected global::System.Web.UI.WebControls.TextBox Phone_No;
    protected global::System.Web.UI.WebControls.ImageButton imgBtnAdd;
    protected global::System.Web.UI.WebControls.ImageButton imgBtnSave;
    protected global::System.Web.UI.WebControls.ImageButton imgBtnCancel;
    protected global::System.Web.UI.WebControls.ImageButton imgBtnDelete;
    protected global::System.Web.UI.WebControls.ImageButton imgBtnFirst;
    protected global::System.Web.UI.WebControls.ImageButton imgBtnPrevious;
    protected global::System.Web.UI.WebControls.ImageButton imgBtnNext;
    protected global::System.Web.UI.WebControls.ImageButton imgBtnLast;
    protected global::System.Web.UI.WebControls.Label lblMode;
    protected global::System.Web.UI.WebControls.Label lblCurrentPosition;
    protected global::System.Web.UI.WebControls.Label lblRowId;
    protected global::System.Web.UI.WebControls.Label lblBreakId;
    protected global::System.Web.UI.WebControls.Label lblAddRight;
    protected global::System.Web.UI.WebControls.Label lblEditRight;
    protected global::System.Web.UI.WebControls.Label lblDelRight;
    protected global::System.Web.UI.WebControls.DropDownList ddSearch;
    protected global::System.Web.UI.WebControls.DropDownList Search_Opr1;
    protected global::System.Web.UI.WebControls.TextBox txtSearch;
    protected global::System.Web.UI.WebControls.RadioButtonList RadioButtonList1;
    protected global::System.Web.UI.WebControls.DropDownList ddSearch1;
    protected global::System.Web.UI.WebControls.DropDownList Search_Opr2;
    protected global::System.Web.UI.WebControls.TextBox txtSearch1;
    protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator2;
    protected global::System.Web.UI.WebControls.ImageButton printExcel;
    protected global::System.Web.UI.WebControls.ImageButton printWord;
    protected global::System.Web.UI.WebControls.DataGrid dgvSearchGrid;
}
