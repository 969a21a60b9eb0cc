/*
 * Tests the ticket module's own sign-in, its ticket search and the admin registration page.
 * MakeLogin inserts an active login whose password is Browser.Hash of "pw", under a given manager
 * id, and returns the new login_id. The tests pass 0 where no manager is wanted. SignInTms posts a
 * name and password to TMSLogin.aspx and returns the browser holding the resulting session. The
 * search test links logins through their manager ids and assigns tickets to them to check which
 * ones a manager can see.
 */
using System;
using System.Collections.Generic;
using Xunit;

public class TmsTests
{
    // A TMS login (password "pw", kept as GetHash makes it) under the manager given.
    static int MakeLogin(string name, int manager) =>
        Convert.ToInt32(Browser.Scalar("INSERT INTO tms_login_master(login_name, login_password, manager_id, isactive, records_per_page) VALUES (@n, @p, @m, true, 20) RETURNING login_id",
            ("n", name), ("p", Browser.Hash("pw")), ("m", manager)));

    static Browser SignInTms(string name, string password = "pw")
    {
        var browser = new Browser();
        browser.Get("/TMS/TMSLogin.aspx");
        browser.Post("AdminLogin", new() { ["TMSUserName"] = name, ["TMSPassword"] = password });
        return browser;
    }

    [Fact]
    public void TmsLoginSignsInByFormOrUrlBehindTheLicenceCheckAndSignsOut()
    {
        var name = Browser.Unique("tms user");
        MakeLogin(name, 0);
        var browser = new Browser();
        browser.Get("/TMS/TMSLogin.aspx");
        Assert.Contains("this.close();", browser.Html);
        // A wrong password leaves the browser on the sign-in page with an error message. The
        // correct one moves it to the module's Default.aspx.
        browser.Post("AdminLogin", new() { ["TMSUserName"] = name, ["TMSPassword"] = "wrong" });
        Assert.Equal("Please check invalid User Name or Password.", browser.Text("lblMessage1"));
        browser.Post("AdminLogin", new() { ["TMSUserName"] = name, ["TMSPassword"] = "pw" });
        Assert.EndsWith("/TMS/Default.aspx", browser.Url);
        Assert.Contains("../Admin/TMSSearchTickets.aspx", browser.Html);

        // Signing out is a query action. Afterwards the search page redirects to the sign-in page,
        // with or without a CustomerId parameter.
        browser.Get("/TMS/TMSLogin.aspx?Action=logout");
        browser.Get("/Admin/TMSSearchTickets.aspx");
        Assert.EndsWith("/TMS/TMSLogin.aspx", browser.Url);
        browser.Get("/Admin/TMSSearchTickets.aspx?CustomerId=5");
        Assert.EndsWith("/TMS/TMSLogin.aspx", browser.Url);

        // A URL sign-in that passes the stored hash as the password stays on TMSLogin.aspx. The
        // same URL with the plain password signs in, so this route takes the plain password just
        // as the form does.
        browser.Get($"/TMS/TMSLogin.aspx?Action=login&LoginId={Uri.EscapeDataString(name)}&Password={Browser.Hash("pw")}");
        Assert.Contains("/TMS/TMSLogin.aspx?Action=login", browser.Url);
        browser.Get($"/TMS/TMSLogin.aspx?Action=login&LoginId={Uri.EscapeDataString(name)}&Password=pw");
        Assert.EndsWith("/TMS/Default.aspx", browser.Url);
        browser.Get("/Admin/TMSSearchTickets.aspx");
        Assert.Contains("btnSearch", browser.Html);
    }

    [Fact]
    public void TmsSearchShowsTheTicketsOfTheLoginAndThoseUnderIt()
    {
        var manager = Browser.Unique("manager");
        var managerId = MakeLogin(manager, 0);
        var memberId = MakeLogin(Browser.Unique("member"), managerId);
        var otherId = MakeLogin(Browser.Unique("other"), 0);
        var phone = Random.Shared.Next(10000000, 99999999).ToString();
        // Three tickets share one random phone and are assigned to the manager, a member under the
        // manager, and an unrelated login. Each subject includes the phone, so the test can tell
        // the tickets apart in the HTML.
        foreach (var (assigned, subject) in new[] { (managerId, "mine"), (memberId, "members"), (otherId, "others") })
            Browser.Sql("INSERT INTO tms_ticket_master(ticket_prefix, ticket_suffix, phone_no, start_date, \"from\", start_mode, subject, assigned_to, isassigned) VALUES ('T', 'X', @p, now(), 'caller', 'Mail', @s, @a, true)",
                ("p", phone), ("s", subject + " " + phone), ("a", assigned));
        var browser = SignInTms(manager);
        browser.Get("/Admin/TMSSearchTickets.aspx");
        // When searching by phone with no agent chosen, the manager sees their own ticket and
        // their member's ticket but not the unrelated one. Each row shows its "from" and start
        // mode as caller(Mail).
        browser.Post("btnSearch", new() { ["Phone_No"] = phone, ["Agent_Name"] = "--Select--" });
        Assert.Contains("mine " + phone, browser.Html);
        Assert.Contains("members " + phone, browser.Html);
        Assert.DoesNotContain("others " + phone, browser.Html);
        Assert.Contains("caller(Mail)", browser.Html);
        // A phone that matches no ticket gives a zero-count message instead of a grid.
        browser.Post("btnSearch", new() { ["Phone_No"] = "0000", ["Agent_Name"] = "--Select--" });
        Assert.Equal("0 Record(s) found.", browser.Text("ErrorMessage"));
    }

    [Fact]
    public void RegistrationShowsTheLicenceAndRefusesWrongPasswordsAndKeys()
    {
        var browser = Browser.SignIn();
        browser.Get("/Admin/Update_Registration.aspx");
        // The registration number is shown as eleven upper-case hexadecimal characters, and the
        // key field starts empty.
        Assert.Matches("^[0-9A-F]{11}$", browser.Text("lblRegistrationNo"));
        Assert.Equal("", browser.Value("Software_Key"));
        Assert.Contains("Item Master", browser.Html);
        Assert.Contains("Group Abandon", browser.Html);
        // A wrong admin password at the confirmation step redirects to unauthorize.aspx. The page
        // must therefore be opened again before the save posts.
        browser.Post("btnConfirmOk", new() { ["Admin_Password"] = "guess" });
        Assert.EndsWith("/Admin/unauthorize.aspx", browser.Url);

        browser.Get("/Admin/Update_Registration.aspx");
        // A five-character key and an eleven-letter key are both refused with the same message.
        // Afterwards company_setup's software_key is still null or empty.
        browser.Post("imgBtnSave", new() { ["Software_Key"] = "SHORT", ["Max_Agent"] = "10", ["SW_Modules"] = "2", ["AMC_Upto"] = "31/12/2030" });
        Assert.Equal("Invalid Software Key.", browser.Text("ContentPlaceHolder1_ErrorMessage"));
        browser.Post("imgBtnSave", new() { ["Software_Key"] = "ABCDEFGHIJK", ["Max_Agent"] = "10", ["SW_Modules"] = "2", ["AMC_Upto"] = "31/12/2030" });
        Assert.Equal("Invalid Software Key.", browser.Text("ContentPlaceHolder1_ErrorMessage"));
        Assert.Equal("", Browser.Scalar("SELECT coalesce(software_key, '')::text FROM company_setup"));
    }
}
