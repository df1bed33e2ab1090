/*
 * Checks the stage-alert, completion, line-graph and employee-report pages against project data
 * seeded straight into the database. Project, Main and Sub build a project with main stages and
 * sub stages tagged with a per-test suffix, and Report adds an employee with timed work entries.
 * Dates are relative to current_date and are formatted by the database through Day, so expected
 * texts match what the server computes. Row turns a grid row into trimmed cell texts, so whole
 * rows can be compared as arrays.
 */
using System.Globalization;
using System.Text.RegularExpressions;

namespace ProjectMonitor.Tests;

public class ProgressReportsTests
{
    /// <summary>
    /// xUnit creates a new instance for each test, so every test gets its own tag and its own row
    /// names.
    /// </summary>
    readonly string tag = Guid.NewGuid().ToString("N")[..8];

    /// <summary>
    /// Five days before the first of the current month is always a date in the previous month.
    /// </summary>
    const string LastMonth = "date_trunc('month', current_date) - interval '5 days'";
    /// <summary>
    /// Appends "returning lastval()", so the statement returns the sequence value its insert just
    /// took.
    /// </summary>
    static int Id(string sql) => Convert.ToInt32(Browser.Scalar(sql + " returning lastval()"));
    /// <summary>
    /// The database formats the date, so expected dates follow the database's current_date rather
    /// than the test machine's clock.
    /// </summary>
    static string Day(string expr, string format = "DD-MM-YYYY") => Browser.Scalar($"select to_char({expr}, '{format}')").ToString();

    // The cell texts of the grid row holding text, or null.
    static string[] Row(Browser browser, string text) => browser.Row(text) is { Length: > 0 } row
        ? Regex.Matches(row, "<td[^>]*>(.*?)</td>").Select(c => Regex.Replace(c.Groups[1].Value, "<[^>]*>|&nbsp;", "").Trim()).ToArray() : null;

    /// <summary>
    /// When a client name is given, the client is inserted first and its key becomes the project's
    /// CID; otherwise CID is null.
    /// </summary>
    int Project(string client = null) =>
        Id($"insert into Project_master (PName, CID, user_id) values ('P{tag}', {(client == null ? "null" : Id($"insert into ClientMaster (CName, user_id) values ('{client}', 1)"))}, 1)");

    int Main(int prid, int percent, string pdc)
    {
        int main = Id($"insert into ProjectMain_stages (prid, Mainstage_name, per_days_percentages, user_id) values ({prid}, 'M{percent}{tag}', {percent}, 1)");
        // Every main stage gets one sub stage for employee 2, started 20 days ago, with the PDC
        // given.
        Sub(main, prid, $"S{percent}{tag}", 2, "current_date - 20", pdc);
        return main;
    }

    static void Sub(int main, int prid, string name, int eid, string start, string pdc) =>
        Browser.Execute($"insert into Project_Sub_stages (Mainstage_ID, prid, sub_stage_desc, EMPid, start_date, PDC_date, user_id) values ({main}, {prid}, '{name}', {eid}, {start}, {pdc}, 1)");

    [Fact]
    public async Task Stage_alerts_show_the_director_every_sub_stage_and_the_employee_his_own_with_overdue_ones_in_red()
    {
        int prid = Project(), main = Main(prid, 40, "current_date - 5");
        Sub(main, prid, "Due" + tag, 1, "current_date - 10", "current_date + 10");
        var director = await Browser.SignIn(Browser.Director, Browser.DirectorPassword);
        await director.Open("html/StagepercentagesAlert.aspx");
        // The "Due" sub stage belongs to employee 1, "Director One", and its PDC is 10 days away,
        // which gives the "10" cell.
        Assert.Equal(new[] { "P" + tag, "M40" + tag, "Due" + tag, "Director One", Day("current_date - 10"), Day("current_date + 10"), "10", "50" }, Row(director, "Due" + tag));
        // The sub stage whose PDC was five days ago shows -5 in a cell styled red.
        Assert.Matches($"S40{tag}</td>[^\n]*color:Red;\">-5<", director.Html);

        var employee = await Browser.SignIn(Browser.Employee, Browser.EmployeePassword);
        await employee.Open("html/StagepercentagesAlert.aspx");
        Assert.NotNull(Row(employee, "S40" + tag));
        // The employee sees only his own sub stage and not the one assigned to employee 1.
        Assert.Null(Row(employee, "Due" + tag));
    }

    [Fact]
    public async Task Completion_list_shows_days_remaining_and_progress_of_the_company_stages()
    {
        int prid = Project(), main = Main(prid, 60, "current_date + 7");
        Browser.Execute($"insert into Work_progress (Prid, Mainstage_ID, substage_id, EID, progress_percentages, user_id) select {prid}, {main}, substage_id, 2, 35, 1 from Project_Sub_stages where Mainstage_ID = {main}");
        var browser = await Browser.SignIn(Browser.Director, Browser.DirectorPassword);
        await browser.Open("html/Completiondaysremaining.aspx");
        // The PDC is 7 days ahead, so the row shows "7" days remaining and the seeded 35 percent
        // progress as "35.00".
        Assert.Equal(new[] { "P" + tag, "M60" + tag, "S60" + tag, "Employee One", Day("current_date + 7"), "7", "35.00" }, Row(browser, "S60" + tag));
    }

    [Fact]
    public async Task Line_graph_draws_the_planned_and_the_work_progress_lines_of_the_chosen_project()
    {
        int prid = Project(), first = Main(prid, 30, "current_date - 10"), second = Main(prid, 70, "current_date + 30");
        // The extra sub stage of the first main stage has a later PDC, current_date + 5, than the
        // main stage's own sub stage.
        Sub(first, prid, "Late" + tag, 2, "current_date - 20", "current_date + 5");
        Browser.Execute($"insert into Work_progress (Prid, Mainstage_ID, EID, progress_percentages, add_date, user_id) values ({prid}, {first}, 1, 50, current_date - 6, 1), " +
            $"({prid}, {second}, 1, 60, current_date - 4, 1), ({prid}, {second}, 2, 40, current_date - 2, 1)");
        var browser = await Browser.SignIn(Browser.Director, Browser.DirectorPassword);
        await browser.Open("html/Line_graph.aspx");
        await browser.Select("DropDownList1", prid.ToString());
        string Series(string name) => Regex.Match(browser.Html, $"data-name=\"{name}\">(.*?)</div>", RegexOptions.Singleline).Groups[1].Value;
        // The planned series puts each main stage at its latest sub-stage PDC with the running
        // percentage: 30 for the first, then 30 + 70 = 100.
        Assert.Contains($"<li>{Day("current_date + 5")}: 30</li><li>{Day("current_date + 30")}: 100</li></ul>", Series("Series1"));
        // The progress series has a single point, dated the latest progress entry and valued 100.
        Assert.Contains($"<ul><li>{Day("current_date - 2")}: 100</li></ul>", Series("Series2"));
    }

    // A new employee: two tasks today (2:30, 1:15), one last month.
    async Task<(Browser, int, string, string)> Report()
    {
        int eid = Id($"insert into EmployeeMaster (EName, Designation, user_id) values ('E{tag}', 'Engineer', 1)"), prid = Project("C" + tag), main = Main(prid, 50, "current_date");
        // The cross join with the main stage's sub stages, one row here, gives each of the three
        // tasks that sub stage's id.
        Browser.Execute($"insert into Work_progress (Prid, Mainstage_ID, substage_id, EID, progress_desc, progress_percentages, add_date, start_time, end_time, daily_expenses_cost, user_id) " +
            $"select {prid}, {main}, substage_id, {eid}, d, p, a, s, e, c, 1 from Project_Sub_stages, (values ('A{tag}', 20, current_date, '09:00', '11:30', 150), ('B{tag}', 10, current_date, '13:00', '14:15', 0), " +
            $"('L{tag}', 5, {LastMonth}, '10:00', '11:00', 0)) v(d, p, a, s, e, c) where Mainstage_ID = {main}");
        var browser = await Browser.SignIn(Browser.Director, Browser.DirectorPassword);
        await browser.Open("html/EmployeewiesReport.aspx");
        return (browser, eid, Day("current_date", "DD/MM/YYYY"), Day(LastMonth, "DD/MM/YYYY"));
    }

    [Fact]
    public async Task Month_report_of_an_employee_moves_by_month_and_shows_a_date_range()
    {
        var (browser, _, today, lastMonth) = await Report();
        await browser.ClickInRow("E" + tag, "lnk_mainstage");
        // The day total 03:45 is 2:30 + 1:15 from the two tasks dated today; the row's own
        // duration is 09:00 to 11:30, which is 02:30.
        Assert.Equal(new[] { today, "03:45", "P" + tag, "C" + tag, "M50" + tag, "S50" + tag, "", "A" + tag, "20.00", "150.00", "", "09:00", "11:30", "02:30" }, Row(browser, "A" + tag));
        // The date and day-total cells are filled only on the first row of a day, so the second
        // task shows them empty.
        Assert.Equal(new[] { "", "" }, Row(browser, "B" + tag)[..2]);
        Assert.Null(Row(browser, "L" + tag));

        await browser.Submit("btn_previus");
        Assert.Equal(DateTime.ParseExact(lastMonth, "dd/MM/yyyy", null).ToString("MMMM yyyy", CultureInfo.InvariantCulture), browser.Text("lbl_month_year"));
        Assert.Equal(lastMonth, Row(browser, "L" + tag)[0]);
        await browser.Submit("btn_next");
        // Moving forward from last month returns to the current month, which is the last one with
        // records, so the end message shows.
        Assert.Equal("You have reached at end of records.", browser.Text("lbl_end_msg"));
        Assert.NotNull(Row(browser, "A" + tag));

        // A range of just last month's date shows only the last-month task.
        await browser.Submit("btn_show_employee_wise_reoprt", ("txt_from_date", lastMonth), ("txt_to_date", lastMonth));
        Assert.NotNull(Row(browser, "L" + tag));
        Assert.Null(Row(browser, "A" + tag));
    }

    [Fact]
    public async Task Report_asks_for_an_employee_and_says_when_no_data_is_found()
    {
        var (browser, _, _, _) = await Report();
        // Clearing the hidden employee id makes the report ask for an employee.
        await browser.Submit("btn_show_employee_wise_reoprt", ("hf_empID", ""));
        Assert.Equal("Please Select employee.", browser.Text("lbl_msg"));
        await browser.ClickInRow("E" + tag, "lnk_mainstage");
        await browser.Submit("btn_show_employee_wise_reoprt", ("txt_from_date", "01/01/2001"), ("txt_to_date", "31/01/2001"));
        Assert.Equal("No Data Found.", browser.Text("lbl_msg"));
    }

    [Fact]
    public async Task Report_page_method_answers_the_rows_with_the_day_total()
    {
        var (browser, eid, today, _) = await Report();
        string args = $"{{\"from_date\":\"{today}\",\"to_date\":\"{today}\",\"user_id\":\"1\",\"empid\":\"{eid}\"}}";
        string json = await browser.PageMethod("html/EmployeewiesReport.aspx/bind_employee_reoprt", args);
        // A new Browser has no session, so the same page-method call must not return the
        // employee's rows.
        Assert.DoesNotContain("A" + tag, await new Browser().PageMethod("html/EmployeewiesReport.aspx/bind_employee_reoprt", args));
        Assert.Matches($"\"add_date\":\"{today}\",\"total_time\":\"03:45\"[^}}]*\"A{tag}\"", json);
        // Both of today's rows carry the day total 03:45, but only the first row carries the date.
        Assert.Matches($"\"add_date\":\"\",\"total_time\":\"03:45\"[^}}]*\"B{tag}\"", json);
    }
}
