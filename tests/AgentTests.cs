/*
 * End-to-end tests of the agent console, call waiting, callback and admin monitoring pages. Each
 * test seeds rows straight into PostgreSQL through Browser.Sql or Browser.Scalar, drives a page
 * through a Browser session by gets, postbacks, row or link posts and JSON calls, and then checks
 * the returned HTML, the URL it landed on, or the database. Most agent tests start from
 * SignInWithCallback. Phone numbers, extensions and names are drawn at random or through
 * Browser.Unique, so rows left by other tests in the same database match none of the asserted
 * values.
 */
using System;
using System.Collections.Generic;
using Xunit;

public class AgentTests
{
    // A new agent signed in to the seeded process 1, with a record in its campaign and a callback due now.
    static (Browser browser, (string agent, string extension, int pid, int campaign) a, string phone, int srno) SignInWithCallback()
    {
        var (pid, campaign) = Browser.MakeProcess(1, "Sales");
        var a = Browser.MakeAgent("Agent", pid, campaign);
        // Next excludes its upper bound, so the number is always 98 followed by eight digits, ten
        // digits in all.
        var phone = "98" + Random.Shared.Next(10000000, 99999999);
        var master = Browser.Scalar($"INSERT INTO process_{pid}_master(phone_no) VALUES (@p) RETURNING master_id", ("p", phone));
        var srno = Convert.ToInt32(Browser.Scalar($"INSERT INTO campaign_{pid}_mapping(campaign_id, customer_id, file_id, agent_id, dialed, call_again_time, disposition) VALUES (@c, @m, 0, @a, false, now() - interval '5 minutes', 'Callback') RETURNING srno",
            ("c", campaign), ("m", master), ("a", a.agent)));
        return (Browser.SignInAgent(a), a, phone, srno);
    }

    // The README's sign-in on a fresh database: the seeded agent, extension, process and campaign.
    [Fact]
    public void TheSeededAgentSignsInAndCallWaitingOpens()
    {
        // The campaign id is looked up by name because it is not fixed; the agent and extension
        // are the seeded "agent" and "101".
        var campaign = Convert.ToInt32(Browser.Scalar("SELECT campaign_id FROM campaign_master WHERE campaign_name = 'Sales Calls' AND process_id = 1"));
        var browser = Browser.SignInAgent(("agent", "101", 1, campaign), "agent");
        Assert.EndsWith("/AgentConsole.aspx", browser.Url);
        Assert.Equal("agent", browser.Text("lblLoinId"));
        browser.Get("/CallWaiting.aspx");
        Assert.Equal("", browser.Text("ErrorMessage"));
        // A fresh agent has achieved nothing yet, so the target label reads 0.
        Assert.Equal("0", browser.Text("lblTargetAchived"));
    }

    [Fact]
    public void AgentConsoleShowsTheAgentKeepsTheExtensionAliveAndEndsOnAForcedLogout()
    {
        var (browser, a, _, _) = SignInWithCallback();
        Assert.EndsWith("/AgentConsole.aspx", browser.Url);
        Assert.Equal(a.agent, browser.Text("lblLoinId"));
        Assert.Equal(a.extension, browser.Text("lblExtentionNo"));
        Assert.Equal("Sales Calls", browser.Text("lblCampaign"));
        // Ageing last_time by an hour and then firing Timer1 checks that the console's tick
        // refreshes it; the assertion allows one minute of slack.
        Browser.Sql("UPDATE admin_extention_master SET last_time = now() - interval '1 hour' WHERE extention_no = @e", ("e", a.extension));
        browser.Post("Timer1", isButton: false);
        Assert.True((bool)Browser.Scalar("SELECT last_time > now() - interval '1 minute' FROM admin_extention_master WHERE extention_no = @e", ("e", a.extension)));

        // Clearing agent_name stands for a forced logout. The next tick must write exactly one
        // Logout row to ams_log, and the next page request must land on login.aspx. count(*) is a
        // bigint in PostgreSQL, hence 1L.
        Browser.Sql("UPDATE admin_extention_master SET agent_name = NULL WHERE extention_no = @e", ("e", a.extension));
        browser.Post("Timer1", isButton: false);
        Assert.Equal(1L, Browser.Scalar("SELECT count(*) FROM ams_log WHERE agent_name = @n AND state = 'Logout'", ("n", a.agent)));
        browser.Get("/AgentConsole.aspx");
        Assert.EndsWith("/login.aspx", browser.Url);
    }

    [Fact]
    public void AgentConsoleDashboardsCallbacksAndSignOut()
    {
        var (browser, a, phone, srno) = SignInWithCallback();
        // The script is stored HTML-encoded, and the console must show it decoded, as real bold
        // markup.
        var script = Browser.Scalar("INSERT INTO script_master(script) VALUES ('&lt;b&gt;Greet the caller&lt;/b&gt;') RETURNING script_id");
        Browser.Sql("UPDATE process SET agent_dashboard_script = @s WHERE pid = @p", ("s", script), ("p", a.pid));
        browser.Get("/AgentConsole.aspx");
        Assert.Contains("<b>Greet the caller</b>", browser.Html);
        // Tab 0 counts records by status: the single mapping row counts both as Allocated and as
        // Callback.
        browser.Post("TabContainer1", isButton: false, argument: "0");
        Assert.Contains("<td>Allocated</td><td>1</td>", browser.Html);
        Assert.Contains("<td>Callback</td><td>1</td>", browser.Html);

        browser.Post("TabContainer1", isButton: false, argument: "3");
        Assert.Contains(phone, browser.Html);
        var today = DateTime.Now.ToString("dd/MM/yyyy");
        // The callback filter takes dd/MM/yyyy dates. A range of today keeps the callback, a range
        // in 2001 drops it, and empty dates clear the filter.
        browser.Post("btnSubmit", new() { ["Callback_Date"] = today, ["Callback_DateFrom"] = today });
        Assert.Contains(phone, browser.Html);
        browser.Post("btnSubmit", new() { ["Callback_Date"] = "01/01/2001", ["Callback_DateFrom"] = "01/01/2001" });
        Assert.DoesNotContain(phone, browser.Html);
        browser.Post("btnSubmit", new() { ["Callback_Date"] = "", ["Callback_DateFrom"] = "" });
        // With allow_set_dnc on, the list must show the due callback but not this second record,
        // due tomorrow. The finally block turns the flag back off even when an assertion fails.
        var later = "97" + Random.Shared.Next(10000000, 99999999);
        var master = Browser.Scalar($"INSERT INTO process_{a.pid}_master(phone_no) VALUES (@p) RETURNING master_id", ("p", later));
        Browser.Sql($"INSERT INTO campaign_{a.pid}_mapping(campaign_id, customer_id, file_id, agent_id, dialed, call_again_time) VALUES (@c, @m, 0, @a, false, now() + interval '1 day')", ("c", a.campaign), ("m", master), ("a", a.agent));
        Browser.Sql("UPDATE process SET allow_set_dnc = true WHERE pid = @p", ("p", a.pid));
        try
        {
            browser.Post("btnSubmit", new() { ["Callback_Date"] = "", ["Callback_DateFrom"] = "" });
            Assert.Contains(phone, browser.Html);
            Assert.DoesNotContain(later, browser.Html);
        }
        finally
        {
            Browser.Sql("UPDATE process SET allow_set_dnc = false WHERE pid = @p", ("p", a.pid));
        }
        // Dialing from the list is only picked up on the next CallWaiting request, which redirects
        // to CallTransfer with the encoded number and the record's srno.
        browser.Post("DialPhone_No");
        browser.Get("/CallWaiting.aspx");
        Assert.Contains($"/CallTransfer.aspx?callmode=callbackdialing&Caller_Id={Encrypt(phone)}&SrNo={srno}", browser.Url);

        browser.Get("/AgentConsole.aspx");
        browser.Post("TabContainer1", isButton: false, argument: "3");
        // Deleting a callback marks its row dialed rather than removing it.
        browser.PostLink("Delete");
        Assert.Equal(true, Browser.Scalar($"SELECT dialed FROM campaign_{a.pid}_mapping WHERE srno = @s", ("s", srno)));

        browser.PostLink("Logout");
        // Logging out frees the extension by setting its agent_name to NULL.
        Assert.EndsWith("/Login.aspx?Status=Logout", browser.Url);
        Assert.Equal(DBNull.Value, Browser.Scalar("SELECT agent_name FROM admin_extention_master WHERE extention_no = @e", ("e", a.extension)));
    }

    // The program's reversible encoding of phone numbers in URLs: digits turn 5 places.
    static string Encrypt(string digits) => string.Concat(Array.ConvertAll(digits.ToCharArray(), c => (char)('0' + (c - '0' + 5) % 10)));

    [Fact]
    public void CallWaitingDialsPicksUpIncomingCallsAndChangesState()
    {
        var (browser, a, phone, srno) = SignInWithCallback();
        Browser.Sql("UPDATE process SET manual_dialing = true WHERE pid = @p", ("p", a.pid));
        var breakId = Browser.Scalar("INSERT INTO agent_break_master(break_name, break_time) VALUES (@n, 15) RETURNING break_id", ("n", Browser.Unique("Tea")));
        browser.Get("/CallWaiting.aspx");
        // Posting btnAgentState with a break chosen puts the extension in Break and logs that
        // break_id; posting it again brings the extension back to Idle.
        browser.Post("btnAgentState", new() { ["ddlBreak"] = breakId.ToString() });
        Assert.Equal("Break", Browser.Scalar("SELECT crm_state::text FROM admin_extention_master WHERE extention_no = @e", ("e", a.extension)));
        Assert.Equal(breakId, Browser.Scalar("SELECT break_id FROM ams_log WHERE agent_name = @n AND state = 'Break'", ("n", a.agent)));
        browser.Post("btnAgentState");
        Assert.Equal("Idle", Browser.Scalar("SELECT crm_state::text FROM admin_extention_master WHERE extention_no = @e", ("e", a.extension)));

        browser.Post("btnManualDialOn");
        Assert.Equal(true, Browser.Scalar("SELECT manual_on FROM admin_extention_master WHERE extention_no = @e", ("e", a.extension)));
        // An empty number dials nothing: the page stays, and its HTML carries "enabled":true. A
        // real number redirects to CallTransfer in manualdialing mode.
        browser.Post("btnDial", new() { ["txtCaller_Id"] = "" });
        Assert.Contains("\"enabled\":true", browser.Html);
        browser.Post("btnDial", new() { ["txtCaller_Id"] = phone });
        Assert.Contains($"/CallTransfer.aspx?callmode=manualdialing&Caller_Id={Encrypt(phone)}", browser.Url);

        browser.Get("/CallWaiting.aspx");
        // Setting the extension's state by hand plays the part of the switch. RINGING only shows
        // the caller on the next tick, while INCOMING with an srno redirects to CallTransfer with
        // the campaign and srno and sets crm_state to Incoming.
        Browser.Sql("UPDATE admin_extention_master SET caller_id = @p, state = 'RINGING' WHERE extention_no = @e", ("p", phone), ("e", a.extension));
        browser.Post("Timer1", isButton: false);
        Assert.Equal("You have call from : " + phone, browser.Text("Label1"));
        Browser.Sql("UPDATE admin_extention_master SET state = 'INCOMING', srno = @s WHERE extention_no = @e", ("s", srno), ("e", a.extension));
        browser.Post("Timer1", isButton: false);
        Assert.Contains($"/CallTransfer.aspx?callmode=incomingcall&Caller_Id={Encrypt(phone)}&Campaign_Id={a.campaign}&SrNo={srno}", browser.Url);
        Assert.Equal("Incoming", Browser.Scalar("SELECT crm_state::text FROM admin_extention_master WHERE extention_no = @e", ("e", a.extension)));
    }

    [Fact]
    public void CallWaitingRemindsOfDueCallbacksAtTheProcessInterval()
    {
        var (browser, a, _, _) = SignInWithCallback();
        Browser.Sql("UPDATE process SET callback_popup_time = 15 WHERE pid = @p", ("p", a.pid));
        browser.Get("/CallWaiting.aspx");
        // With callback_popup_time at 15, the ten ticks after the page loads must bring no
        // reminder, and the eleventh must open the CallBackManagement popup.
        for (int i = 0; i < 10; i++)
        {
            browser.Post("Timer1", isButton: false);
            Assert.DoesNotContain("fn_OpenPopUp('CallBackManagement.aspx'", browser.Html);
        }
        browser.Post("Timer1", isButton: false);
        Assert.Contains("fn_OpenPopUp('CallBackManagement.aspx','CallBackManagement')", browser.Html);
    }

    [Fact]
    public void CallbackManagementListsDialsAndDeletesDueCallbacks()
    {
        var (browser, a, phone, srno) = SignInWithCallback();
        Browser.Sql("UPDATE process SET callback_popup_time = 15 WHERE pid = @p", ("p", a.pid));
        browser.Get("/CallBackManagement.aspx");
        Assert.Contains(phone, browser.Html);
        browser.Post("DialPhone_No");
        browser.Get("/CallWaiting.aspx");
        Assert.Contains($"/CallTransfer.aspx?callmode=callbackdialing&Caller_Id={Encrypt(phone)}&SrNo={srno}", browser.Url);
        browser.Get("/CallBackManagement.aspx");
        browser.PostLink("Delete");
        Assert.Equal(true, Browser.Scalar($"SELECT dialed FROM campaign_{a.pid}_mapping WHERE srno = @s", ("s", srno)));
    }

    [Fact]
    public void CallTransferIntermediateListsEveryCampaignRowOfTheNumber()
    {
        var (browser, a, phone, srno) = SignInWithCallback();
        // The second mapping row is built from the master row found by the phone number, has no
        // agent, and its srno is taken from RETURNING.
        var second = Browser.Scalar($"INSERT INTO campaign_{a.pid}_mapping(campaign_id, customer_id, file_id, dialed) SELECT @c, master_id, 0, false FROM process_{a.pid}_master WHERE phone_no = @p RETURNING srno", ("c", a.campaign), ("p", phone));
        browser.Get($"/CallTransferIntermediate.aspx?callmode=manualdialing&Caller_Id={Encrypt(phone)}");
        Assert.Equal(phone, browser.Text("lblPhoneNo"));
        Assert.Contains($"<td>{srno}</td>", browser.Html);
        Assert.Contains($"<td>{second}</td>", browser.Html);
        // The row is chosen by the cell holding its srno; the redirect must carry that srno and
        // not the callback's.
        browser.PostRow($"<td>{second}</td>");
        Assert.Contains($"/CallTransfer.aspx?callmode=manualdialing&Caller_Id={Encrypt(phone)}&SrNo={second}", browser.Url);
    }

    [Fact]
    public void SearchPhoneNoShowsTheNumbersRecordsOrSaysThereAreNone()
    {
        var (pid, campaign) = Browser.MakeProcess(Browser.Unique("Search"));
        var phone = "97" + Random.Shared.Next(10000000, 99999999);
        var master = Browser.Scalar($"INSERT INTO process_{pid}_master(phone_no) VALUES (@p) RETURNING master_id", ("p", phone));
        Browser.Sql($"INSERT INTO campaign_{pid}_mapping(campaign_id, customer_id, file_id, dialed) VALUES (@c, @m, 0, true)", ("c", campaign), ("m", master));
        // The log row gives the Interested status that the search must show; a number with no
        // master row gives the "0 record" message instead.
        Browser.Sql($"INSERT INTO process_{pid}_log(master_id, phone_no, callstatus) VALUES (@m, @p, 'Interested')", ("m", master), ("p", phone));
        var browser = Browser.SignIn();
        browser.Get("/Admin/SearchPhoneNo.aspx");
        browser.Post("imgBtnSearch", new() { ["ddlProcessName"] = pid.ToString(), ["txtPhoneNo"] = phone });
        Assert.Contains("<td>Interested</td>", browser.Html);
        Assert.Contains($"<td>{campaign}</td>", browser.Html);
        browser.Post("imgBtnSearch", new() { ["ddlProcessName"] = pid.ToString(), ["txtPhoneNo"] = "1234567890" });
        Assert.Equal("0 record found in Master Table.", browser.Text("ErrorMessage"));
    }

    [Fact]
    public void ExtensionMonitorListsEveryExtensionAndStopsAndStartsItsTimer()
    {
        // ON CONFLICT DO NOTHING keeps a clash with an existing extension from failing the insert.
        var extension = Random.Shared.Next(30000, 39999).ToString();
        Browser.Sql("INSERT INTO admin_extention_master(extention_no, agent_name, state, crm_state, last_time) VALUES (@e, 'monitored', 'IDLE', 'Idle', now()) ON CONFLICT DO NOTHING", ("e", extension));
        var browser = Browser.SignIn();
        browser.Get("/Admin/ExtentionMonitor.aspx");
        Assert.Contains($"Agent_Name : monitored Extention_No : {extension} State : IDLE CRM_State : Idle", browser.Html);
        Assert.True((long)Browser.Scalar("SELECT count(*) FROM extention_monitor WHERE extention_no = @e", ("e", extension)) >= 1);
        // Button1 toggles: the first post shows Start with the timer's "enabled":false, and the
        // second shows Stop again.
        browser.Post("Button1");
        Assert.Equal("Start", browser.Value("Button1"));
        Assert.Contains("\"enabled\":false", browser.Html);
        browser.Post("Button1");
        Assert.Equal("Stop", browser.Value("Button1"));
    }

    [Fact]
    public void TrunkMonitoringListsTrunkGroupsAndOpensTheStatusWindow()
    {
        var group = Browser.Unique("PRI");
        Browser.Sql("INSERT INTO trunk_g(trunk_g) VALUES (@g)", ("g", group));
        var (pid, campaign) = Browser.MakeProcess(Browser.Unique("Trunk"));
        var browser = Browser.SignIn();
        browser.Get("/Admin/TrunkMonitoring.aspx");
        Assert.Contains($">{group}</option>", browser.Html);
        browser.Post("Process_Name", new() { ["Process_Name"] = pid.ToString() }, isButton: false);
        // Fields left out, such as PRINoTo and Status, appear empty in the status URL. The caller
        // id "+91 98450" is URL-encoded as %2b91+98450: the plus becomes %2b and the space a plus.
        browser.Post("btnSubmit", new() { ["Campaign_Name"] = campaign.ToString(), ["Trunk_Group"] = group, ["PRI_No_From"] = "1", ["Caller_Id"] = "+91 98450" });
        Assert.Contains("window.open('TrunkStatus.aspx?PRINo=1&PRINoTo=&ExtentionNo=&ExtentionNoTo=&Status=&TrunkGroup=" + group, browser.Html);
        Assert.Contains("&CallerID=%2b91+98450'", browser.Html);
        browser.Post("btnCancel", new() { ["PRI_No_From"] = "5" });
        // Cancel clears the form, so the 5 posted in PRI_No_From does not come back.
        Assert.Equal("", browser.Value("PRI_No_From"));
    }

    [Fact]
    public void SosGivesTheExtensionsAsJsonAndDialsOne()
    {
        var (pid, campaign) = Browser.MakeProcess(Browser.Unique("SOS"));
        var a = Browser.MakeAgent("SOS agent", pid, campaign);
        var target = Random.Shared.Next(40000, 49999).ToString();
        // The target extension has no_crm set and an alternate number, which is what DialExt is
        // expected to dial.
        Browser.Sql("INSERT INTO admin_extention_master(extention_no, no_crm, alt_no, from_top, from_left, state) VALUES (@e, true, '5550001', 30, 40, 'IDLE') ON CONFLICT DO NOTHING", ("e", target));
        var browser = Browser.SignInAgent(a);
        var json = browser.PostJson("/Admin/sos.aspx/GetExtensionDetail", "{\"ExtentionNo\":\"" + target + "\"}");
        // The "d" value is itself a JSON string, so its quotes arrive escaped as \" inside the
        // outer JSON.
        Assert.Contains($"\\\"ExtentionNo\\\":\\\"{target}\\\",\\\"ImageSrc\\\":\\\"gray.png\\\",\\\"FromTop\\\":\\\"30\\\",\\\"FromLeft\\\":\\\"40\\\"", json);
        Assert.Contains("\"d\":\"5550001 Dialed\"", browser.PostJson("/Admin/sos.aspx/DialExt", "{\"ExtNo\":\"" + target + "\"}"));
        // Dialing is recorded on the signed-in agent's own extension: called_no is the alternate
        // number, and crm_state becomes Manual.
        Assert.Equal("5550001", Browser.Scalar("SELECT called_no::text FROM admin_extention_master WHERE extention_no = @e", ("e", a.extension)));
        Assert.Equal("Manual", Browser.Scalar("SELECT crm_state::text FROM admin_extention_master WHERE extention_no = @e", ("e", a.extension)));
    }

    [Fact]
    public void SosTestGroupsTheMenuRowsAndWritesTheChoiceBack()
    {
        var browser = Browser.SignIn();
        browser.Get("/Admin/SOS_test.aspx");
        Assert.Contains("<optgroup label=\"Master\">", browser.Html);
        var formId = Browser.Scalar("SELECT form_id FROM menu_master WHERE form_url = 'ItemMaster.aspx'").ToString();
        browser.Post("GroupDropDownList1", new() { ["GroupDropDownList1"] = formId }, isButton: false);
        // The postback answers with plain text starting with the chosen form id, a semicolon, then
        // Item Master.
        Assert.StartsWith(formId + ";Item Master", browser.Html);
    }
}
