/*
 * An admin page that edits the FROM_TOP, FROM_LEFT and ALT_No values of one row in
 * Admin_Extention_Master. On first load the dropdown lists extensions with NO_CRM equal to 1.
 * Choosing one copies its stored values into the text boxes, and Save validates them and writes
 * them back.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.OleDb;

public partial class Admin_AddExtention : MyDataPage
{
    protected void Page_Load(object sender, EventArgs e)
    {
        // Runs on every request, postbacks included, passing the page's file name, that name
        // without extension and the session UserId, and filling the add, edit and delete right
        // labels by reference.
        base.IsAuthenticatedUser(System.IO.Path.GetFileName(HttpContext.Current.Request.Url.AbsolutePath), System.IO.Path.GetFileNameWithoutExtension(HttpContext.Current.Request.Url.AbsolutePath), Convert.ToString(Session["UserId"]), ref lblAddRight, ref lblEditRight, ref lblDelRight);

        if (!IsPostBack)
        {
            // Bound only on first load, so the user's selection survives postbacks; the extension
            // number serves as both value and text.
            FunctionClassObj.BindDropDown(ref Extention_No, "SELECT EXTENTION_NO,EXTENTION_NO FROM Admin_Extention_Master Where NO_CRM=1");
        }
    }
    protected void imgBtnSave_Click(object sender, ImageClickEventArgs e)
    {
        try
        {

            // An index of 0 or -1 counts as no extension chosen.
            if (Extention_No.SelectedIndex <= 0)
            {
                Master.DisplayError("Extention No. Required !!");
                return;
            }
            if (FunctionClassObj.StringToInt(From_Top.Text) <= 0)
            {
                Master.DisplayError("From Top Required !!");
                return;
            }

            if (FunctionClassObj.StringToInt(From_Left.Text) <= 0)
            {
                Master.DisplayError("From Left Required !!");
                return;
            }

            // Numbers go in unquoted, while text values have single quotes doubled to fit inside
            // SQL string literals.
            FunctionClassObj.ExecuteCommand("UPDATE Admin_Extention_Master SET FROM_TOP="+FunctionClassObj.StringToInt(From_Top.Text)+",FROM_LEFT=" +FunctionClassObj.StringToInt(From_Left.Text)+",ALT_No='"+Alternate_No.Text.Trim().Replace("'","''")+"' WHERE EXtention_No='"+Extention_No.SelectedValue.Replace("'","''") +"'");

            Master.DisplayMessage("Extension No. " + Extention_No.SelectedValue + " updated.");
        }
        catch (Exception ex)
        {
            // Database or conversion errors are shown to the user instead of propagating.
            Master.DisplayError(ex.Message);
        }   
    }

    protected void imgBtnCancel_Click(object sender, ImageClickEventArgs e)
    {
        // Clears the form only; nothing is written to the table.
        Extention_No.SelectedIndex = 0;
        From_Top.Text = From_Left.Text=Alternate_No.Text = "";
    }
    protected void Process_Name_SelectedIndexChanged(object sender, EventArgs e)
    {
        // Only the first matching row is used, and no match empties all three boxes.
        dtTemp = FunctionClassObj.GetData("SELECT From_Top,From_Left,Alt_No FROM Admin_Extention_Master WHERE Extention_No='" + Extention_No.SelectedValue.Replace("'", "''") + "'");
        if (dtTemp.Rows.Count > 0)
        {
            From_Top.Text = dtTemp.Rows[0]["From_Top"].ToString();
            From_Left.Text = dtTemp.Rows[0]["From_Left"].ToString();
            Alternate_No.Text = dtTemp.Rows[0]["Alt_No"].ToString();
        }
        else
        {
            From_Top.Text =From_Left.Text= Alternate_No.Text = "";
        }
    }
}
