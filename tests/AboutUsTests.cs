/*
 * Stores a company name and last-update time in the database, then checks that the admin About Us
 * page shows the version and that name, with the dates in the "05 Mar 2016 07:08:09:120" form of
 * style 13.
 */
using System;
using Xunit;

public class AboutUsTests
{
    [Fact]
    public void ShowsVersionCompanyAndLastUpdateInStyle13()
    {
        Browser.Sql("UPDATE company_setup SET company_name = @name, last_updated_on = @date",
            ("name", "About Us Test Co"), ("date", new DateTime(2016, 3, 5, 7, 8, 9, 120)));
        var browser = new Browser();
        browser.Get("/Admin/AboutUs.aspx");
        Assert.Matches(@"^Version \d+\.\d+", browser.Text("lblVersion"));
        Assert.Equal("About Us Test Co", browser.Text("lblRegisteredTo"));
        Assert.Equal("05 Mar 2016 07:08:09:120", browser.Text("lblLastUpdated"));
        Assert.Equal("28 Jan 2015 21:12:33:310", browser.Text("lblLatestUpdate"));
    }
}
