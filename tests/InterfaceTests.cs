/*
 * Calls the pages that are reached without signing in: the external interface that adds or updates
 * a customer from a query string, the after-save hook that mails and texts a qualified lead, and
 * the after-save pop-up. Each call uses a new Browser, so no cookie carries over. The tests check
 * the plain-text answer, then the process tables, the logs, the mail directory and the message
 * list read from port 8089.
 */
using System;
using System.IO;
using System.Linq;
using System.Net.Http;
using Xunit;

public class InterfaceTests
{
    /// <summary>
    /// The query is sent as built, so callers escape names themselves; trimming keeps surrounding
    /// whitespace out of the comparisons.
    /// </summary>
    static string Call(string query) => new Browser().Get("/Admin/SQLServer.aspx?" + query).Trim();

    [Fact]
    public void ExternalInterfaceAddsThenUpdatesTheNumberAndMapsItToTheCampaign()
    {
        var name = Browser.Unique("External");
        var (pid, campaign) = Browser.MakeProcess(name, ("City", "Varchar"));
        var phone = "96" + Random.Shared.Next(10000000, 99999999);
        var process = Uri.EscapeDataString(name);
        var campaignName = Uri.EscapeDataString("Campaign " + name);
        // The first call adds the customer and maps it to the campaign under the file named
        // External Interface.
        Assert.Equal("Success", Call($"Process={process}&Campaign={campaignName}&PhoneNo={phone}&City=Pune"));
        Assert.Equal("Pune", Browser.Scalar($"SELECT city::text FROM process_{pid}_master WHERE phone_no = @p", ("p", phone)));
        Assert.Equal("External Interface", Browser.Scalar($"SELECT f.file_name::text FROM campaign_{pid}_mapping m JOIN file_master f ON f.file_id = m.file_id WHERE m.campaign_id = @c", ("c", campaign)));

        // The same number again updates the master row, and SetCallBack=1 sets a call-again time
        // on its mapping row.
        Assert.Equal("Success", Call($"Process={process}&Campaign={campaignName}&PhoneNo={phone}&City=Mumbai&SetCallBack=1"));
        Assert.Equal("Mumbai", Browser.Scalar($"SELECT city::text FROM process_{pid}_master WHERE phone_no = @p", ("p", phone)));
        Assert.Equal(1L, Browser.Scalar($"SELECT count(*) FROM campaign_{pid}_mapping WHERE call_again_time IS NOT NULL AND call_again_phoneno = @p", ("p", phone)));
        // With UpdateMaster=0 an existing number is not changed, so the answer is Failed and the
        // city stays Mumbai.
        Assert.Equal("Failed", Call($"Process={process}&Campaign={campaignName}&PhoneNo={phone}&City=Delhi&UpdateMaster=0"));
        Assert.Equal("Mumbai", Browser.Scalar($"SELECT city::text FROM process_{pid}_master WHERE phone_no = @p", ("p", phone)));
        Assert.Equal("Success", Call($"Process={process}&Campaign={campaignName}&PhoneNo={phone}&City={Uri.EscapeDataString("Mumbai & Thane")}"));
        Assert.Equal("Mumbai & Thane", Browser.Scalar($"SELECT city::text FROM process_{pid}_master WHERE phone_no = @p", ("p", phone)));

        // Putting 9 in front gives an eleven-digit number and a second master row. With
        // IsFileWise=1, its file is named EI, then the campaign name and today's date as
        // ddMMMMyyyy, ending in .ei.
        Assert.Equal("Success", Call($"Process={process}&Campaign={campaignName}&PhoneNo=9{phone}&IsFileWise=1"));
        Assert.Equal(2L, Browser.Scalar($"SELECT count(*) FROM process_{pid}_master"));
        Assert.Equal($"EICampaign {name}{DateTime.Now:ddMMMMyyyy}.ei", Browser.Scalar($"SELECT f.file_name::text FROM campaign_{pid}_mapping m JOIN file_master f ON f.file_id = m.file_id JOIN process_{pid}_master p ON p.master_id = m.customer_id WHERE p.phone_no = @p", ("p", "9" + phone)));
    }

    [Theory]
    [InlineData("Process=NoSuchProcess&Campaign=x&PhoneNo=9876543210", "Invalid Process Name.")]
    [InlineData("Process={0}&Campaign=NoSuchCampaign&PhoneNo=9876543210", "Invalid Campaign Name.")]
    [InlineData("Process={0}&Campaign={1}", "Phone No Required.")]
    [InlineData("Process={0}&Campaign={1}&PhoneNo=98AB", "Invalid Phone No.")]
    public void ExternalInterfaceRefusesWithTheReason(string query, string answer)
    {
        var name = Browser.Unique("Refused");
        Browser.MakeProcess(name);
        // string.Format puts the process in {0} and its campaign in {1}, and it leaves the first
        // case as written. Each case makes its own process, so only the part under test is wrong.
        Assert.Equal(answer, Call(string.Format(query, Uri.EscapeDataString(name), Uri.EscapeDataString("Campaign " + name))));
    }

    [Fact]
    public void ExternalInterfaceMarksDncNumbersAndSendsTheAutoSms()
    {
        var name = Browser.Unique("DNC");
        var (pid, _) = Browser.MakeProcess(name, ("City", "Varchar"));
        Browser.Sql("UPDATE process SET check_dnc = true, authentication_string = 'GATEWAY-TEST-ACCOUNT' WHERE pid = @p", ("p", pid));
        // <<City>> is replaced by the customer's City, so the text sent reads Welcome from Goa.
        var template = Browser.Scalar("INSERT INTO template_master(template_name, template_text, process_id) VALUES ('Welcome', 'Welcome from <<City>>', @p) RETURNING template_id", ("p", pid));
        var phone = "95" + Random.Shared.Next(10000000, 99999999);
        Browser.Sql("CREATE TABLE IF NOT EXISTS dnd_registry (opstype citext, mobile citext)");
        Browser.Sql("INSERT INTO dnd_registry VALUES ('A', @p)", ("p", phone));
        // This names the DND table and its number column on every company_setup row.
        Browser.Sql("UPDATE company_setup SET dnd_table_name = 'DND_Registry', dnd_phone_no_field_name = 'Mobile'");
        try
        {
            Assert.Equal("Success", Call($"Process={Uri.EscapeDataString(name)}&Campaign={Uri.EscapeDataString("Campaign " + name)}&PhoneNo={phone}&City=Goa&SendAutoSMS=1&SMSTemplateId={template}"));
        }
        finally
        {
            // Clearing these in finally keeps later tests from being checked against the DND
            // table, even if the call fails.
            Browser.Sql("UPDATE company_setup SET dnd_table_name = NULL, dnd_phone_no_field_name = NULL");
        }
        Assert.Equal(true, Browser.Scalar($"SELECT san_dnc FROM process_{pid}_master WHERE phone_no = @p", ("p", phone)));
        Assert.Contains($"\"to\": \"{phone}\", \"text\": \"Welcome from Goa\"", new HttpClient().GetStringAsync("http://127.0.0.1:8089/messages").Result);
        Assert.Equal("External API", Browser.Scalar("SELECT user_name::text FROM sms_log WHERE phone_no = @p", ("p", phone)));
    }

    static string MailDir()
    {
        // Walks up from the build folder to the one holding Web.csproj; mail is read from
        // .run/mail/new under it.
        var dir = new DirectoryInfo(AppContext.BaseDirectory);
        while (!File.Exists(Path.Combine(dir.FullName, "Web.csproj"))) dir = dir.Parent;
        return Path.Combine(dir.FullName, ".run", "mail", "new");
    }

    [Fact]
    public void AfterSaveHookMailsAndTextsAQualifiedLead()
    {
        // Fixed ids mean these processes are made on the first run and reused after. The dealer
        // rows go in 191, and the hook is called for 182.
        Browser.MakeProcess(191, "Dealers", ("Dealer_Code", "Varchar"), ("Dealer__Contact_Email_Id", "Varchar"), ("Dealer_Contact_Mobile_No", "Varchar"));
        Browser.MakeProcess(182, "Leads", ("Email_Address", "Varchar"), ("Assign_Dealer_Code", "Varchar"), ("Brand", "Varchar"));
        Browser.Sql("UPDATE process SET authentication_string = 'GATEWAY-TEST-ACCOUNT' WHERE pid = 182");
        // One random key ties the dealer's phone 91+key and code D+key to the lead's phone 92+key
        // and address, so each run finds only its own rows.
        var key = Random.Shared.Next(10000000, 99999999).ToString();
        Browser.Sql("INSERT INTO process_191_master(phone_no, dealer_code, dealer__contact_email_id, dealer_contact_mobile_no) VALUES (@p, @d, 'dealer@localhost', '9100000000')", ("p", "91" + key), ("d", "D" + key));
        var master = Browser.Scalar("INSERT INTO process_182_master(phone_no, email_address, assign_dealer_code, brand) VALUES (@p, @e, @d, 'Roadster') RETURNING master_id",
            ("p", "92" + key), ("e", $"lead{key}@localhost"), ("d", "D" + key));
        Browser.Sql("INSERT INTO process_182_log(master_id, phone_no, callstatus, agent_name) VALUES (@m, @p, 'Qualified', 'hook agent')", ("m", master), ("p", "92" + key));
        // Lead templates are added only when none exist, and later runs reuse them, so the
        // assertions rely on these texts.
        if ((long)Browser.Scalar("SELECT count(*) FROM drabetix_email_template_master WHERE main_type = 'Lead'") == 0)
        {
            // ##Brand## becomes Roadster, ##Dealer_Contact_Number## becomes the dealer's mobile
            // 9100000000, found by code D+key, and ##Phone_No## becomes the lead's phone.
            var mail = Browser.Scalar("INSERT INTO email_template(email_subject, email_content) VALUES ('Your ##Brand## enquiry', 'Dealer number ##Dealer_Contact_Number## for ##Phone_No##') RETURNING email_template_id");
            Browser.Sql("INSERT INTO drabetix_email_template_master VALUES (@t, 'Lead', 'Customer')", ("t", mail));
            var sms = Browser.Scalar("INSERT INTO template_master(template_name, template_text, process_id) VALUES ('Lead SMS', 'Thanks for your <<Brand>> enquiry', 182) RETURNING template_id");
            Browser.Sql("INSERT INTO drabetix_sms_template_master VALUES (@t, 'Lead', 'Customer')", ("t", sms));
        }
        var answer = new Browser().Get($"/Admin/AfterSaveURlDrabetixSendEmail.aspx?Pid=182&Master_Id={master}");
        Assert.Contains("EMail Send Status : Mail sent successfully.", answer);
        Assert.Contains("SMS Send Status : SMS has been sent successfully.", answer);
        // The lead's unique address picks out this run's message; Single fails if none or several
        // match.
        var message = Directory.GetFiles(MailDir()).Select(File.ReadAllText).Single(m => m.Contains($"lead{key}@localhost"));
        Assert.Contains("Subject: Your Roadster enquiry", message);
        Assert.Contains($"Dealer number 9100000000 for 92{key}", message);
        Assert.Contains($"\"to\": \"92{key}\", \"text\": \"Thanks for your Roadster enquiry\"", new HttpClient().GetStringAsync("http://127.0.0.1:8089/messages").Result);
        Assert.Equal("Mail sent successfully.", Browser.Scalar("SELECT delivery_status::text FROM email_log WHERE email_to LIKE @t", ("t", $"lead{key}@localhost%")));
        Assert.Equal(1L, Browser.Scalar("SELECT count(*) FROM sms_log WHERE phone_no = @p AND pid = 182", ("p", "92" + key)));
    }

    [Fact]
    public void AfterSavePopUpShowsTheSaleCustomerOrCloses()
    {
        var (pid, _) = Browser.MakeProcess(Browser.Unique("Sale"), ("Customer_Name", "Varchar"), ("Client_Id", "Varchar"));
        var master = Browser.Scalar($"INSERT INTO process_{pid}_master(phone_no, customer_name, client_id) VALUES ('9300000001', 'Asha', 'C-77') RETURNING master_id");
        var browser = new Browser();
        // With Disposition=Sale, the page shows the customer's name, phone and client id and
        // leaves out the closing script.
        browser.Get($"/Admin/AfterSavePcTech.aspx?MasterId={master}&Pid={pid}&Disposition=Sale");
        Assert.Equal("Asha", browser.Text("Label1"));
        Assert.Equal("9300000001", browser.Text("Label2"));
        Assert.Equal("C-77", browser.Text("Client_Id"));
        Assert.DoesNotContain("this.close();", browser.Html);
        browser.Get($"/Admin/AfterSavePcTech.aspx?MasterId={master}&Pid={pid}&Disposition=Callback");
        Assert.Contains("this.close();", browser.Html);
    }
}
