namespace ProjectMonitor.Tests;

public class SignInTests
{
    [Fact]
    public async Task Director_signs_in_and_sees_the_menu_and_the_pending_count()
    {
        var browser = await Browser.SignIn(Browser.Director, Browser.DirectorPassword);
        Assert.Contains("Signed in as director@company.example.", browser.Text("lblSignedIn"));
        Assert.Contains("/html/Request_Approval.aspx", browser.Html);
        // Pending leaves of user 1's employees plus the open requests of three tables, counting
        // those neither approved (status 0) nor refused.
        string waiting = "select (select count(*) from AvailLeaves a inner join EmployeeMaster e on a.ECode=e.EID where a.Approve='Pending' and e.user_id=1)"
            + string.Concat(new[] { "request_data_for_date", "request_data_for_date_sub_sub_stage", "request_for_percentages_change" }.Select(t => $"+(select count(*) from {t} where status=0 and not_approved_status!=1 and user_id=1)"));
        Assert.Equal(Browser.Scalar(waiting).ToString(), browser.Text("lbl_count_records"));
    }

    [Fact]
    public async Task A_wrong_password_is_refused_and_pages_send_the_visitor_to_the_sign_in()
    {
        var browser = await Browser.SignIn(Browser.Director, "wrong");
        Assert.Equal("Wrong e-mail or password.", browser.Text("lblMsg"));
        Assert.DoesNotContain("/html/Request_Approval.aspx", browser.Html);
        // After a failed sign-in an admin page must still send the visitor to the sign-in.
        await browser.Open("Admin/AssignAdvance.aspx");
        Assert.EndsWith("/index.aspx", browser.Url.AbsolutePath);
    }

    [Fact]
    public async Task A_forgotten_password_is_mailed_and_an_unknown_email_is_told_so()
    {
        var browser = new Browser();
        await browser.Open("html/ForgotPassword.aspx");
        await browser.Submit("txtSubmit", ("txtEmail", Browser.Employee));
        Assert.Equal("Your password has been send to your email id.", browser.Text("Label1"));
        // A mail to the employee carrying the password is expected.
        Assert.NotNull(await Browser.Mail("To: employee@company.example", "employee123"));

        await browser.Submit("txtSubmit", ("txtEmail", "nobody@company.example"));
        Assert.Equal("Enter Valid email id.", browser.Text("lbl_pass_msg"));
    }

    [Fact]
    public async Task A_page_posted_back_after_the_session_expired_sends_the_visitor_to_the_sign_in()
    {
        var browser = await Browser.SignIn(Browser.Director, Browser.DirectorPassword);
        foreach (var (page, button) in new[] { ("AssignAdvance", "btnShow"), ("AddExpenses", "btnShowRemaining"), ("ApproveExpenses", "btnShow") })
        {
            await browser.Open("Admin/" + page + ".aspx");
            // The page is loaded while signed in and then posted back without the session, as if
            // it had expired in between.
            var expired = browser.WithoutSession();
            await expired.Submit(button);
            Assert.EndsWith("/index.aspx", expired.Url.AbsolutePath);
        }
    }
}
