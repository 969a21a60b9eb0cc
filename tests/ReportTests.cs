/*
 * Checks the report filter pages, each of which turns its form into a SQL condition shown in
 * lblMessage, keeps a query in the session and opens the report through window.open script. Tests
 * read the condition from lblMessage, the opened URL from the HTML, and the session query through
 * Preview. SessionQueryRows goes further: it runs that query with an external program and returns
 * tab-separated rows, so a test can check which records a filter keeps. Dates are typed as
 * dd/MM/yyyy, yet several conditions show them as MM/dd/yyyy.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text;
using Xunit;

public class ReportTests
{
    /// <summary>
    /// Taken once, when the class is first used, in the dd/MM/yyyy form the pages put in their date
    /// boxes.
    /// </summary>
    static readonly string Today = DateTime.Now.ToString("dd/MM/yyyy");

    [Fact]
    public void AcdReportsBuildsTheCdrConditionAndOpensTheReport()
    {
        var (pid, campaign) = Browser.MakeProcess(Browser.Unique("ACD"));
        // acd_code 77 puts the campaign into the ACD campaign list with option value 77.
        Browser.Sql("UPDATE campaign_master SET acd_code = 77 WHERE campaign_id = @c", ("c", campaign));
        // MakeAgent returns a tuple, of which only the agent name is used here.
        var agent = Browser.MakeAgent("ACD agent", pid, campaign).agent;
        var browser = Browser.SignIn();
        browser.Get("/Admin/ACDReports.aspx");
        Assert.Contains("Group Abandon", browser.Html);
        Assert.Equal(Today, browser.Value("FromDate"));
        // Choosing the process posts back and fills the campaign and agent lists.
        browser.Post("ddlProcess", new() { ["ddlProcess"] = pid.ToString() }, isButton: false);
        Assert.Contains("<option value=\"77\">Campaign ACD", browser.Html);
        Assert.Contains(">" + agent + "</option>", browser.Html);

        // The condition shows doubled single quotes, ''9876'', so the text is ready to be embedded
        // inside another quoted SQL string.
        browser.Post("imgBtnSearch", new() { ["txtCalled"] = "9876", ["ddlCalled"] = "=", ["ddlCAmpaign"] = "77", ["rbReportType"] = "Date Wise CDR" });
        Assert.Contains(" AND CDR.called_no = ''9876''", browser.Text("lblMessage"));
        Assert.Contains(" AND CDR.ACD_Code IN(77)", browser.Text("lblMessage"));
        // The Report.aspx URL carries the report name, the whole day 00:00 to 23:59 and the
        // default Duration of 15.
        Assert.Contains($"window.open('Report.aspx?ReportName=Date Wise CDR&ReportTo=Screen&StartTime={Today} 00:00&EndTime={Today} 23:59&Duration=15'", browser.Html);

        // The time-wise radio value begins with a space, which is how " Time Wise" joins the
        // report name in the URL.
        browser.Post("rbTimeWise", new() { ["rbTimeWise"] = " Time Wise" }, isButton: false);
        browser.Post("imgBtnSearch", new() { ["rbReportType"] = "Group Abandon", ["Duration"] = "30" });
        Assert.Contains("window.open('Report.aspx?ReportName=Group Abandon Time Wise&ReportTo=Screen", browser.Html);
        Assert.Contains("&Duration=30'", browser.Html);
        browser.Post("imgBtnSearch", new() { ["FromDate"] = Today + "'" });
        Assert.Contains($"&StartTime={Today}\\u0027 00:00&EndTime=", browser.Html);

        // Each step blanks the previous bad value, so only one error shows at a time.
        browser.Post("imgBtnSearch", new() { ["txtMinDuration"] = "ten", ["rbReportType"] = "Date Wise CDR" });
        Assert.Equal("Invalid minimum duration", browser.Text("lblMessage"));
        // The DID email report needs a DID, and with none given the page refuses it.
        browser.Post("imgBtnSearch", new() { ["txtMinDuration"] = "", ["rbReportType"] = "Date Wise CDR DID Email" });
        Assert.Equal("DID number required for email report", browser.Text("lblMessage"));
    }

    [Fact]
    public void AcdReportsCompletesCampaignDidsAsPageMethodsAndKeepsTheDid()
    {
        var name = Browser.Unique("Zeta");
        // A campaign with DID 4455; completion suggestions read "name - DID".
        Browser.Sql("INSERT INTO campaign_master(campaign_name, did_no, status) VALUES (@n, '4455', true)", ("n", name));
        var browser = Browser.SignIn();
        // Both page methods are called as JSON web methods, with the first four characters of the
        // name as prefix.
        foreach (var method in new[] { "GetCompletionList", "GetCompletionList1" })
        {
            var json = browser.PostJson("/Admin/ACDReports.aspx/" + method, "{\"prefixText\":\"" + name[..4] + "\",\"count\":10,\"contextKey\":\"\"}");
            Assert.Contains("\"" + name + " - 4455\"", json);
        }
        browser.Get("/Admin/ACDReports.aspx");
        // Choosing a suggestion posts back and cuts the box down to the DID after " - ".
        browser.Post("Did_From", new() { ["Did_From"] = name + " - 4455" }, isButton: false);
        Assert.Equal("4455", browser.Value("Did_From"));
    }

    /// <summary>
    /// Each report type opens Report.aspx with its own ReportType. query must appear in lblMessage,
    /// and an empty query passes for any text.
    /// </summary>
    [Theory]
    [InlineData("Log", "ReportType=Log&ReportTo=Screen", "SELECT row_number() OVER (ORDER BY Log_Date ) AS SNo")]
    [InlineData("Agent TimeWise Summary", "ReportType=AgentTimeWiseSummary&Duration=15&ReportTo=Screen", "")]
    [InlineData("Agent Login/Logout Summary", "ReportType=AgentLoginLogoutSummary&ReportTo=Screen", "SELECT Agent_Name,State")]
    public void AmsLogReportKeepsTheConditionAndOpensTheReportOfItsType(string type, string url, string query)
    {
        var browser = Browser.SignIn();
        browser.Get("/Admin/AMSLogReport.aspx");
        browser.Post("imgBtnSearch", new() { ["rbReportType"] = type, ["txtExtentionNo"] = "201", ["ddlExtFrom"] = "=" });
        Assert.Contains("window.open('Report.aspx?" + url, browser.Html);
        Assert.Contains(query, browser.Text("lblMessage"));
        // The extension condition may be in lblMessage or only in the session query, so both texts
        // are searched together.
        Assert.Contains("Extention_No ='201'", browser.Text("lblMessage") + Preview(browser));
    }

    [Fact]
    public void AmsLogReportQuotesAgentNamesAndEndsTheHoursOnTheToDate()
    {
        // A unique name with an apostrophe, to check how the quote is written into the condition.
        var agent = Browser.Unique("O'Neil");
        Browser.Sql("INSERT INTO admin_agent_master(agent_name, agent_password, disable, pid) VALUES (@n, 'x', false, 0)", ("n", agent));
        var browser = Browser.SignIn();
        browser.Get("/Admin/AMSLogReport.aspx");
        browser.Post("imgBtnSearch", new() { ["rbReportType"] = "Log", ["ddlAgentName"] = agent, ["FromDate"] = "01/12/2026", ["ToDate"] = "03/12/2026", ["ddlToHr"] = "18", ["ddlToMin"] = "30" });
        // The agent name appears with its quote doubled.
        Assert.Contains("( Ams_Log.Agent_Name ='" + agent.Replace("'", "''") + "')", browser.Text("lblMessage"));
        // ToDate 03/12/2026 at 18:30 becomes '12/03/2026 18:30', month first, as the upper bound
        // on Log_Date.
        Assert.Contains("Ams_Log.Log_Date <='12/03/2026 18:30'", browser.Text("lblMessage"));
    }

    // The query that the report pages keep in Session["searchQuery"], as Preview Report Excel writes it out.
    static string Preview(Browser browser)
    {
        browser.Get("/Admin/PreviewReportExcel.aspx");
        return browser.Html;
    }

    [Fact]
    public void IpPhoneLogReportOpensTheLogReport()
    {
        var browser = Browser.SignIn();
        browser.Get("/Admin/IPPhoneLogReport.aspx");
        browser.Post("imgBtnSearch", new() { ["XliteStatus"] = "Login", ["rbReportType"] = "Summary" });
        // The URL uses IPReportName rather than ReportName, and the day starts at 00:00 today.
        Assert.Contains($"window.open('Report.aspx?IPReportName=Summary&ReportTo=Screen&StartTime={Today} 00:00&EndTime=", browser.Html);
    }

    [Theory]
    [InlineData("Agent", "PreviewReport.aspx?recordPerPageQ=0", "AND Last_Call_Time >= '")]
    [InlineData("Hangup Summery", "HangupCauseReport.aspx", "")]
    [InlineData("Campaign", "PreviewReport.aspx?recordPerPageQ=0", " AND Campaign_Id IN (")]
    public void CampaignReportKeepsItsValuesAndOpensTheWindowOfItsType(string type, string window, string query)
    {
        var (pid, campaign) = Browser.MakeProcess(Browser.Unique("Campaign report"));
        var browser = Browser.SignIn();
        browser.Get("/Admin/CampaignReport.aspx");
        // Choosing the process is an auto-postback that fills the campaign list before the submit.
        browser.Post("Process_Name", new() { ["Process_Name"] = pid.ToString() }, isButton: false);
        browser.Post("btnSubmit", new() { ["Campaign_Name"] = campaign.ToString(), ["From_Date"] = Today, ["rdoReportType"] = type });
        Assert.Contains("window.open('" + window + "')", browser.Html);
        // Campaign expects " AND Campaign_Id IN (" then the id and ")"; Agent expects today in
        // MM/dd/yyyy after the Last_Call_Time bound; Hangup Summery has no session check.
        if (query != "") Assert.Contains(query + (query.Contains("Campaign_Id") ? campaign + ")" : DateTime.Now.ToString("MM/dd/yyyy")), Preview(browser));
    }

    [Fact]
    public void CampaignReportForgetsTheFilesOfTheProcessLeft()
    {
        var (pid, campaign) = Browser.MakeProcess(Browser.Unique("Files left"));
        var (other, _) = Browser.MakeProcess(Browser.Unique("Files kept"));
        // The file id is random in 100000–999999, like the pids.
        var file = Browser.Scalar("INSERT INTO file_master(file_id, file_name, isactive, mark_for_deletion) VALUES (@i, @n, true, false) RETURNING file_id", ("i", Random.Shared.Next(100000, 999999)), ("n", Browser.Unique("left")));
        Browser.Sql($"INSERT INTO campaign_{pid}_mapping(campaign_id, customer_id, file_id, dialed) VALUES (@c, 1, @f, false)", ("c", campaign), ("f", file));
        var browser = Browser.SignIn();
        browser.Get("/Admin/CampaignReport.aspx");
        browser.Post("Process_Name", new() { ["Process_Name"] = pid.ToString() }, isButton: false);
        browser.Post("Campaign_Name", new() { ["Campaign_Name"] = campaign.ToString() }, isButton: false);
        // Switching process while the first process's file id is still posted: that file must not
        // reach the query.
        browser.Post("Process_Name", new() { ["Process_Name"] = other.ToString(), ["File_Name"] = file.ToString() }, isButton: false);
        browser.Post("btnSubmit", new() { ["rdoReportType"] = "Agent" });
        Assert.DoesNotContain("File_Id IN(", Preview(browser));
    }

    [Fact]
    public void FileReportsOpensTheReportOrThePreview()
    {
        var (pid, campaign) = Browser.MakeProcess(Browser.Unique("File report"));
        var browser = Browser.SignIn();
        browser.Get("/Admin/FileReports.aspx");
        browser.Post("Process_Name", new() { ["Process_Name"] = pid.ToString() }, isButton: false);
        browser.Post("imgBtnSearch", new() { ["sCampaign_Name"] = campaign.ToString(), ["File_Status"] = "Active", ["ReportType"] = "File Summary" });
        // File Summary opens Report.aspx directly, with empty From and To dates.
        Assert.Contains($"window.open('Report.aspx?ProcessId={pid}&FromDate=&ToDate=&FileReports=FileReport&ReportName=File Summary", browser.Html);
        browser.Post("imgBtnSearch", new() { ["sCampaign_Name"] = campaign.ToString(), ["File_Status"] = "Active", ["ReportType"] = "File Details" });
        // File Details opens the preview instead, and the session query keeps the campaign and the
        // Active status as IsActive = 1.
        Assert.Contains("window.open('PreviewReport.aspx?recordPerPageQ=0')", browser.Html);
        Assert.Contains($" AND Campaign_Master.Campaign_Id IN ({campaign}) AND File_Master.IsActive = 1", Preview(browser));
    }

    // The rows that the query kept in the session gives, run through the SQL Server stand-in: the values of each row.
    static List<string[]> SessionQueryRows(Browser browser)
    {
        var file = Path.GetTempFileName();
        // Drops the first three lines of the preview, which come before the query text, and writes
        // the rest to a temp file.
        File.WriteAllText(file, string.Join("\n", Preview(browser).Split('\n').Skip(3)));
        // Walks up from the test output folder to the site's bin folder.
        var standIn = Path.Combine(AppContext.BaseDirectory, "../../../../site/bin/SqlServerStandIn.exe");
        // Runs the program under mono with a connection string and the query file, capturing
        // standard output.
        var run = Process.Start(new ProcessStartInfo("mono", new[] { standIn, "Host=127.0.0.1;Port=5433;Database=callcentre;Username=callcentre;Password=callcentre", file }) { RedirectStandardOutput = true });
        // Output is read to the end before WaitForExit, so a full pipe cannot stall the child.
        // Each line is one row, split on tabs, with a trailing CR removed.
        var rows = run.StandardOutput.ReadToEnd().Split('\n', StringSplitOptions.RemoveEmptyEntries).Select(line => line.TrimEnd('\r').Split('\t')).ToList();
        run.WaitForExit();
        File.Delete(file);
        // A nonzero exit fails the test, though only after the temp file is deleted.
        Assert.Equal(0, run.ExitCode);
        return rows;
    }

    [Fact]
    public void ImportLogReportKeepsTheQueryOfTheChosenFile()
    {
        var (pid, campaign) = Browser.MakeProcess(Browser.Unique("Import"));
        var (file, other) = (Browser.Unique("import"), Browser.Unique("other"));
        var fileId = Browser.Scalar("INSERT INTO file_master(file_id, file_name, isactive, mark_for_deletion) VALUES (@i, @n, true, false) RETURNING file_id", ("i", Random.Shared.Next(100000, 999999)), ("n", file));
        Browser.Sql($"INSERT INTO campaign_{pid}_mapping(campaign_id, customer_id, file_id, dialed) VALUES (@c, 1, @f, false)", ("c", campaign), ("f", fileId));
        var branch = Browser.Scalar("INSERT INTO branch_master(branch_name) VALUES ('Import branch') RETURNING branch_id");
        // Two import_log rows on the same campaign and branch, 7 and 3 records updated; only the
        // chosen file's row may come back.
        Browser.Sql("INSERT INTO import_log(log_date, file_name, user_id, campaign_id, branch_id, record_updated, duplicate_record) VALUES (now(), @f, 1, @c, @b, 7, 0), (now(), @o, 1, @c, @b, 3, 0)",
            ("f", file), ("o", other), ("c", campaign), ("b", branch));
        var browser = Browser.SignIn();
        browser.Get("/Admin/ImportLogReport.aspx");
        browser.Post("Process_Name", new() { ["Process_Name"] = pid.ToString() }, isButton: false);
        browser.Post("Campaign_Name", new() { ["Campaign_Name"] = campaign.ToString() }, isButton: false);
        // FromDate 01/02/2026, typed day first, becomes '02/01/2026 00:00' in the query.
        browser.Post("btnSubmit", new() { ["FromDate"] = "01/02/2026", ["File_Name"] = fileId.ToString() });
        Assert.Contains("window.open('PreviewReport.aspx?recordPerPageQ=0')", browser.Html);
        Assert.Contains("AND Log_Date >= '02/01/2026 00:00'", Preview(browser));
        // Column 2 of the single row holds the file name and column 6 the 7 updated records.
        var row = Assert.Single(SessionQueryRows(browser));
        Assert.Equal(file, row[2]);
        Assert.Equal("7", row[6]);
    }

    // Admin Report's Call Log: two records, three calls on two days by two agents in two statuses.
    [Fact]
    public void AdminReportCallLogKeepsTheCallsThatItsFiltersSelect()
    {
        var (pid, campaign) = Browser.MakeProcess(Browser.Unique("Call log"), ("City", "Varchar"));
        // Registers both call statuses for the pid.
        Browser.Sql("INSERT INTO callstatus(pid, call_status) VALUES (@p, 'Sale'), (@p, 'No Answer')", ("p", pid));
        // Seven-digit key, so the phones 71+key and 72+key are nine digits and new to this run.
        var key = Random.Shared.Next(1000000, 9999999).ToString();
        foreach (var phone in new[] { "71" + key, "72" + key })
            Browser.Sql($"WITH m AS (INSERT INTO process_{pid}_master(phone_no) VALUES (@p) RETURNING master_id) INSERT INTO campaign_{pid}_mapping(campaign_id, customer_id, file_id, dialed) SELECT @c, master_id, 0, true FROM m", ("p", phone), ("c", campaign));
        // Three calls: the first phone three days ago (agent one, No Answer) and today (agent two,
        // Sale), the second phone today (agent one, No Answer).
        foreach (var (phone, agent, status, days) in new[] { ("71" + key, "agent one", "No Answer", 3), ("71" + key, "agent two", "Sale", 0), ("72" + key, "agent one", "No Answer", 0) })
            Browser.Sql($"WITH l AS (INSERT INTO process_{pid}_log(master_id, srno, phone_no, agent_name, callstatus, start_time) SELECT customer_id, srno, @p, @a, @s, now() - make_interval(days => @d) FROM campaign_{pid}_mapping JOIN process_{pid}_master ON master_id = customer_id WHERE phone_no = @p RETURNING log_id, srno) " +
                $"UPDATE campaign_{pid}_mapping SET last_log_id = l.log_id FROM l WHERE campaign_{pid}_mapping.srno = l.srno", ("p", phone), ("a", agent), ("s", status), ("d", days));

        var browser = Browser.SignIn();
        browser.Get("/cp/AdminReport.aspx");
        browser.Post("Process_Name", new() { ["Process_Name"] = pid.ToString() }, isButton: false);
        // Checkbox list items 1, 13 and 19 pick phone, agent and status as the output columns, in
        // that order in each row.
        var fields = new Dictionary<string, string> { ["rdoReportFields$1"] = "[Phone_No]", ["rdoReportFields$13"] = "[Agent_Name]", ["rdoReportFields$19"] = "[CallStatus]" };
        browser.Post("imgBtnSearch", new(fields) { ["Call_Status"] = "No Answer" });
        // Exactly one row is expected: the second phone's call today, not the first phone's older
        // No Answer.
        Assert.Equal(new[] { "72" + key, "agent one", "No Answer" }, Assert.Single(SessionQueryRows(browser)));

        browser.Get("/cp/AdminReport.aspx");
        browser.Post("Process_Name", new() { ["Process_Name"] = pid.ToString() }, isButton: false);
        // Last Call from 2020 gives one row per record, two in all, with the first phone shown by
        // its Sale from agent two.
        browser.Post("imgBtnSearch", new() { ["Start_Time"] = "01/01/2020", ["rdoReportOption"] = "Last Call" });
        var rows = SessionQueryRows(browser);
        Assert.Equal(2, rows.Count);
        Assert.Contains(rows, row => row.Contains("71" + key) && row.Contains("agent two") && row.Contains("Sale"));
    }

    [Fact]
    public void AcdGraphChecksItsFiltersAndOpensTheGraphOrExcel()
    {
        var browser = Browser.SignIn();
        browser.Get("/Admin/ACDGraph.aspx");
        // A quote in the called number is refused outright.
        browser.Post("imgBtnSearch", new() { ["txtCalled"] = "9'9" });
        Assert.Equal("Invalid character in filter value", browser.Text("lblMessage"));
        browser.Post("imgBtnSearch", new() { ["txtCalled"] = "", ["txtMaxDuration"] = "long" });
        Assert.Equal("Duration must be a number", browser.Text("lblMessage"));
        browser.Post("imgBtnSearch", new() { ["txtMaxDuration"] = "", ["rbReportType"] = "DID Email" });
        Assert.Equal("DID number required for email report", browser.Text("lblMessage"));
        browser.Post("imgBtnSearch", new() { ["rbReportType"] = "Agent Wise", ["txtExtentionNo"] = "300", ["ddlExtFrom"] = ">=" });
        Assert.Contains("window.open('ACDGraphReport.aspx?ReportType=Agent Wise'", browser.Html);
        // The extension with >= becomes CDR.phone_no >= ''300''.
        Assert.Contains("CDR.phone_no >= ''300''", browser.Text("lblMessage"));
        // Excel output opens ExcelAutomationPage.aspx with the same report type.
        browser.Post("imgBtnSearch", new() { ["rbReportType"] = "Agent Wise", ["rbReportType2"] = "Excel" });
        Assert.Contains("window.open('ExcelAutomationPage.aspx?ReportType=Agent Wise'", browser.Html);
    }

    [Fact]
    public void AcdGraphQuotesTheAgentAndKeepsAUserToItsExtensions()
    {
        var (user, agent) = (Browser.Unique("graph user"), Browser.Unique("D'Souza"));
        // A user limited to extensions 200 to 299, whose range is added to the condition.
        Browser.Sql("INSERT INTO user_master(user_name, user_pwd, issuperadmin, extention_from, extention_to) VALUES (@u, '8C6976E5B54', false, '200', '299')", ("u", user));
        Browser.Sql("INSERT INTO admin_agent_master(agent_name, agent_password, disable, pid) VALUES (@n, 'x', false, 0)", ("n", agent));
        var browser = Browser.SignIn(user);
        browser.Get("/Admin/ACDGraph.aspx");
        browser.Post("imgBtnSearch", new() { ["rbReportType"] = "Agent Wise", ["ddlAgentName"] = agent });
        // The agent's quote is written as four quotes: doubled once for the condition, then again
        // because the condition sits inside a quoted string.
        Assert.Contains("CDR.Agent_Name = ''" + agent.Replace("'", "''''") + "''", browser.Text("lblMessage"));
        Assert.Contains("CDR.Phone_No >= ''200'' AND CDR.Phone_No <= ''299''", browser.Text("lblMessage"));
    }

    [Fact]
    public void PreviewReportExcelWritesTheQueryFileOrSaysThereIsNone()
    {
        var browser = Browser.SignIn();
        browser.Get("/Admin/PreviewReportExcel.aspx");
        // With no query in the session, the page only shows a message.
        Assert.Equal("Search Query Not Found!!", browser.Text("lblMessage"));
        browser.Get("/Admin/ImportLogReport.aspx");
        // A submit with the form's defaults stores an import-log query in the session.
        browser.Post("btnSubmit");
        browser.Get("/Admin/PreviewReportExcel.aspx");
        // The query file is sent as a download, and no .dqy file is left behind in ExcelTemp.
        Assert.Equal("application/octet-stream", browser.ContentType);
        Assert.StartsWith("XLODBC", browser.Html);
        Assert.Empty(Directory.GetFiles(Path.Combine(AppContext.BaseDirectory, "../../../../site/ExcelTemp"), "*.dqy"));
        Assert.Contains("SELECT Row_Number() OVER (ORDER BY Log_Date) SrNo", browser.Html);
    }

    [Fact]
    public void CampaignAndListLogStatusShowTheDialFiguresOnTheTimer()
    {
        var (pid, campaign) = Browser.MakeProcess(Browser.Unique("Status"));
        var file = Convert.ToInt32(Browser.Scalar("INSERT INTO file_master(file_id, file_name, isactive, mark_for_deletion) VALUES (@i, @n, true, false) RETURNING file_id", ("i", Random.Shared.Next(100000, 999999)), ("n", Browser.Unique("list"))));
        // Three mapping rows on one file: dialed with Sale, undialed, and dialed with no
        // disposition.
        Browser.Sql($"INSERT INTO campaign_{pid}_mapping(campaign_id, customer_id, file_id, dialed, disposition) VALUES (@c, 1, @f, true, 'Sale'), (@c, 2, @f, false, NULL), (@c, 3, @f, true, NULL)", ("c", campaign), ("f", file));
        // Signs in as an agent built for this process and campaign.
        var browser = Browser.SignInAgent(Browser.MakeAgent("Status agent", pid, campaign));

        browser.Get($"/Admin/campaignlogstatus.aspx?ProcessId={pid}&Process=Status");
        browser.Post("Timer1", isButton: false);
        // The timer tick fills the table; the figures follow from the three mapping rows, with the
        // campaign name matched by its hex suffix.
        Assert.Matches(@"<td>Campaign Status [0-9a-f]+</td><td>3</td><td>2</td><td>1</td><td>1</td><td>0</td><td>1</td><td>1</td><td>0</td><td>0</td><td>50</td><td>1</td>", browser.Html);

        browser.Get($"/Admin/ListLogStatus.aspx?ProcessId={pid}&Process=Status");
        browser.Post("Timer1", isButton: false);
        Assert.Matches(@"<td>list [0-9a-f]+</td><td>3</td><td>2</td>", browser.Html);
        // A second row with a blank first cell shows the same 3 and 2.
        Assert.Matches(@"<td>&nbsp;</td><td>3</td><td>2</td>", browser.Html);
    }
}
