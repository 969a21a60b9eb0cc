/*
 * Drives the web application's sign-in pages end to end through a Browser object that keeps one
 * session across its Get and Post calls. Each test checks the resulting URL, HTML or label text,
 * and uses Browser.Scalar queries to check what the sign-in wrote to the database. Each test makes
 * its own browser. Rows a test depends on are inserted first through Browser.Sql, with names from
 * Browser.Unique.
 */
using System;
using System.Collections.Generic;
using Xunit;

public class SignInTests
{
    [Fact]
    public void AdminSignsInToTheFrameWithVersionAndDeveloperInTheTitle()
    {
        var browser = Browser.SignIn();
        Assert.EndsWith("/Admin/Default.aspx", browser.Url);
        // The frame's source defaults to Home.aspx. The PageName query value requested next
        // replaces it with the page named there.
        Assert.Contains("src=\"Home.aspx\"", browser.Html);
        Assert.Matches(@"<title>\s*Version [\d.]+ : Customer Support System : By Example Softwares\s*</title>", browser.Html);
        browser.Get("/Admin/Default.aspx?PageName=AboutUs.aspx");
        Assert.Contains("src=\"AboutUs.aspx\"", browser.Html);

        // Counting ams_log rows before and after the admin logout shows that an admin sign-out
        // adds no log row. An agent sign-out, by contrast, adds a Logout row.
        var rows = Browser.Scalar("SELECT count(*) FROM ams_log");
        browser.Get("/Admin/LogOut.aspx");
        Assert.EndsWith("/Login.aspx?Status=Logout", browser.Url);
        Assert.Equal(rows, Browser.Scalar("SELECT count(*) FROM ams_log"));
    }

    [Fact]
    public void WrongPasswordOrEmptyFieldSignsNobodyIn()
    {
        var browser = new Browser();
        browser.Get("/Login.aspx");
        browser.Post("btnLogin", new() { ["txtUserName"] = "admin", ["txtPassword"] = "wrong" });
        Assert.Equal("Invalid user name or password.", browser.Text("lblMessage"));
        // The agent button is posted with no extension, process or campaign. The page therefore
        // asks for those selections instead of reporting a bad agent name.
        browser.Post("btnAgentLogin", new() { ["txtAgentName"] = "nobody" });
        Assert.Equal("Select the extension, process and campaign.", browser.Text("lblMessage"));
        // After both failed attempts, the admin frame still redirects to the sign-in page, so
        // neither attempt left a signed-in session.
        browser.Get("/Admin/Default.aspx");
        Assert.EndsWith("/Login.aspx", browser.Url);
    }

    [Fact]
    public void WithoutSessionPagesSendToSignIn()
    {
        var browser = new Browser();
        browser.Get("/Admin/Home.aspx");
        // Without a session, the admin home page sends the browser to LoginMessage.aspx rather
        // than straight to the sign-in form.
        Assert.EndsWith("/Admin/LoginMessage.aspx", browser.Url);
        Assert.Contains("Sign in", browser.Html);
        // The lower-case path still serves the sign-in page, including its agent button.
        browser.Get("/login.aspx");
        Assert.Contains("btnAgentLogin", browser.Html);
    }

    [Fact]
    public void AgentSignsInTakesTheExtensionAndSignsOut()
    {
        var a = Browser.MakeAgent("Agent In Out");
        var wrong = new Browser();
        wrong.Get("/Login.aspx");
        // The process selection is posted on its own as a postback rather than a button press.
        // Only after that is the agent button posted with the remaining fields.
        wrong.Post("ddlProcess", new() { ["ddlProcess"] = a.pid.ToString() }, isButton: false);
        wrong.Post("btnAgentLogin", new() { ["txtAgentName"] = a.agent, ["txtAgentPassword"] = "bad", ["ddlExtention"] = a.extension, ["ddlCampaign"] = a.campaign.ToString() });
        Assert.Equal("Invalid agent name or password.", wrong.Text("lblMessage"));

        var browser = Browser.SignInAgent(a);
        Assert.EndsWith("/AgentConsole.aspx", browser.Url);
        // A successful agent sign-in claims the extension. The extension's row gets the agent's
        // name and crm_state 'Login', and exactly one Login row is logged for that agent in that
        // process.
        Assert.Equal(a.agent, Browser.Scalar("SELECT agent_name FROM admin_extention_master WHERE extention_no = @e", ("e", a.extension)));
        Assert.Equal("Login", Browser.Scalar("SELECT crm_state FROM admin_extention_master WHERE extention_no = @e", ("e", a.extension)));
        Assert.Equal(1L, Browser.Scalar("SELECT count(*) FROM ams_log WHERE agent_name = @n AND state = 'Login' AND pid = @pid", ("n", a.agent), ("pid", a.pid)));

        browser.Get("/Admin/LogOut.aspx");
        Assert.EndsWith("/Login.aspx?Status=Logout", browser.Url);
        // Signing out sets the extension's agent_name to NULL, which Scalar returns as
        // DBNull.Value. It also writes one Logout row for the agent.
        Assert.Equal(DBNull.Value, Browser.Scalar("SELECT agent_name FROM admin_extention_master WHERE extention_no = @e", ("e", a.extension)));
        Assert.Equal(1L, Browser.Scalar("SELECT count(*) FROM ams_log WHERE agent_name = @n AND state = 'Logout'", ("n", a.agent)));
    }

    [Fact]
    public void MenuShowsEveryRegisteredFormToTheSuperAdminAndOpenedFormsToOthers()
    {
        var user = Browser.Unique("menu user");
        // Both forms are registered Report entries. Only Opened.aspx receives a rights_master row
        // for the new user, through an insert-select that joins on the user's name and the form
        // URL.
        Browser.Sql("INSERT INTO menu_master(form_url, menu_name, menu_type, registeredmodule, order_no) VALUES ('Closed.aspx', 'Closed Form', 'Report', true, 1), ('Opened.aspx', 'Opened Form', 'Report', true, 2)");
        Browser.Sql("INSERT INTO user_master(user_name, user_pwd, issuperadmin) VALUES (@u, @p, false)", ("u", user), ("p", Browser.Hash("pw")));
        Browser.Sql("INSERT INTO rights_master(user_id, form_id, form_open) SELECT u.user_id, m.form_id, true FROM user_master u, menu_master m WHERE u.user_name = @u AND m.form_url = 'Opened.aspx'", ("u", user));

        // The built-in admin sees links to both forms, including the one no rights row opens.
        var admin = Browser.SignIn();
        admin.Get("/Admin/Home.aspx");
        Assert.Contains("<a href=\"../Admin/Closed.aspx\">Closed Form</a>", admin.Html);
        Assert.Contains("<a href=\"../Admin/Opened.aspx\">Opened Form</a>", admin.Html);

        var browser = Browser.SignIn(user, "pw");
        browser.Get("/Admin/Home.aspx");
        Assert.Contains("<a href=\"../Admin/Opened.aspx\">Opened Form</a>", browser.Html);
        // The ordinary user sees only the opened form. The Home link is still shown to them,
        // although it has no rights row.
        Assert.DoesNotContain("Closed Form", browser.Html);
        Assert.Contains("<a href=\"../Admin/Home.aspx\">Home</a>", browser.Html);
    }

    [Fact]
    public void FooterShowsTheExpiredAmcWithoutALicence()
    {
        var browser = Browser.SignIn();
        browser.Get("/Admin/Footer.aspx");
        // With no licence set up, the footer reports the number of days since the AMC expired.
        Assert.Matches(@"^Your AMC has already expired \d+ day\(s\) back\.$", browser.Text("lblRemainingDays"));
        Assert.Equal("Developed By Example Softwares", browser.Text("HyperLink1"));
    }
}
