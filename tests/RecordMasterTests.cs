/*
 * Exercises the admin record pages for items and predefined numbers: add, edit, navigation,
 * search, export, print, delete and per-user rights. Each test takes an eight-character key from a
 * new GUID for its codes, then checks the database directly after page actions. Saves depend on
 * order: imgBtnAdd puts the form in new-record mode so the next imgBtnSave inserts, while a save
 * with no add before it edits the record on screen. Searches sit on the second tab, so every
 * search first posts the tab switch with argument 1.
 */
using System;
using System.Collections.Generic;
using Xunit;

public class RecordMasterTests
{
    /// <summary>
    /// Signs in without naming a user and opens the item page, the common start of the item tests.
    /// </summary>
    static Browser OpenItemMaster()
    {
        var browser = Browser.SignIn();
        browser.Get("/Admin/ItemMaster.aspx");
        return browser;
    }

    /// <summary>
    /// Add, then Save, so the save inserts; Item_Category is always Product.
    /// </summary>
    static void AddItem(Browser browser, string code, string rate)
    {
        browser.Post("imgBtnAdd");
        browser.Post("imgBtnSave", new() { ["Item_Code"] = code, ["Item_Rate"] = rate, ["Item_Category"] = "Product" });
    }

    [Fact]
    public void ItemMasterAddsEditsMovesAndDeletes()
    {
        // First eight hex characters of a GUID in N format, no hyphens.
        var key = Guid.NewGuid().ToString("N")[..8];
        var browser = OpenItemMaster();
        AddItem(browser, "I" + key + "A", "12.5");
        // The page's own spelling, "sucessfully", is matched exactly.
        Assert.Equal("Record saved sucessfully!!", browser.Text("lblMessage"));
        // The timer postback clears the message label, as the next check shows.
        browser.Post("Timer1", isButton: false);
        Assert.Equal("", browser.Text("lblMessage"));
        // The rate comes back as a decimal, so it is compared with 12.5m, not a double.
        Assert.Equal(12.5m, Browser.Scalar("SELECT item_rate FROM item_master WHERE item_code = @c", ("c", "I" + key + "A")));
        AddItem(browser, "I" + key + "B", "3");

        // Save with no Add edits the record on screen, which is B, the last one added.
        browser.Post("imgBtnSave", new() { ["Item_Rate"] = "4.75" });
        Assert.Equal(4.75m, Browser.Scalar("SELECT item_rate FROM item_master WHERE item_code = @c", ("c", "I" + key + "B")));

        // A and B share the key and differ only in the last letter, so in item-code order they sit
        // next to each other and Previous/Next step between them.
        browser.Post("imgBtnPrevious");
        Assert.Equal("I" + key + "A", browser.Value("Item_Code"));
        browser.Post("imgBtnNext");
        Assert.Equal("I" + key + "B", browser.Value("Item_Code"));
        browser.Post("imgBtnFirst");
        // First and Last go to the min and max item_code of the whole table, so rows from other
        // tests count too.
        Assert.Equal(Browser.Scalar("SELECT min(item_code) FROM item_master"), browser.Value("Item_Code"));
        browser.Post("imgBtnLast");
        Assert.Equal(Browser.Scalar("SELECT max(item_code) FROM item_master"), browser.Value("Item_Code"));

        // Add clears the form; Cancel brings back a record.
        browser.Post("imgBtnAdd");
        Assert.Equal("", browser.Value("Item_Code"));
        browser.Post("imgBtnCancel");
        Assert.NotEqual("", browser.Value("Item_Code"));

        // Reloading first leaves the form's earlier state behind, so the add of A is a fresh
        // insert and is refused as a duplicate in ErrorMessage.
        browser.Get("/Admin/ItemMaster.aspx");
        AddItem(browser, "I" + key + "A", "1");
        Assert.Equal("Record already Exists.", browser.Text("ErrorMessage"));

        browser.Get("/Admin/ItemMaster.aspx");
        // TabContainer1 postback with argument 1 switches to the search tab.
        browser.Post("TabContainer1", isButton: false, argument: "1");
        browser.Post("BtnSearch", new() { ["ddSearch"] = "sItem_Code", ["Search_Opr1"] = "=", ["txtSearch"] = "I" + key + "B" });
        // PostRow with B's code picks that result row, which then fills the form.
        browser.PostRow("I" + key + "B");
        Assert.Equal("I" + key + "B", browser.Value("Item_Code"));
        browser.Post("imgBtnDelete");
        Assert.Equal("Record deleted successfully!!", browser.Text("lblMessage"));
        Assert.Equal(0L, Browser.Scalar("SELECT count(*) FROM item_master WHERE item_code = @c", ("c", "I" + key + "B")));
        // Deleting also writes a user_log entry reading "Item : <code> Deleted.".
        Assert.Equal(1L, Browser.Scalar("SELECT count(*) FROM user_log WHERE log_text = @t", ("t", "Item : I" + key + "B Deleted.")));
        // After a delete the form shows the next code above B, or, when none is above, the last
        // code in the table; coalesce picks between the two.
        Assert.Equal(Browser.Scalar("SELECT coalesce(min(item_code) FILTER (WHERE item_code > @c), max(item_code)) FROM item_master", ("c", "I" + key + "B")), browser.Value("Item_Code"));
    }

    [Fact]
    public void ItemMasterSearchesWithOneOrTwoConditionsChecksNumbersAndExports()
    {
        var key = Guid.NewGuid().ToString("N")[..8];
        var browser = OpenItemMaster();
        AddItem(browser, "S1" + key, "10");
        AddItem(browser, "S2" + key, "20");
        browser.Post("TabContainer1", isButton: false, argument: "1");
        // "End With" on the key matches both items, since both codes end with it.
        browser.Post("BtnSearch", new() { ["ddSearch"] = "sItem_Code", ["Search_Opr1"] = "End With", ["txtSearch"] = key });
        Assert.Contains("S1" + key, browser.Html);
        Assert.Contains("S2" + key, browser.Html);

        // Picking the second search column is an auto-postback and has to come before the
        // two-condition search.
        browser.Post("ddSearch1", new() { ["ddSearch1"] = "nItem_Rate" }, isButton: false);
        // AND with rate > 15 keeps S2 (rate 20) and drops S1 (rate 10).
        browser.Post("BtnSearch", new() { ["ddSearch"] = "sItem_Code", ["Search_Opr1"] = "End With", ["txtSearch"] = key, ["RadioButtonList1"] = "AND", ["Search_Opr2"] = ">", ["txtSearch1"] = "15" });
        Assert.DoesNotContain("S1" + key, browser.Html);
        Assert.Contains("S2" + key, browser.Html);

        // Excel export returns the current result with the Excel content type.
        browser.Post("printExcel");
        Assert.Equal("application/vnd.ms-excel", browser.ContentType);
        Assert.Contains("S2" + key, browser.Html);

        browser.Get("/Admin/ItemMaster.aspx");
        browser.Post("TabContainer1", isButton: false, argument: "1");
        // A text value on the rate column is refused before any search runs.
        browser.Post("BtnSearch", new() { ["ddSearch"] = "nItem_Rate", ["txtSearch"] = "ten" });
        Assert.Equal("Search Value should be Numeric", browser.Text("ErrorMessage"));
        // A valid search on the same page replaces the error, and Word export then carries S1.
        browser.Post("BtnSearch", new() { ["ddSearch"] = "sItem_Code", ["Search_Opr1"] = "=", ["txtSearch"] = "S1" + key });
        browser.Post("printWord");
        Assert.Equal("application/msword", browser.ContentType);
        Assert.Contains("S1" + key, browser.Html);

        browser.Get("/Admin/ItemMaster.aspx");
        browser.Post("TabContainer1", isButton: false, argument: "1");
        browser.Post("BtnSearch", new() { ["ddSearch"] = "sItem_Code", ["Search_Opr1"] = "=", ["txtSearch"] = "S2" + key });
        // printButton writes a PrintOpen() call into the page; Print.aspx then shows the last
        // result as table cells and calls window.print().
        browser.Post("printButton");
        Assert.Contains("PrintOpen()", browser.Html);
        browser.Get("/Admin/Print.aspx");
        Assert.Contains("<td>S2" + key + "</td>", browser.Html);
        Assert.Contains("window.print()", browser.Html);
    }

    [Fact]
    public void ItemMasterRefusesAUserWithoutTheRightOrTheForm()
    {
        var user = Browser.Unique("item user");
        // A user who is not a super admin, so the rights rows below decide what they may do.
        Browser.Sql("INSERT INTO user_master(user_name, user_pwd, issuperadmin) VALUES (@u, '8C6976E5B54', false)", ("u", user));
        // Rights on the item form: open and edit but no add or delete. The join picks the menu row
        // whose form_url is ItemMaster.aspx.
        Browser.Sql("INSERT INTO rights_master(user_id, form_id, form_open, form_add, form_edit, form_delete) SELECT u.user_id, m.form_id, true, false, true, false FROM user_master u, menu_master m WHERE u.user_name = @u AND m.form_url = 'ItemMaster.aspx'", ("u", user));
        var browser = Browser.SignIn(user);
        browser.Get("/Admin/ItemMaster.aspx");
        browser.Post("imgBtnAdd");
        // Add without form_add is refused with "Access Denied.".
        Assert.Equal("Access Denied.", browser.Text("ErrorMessage"));
        browser.Get("/Admin/AgentBreakMaster.aspx");
        // No rights row exists yet for AgentBreakMaster, so opening it redirects to
        // unauthorize.aspx.
        Assert.EndsWith("/Admin/unauthorize.aspx", browser.Url);

        // With the add right alone a new record is saved, and no edit of it.
        Browser.Sql("UPDATE rights_master SET form_add = true, form_edit = false WHERE user_id = (SELECT user_id FROM user_master WHERE user_name = @u)", ("u", user));
        // Open and add alone on the break form, which is all a new save there needs.
        Browser.Sql("INSERT INTO rights_master(user_id, form_id, form_open, form_add, form_edit, form_delete) SELECT u.user_id, m.form_id, true, true, false, false FROM user_master u, menu_master m WHERE u.user_name = @u AND m.form_url = 'AgentBreakMaster.aspx'", ("u", user));
        var key = Guid.NewGuid().ToString("N")[..8];
        browser.Get("/Admin/ItemMaster.aspx");
        AddItem(browser, "R" + key, "1");
        Assert.Equal("Record saved sucessfully!!", browser.Text("lblMessage"));
        // Save with no Add is an edit, refused because form_edit is now false.
        browser.Post("imgBtnSave", new() { ["Item_Rate"] = "2" });
        Assert.Equal("Access Denied.", browser.Text("ErrorMessage"));
        browser.Get("/Admin/AgentBreakMaster.aspx");
        browser.Post("imgBtnAdd");
        browser.Post("imgBtnSave", new() { ["Emergency_Name"] = "Rescue " + key, ["Phone_No"] = key });
        Assert.Equal("Record saved sucessfully!!", browser.Text("lblMessage"));
    }

    [Fact]
    public void AgentBreakMasterKeepsPredefinedNumbers()
    {
        var key = Guid.NewGuid().ToString("N")[..8];
        var browser = Browser.SignIn();
        browser.Get("/Admin/AgentBreakMaster.aspx");
        browser.Post("imgBtnAdd");
        // Emergency_Name and Phone_No are stored in predefined_no_master as predefined_name and
        // phone_no.
        browser.Post("imgBtnSave", new() { ["Emergency_Name"] = "Police " + key, ["Phone_No"] = key });
        Assert.Equal("Record saved sucessfully!!", browser.Text("lblMessage"));
        // Save with no Add edits the new record's number to key + "9".
        browser.Post("imgBtnSave", new() { ["Phone_No"] = key + "9" });
        Assert.Equal(1L, Browser.Scalar("SELECT count(*) FROM predefined_no_master WHERE predefined_name = @n AND phone_no = @p", ("n", "Police " + key), ("p", key + "9")));
        browser.Post("imgBtnAdd");
        // A second record reusing that number is refused even though its name differs, so
        // duplicates are judged by phone number.
        browser.Post("imgBtnSave", new() { ["Emergency_Name"] = "Fire " + key, ["Phone_No"] = key + "9" });
        Assert.Equal("Record already Exists.", browser.Text("ErrorMessage"));

        browser.Get("/Admin/AgentBreakMaster.aspx");
        browser.Post("TabContainer1", isButton: false, argument: "1");
        // "Like" on the phone number with the key finds Police, whose number now holds the key.
        browser.Post("BtnSearch", new() { ["ddSearch"] = "sPhone_No", ["Search_Opr1"] = "Like", ["txtSearch"] = key });
        Assert.Contains("Police " + key, browser.Html);
        browser.Post("printButton");
        // Print.aspx shows the last search result, so Police's name appears as a table cell.
        browser.Get("/Admin/Print.aspx");
        Assert.Contains("<td>Police " + key + "</td>", browser.Html);
        browser.Get("/Admin/AgentBreakMaster.aspx");
        browser.Post("TabContainer1", isButton: false, argument: "1");
        browser.Post("BtnSearch", new() { ["ddSearch"] = "sPhone_No", ["Search_Opr1"] = "Like", ["txtSearch"] = key });
        // PostRow picks the Police row from the results, filling Emergency_Name before the delete.
        browser.PostRow("Police " + key);
        Assert.Equal("Police " + key, browser.Value("Emergency_Name"));
        browser.Post("imgBtnDelete");
        Assert.Equal("Record deleted successfully!!", browser.Text("lblMessage"));
        Assert.Equal(0L, Browser.Scalar("SELECT count(*) FROM predefined_no_master WHERE predefined_name = @n", ("n", "Police " + key)));
    }
}
