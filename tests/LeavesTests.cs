/*
 * Seeds one single-day leave and one multi-day leave, then has the director approve one and reject
 * the other in a single post. It checks the date display, the stored Approve values, the pending
 * count and that a post from an expired session goes back to the sign-in page.
 */
namespace ProjectMonitor.Tests;

public class LeavesTests
{
    [Fact]
    public async Task Director_approves_one_leave_and_rejects_another()
    {
        string single = Browser.Unique("Wedding"), multiple = Browser.Unique("Trip");
        int first = Convert.ToInt32(Browser.Scalar($"insert into AvailLeaves (ECode,fromdatevar,Todatevar,Purpose,Type,Dayscount,user_id) values (2,'15-12-2026','15-12-2026','{single}','Single',1,1) returning RowId"));
        int second = Convert.ToInt32(Browser.Scalar($"insert into AvailLeaves (ECode,fromdatevar,Todatevar,Purpose,Type,Dayscount,user_id) values (1,'20-12-2026','22-12-2026','{multiple}','Multiple',3,1) returning RowId"));
        var browser = await Browser.SignIn(Browser.Director, Browser.DirectorPassword);
        await browser.Open("Admin/ApproveLeaves.aspx");
        Assert.Contains("20-12-2026 To 22-12-2026", browser.Row(multiple));
        // A single-day leave shows only its one date, with no "from To to" range.
        Assert.DoesNotContain(" To ", browser.Row(single));
        int pending = int.Parse(browser.Text("lbl_count_records"));
        // WithoutSession gives a browser that posts the same page without the signed-in session,
        // so its approve request must redirect to index.aspx and change nothing.
        var expired = browser.WithoutSession();
        await expired.Submit("btnApprove", (expired.NameInRow(single, "chk_all"), "on"));
        Assert.EndsWith("/index.aspx", expired.Url.AbsolutePath);
        // lblTestChk keeps the message for whichever leave comes later in the grid. If the single
        // leave is listed after the multiple one, the expected message is "Approved successfully",
        // otherwise "Not Approved".
        string last = browser.Html.IndexOf(single) > browser.Html.IndexOf(multiple) ? "Approved successfully" : "Not Approved";

        await browser.Submit("btnApprove", (browser.NameInRow(single, "chk_all"), "on"), (browser.NameInRow(multiple, "chk_all_Not"), "on"));

        Assert.Equal("Approve", Browser.Scalar($"select Approve from AvailLeaves where RowId={first}"));
        Assert.Equal("Not Approve", Browser.Scalar($"select Approve from AvailLeaves where RowId={second}"));
        Assert.Equal(last, browser.Text("lblTestChk"));
        // Both leaves leave the pending list, so the count drops by exactly two.
        Assert.Equal((pending - 2).ToString(), browser.Text("lbl_count_records"));
        Assert.DoesNotContain(single, browser.Html);
        Assert.DoesNotContain(multiple, browser.Html);
    }
}
