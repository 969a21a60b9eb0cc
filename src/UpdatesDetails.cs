/*
 * Exposes one fixed text value as a static field, readable without creating an instance.
 */
#region Using Directives
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
#endregion
namespace GarleVia
{
  public class UpdatesDetails
  {
    /// <summary>
    /// Neither const nor readonly, so any code can overwrite it for the whole application.
    /// </summary>
    public static string Last_UpdateOn_Date = "03 Feb 2015 21:12:33:310";
  }
}
