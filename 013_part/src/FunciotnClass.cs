using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

public class FunciotnClass
{
    public FunciotnClass()
    {
    }
    /// <summary>
    /// Runs the given SQL text unchanged through a new Database instance on each call.
    /// </summary>
    public DataTable GetData(string p_strSQL)
    {
        return ( (new Database()).ProcessQuery(p_strSQL));
    }
}
