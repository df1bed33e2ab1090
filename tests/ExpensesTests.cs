
/*
 * Drives the expense and advance pages through signed-in browser sessions and checks both the
 * rendered pages and the database rows they write. NewEmployee and Expense seed rows straight into
 * the database, so a test can start from a known employee or a known list of unsent or sent
 * expenses without going through the pages. The flows run in order: an employee submits expenses
 * and sends the ticked ones, then the director assigns advances and approves sent expenses against
 * the latest advance. Each test builds its narrations and names with Browser.Unique so it can find
 * its own rows among rows other tests left behind.
 */
namespace ProjectMonitor.Tests;

public class ExpensesTests
{
    /// <summary>
    /// Creates an employee under user_id 1 and reads its EID back by name, so the name must be
    /// unique or the lookup may return another row.
    /// </summary>
    static int NewEmployee(string name)
    {
        Browser.Execute($"insert into EmployeeMaster (ECode, EName, Designation, Type, user_id) values ('T', '{name}', 'Engineer', 'E', 1)");
        return Convert.ToInt32(Browser.Scalar($"select EID from EmployeeMaster where EName='{name}'"));
    }

    /// <summary>
    /// Seeds one expense for the given employee with the amount in both TA and Total. SentFlag 0
    /// puts it in the unsent list and 1 in the list waiting for approval.
    /// </summary>
    static void Expense(int eid, string narration, string total, int sent) =>
        Browser.Execute($"insert into AddExpenses (EmpID, SubmittedDate, TA, DA, Lodging, Others, Total, TANarration, OtherNarration, SentFlag, user_id) values ({eid}, '2026-12-01', {total}, 0, 0, 0, {total}, '{narration}', '', {sent}, 1)");

    [Fact]
    public async Task An_employee_submits_an_expense_and_reads_it_back_in_the_unsent_list()
    {
        var browser = await Browser.SignIn(Browser.Employee, Browser.EmployeePassword);
        await browser.Open("Admin/AddExpenses.aspx");
        string narration = Browser.Unique("Taxi");
        // DA is posted empty, so the total must come out right without it: 120.50 + 300.25 + 10.10
        // = 430.85.
        await browser.Submit("btnSubmit", ("txtDate", "12/05/2026"), ("txtTA", "120.50"), ("txtTANarration", narration), ("txtDA", ""),
            ("txtLodging", "300.25"), ("txtOthers", "10.10"), ("txtOtherNarration", "Tolls"));
        Assert.Equal("Record inserted successfully", browser.Text("lblInsert"));
        string row = browser.Row(narration);
        Assert.Contains("05-12-2026", row);
        Assert.Contains("430.85", row);
        // EmpID 2 is the employee account signed in above, so the stored row must belong to that
        // user and still be unsent.
        Assert.Equal(430.85m, Browser.Scalar($"select Total from AddExpenses where TANarration='{narration}' and EmpID=2 and SentFlag=0"));
    }

    [Fact]
    public async Task Ticked_expenses_are_sent_and_nothing_ticked_is_refused()
    {
        string sent = Browser.Unique("Hotel"), kept = Browser.Unique("Meals"), also = Browser.Unique("Taxi");
        Expense(2, sent, "75.40", 0);
        Expense(2, also, "12.00", 0);
        Expense(2, kept, "20.05", 0);
        var browser = await Browser.SignIn(Browser.Employee, Browser.EmployeePassword);
        await browser.Open("Admin/AddExpenses.aspx");
        // The unsent list is loaded before sending, so the first send posts with no box ticked and
        // must be refused.
        await browser.Submit("btnShowRemaining");
        await browser.Submit("btnSendFinally");
        Assert.Equal("Please select Expenses to send", browser.Text("lblInsertSend"));

        // NameInRow gives the posted name of the row's checkbox, so only the two ticked expenses
        // are sent and the third stays unsent.
        await browser.Submit("btnSendFinally", (browser.NameInRow(sent, "chk_all"), "on"), (browser.NameInRow(also, "chk_all"), "on"));
        Assert.Equal("Sent successfully", browser.Text("lblInsertSend"));
        Assert.DoesNotContain(sent, browser.Html);
        Assert.DoesNotContain(also, browser.Html);
        Assert.Contains(kept, browser.Html);
        await browser.Submit("btnShowSent");
        Assert.Contains("75.40", browser.Row(sent));
        Assert.Contains("12.00", browser.Row(also));
    }

    [Fact]
    public async Task An_advance_assigned_twice_carries_the_balance_forward()
    {
        string name = Browser.Unique("Advance");
        string eid = NewEmployee(name).ToString();
        var browser = await Browser.SignIn(Browser.Director, Browser.DirectorPassword);
        await browser.Open("Admin/AssignAdvance.aspx");
        await browser.Submit("btnShow");
        Assert.Equal("Please select Employee from list", browser.Text("lblView"));
        // A freshly made employee has no advances yet, which is why the search reports nothing
        // found.
        await browser.Submit("btnShow", ("ddlEName", eid));
        Assert.Equal("No search found for this Employee", browser.Text("lblView"));

        await browser.Submit("btnSubmitAdvance", ("ddlEName", eid), ("txtAdvanceAmount", "1000.50"));
        Assert.Equal("Record inserted successfully", browser.Text("lblInsert"));
        Assert.Equal("Previous Balance is 0 and forwarded in Advance.", browser.Text("lblPrevBal"));
        await browser.Submit("btnSubmitAdvance", ("ddlEName", eid), ("txtAdvanceAmount", "200.25"));
        // The second assignment reports the first amount as the balance it carries forward.
        Assert.Equal("Previous Balance is 1000.5 and forwarded in Advance.", browser.Text("lblPrevBal"));

        await browser.Submit("btnShow", ("ddlEName", eid));
        Assert.Contains("1200.75", browser.Html);
        var advances = Browser.Query($"select AssignAdvance, Balance from AssignAdvance where EmpID={eid} order by AdvanceID");
        // Each advance row stores the same value in AssignAdvance and Balance. The second row
        // holds the carried 1000.50 plus the new 200.25, which is 1200.75.
        Assert.Equal([1000.50m, 1000.50m, 1200.75m, 1200.75m], advances.Rows.Cast<System.Data.DataRow>().SelectMany(r => new[] { r[0], r[1] }).Cast<decimal>());
    }

    [Fact]
    public async Task Approving_ticked_expenses_updates_the_latest_advance()
    {
        string name = Browser.Unique("Approve"), approved = Browser.Unique("Flight"), also = Browser.Unique("Train"), kept = Browser.Unique("Bus");
        int eid = NewEmployee(name);
        // Seeds an advance of 5000.00 with 250.50 already sanctioned, which leaves a balance of
        // 4749.50.
        Browser.Execute($"insert into AssignAdvance (EmpID, AssignedDate, AssignAdvance, Sanctioned, Balance, user_id) values ({eid}, current_date, 5000.00, 250.50, 4749.50, 1)");
        Expense(eid, approved, "1234.56", 1);
        Expense(eid, also, "10.00", 1);
        Expense(eid, kept, "100.10", 1);
        var browser = await Browser.SignIn(Browser.Director, Browser.DirectorPassword);
        await browser.Open("Admin/ApproveExpenses.aspx");
        await browser.ClickInRow(name, "lnkEName");
        await browser.Submit("btnApprove");
        Assert.Equal("Please select Expenses to Approve", browser.Text("lblInsertApprove"));

        await browser.Submit("btnApprove", (browser.NameInRow(approved, "chk_all"), "on"), (browser.NameInRow(also, "chk_all"), "on"));
        Assert.Equal("Approved successfully", browser.Text("lblInsertApprove"));
        Assert.DoesNotContain(approved, browser.Html);
        Assert.DoesNotContain(also, browser.Html);
        Assert.Contains(kept, browser.Html);
        var advance = Browser.Query($"select TotalExpenses, Sanctioned, Balance, TillDate from AssignAdvance where EmpID={eid}").Rows[0];
        // TotalExpenses counts all three sent expenses: 1234.56 + 10.00 + 100.10 = 1344.66.
        // Sanctioned adds only the two approved ones: 250.50 + 1244.56 = 1495.06. Balance is
        // 5000.00 − 1495.06 = 3504.94.
        Assert.Equal([1344.66m, 1495.06m, 3504.94m], new[] { advance[0], advance[1], advance[2] }.Cast<decimal>());
        Assert.NotEqual(DBNull.Value, advance[3]);
    }
}
