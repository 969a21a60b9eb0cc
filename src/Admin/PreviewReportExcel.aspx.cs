/*
 * Builds an Excel query (.dqy) file and sends it as a download. The SQL comes either from the
 * session or from a saved custom report picked by the Report_Id query string. It replaces the
 * ##SQL_Query## token in the template read from Company_Setup, and the result is written under
 * ExcelTemp, streamed, then deleted.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using System.IO;

public partial class PreviewReportExcel : System.Web.UI.Page
{
    public FunciotnClass FunciotnClassObj = new FunciotnClass();

    protected void Page_Load(object sender, EventArgs e)
    {
        try
        {
            if (Request.QueryString["Report_Id"] == null)
            {
                // Without both session values only a message is shown and no file is made.
                if (Session["searchQuery"] == null || Session["reportHeading"] == null)
                {
                    lblMessage.Text = "Search Query Not Found!!";
                }
                else
                {
                    string strSqlQry = Session["searchQuery"].ToString();
                    string strReportName = Session["reportHeading"].ToString();
                    // A time stamp down to hundredths of a second keeps the file names of separate
                    // requests apart.
                    string strDateTime = System.DateTime.Now.ToString("ddMMyyyHHmmssff");
                    string QueryFilePath = Server.MapPath("~//ExcelTemp//CRMReportQuery" + strDateTime + ".dqy");
                    string strText = FunciotnClassObj.ExecuteScalarString("SELECT PreviewReportExcel_Text FROM Company_Setup").Replace("##SQL_Query##", strSqlQry);
                    string[] lines = { strText };
                    System.IO.File.WriteAllLines(QueryFilePath, lines);
                    SendQueryFile(QueryFilePath, "CRMReportQuery" + strDateTime + ".dqy");
                }
            }
            else
            {
                // Single quotes in the id are doubled so the value stays inside the SQL string
                // literal.
                string strSqlQry = FunciotnClassObj.ExecuteScalarString("SELECT Report_Query FROM Custom_Report_Master WHERE Report_ID ='" + Request.QueryString["Report_Id"].Replace("'", "''") + "'");
                // Each 1=1 in the saved query gets the session condition after it, so "WHERE 1=1"
                // with " AND A=1" becomes "WHERE  1=1  AND A=1"; a missing condition throws into
                // the catch below.
                strSqlQry = strSqlQry.Replace("1=1", " 1=1 " + Session["Custom_Report_Condition"].ToString());
                // Convert.ToString turns a missing user name into an empty string instead of
                // throwing.
                strSqlQry = strSqlQry.Replace("$$SESSION_USER_NAME$$", Convert.ToString(Session["UserName"]));
                string strReportName = FunciotnClassObj.ExecuteScalarString("SELECT Report_Name FROM Custom_Report_Master WHERE Report_ID ='" + Request.QueryString["Report_Id"].Replace("'", "''") + "'");
                string strDateTime = System.DateTime.Now.ToString("ddMMyyyHHmmssff");
                string QueryFilePath = Server.MapPath("~//ExcelTemp//CRMReportQuery" + strDateTime + ".dqy");
                string strText = FunciotnClassObj.ExecuteScalarString("SELECT PreviewReportExcel_Text FROM Company_Setup").Replace("##SQL_Query##", strSqlQry);
                string[] lines = { strText };
                System.IO.File.WriteAllLines(QueryFilePath, lines);
                SendQueryFile(QueryFilePath, "CRMReportQuery" + strDateTime + ".dqy");
            }
        }
        catch (Exception ex)
        {
            lblMessage.Text = lblMessage.Text + ex.Message;
        }
    }

    // The query file is sent as a download and removed, so it never stays in the web folder.
    void SendQueryFile(string p_strPath, string p_strFileName)
    {
        Response.Clear();
        Response.ContentType = "application/octet-stream";
        Response.AddHeader("Content-Disposition", "attachment; filename=" + p_strFileName);
        // Passing true reads the file into memory first, which lets the next line delete it before
        // the response ends.
        Response.WriteFile(p_strPath, true);
        File.Delete(p_strPath);
        Response.End();
    }
}
