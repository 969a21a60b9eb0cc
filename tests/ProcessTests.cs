/*
 * Drives the process-creation and archive admin pages end to end through Browser, which signs in,
 * loads a page, posts named form fields to a control and reads labels and HTML back, while
 * Browser.Scalar and Browser.Sql read and seed the database directly. Each test takes a random
 * six-digit pid or builds one with Browser.MakeProcess, so table names from different runs rarely
 * meet. Posts follow the order a user takes: a Get, then posts that carry on from the previous
 * response. For that reason a second save posts only new grid fields and still reaches the same
 * pid.
 */
using System;
using System.Collections.Generic;
using Xunit;

public class ProcessTests
{
    /// <summary>
    /// Binds the name as a parameter and counts matching rows in information_schema.tables.
    /// count(*) comes back as a 64-bit value, hence the cast to long. The check asks for exactly
    /// one match.
    /// </summary>
    static bool TableExists(string name) => (long)Browser.Scalar("SELECT count(*) FROM information_schema.tables WHERE table_name = @t", ("t", name)) == 1;

    [Fact]
    public void ProcessCreationSavesTheFieldsAndCreatesTheTables()
    {
        // Random pid in 100000–999999, so a run seldom meets tables left by an earlier one; a
        // clash would take the "already exists" path.
        var pid = Random.Shared.Next(100000, 999999);
        var browser = Browser.SignIn();
        browser.Get("/cp/ProcessCreation.aspx");
        // Grid rows are posted by their naming-container ids: ctl02, ctl03 and ctl04 are the first
        // three master-grid rows, and ctl02 is the first log-grid row. Decimal sends both
        // Field_Length 10 and Decimal_Length 2, while the Email row sends no length.
        browser.Post("btnSave", new()
        {
            ["txtPid"] = pid.ToString(),
            ["gvMaster$ctl02$Field_Description"] = "Customer Name", ["gvMaster$ctl02$Field_Name"] = "Customer Name",
            ["gvMaster$ctl02$Field_Type"] = "Varchar", ["gvMaster$ctl02$Field_Length"] = "50", ["gvMaster$ctl02$Control_Type"] = "Text Box",
            ["gvMaster$ctl03$Field_Description"] = "Amount", ["gvMaster$ctl03$Field_Name"] = "Amount",
            ["gvMaster$ctl03$Field_Type"] = "Decimal", ["gvMaster$ctl03$Field_Length"] = "10", ["gvMaster$ctl03$Decimal_Length"] = "2", ["gvMaster$ctl03$Control_Type"] = "Text Box",
            ["gvMaster$ctl04$Field_Description"] = "Mail", ["gvMaster$ctl04$Field_Name"] = "Mail",
            ["gvMaster$ctl04$Field_Type"] = "Email", ["gvMaster$ctl04$Control_Type"] = "Text Box",
            ["gvLog$ctl02$Field_Description"] = "Feedback", ["gvLog$ctl02$Field_Name"] = "Feedback",
            ["gvLog$ctl02$Field_Type"] = "Varchar", ["gvLog$ctl02$Field_Length"] = "100", ["gvLog$ctl02$Control_Type"] = "Combo Box",
        });
        Assert.Equal($"Process {pid} created.", browser.Text("lblMessage"));
        // Column lookups use the lowercased, underscored field name ('customer_name', 'amount'),
        // so the generated table is expected to store names in that form; Decimal becomes numeric.
        Assert.Equal("numeric", Browser.Scalar($"SELECT data_type FROM information_schema.columns WHERE table_name = 'process_{pid}_master' AND column_name = 'amount'"));
        // Email is read through udt_name because citext is an extension type, which data_type
        // reports only as USER-DEFINED.
        Assert.Equal("citext", Browser.Scalar($"SELECT udt_name::text FROM information_schema.columns WHERE table_name = 'process_{pid}_master' AND column_name = 'mail'"));
        Assert.Equal(1L, Browser.Scalar($"SELECT count(*) FROM information_schema.columns WHERE table_name = 'process_{pid}_master' AND column_name = 'customer_name'"));
        Assert.Equal(1L, Browser.Scalar($"SELECT count(*) FROM information_schema.columns WHERE table_name = 'process_{pid}_log' AND column_name = 'feedback'"));
        // Besides the master and log tables, a save also creates a log sub-table and a campaign
        // mapping table named after the pid.
        Assert.True(TableExists($"process_{pid}_log_sub_table"));
        Assert.True(TableExists($"campaign_{pid}_mapping"));
        // process_master keeps one row per master-grid field, three here, while the log-grid field
        // goes to process_log with its casing kept as 'Feedback'.
        Assert.Equal(3L, Browser.Scalar("SELECT count(*) FROM process_master WHERE pid = @p", ("p", pid)));
        Assert.Equal("Feedback", Browser.Scalar("SELECT field_name::text FROM process_log WHERE pid = @p", ("p", pid)));

        // Second save with the pid still on the page: it is refused, and the count stays at three,
        // so the City row is not added.
        browser.Post("btnSave", new() { ["gvMaster$ctl04$Field_Description"] = "City", ["gvMaster$ctl04$Field_Name"] = "City", ["gvMaster$ctl04$Field_Type"] = "Varchar", ["gvMaster$ctl04$Field_Length"] = "50", ["gvMaster$ctl04$Control_Type"] = "Text Box" });
        Assert.Equal($"Process {pid} already exists.", browser.Text("lblMessage"));
        Assert.Equal(3L, Browser.Scalar("SELECT count(*) FROM process_master WHERE pid = @p", ("p", pid)));
    }

    /// <summary>
    /// Each row feeds one bad field into the first master-grid row. message is the exact text the
    /// page appends after " Master Table Fields ", spacing included. decimals defaults to empty;
    /// only the Decimal case passes 2.5.
    /// </summary>
    [Theory]
    [InlineData("1st_Name", "Varchar", "50", "Text Box", "Row no. 1  Field Name can not be start with Numeric Value ")]
    [InlineData("Phone_No", "Varchar", "50", "Text Box", "Row no. 1  Field Name Phone_No not permitted")]
    [InlineData("Active", "Bool", "", "Text Box", "Row no. 1 Please select a valid Control Type for Boolean ")]
    [InlineData("City", "Varchar", "", "Text Box", "Row no. 1  Field Length cant be 0")]
    [InlineData("Amount", "Decimal", "10", "Text Box", "Row no. 1  Decimal Length Should be Numeric", "2.5")]
    [InlineData("Visit_On", "Date Time", "NA", "Date Time Picker", "Row no. 1,Field Length  & Decimal Length should be '0'. ")]
    public void ProcessCreationRefusesABadFieldAndCreatesNothing(string name, string type, string length, string control, string message, string decimals = "")
    {
        var pid = Random.Shared.Next(100000, 999999);
        var browser = Browser.SignIn();
        browser.Get("/cp/ProcessCreation.aspx");
        browser.Post("btnSave", new()
        {
            ["txtPid"] = pid.ToString(), ["gvMaster$ctl02$Field_Description"] = "Field", ["gvMaster$ctl02$Field_Name"] = name,
            ["gvMaster$ctl02$Field_Type"] = type, ["gvMaster$ctl02$Field_Length"] = length, ["gvMaster$ctl02$Control_Type"] = control,
            ["gvMaster$ctl02$Decimal_Length"] = decimals,
        });
        // The whole label is compared, so any change in the page's wording or spacing breaks this
        // test.
        Assert.Equal(" Master Table Fields " + message, browser.Text("lblMessage"));
        // The refusal must come before any table is built or row saved: afterwards neither the
        // master table nor a process_master row exists for the pid.
        Assert.False(TableExists($"process_{pid}_master"));
        Assert.Equal(0L, Browser.Scalar("SELECT count(*) FROM process_master WHERE pid = @p", ("p", pid)));
    }

    [Fact]
    public void CreateArchiveArchivesDeletesAndUnmarksFilesBehindTheAdminPassword()
    {
        // MakeProcess returns a new pid and its campaign id; the extra City varchar field gives
        // the master table the city column written below.
        var (pid, campaign) = Browser.MakeProcess(Browser.Unique("Archive"), ("City", "Varchar"));
        var id = Random.Shared.Next(100000, 999999);
        // Local helper inserts an inactive file marked for deletion and returns its id, taking the
        // next id from a random base, so the four calls yield four consecutive ids.
        int File(string name) => Convert.ToInt32(Browser.Scalar("INSERT INTO file_master(file_id, file_name, isactive, mark_for_deletion) VALUES (@i, @n, false, true) RETURNING file_id", ("i", id++), ("n", Browser.Unique(name))));
        var (archived, deleted, unmarked, late) = (File("archived"), File("deleted"), File("unmarked"), File("late"));
        // One customer per file: a master row, a dialed mapping row tying it to the campaign and
        // file, and a Sale log row pointing at both, so every file has data in all three tables.
        foreach (var (file, phone) in new[] { (archived, "9000000001"), (deleted, "9000000002"), (unmarked, "9000000003"), (late, "9000000004") })
        {
            var master = Browser.Scalar($"INSERT INTO process_{pid}_master(phone_no, city) VALUES (@p, 'Pune') RETURNING master_id", ("p", phone));
            var srno = Browser.Scalar($"INSERT INTO campaign_{pid}_mapping(campaign_id, customer_id, file_id, dialed) VALUES (@c, @m, @f, true) RETURNING srno", ("c", campaign), ("m", master), ("f", file));
            Browser.Sql($"INSERT INTO process_{pid}_log(master_id, srno, phone_no, callstatus) VALUES (@m, @s, @p, 'Sale')", ("m", master), ("s", srno), ("p", phone));
        }

        var browser = Browser.SignIn();
        browser.Get("/Admin/CreateArchive.aspx");
        // Choosing the process is an auto-postback on the dropdown, not a button click, hence
        // isButton false; the campaign search then fills the file grid.
        browser.Post("Process_Name", new() { ["Process_Name"] = pid.ToString() }, isButton: false);
        browser.Post("imgBtnSearch", new() { ["sCampaign_Name"] = campaign.ToString() });
        Assert.Contains(">archived ", browser.Html);
        // Rows ctl02–ctl04 are the first three files listed, and the ticks assume insert order:
        // archived gets Archive, deleted gets isDelete, unmarked gets isUnmark, and late gets no
        // tick.
        var ticks = new Dictionary<string, string> { ["gvFileName$ctl02$Archive"] = "on", ["gvFileName$ctl03$isDelete"] = "on", ["gvFileName$ctl04$isUnmark"] = "on" };
        browser.Post("imgBtnSave", ticks);
        // Save only opens a password prompt, so the ticks must be posted again together with the
        // password.
        Assert.Contains("Admin_Password", browser.Html);

        // new(ticks) copies the tick dictionary before the password is added, leaving ticks itself
        // unchanged for the later posts.
        browser.Post("btnOk", new(ticks) { ["Admin_Password"] = "wrong" });
        Assert.Equal("Invalid Password.Unable to process the request.", browser.Text("lblMessage"));
        // A wrong password changes nothing: all four mapping rows remain.
        Assert.Equal(4L, Browser.Scalar($"SELECT count(*) FROM campaign_{pid}_mapping"));

        // The prompt is opened again before the right password is sent.
        browser.Post("imgBtnSave", ticks);
        browser.Post("btnOk", new(ticks) { ["Admin_Password"] = "admin" });
        // The message counts deleted and archived files only; the unmark is not reported.
        Assert.Equal("1 file(s) Deleted and 1 file(s) Archived successfully", browser.Text("lblMessage"));
        // The table name is built from the local date at this line, which must match the day the
        // page ran the archive.
        var archive = $"process_{pid}_archive_{DateTime.Now:ddMMyyyy}";
        // The archive row holds both master columns (city) and log columns (callstatus) of the
        // archived file's customer.
        Assert.Equal("Pune", Browser.Scalar($"SELECT city::text FROM {archive} WHERE phone_no = '9000000001'"));
        Assert.Equal("Sale", Browser.Scalar($"SELECT callstatus::text FROM {archive}"));
        // Archived and deleted files both lose their mapping and master rows, so of four customers
        // 4 − 2 = 2 remain: unmarked and late.
        Assert.Equal(2L, Browser.Scalar($"SELECT count(*) FROM campaign_{pid}_mapping"));
        Assert.Equal(2L, Browser.Scalar($"SELECT count(*) FROM process_{pid}_master"));
        // Both files are also gone from file_master, and the unmarked one stays with
        // mark_for_deletion cleared.
        Assert.Equal(0L, Browser.Scalar("SELECT count(*) FROM file_master WHERE file_id IN (@a, @d)", ("a", archived), ("d", deleted)));
        Assert.Equal(false, Browser.Scalar("SELECT mark_for_deletion FROM file_master WHERE file_id = @u", ("u", unmarked)));

        // A field added since today's archive table was made: the archive fails and says so.
        Browser.Sql($"ALTER TABLE process_{pid}_master ADD zone varchar(20)");
        // The field is added both as a column and as a process_master row, so the page looks for a
        // zone column that today's archive table lacks.
        Browser.Sql("INSERT INTO process_master(pid, field_name, field_type) VALUES (@p, 'Zone', 'Varchar')", ("p", pid));
        browser.Post("imgBtnSearch", new() { ["sCampaign_Name"] = campaign.ToString() });
        browser.Post("imgBtnSave", new() { ["gvFileName$ctl02$Archive"] = "on" });
        // The confirm post sends its own tick and password, because the earlier ticks dictionary
        // addressed a grid that no longer matches.
        browser.Post("btnOk", new() { ["gvFileName$ctl02$Archive"] = "on", ["Admin_Password"] = "admin" });
        // The failure shows in ErrorMessage, not lblMessage, with the prefix "Error : ".
        Assert.StartsWith("Error : ", browser.Text("ErrorMessage"));
        Assert.DoesNotContain("Archived successfully", browser.Html);
        // The failed archive must leave the late file's mapping row in place.
        Assert.Equal(1L, Browser.Scalar($"SELECT count(*) FROM campaign_{pid}_mapping WHERE file_id = @l", ("l", late)));
    }
}
