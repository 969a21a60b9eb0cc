/*
 * Loads menu names from MENU_MASTER into a grouped drop-down on first load, then echoes the chosen
 * form id and name into the response when the selection changes.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Security.Cryptography;


public partial class SOS_test : MyDataPage
{
    protected void Page_Load(object sender, EventArgs e)
    {
        // Binding only on the first request keeps the user's selection; rebinding on postback
        // would reset it before the change handler reads it.
        if (!IsPostBack)
        {

            GroupDropDownList1.DataSource = FunctionClassObj.GetData("SELECT MENU_NAME,MENU_TYPE,FORM_ID FROM MENU_MASTER ORDER BY MENU_TYPE,MENU_NAME");
            GroupDropDownList1.DataTextField = "MENU_NAME";
            GroupDropDownList1.DataValueField = "FORM_ID";
            GroupDropDownList1.DataGroupField = "MENU_TYPE";
            GroupDropDownList1.DataBind();
        }
    }

   
    protected void GroupDropDownList1_SelectedIndexChanged(object sender, EventArgs e)
    {
        // Output looks like "FORM_ID;MENU_NAME", since the value field is FORM_ID and the item
        // prints its text.
        Response.Write(GroupDropDownList1.SelectedValue+";"+GroupDropDownList1.SelectedItem);
    }

}
