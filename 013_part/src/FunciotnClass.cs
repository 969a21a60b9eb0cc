using System;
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
    /// <summary>
    /// Version of the running program, as its assembly carries it.
    /// </summary>
    public string SoftwareVersion()
    {
        return "Version " + typeof(FunciotnClass).Assembly.GetName().Version.ToString();
    }
    /// <summary>
    /// First column of the first row as text; empty when the query gives no row or NULL.
    /// </summary>
    public string ExecuteScalarString(string p_strSQL)
    {
        return Convert.ToString((new Database()).ExecuteScalar(p_strSQL));
    }
    /// <summary>
    /// First column of the first row as a number (a bit as 1 or 0); 0 when it gives none.
    /// </summary>
    public int ExecuteScalar(string p_strSQL)
    {
        object value = (new Database()).ExecuteScalar(p_strSQL);
        return value is string || value == null || value == DBNull.Value ? StringToInt(Convert.ToString(value)) : Convert.ToInt32(value);
    }
    public void ExecuteCommand(string p_strSQL)
    {
        (new Database()).ExecuteCommand(p_strSQL);
    }
    /// <summary>
    /// The whole number that the text holds, else 0.
    /// </summary>
    public int StringToInt(string p_strValue)
    {
        int iValue;
        return int.TryParse(p_strValue, out iValue) ? iValue : 0;
    }
}
