/*
 * Each request copies every row of Admin_Extention_Master into Extention_Monitor, stamped with the
 * server time and the seconds since Last_Time, then reads the same rows back. It writes them into
 * the response as HTML and into TextBox1 as plain text. Page_Load does not check IsPostBack, so
 * every postback, including a button click, stores another snapshot. A button turns Timer1 on and
 * off; the tick handler itself is empty.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

public partial class ExtentionMonitor : System.Web.UI.Page
{
    FunciotnClass FunctionClassObj = new FunciotnClass();
    DataTable dtTemp = new DataTable();

    /// <summary>
    /// One batch with two statements: the INSERT logs the snapshot and the SELECT supplies the
    /// returned rows. The SELECT's column order (Server_Time at 5, Duration at 6) is what the
    /// indexes below read. For example, Last_Time 10:00:00 and GETDATE() 10:02:30 give a Duration
    /// of 150.
    /// </summary>
    string sqlString="INSERT INTO "
                + "Extention_Monitor(Agent_Name,Extention_No,State,CRM_State,Last_Time,Duration,Server_Time)"
                + "SELECT Agent_Name,Extention_No,State,CRM_State,Last_Time,datediff(ss,Last_Time,Getdate()),GETDATE() Server_Time "
                + "FROM Admin_Extention_Master;" 
                + "SELECT Agent_Name,Extention_No,State,CRM_State,Last_Time,Getdate() Server_Time, datediff(ss,Last_Time,Getdate()) Duration FROM Admin_Extention_Master";
    protected void Page_Load(object sender, EventArgs e)
    {
        dtTemp =FunctionClassObj.GetData(sqlString);
      for (int counter=0;counter<dtTemp.Rows.Count;counter++)
        {
            Response.Write(counter + "<b> Agent_Name : </b>&nbsp;" + dtTemp.Rows[counter][0].ToString()
                       + " <b>Extention_No :</b> &nbsp;" + dtTemp.Rows[counter][1].ToString()
                       + " <b>State : </b>&nbsp;" + dtTemp.Rows[counter][2].ToString()
                       + " <b>CRM_State : </b>&nbsp;" + dtTemp.Rows[counter][3].ToString()
                       + " <b>Last_Time : </b>&nbsp;" + dtTemp.Rows[counter][4].ToString()
                       + " <b>Server_Time : </b>&nbsp; " + dtTemp.Rows[counter][5].ToString()
                       + " <b>Duration : </b>&nbsp;" + dtTemp.Rows[counter][6].ToString()
                        + " <br>");
          
            // Appends rather than replaces, so any text the box already holds stays in front of
            // the new rows.
            TextBox1.Text = TextBox1.Text + counter + " Agent_Name : " + dtTemp.Rows[counter][0].ToString()
                + " Extention_No : " + dtTemp.Rows[counter][1].ToString()
                + " State : " + dtTemp.Rows[counter][2].ToString()
                + " CRM_State : " + dtTemp.Rows[counter][3].ToString()
                + " Last_Time : " + dtTemp.Rows[counter][4].ToString()
                + " Server_Time :  " + dtTemp.Rows[counter][5].ToString()
                + " Duration : " + dtTemp.Rows[counter][6].ToString()
                 + "    ";
        }        

    }
    protected void Timer1_Tick(object sender, EventArgs e)
    {

    }
    protected void Button1_Click(object sender, EventArgs e)
    {
        // The on/off state lives only in the button caption, so this check must match the exact
        // text set below.
        if (Button1.Text == "Stop")
        {
            Timer1.Enabled = false;
            Button1.Text = "Start";
        }
        else
        {
            Timer1.Enabled = true;
            Button1.Text = "Stop";
        }
    }
}
