public partial class AfterSavePcTech
{
    protected System.Web.UI.WebControls.Label Client_Id;
    protected System.Web.UI.WebControls.Label Label1;
    protected System.Web.UI.WebControls.Label Label2;
    protected System.Web.UI.HtmlControls.HtmlForm form1;
}
