/*
 * Each test puts its own rows in the shared database, drives the admin's file master and extension
 * pages through Browser's postbacks, and then checks both the page and the tables. Lists that post
 * back on change are sent with isButton false, so the server fills the next list before the search
 * or save button is posted.
 */
using System;
using Xunit;

public class FileMasterTests
{
    [Fact]
    public void FileMasterListsACampaignsFilesAndSavesTheirStatus()
    {
        // The process is new, so its campaign_{pid}_mapping table holds only the rows this test
        // adds.
        var (pid, campaign) = Browser.MakeProcess(Browser.Unique("Files"));
        var secondName = Browser.Unique("second");
        var first = Convert.ToInt32(Browser.Scalar("INSERT INTO file_master(file_name, isactive, mark_for_deletion, file_priority) VALUES (@n, true, false, 1) RETURNING file_id", ("n", Browser.Unique("first"))));
        var second = Convert.ToInt32(Browser.Scalar("INSERT INTO file_master(file_name, isactive, mark_for_deletion, file_priority) VALUES (@n, true, false, 2) RETURNING file_id", ("n", secondName)));
        // The first file gets two customers, one dialed with a Sale, and the second file gets one
        // undialed customer; these rows give the counts checked after the search.
        Browser.Sql($"INSERT INTO campaign_{pid}_mapping(campaign_id, customer_id, file_id, dialed, disposition) VALUES (@c, 1, @f, true, 'Sale'), (@c, 2, @f, false, NULL), (@c, 3, @s, false, NULL)", ("c", campaign), ("f", first), ("s", second));

        var browser = Browser.SignIn();
        browser.Get("/Admin/FileMaster.aspx");
        // Choosing the process posts back so the page can load that process's campaigns before the
        // search is posted.
        browser.Post("Process_Name", new() { ["Process_Name"] = pid.ToString() }, isButton: false);
        browser.Post("imgBtnSearch", new() { ["sCampaign_Name"] = campaign.ToString() });
        // The first file's two mapped rows give 2, 1, 0 and 1 after its id and name, and the
        // second file's one row gives 1.
        Assert.Matches($@"<td>{first}</td><td>[^<]*</td><td>2</td><td>1</td><td>0</td><td>1</td>", browser.Html);
        Assert.Matches($@"<td>{second}</td><td>[^<]*</td><td>1</td>", browser.Html);

        // A null value drops the checkbox from the posted form, which is how an unticked box is
        // sent. The first data row, ctl02, becomes inactive with priority 7, and the second,
        // ctl03, is marked for deletion.
        browser.Post("imgBtnSave", new() { ["gvFileName$ctl02$isActive"] = null, ["gvFileName$ctl03$Mark_For_Deletion"] = "on", ["gvFileName$ctl02$File_Priority"] = "7" });
        Assert.Equal("Record Saved.", browser.Text("lblMessage"));
        Assert.Equal(false, Browser.Scalar("SELECT isactive FROM file_master WHERE file_id = @f", ("f", first)));
        Assert.Equal(7, Browser.Scalar("SELECT file_priority FROM file_master WHERE file_id = @f", ("f", first)));
        Assert.Equal(true, Browser.Scalar("SELECT mark_for_deletion FROM file_master WHERE file_id = @f", ("f", second)));
        Assert.DoesNotContain(secondName, browser.Html);

        browser.Post("imgBtnProcessName");
        Assert.EndsWith($"/Admin/ProcessMaster.aspx?Id={pid}", browser.Url);
    }

    [Fact]
    public void FileMasterShowsAFileByCampaignAndOpensTheCampaignMaster()
    {
        var (pid, campaign) = Browser.MakeProcess(Browser.Unique("File view"));
        var file = Convert.ToInt32(Browser.Scalar("INSERT INTO file_master(file_name, isactive, mark_for_deletion) VALUES (@n, true, false) RETURNING file_id", ("n", Browser.Unique("file"))));
        Browser.Sql($"INSERT INTO campaign_{pid}_mapping(campaign_id, customer_id, file_id, dialed) VALUES (@c, 1, @f, true), (@c, 2, @f, false)", ("c", campaign), ("f", file));

        var browser = Browser.SignIn();
        browser.Get("/Admin/FileMaster.aspx");
        // File Wise switches the page to the view by file, and each list posts back so that the
        // next one is filled.
        browser.Post("File_Options", new() { ["File_Options"] = "File Wise" }, isButton: false);
        browser.Post("DdlProcess", new() { ["DdlProcess"] = pid.ToString() }, isButton: false);
        browser.Post("DdlFileName", new() { ["DdlFileName"] = file.ToString() }, isButton: false);
        // Unique adds a space and six hex digits, hence the name patterns; two mapped customers,
        // one dialed, give 2 and 1.
        Assert.Matches(@"<td>file [0-9a-f]+</td><td>Campaign File view [0-9a-f]+</td><td>2</td><td>1</td>", browser.Html);

        browser.Get("/Admin/FileMaster.aspx");
        browser.Post("Process_Name", new() { ["Process_Name"] = pid.ToString() }, isButton: false);
        browser.Post("imgBtnCampaign", new() { ["sCampaign_Name"] = campaign.ToString() });
        Assert.EndsWith($"/Admin/CampignMaster.aspx?Id={campaign}", browser.Url);
    }

    [Fact]
    public void UpdateExtensionShowsAndSavesThePositionAndAlternateNumber()
    {
        var extension = new Random().Next(20000, 29999).ToString();
        Browser.Sql("INSERT INTO admin_extention_master(extention_no, no_crm, from_top, from_left, alt_no) VALUES (@e, true, 10, 20, '555') ON CONFLICT DO NOTHING", ("e", extension));
        var browser = Browser.SignIn();
        browser.Get("/Admin/AddExtention.aspx");
        browser.Post("imgBtnSave");
        Assert.Equal("Extention No. Required !!", browser.Text("ErrorMessage"));
        // Posting back the extension loads its stored position and alternate number into the
        // inputs.
        browser.Post("Extention_No", new() { ["Extention_No"] = extension }, isButton: false);
        Assert.Equal("10", browser.Value("From_Top"));
        Assert.Equal("555", browser.Value("Alternate_No"));
        browser.Post("imgBtnSave", new() { ["From_Top"] = "" });
        Assert.Equal("From Top Required !!", browser.Text("ErrorMessage"));
        browser.Post("imgBtnSave", new() { ["From_Top"] = "30", ["From_Left"] = "40", ["Alternate_No"] = "777" });
        Assert.Equal($"Extension No. {extension} updated.", browser.Text("lblMessage"));
        // Scalar returns the column boxed, so from_top must come back as an int; alt_no is cast to
        // text before it is compared.
        Assert.Equal(30, Browser.Scalar("SELECT from_top FROM admin_extention_master WHERE extention_no = @e", ("e", extension)));
        Assert.Equal("777", Browser.Scalar("SELECT alt_no::text FROM admin_extention_master WHERE extention_no = @e", ("e", extension)));
    }
}
