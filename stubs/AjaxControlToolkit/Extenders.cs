// Stand-in for the AJAX Control Toolkit, which is not served here: the controls the program's
// code and markup use. Extenders whose only work is in the browser render nothing.
using System.Web.UI;

namespace AjaxControlToolkit
{
    public class ExtenderControlBase : Control
    {
        public string TargetControlID { get; set; }
    }

    public class AlwaysVisibleControlExtender : ExtenderControlBase { }
}
