/*
 * Tests the SMS sending on the admin report page and the SMS report page. Each test checks the
 * page output, the log table and, where messages go out, what reached a local gateway, whose
 * received messages GatewayMessages reads back over HTTP. MakeRecords builds a process with three
 * campaign records and a template, storing on the process whichever account string the test
 * passes, so the gateway either accepts or refuses the sends. OpenAdminReport signs in as admin
 * and selects the process. Tests then post report type, template and filters in that order, each
 * postback relying on the page state left by the one before.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using Xunit;

public class SmsTests
{
    /// <summary>
    /// Account stored on the process in the tests that expect the gateway to accept the messages.
    /// The refused-account test passes a different string.
    /// </summary>
    const string Account = "GATEWAY-TEST-ACCOUNT";

    /// <summary>
    /// Blocks on .Result and returns the gateway's message list as raw text. The assertions search
    /// it for substrings, so the exact spacing of the quoted fields matters.
    /// </summary>
    static string GatewayMessages() => new HttpClient().GetStringAsync("http://127.0.0.1:8089/messages").Result;

    // A process with a City field, laid out four fields across (more than it has), three records
    // (two in Pune) in its campaign, and an SMS template.
    static (int pid, int campaign, string template, string key) MakeRecords(string auth)
    {
        // MakeProcess returns the new pid and its campaign id. The City field becomes a city
        // column in process_{pid}_master.
        var (pid, campaign) = Browser.MakeProcess(Browser.Unique("SMS"), ("City", "Varchar"));
        Browser.Sql("UPDATE process SET authentication_string = @a, no_of_master_column = 4, no_of_log_column = 2 WHERE pid = @p", ("a", auth), ("p", pid));
        // A key such as 4821937 gives the phones 9814821937, 9824821937 and 9834821937. These let
        // assertions pick this test's messages out of the gateway's shared list.
        var key = Random.Shared.Next(1000000, 9999999).ToString();
        foreach (var (phone, city) in new[] { ("981" + key, "Pune"), ("982" + key, "Pune"), ("983" + key, "Mumbai") })
        {
            // RETURNING master_id gives each new record's id, which links that record to the
            // campaign in the mapping table as not yet dialed.
            var master = Browser.Scalar($"INSERT INTO process_{pid}_master(phone_no, city) VALUES (@p, @c) RETURNING master_id", ("p", phone), ("c", city));
            Browser.Sql($"INSERT INTO campaign_{pid}_mapping(campaign_id, customer_id, file_id, dialed) VALUES (@c, @m, 5, false)", ("c", campaign), ("m", master));
        }
        // The template holds a <<City>> placeholder that the tests expect to be filled from each
        // record's City column. Its id is turned into a string so it can be posted as a drop-down
        // value.
        var template = Browser.Scalar("INSERT INTO template_master(template_name, template_text, process_id, max_length) VALUES (@n, 'Hello <<City>> customer', @p, 0) RETURNING template_id", ("n", Browser.Unique("Greeting")), ("p", pid)).ToString();
        return (pid, campaign, template, key);
    }

    static Browser OpenAdminReport(int pid)
    {
        var browser = Browser.SignIn();
        browser.Get("/cp/AdminReport.aspx");
        // The process is chosen by a drop-down postback (isButton false), which the later
        // postbacks depend on.
        browser.Post("Process_Name", new() { ["Process_Name"] = pid.ToString() }, isButton: false);
        return browser;
    }

    [Fact]
    public void AdminReportSendsTheTemplateToTheSelectedRecordsAndLogsEach()
    {
        var (pid, campaign, template, key) = MakeRecords(Account);
        var browser = OpenAdminReport(pid);
        Assert.Contains("Master Id :", browser.Html);
        Assert.Contains("City:", browser.Html);
        // The report type is chosen before the template. Choosing the template then shows its
        // unfilled text in lblmsg.
        browser.Post("rdoReportType", new() { ["rdoReportType"] = "Send SMS" }, isButton: false);
        browser.Post("SMS_Template", new() { ["SMS_Template"] = template }, isButton: false);
        Assert.Equal("Hello <<City>> customer", browser.Text("lblmsg"));
        // The City filter Pune matches two of the three records, giving "2 of 2". The Mumbai
        // record (983 prefix) must not reach the gateway.
        browser.Post("imgBtnSearch", new() { ["City"] = "Pune", ["Campaign_Name"] = campaign.ToString() });
        Assert.Equal("2 of 2 SMS sent.", browser.Text("lblMessage"));
        var messages = GatewayMessages();
        Assert.Contains($"\"to\": \"981{key}\", \"text\": \"Hello Pune customer\"", messages);
        Assert.Contains($"\"to\": \"982{key}\"", messages);
        Assert.DoesNotContain($"983{key}", messages);
        // Each send is logged with the success status, the filled-in message and the sending user,
        // so the test expects exactly two such rows.
        Assert.Equal(2L, Browser.Scalar("SELECT count(*) FROM sms_log WHERE pid = @p AND delivery_status = 'SMS has been sent successfully.' AND sms_message = 'Hello Pune customer' AND user_name = 'admin'", ("p", pid)));
    }

    [Fact]
    public void AdminReportSendsNothingThroughARefusedAccount()
    {
        var (pid, _, template, key) = MakeRecords("UNKNOWN-ACCOUNT");
        var browser = OpenAdminReport(pid);
        browser.Post("rdoReportType", new() { ["rdoReportType"] = "Send SMS" }, isButton: false);
        browser.Post("SMS_Template", new() { ["SMS_Template"] = template }, isButton: false);
        // Only the Mumbai record matches. With the refused account the page reports 0 of 1,
        // nothing reaches the gateway, and the refusal text is stored as the log row's
        // delivery_status.
        browser.Post("imgBtnSearch", new() { ["City"] = "Mumbai" });
        Assert.Equal("0 of 1 SMS sent.", browser.Text("lblMessage"));
        Assert.DoesNotContain($"983{key}", GatewayMessages());
        Assert.Equal("Invalid authentication string.", Browser.Scalar("SELECT delivery_status::text FROM sms_log WHERE phone_no = @p", ("p", "983" + key)));
    }

    [Fact]
    public void AdminReportKeepsTheSelectionForTheReportWindow()
    {
        var (pid, campaign, _, key) = MakeRecords(Account);
        var file = Browser.Unique("sms file");
        // A file row with a random id is pointed to by all three mapping rows. Choosing the
        // campaign should then list that file name as an option.
        Browser.Sql("INSERT INTO file_master(file_id, file_name, mark_for_deletion) VALUES (@i, @n, false)", ("i", Random.Shared.Next(100000, 999999)), ("n", file));
        Browser.Sql($"UPDATE campaign_{pid}_mapping SET file_id = (SELECT file_id FROM file_master WHERE file_name = @n)", ("n", file));
        // After a saved report with last_call_log 1 is selected, the first report-field checkbox
        // is disabled and "Last Call" is checked.
        var report = Browser.Scalar("INSERT INTO report_master(report_name, pid, last_call_log, disposed_by) VALUES ('Saved', @p, 1, 0) RETURNING report_id", ("p", pid)).ToString();
        var browser = OpenAdminReport(pid);
        browser.Post("Campaign_Name", new() { ["Campaign_Name"] = campaign.ToString() }, isButton: false);
        Assert.Contains(">" + file + "</option>", browser.Html);
        browser.Post("Report_Name", new() { ["Report_Name"] = report }, isButton: false);
        Assert.Matches("<input id=\"[^\"]*rdoReportFields_0\" type=\"checkbox\"[^>]*disabled", browser.Html);
        Assert.Contains("value=\"Last Call\" checked=\"checked\"", browser.Html);
        browser.Post("Report_Name", new() { ["Report_Name"] = "--Select--" }, isButton: false);
        // The search emits a window.open call to the preview page, carrying the record-per-page
        // count in its query string, instead of rendering results itself.
        browser.Post("imgBtnSearch", new() { ["City"] = "Mum", ["txtRecordPerPage"] = "50" });
        Assert.Contains("window.open('../Admin/PreviewReport.aspx?recordPerPageQ=50')", browser.Html);
        // With Excel as the target, the Excel preview shows the filter it built: an exact match on
        // the phone and a LIKE '%Mum%' partial match on City.
        browser.Post("imgBtnSearch", new() { ["City"] = "Mum", ["Phone_No"] = "983" + key, ["ReportTo"] = "Excel" });
        Assert.Contains("window.open('../Admin/PreviewReportExcel.aspx')", browser.Html);
        browser.Get("/Admin/PreviewReportExcel.aspx");
        Assert.Contains($" AND Process_{pid}_Master.[Phone_No] = '983{key}' AND Process_{pid}_Master.[City] LIKE '%Mum%'", browser.Html);
    }

    [Fact]
    public void AdminReportFallsBackToCallLogWhenThePbxCannotBeReached()
    {
        var (pid, _, _, _) = MakeRecords(Account);
        var browser = OpenAdminReport(pid);
        Browser.Sql("UPDATE company_setup SET ip_address = ''");
        try
        {
            browser.Post("rdoReportType", new() { ["rdoReportType"] = "PBX Call Log" }, isButton: false);
            Assert.Contains("value=\"Call Log\" checked=\"checked\"", browser.Html);
            // With no address set, the selection falls back to Call Log with a not-found message.
            // With an unresolvable host, the message names that host instead.
            Assert.StartsWith("SAN IP PBX Not Found !!", browser.Text("lblMessage"));
            Browser.Sql("UPDATE company_setup SET ip_address = 'pbx.invalid'");
            browser.Post("rdoReportType", new() { ["rdoReportType"] = "PBX Call Log" }, isButton: false);
            Assert.Contains("value=\"Call Log\" checked=\"checked\"", browser.Html);
            Assert.Equal("Not Able to Communicate to the SAN IP PBX at pbx.invalid.", browser.Text("lblMessage"));
        }
        finally
        {
            Browser.Sql("UPDATE company_setup SET ip_address = '127.0.0.1'");
        }
        // Once the address is restored, the PBX Call Log choice stays selected.
        browser.Post("rdoReportType", new() { ["rdoReportType"] = "PBX Call Log" }, isButton: false);
        Assert.Contains("value=\"PBX Call Log\" checked=\"checked\"", browser.Html);
    }

    [Fact]
    public void SmsReportListsAllSentAndFailedMessagesAndKeepsTheSummary()
    {
        // A random number of the form 97 followed by eight digits limits every search to this
        // test's two log rows.
        var phone = "97" + Random.Shared.Next(10000000, 99999999);
        var (pid, _) = Browser.MakeProcess(Browser.Unique("SMS report"));
        Browser.Sql("INSERT INTO sms_log(log_date, phone_no, sms_message, delivery_status, user_name, pid) VALUES (now(), @p, 'one', 'SMS has been sent successfully.', 'admin', @pid), (now(), @p, 'two', 'Invalid authentication string.', 'admin', @pid)", ("p", phone), ("pid", pid));
        var today = DateTime.Now.ToString("dd/MM/yyyy");
        var browser = Browser.SignIn();
        browser.Get("/Admin/SMSReport.aspx?Active=1");
        // Even with an empty from-date, the search still lists the failed message. With today's
        // date, both rows appear.
        browser.Post("btnSubmitAllSMS", new() { ["FromDateAllSMS"] = "", ["Phone_NoAllSMS"] = phone });
        Assert.Contains("Invalid authentication string.", browser.Html);
        browser.Post("btnSubmitAllSMS", new() { ["FromDateAllSMS"] = today, ["Phone_NoAllSMS"] = phone });
        Assert.Contains("SMS has been sent successfully.", browser.Html);
        Assert.Contains("Invalid authentication string.", browser.Html);
        // PostRow selects the grid row that contains the given status. The selected message,
        // 'two', is then shown in the content label.
        browser.PostRow("Invalid authentication string.");
        Assert.Equal("two", browser.Text("ContentPlaceHolder1_lblMessage"));

        // Tabs are switched by a TabContainer1 postback whose argument is the tab index. On tab 2
        // only the sent message is listed.
        browser.Post("TabContainer1", isButton: false, argument: "2");
        browser.Post("btnSubmitSent", new() { ["FromDateSent"] = today, ["Phone_NoSent"] = phone });
        Assert.Contains("SMS has been sent successfully.", browser.Html);
        Assert.DoesNotContain("Invalid authentication string.", browser.Html);

        browser.Post("TabContainer1", isButton: false, argument: "3");
        // An outbox search for a phone that matches nothing renders neither the grid nor the
        // resend control.
        browser.Post("btnSubmitOut", new() { ["FromDateOut"] = today, ["Phone_NoOut"] = "00000" });
        Assert.DoesNotContain("gvOutboxSMS", browser.Html);
        Assert.DoesNotContain("ResendSMS", browser.Html);

        browser.Post("TabContainer1", isButton: false, argument: "0");
        browser.Post("btnSubmit", new() { ["FromDate"] = today, ["rdoReportType"] = "Delivery Status" });
        // The summary search refuses to run until a process is chosen. After that it opens the
        // preview with recordPerPageQ=0, and the Excel preview shows a count of log rows per
        // delivery status.
        Assert.Equal("Please select the process.", browser.Text("ErrorMessage"));
        browser.Post("btnSubmit", new() { ["Process_Name"] = pid.ToString() });
        Assert.Contains("window.open('PreviewReport.aspx?recordPerPageQ=0')", browser.Html);
        browser.Get("/Admin/PreviewReportExcel.aspx");
        Assert.Contains("Delivery_Status [Delivery Status],Count(*) SMS FROM SMS_Log", browser.Html);
    }
}
