// Stand-in for the AJAX Control Toolkit, which is not served here: the controls the program's
// code and markup use. Extenders whose only work is in the browser render nothing; a
// TabContainer shows the active tab's panel under a row of tab links that post back; a
// ModalPopupExtender shows its panel on the response in which Show() was called.
using System;
using System.ComponentModel;
using System.Linq;
using System.Web.UI;

namespace AjaxControlToolkit
{
    public class ExtenderControlBase : Control
    {
        public string TargetControlID { get; set; }
        public bool Enabled { get; set; }
    }

    public class AlwaysVisibleControlExtender : ExtenderControlBase { }

    public class ValidatorCalloutExtender : ExtenderControlBase { }

    public class CalendarExtender : ExtenderControlBase
    {
        public string Format { get; set; }
    }

    // Asks the page method ServiceMethod for completions as the user types, in the browser.
    public class AutoCompleteExtender : ExtenderControlBase
    {
        public string ServiceMethod { get; set; }
        public int MinimumPrefixLength { get; set; }
    }

    public class ModalPopupExtender : ExtenderControlBase
    {
        bool shown;
        public string PopupControlID { get; set; }
        public string CancelControlID { get; set; }

        public void Show() { shown = true; }
        public void Hide() { shown = false; }

        protected override void OnPreRender(EventArgs e)
        {
            NamingContainer.FindControl(PopupControlID).Visible = shown;
            base.OnPreRender(e);
        }
    }

    public class TabContainer : Control, IPostBackEventHandler
    {
        public event EventHandler ActiveTabChanged;
        public bool AutoPostBack { get; set; }

        public int ActiveTabIndex
        {
            get { return (int)(ViewState["ActiveTabIndex"] ?? 0); }
            set { ViewState["ActiveTabIndex"] = value; }
        }

        TabPanel[] Tabs
        {
            get { return Controls.OfType<TabPanel>().ToArray(); }
        }

        public void RaisePostBackEvent(string eventArgument)
        {
            ActiveTabIndex = int.Parse(eventArgument);
            if (ActiveTabChanged != null) ActiveTabChanged(this, EventArgs.Empty);
        }

        protected override void Render(HtmlTextWriter writer)
        {
            var tabs = Tabs;
            writer.Write("<div id=\"" + ClientID + "\"><div>");
            for (int i = 0; i < tabs.Length; i++)
                writer.Write(" <a id=\"" + ClientID + "_tab" + i + "\" href=\"" + Page.ClientScript.GetPostBackClientHyperlink(this, i.ToString(), true) + "\">"
                    + (i == ActiveTabIndex ? "<b>" + tabs[i].HeaderText + "</b>" : tabs[i].HeaderText) + "</a>");
            writer.Write("</div>");
            if (ActiveTabIndex < tabs.Length) tabs[ActiveTabIndex].RenderControl(writer);
            writer.Write("</div>");
        }
    }

    [ParseChildren(true)]
    [PersistChildren(false)]
    public class TabPanel : Control, INamingContainer
    {
        public string HeaderText { get; set; }

        [TemplateInstance(TemplateInstance.Single)]
        [PersistenceMode(PersistenceMode.InnerProperty)]
        [Browsable(false)]
        public ITemplate ContentTemplate { get; set; }

        protected override void OnInit(EventArgs e)
        {
            if (ContentTemplate != null) ContentTemplate.InstantiateIn(this);
            base.OnInit(e);
        }
    }
}
