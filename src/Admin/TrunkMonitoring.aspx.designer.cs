public partial class TrunkMonitoring
{
    protected global::System.Web.UI.WebControls.DropDownList Trunk_Group;
    protected global::System.Web.UI.WebControls.ListBox Process_Name;
    protected global::System.Web.UI.WebControls.ListBox Campaign_Name;
    protected global::System.Web.UI.WebControls.TextBox PRI_No_From;
    protected global::System.Web.UI.WebControls.TextBox PRI_No_To;
    protected global::System.Web.UI.WebControls.TextBox Extention_No_From;
    protected global::System.Web.UI.WebControls.TextBox Extention_No_To;
    protected global::System.Web.UI.WebControls.DropDownList Call_Status;
    protected global::System.Web.UI.WebControls.TextBox DID_No;
    protected global::System.Web.UI.WebControls.TextBox Caller_Id;
    protected global::System.Web.UI.WebControls.Label lblMessage;
    protected global::System.Web.UI.WebControls.Label lblAddRight;
    protected global::System.Web.UI.WebControls.Label lblEditRight;
    protected global::System.Web.UI.WebControls.Label lblDelRight;
}
