public partial class ExtentionMonitor
{
    protected global::System.Web.UI.WebControls.Button Button1;
    protected global::System.Web.UI.Timer Timer1;
    protected global::System.Web.UI.WebControls.TextBox TextBox1;
}
