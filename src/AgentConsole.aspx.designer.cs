public partial class AgentConsole
{
    protected global::System.Web.UI.WebControls.Image Company_Logo;
    protected global::System.Web.UI.WebControls.Label lblSoftwareVersion;
    protected global::System.Web.UI.WebControls.Label ErrorMessage;
    protected global::System.Web.UI.WebControls.Label lblLoinId;
    protected global::System.Web.UI.WebControls.Label lblExtentionNo;
    protected global::System.Web.UI.WebControls.Label lblExtentionStatus;
    protected global::System.Web.UI.WebControls.Label lblCampaign;
    protected global::System.Web.UI.WebControls.Label lblTerminal;
    protected global::System.Web.UI.WebControls.Label lblLoginTime;
    protected global::System.Web.UI.WebControls.Label lblBreakTime;
    protected global::System.Web.UI.WebControls.Label lblwrap;
    protected global::System.Web.UI.WebControls.Button btnTime;
    protected global::System.Web.UI.Timer Timer1;
    protected global::System.Web.UI.UpdatePanel UpdatePanel2;
    protected global::AjaxControlToolkit.TabContainer TabContainer1;
    protected global::System.Web.UI.WebControls.GridView gvDispositionCampaign;
    protected global::System.Web.UI.WebControls.GridView gvDispositionToday;
    protected global::System.Web.UI.WebControls.GridView gvMissedCall;
    protected global::System.Web.UI.WebControls.TextBox Callback_Date;
    protected global::System.Web.UI.WebControls.DropDownList Callback_DateHr;
    protected global::System.Web.UI.WebControls.DropDownList Callback_DateMM;
    protected global::System.Web.UI.WebControls.TextBox Callback_DateFrom;
    protected global::System.Web.UI.WebControls.DropDownList Callback_DateFromHr;
    protected global::System.Web.UI.WebControls.DropDownList Callback_DateFromMm;
    protected global::System.Web.UI.WebControls.GridView gvCallBack;
    protected global::System.Web.UI.WebControls.Literal LiteralScript;
    protected global::System.Web.UI.WebControls.Label Hide_Phone_No;
    protected global::System.Web.UI.HtmlControls.HtmlTable SoftwareBackColor;
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl ShowError;
}
