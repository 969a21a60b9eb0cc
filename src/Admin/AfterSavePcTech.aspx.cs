/*
 * On first load with non-empty MasterId, Pid and Disposition query values, looks up a customer's
 * name, phone and client id in a table chosen by Pid and shows them HTML-encoded in three labels.
 * A non-SALE disposition also queues a script that closes the window.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data;

public partial class AfterSavePcTech : System.Web.UI.Page
{

    FunciotnClass FunciotnClassObj = new FunciotnClass();
    DataTable dt = new DataTable();
    protected void Page_Load(object sender, EventArgs e)
    {

        if (!IsPostBack && Request.QueryString["MasterId"] != null && Request.QueryString["MasterId"] != "" && Request.QueryString["Pid"] != null && Request.QueryString["Pid"] != "" && Request.QueryString["Disposition"] != null && Request.QueryString["Disposition"] != "")
        {
            // The comparison ignores case; the lookup below still runs after the close script is
            // registered.
            if (Request.QueryString["Disposition"].ToUpper() != "SALE")
            {
                System.Threading.Thread.Sleep(1000);
                ScriptManager.RegisterClientScriptBlock(this, this.GetType(), "Script", "this.close();", true);
            }

            string pid = Request.QueryString["Pid"];
            // Quotes are doubled because masterId sits inside a quoted SQL literal.
            string masterId = Request.QueryString["MasterId"].Replace("'", "''");
            // Pid becomes part of the table name, e.g. "7" gives Process_7_Master, so any
            // non-alphanumeric character returns with the labels left unset.
            if (!pid.All(char.IsLetterOrDigit))
            {
                return;
            }

            dt = FunciotnClassObj.GetData("SELECT Customer_Name,Phone_No FROM Process_" + pid + "_Master Where Master_Id ='" + masterId + "'");

            if (dt.Rows.Count > 0)
            {

                // The client id comes from a separate TOP 1 query on the same Master_Id.
                Client_Id.Text = HttpUtility.HtmlEncode(FunciotnClassObj.ExecuteScalarString("SELECT TOP 1 Client_Id FROM Process_" + pid + "_Master WHERE Master_Id ='" + masterId + "'"));
                Label1.Text = HttpUtility.HtmlEncode(dt.Rows[0]["Customer_Name"].ToString());
                Label2.Text = HttpUtility.HtmlEncode(dt.Rows[0]["Phone_No"].ToString());

            }
        }
    }
}
