// Stand-in for the EO.Web menu control, which is not served here: a Menu bound to rows renders
// them as nested lists of links. DataFields names the columns of each level ("A|B|C"), an empty
// level is skipped; a DataBinding with Property "NavigateUrl" names the column of each item's link.
using System.Collections.Generic;
using System.Data;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace EO.Web
{
    public class DataBinding
    {
        public string DataField { get; set; }
        public string Property { get; set; }
    }

    public class Menu : WebControl
    {
        readonly List<DataBinding> bindings = new List<DataBinding>();
        readonly Item root = new Item();

        public object DataSource { get; set; }
        public string DataFields { get; set; }
        /// <summary>
        /// Stored but never read in this stub, so setting it changes nothing, unlike EO.Web, where
        /// it turns on keyboard navigation of the menu.
        /// </summary>
        public bool EnableKeyboardNavigation { get; set; }
        public List<DataBinding> Bindings { get { return bindings; } }

        class Item
        {
            public string Text, Url;
            public readonly List<Item> Children = new List<Item>();
        }

        public override void DataBind()
        {
            root.Children.Clear();
            var link = bindings.Find(b => b.Property == "NavigateUrl");
            foreach (DataRow row in ((DataTable)DataSource).Rows)
            {
                var item = root;
                foreach (var field in DataFields.Split('|'))
                {
                    var text = row[field] as string;
                    if (string.IsNullOrEmpty(text)) continue;
                    var child = item.Children.Find(c => c.Text == text);
                    if (child == null) item.Children.Add(child = new Item { Text = text });
                    item = child;
                }
                if (link != null && item != root) item.Url = row[link.DataField] as string;
            }
        }

        protected override void Render(HtmlTextWriter writer)
        {
            writer.Write("<div id=\"" + ClientID + "\">");
            Write(writer, root);
            writer.Write("</div>");
        }

        static void Write(HtmlTextWriter writer, Item item)
        {
            if (item.Children.Count == 0) return;
            writer.Write("<ul>");
            foreach (var child in item.Children)
            {
                writer.Write("<li>" + (child.Url == null ? HttpUtility.HtmlEncode(child.Text)
                    : "<a href=\"" + HttpUtility.HtmlAttributeEncode(child.Url) + "\">" + HttpUtility.HtmlEncode(child.Text) + "</a>"));
                Write(writer, child);
                writer.Write("</li>");
            }
            writer.Write("</ul>");
        }
    }
}
