/*
 * Drop-down list that renders HTML option groups. During data binding it records one group value
 * per bound row, in row order, into view state. Rendering then walks Items by index alongside that
 * array and opens a new optgroup whenever the value changes, so rows of the same group that are
 * not adjacent produce separate groups.
 */
using System.Collections;
using System.Collections.Generic;
using System.Web.UI;
using System.Web.UI.WebControls;

/// <summary>
/// A drop-down list whose items are grouped: bound with DataGroupField, it renders each run of
/// items with the same group value inside an option group of that name.
/// </summary>
public class GroupDropDownList : DropDownList
{
    public string DataGroupField
    {
        get { return (string)ViewState["DataGroupField"]; }
        set { ViewState["DataGroupField"] = value; }
    }

    /// <summary>
    /// Kept in view state so the grouping survives postbacks that do not rebind. It is an empty
    /// array when the control has never been bound.
    /// </summary>
    string[] Groups
    {
        get { return (string[])ViewState["Groups"] ?? new string[0]; }
        set { ViewState["Groups"] = value; }
    }

    protected override void PerformDataBinding(IEnumerable dataSource)
    {
        base.PerformDataBinding(dataSource);
        List<string> groups = new List<string>();
        // At render time, the i-th recorded group is paired with Items[i].
        foreach (object row in dataSource)
        {
            groups.Add(DataBinder.GetPropertyValue(row, DataGroupField, null));
        }
        Groups = groups.ToArray();
    }

    protected override void RenderContents(HtmlTextWriter writer)
    {
        string[] groups = Groups;
        string current = null;
        for (int i = 0; i < Items.Count; i++)
        {
            // Items beyond the recorded groups, and items with a null group, render outside any
            // optgroup.
            string group = i < groups.Length ? groups[i] : null;
            if (group != current)
            {
                // Groups A, A, B render as an A optgroup holding two options, which is closed
                // before a B optgroup opens.
                if (current != null) writer.WriteEndTag("optgroup");
                if (group != null)
                {
                    writer.WriteBeginTag("optgroup");
                    writer.WriteAttribute("label", group);
                    writer.Write(HtmlTextWriter.TagRightChar);
                }
                current = group;
            }
            writer.WriteBeginTag("option");
            if (Items[i].Selected) writer.WriteAttribute("selected", "selected");
            writer.WriteAttribute("value", Items[i].Value, true);
            writer.Write(HtmlTextWriter.TagRightChar);
            writer.Write(System.Web.HttpUtility.HtmlEncode(Items[i].Text));
            writer.WriteEndTag("option");
            // Each value is registered because this override replaces the base rendering. Without
            // registration, a posted value would fail event validation.
            Page.ClientScript.RegisterForEventValidation(UniqueID, Items[i].Value);
        }
        if (current != null) writer.WriteEndTag("optgroup");
    }
}
