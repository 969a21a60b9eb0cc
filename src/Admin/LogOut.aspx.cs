using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

public partial class LogOut : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            try
            {
                try
                {
                    FunciotnClass objFun = new FunciotnClass();
                    MyDataPage myDataPage = new MyDataPage();
                    // The logout state is recorded first, while the session still holds the
                    // agent's values.
                    myDataPage.UpdateCRMState("Logout");

                    Session["Agent_Name"] = null;
                    // The row is matched on the client's remote address and the session's
                    // extension, so it must run before the session is abandoned.
                    objFun.ExecuteCommand("UPDATE Admin_Extention_Master SET Agent_Name = NULL,Campaign_Id = NULL,Caller_Id = NULL,Called_No = NULL,Log_In_Time = NULL,Break_Name = NULL WHERE Computer_Name = '" + Request.ServerVariables["remote_addr"].Replace("'", "''") + "' AND Extention_No ='" + Convert.ToString(Session["Extention_No"]).Replace("'", "''") + "'");
                }
                catch
                {
                }
            }
            finally
            {
                // Signing out and redirecting in the finally block ends the session and sends the
                // browser to the login page even when a logout step throws, because the inner catch
                // swallows every exception.
                FormsAuthentication.SignOut();
                Session.Abandon();
                Session.RemoveAll();
                Response.Redirect("~/Login.aspx?Status=Logout");
            }
        }
    }
