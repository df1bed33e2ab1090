/*
 * Tests the date-change and percentage-change requests: the employee sends them from
 * Send_request1.aspx and the director approves or refuses them on Request_Approval.aspx. Stages
 * seeds a project whose sub stages, PDCs and extended days give the arithmetic that the approvals
 * are checked against. Requests are either sent through the employee's page or inserted directly,
 * and the tests then read back request status, PDC dates, extended days and scaled progress
 * percentages.
 */
using System.Net;
using System.Text.RegularExpressions;

namespace ProjectMonitor.Tests;

public class RequestTests
{
    /// <summary>
    /// Inserts one row under user_id 1 and returns the named key column through "returning".
    /// </summary>
    static int Id(string table, string columns, string values, string key) =>
        Convert.ToInt32(Browser.Scalar($"insert into {table} ({columns}, user_id) values ({values}, 1) returning {key}"));

    // A project with two main stages; the first has sub stage s1 (employee 2, PDC 20-12-2030) and s2 (PDC 10-12-2030, 2 days extended).
    static (string tag, int m1, int s1, int s2) Stages()
    {
        string tag = Guid.NewGuid().ToString("N")[..8];
        int p = Id("Project_master", "PName, start_date, PDC_date", $"'Project {tag}', '2030-01-01', '2031-06-30'", "PrID");
        int m1 = Id("ProjectMain_stages", "prid, Mainstage_name, mainstage_manager_id, start_date, PDC_date", $"{p}, 'Design', 1, '2030-01-01', '2030-12-31'", "Mainstage_ID");
        int m2 = Id("ProjectMain_stages", "prid, Mainstage_name, mainstage_manager_id, start_date, PDC_date", $"{p}, 'Build', 1, '2031-01-01', '2031-06-30'", "Mainstage_ID");
        int s1 = Id("Project_Sub_stages", "Mainstage_ID, prid, sub_stage_desc, EMPid, start_date, PDC_date", $"{m1}, {p}, 'Drawings', 2, '2030-01-01', '2030-12-20'", "substage_id");
        int s2 = Id("Project_Sub_stages", "Mainstage_ID, prid, sub_stage_desc, EMPid, start_date, PDC_date, Extanded_days", $"{m1}, {p}, 'Review', 1, '2030-02-01', '2030-12-10', 2", "substage_id");
        // A sub stage under the second main stage, for employee 2.
        Id("Project_Sub_stages", "Mainstage_ID, prid, sub_stage_desc, EMPid, start_date, PDC_date", $"{m2}, {p}, 'Assembly', 2, '2031-01-01', '2031-06-30'", "substage_id");
        return (tag, m1, s1, s2);
    }

    [Fact]
    public async Task A_date_request_sent_and_approved_moves_the_pdc_and_the_extended_days()
    {
        var (tag, m1, s1, s2) = Stages();
        var employee = await Browser.SignIn(Browser.Employee, Browser.EmployeePassword);
        await employee.Open("html/Send_request1.aspx");
        // Opening the request page with no sub stage redirects to the progress details list, which
        // offers only employee 2's sub stages: s1 and not s2.
        Assert.Equal("/html/Dailyprogress_details.aspx", employee.Url.AbsolutePath);
        Assert.Contains("sub=" + s1 + "\"", employee.Html);
        Assert.DoesNotContain("sub=" + s2 + "\"", employee.Html);
        string link = Regex.Match(employee.Row("sub=" + s1 + "\""), "href=\"([^\"]*)\">Request date change<").Groups[1].Value;
        // The link is HTML-encoded in the page, so it is decoded and resolved against the current
        // URL before it is opened.
        await employee.Open(new Uri(employee.Url, WebUtility.HtmlDecode(link)).ToString());
        Assert.Equal($"?m_s={m1}&ss={s1}", employee.Url.Query);
        Assert.Equal("20-12-2030", employee.Value("txt_existing_comp_date"));
        await employee.Submit("btn_send_request", ("txt_proposed_completiondate", "25-12-2030"), ("txt_reason_desc", "Late steel " + tag));
        Assert.Contains("alert('Request Sent successfully..!!');", employee.Html);
        var request = Browser.Query($"select status, manager_id, sub_stage_emp_id, exist_comp_date, proposed_comp_date from request_data_for_date where sub_stage_id={s1}").Rows[0];
        // A new request has status 0, is routed to the first main stage's manager (1) and records
        // both the old and the proposed dates.
        Assert.Equal(new object[] { 0, 1, 2, "20-12-2030", "25-12-2030" }, request.ItemArray);

        var director = await Browser.SignIn(Browser.Director, Browser.DirectorPassword);
        await director.Open("html/Request_Approval.aspx");
        Assert.Contains("Project " + tag, director.Html);
        int waiting = int.Parse(director.Text("lbl_count_records"));
        await director.ClickInRow("Late steel " + tag, "Approve");
        Assert.Equal(waiting - 1, int.Parse(director.Text("lbl_count_records")));
        Assert.DoesNotContain("Late steel " + tag, director.Html);
        Assert.Equal(new DateTime(2030, 12, 25), Browser.Scalar($"select PDC_date from Project_Sub_stages where substage_id={s1}"));
        // Moving 20-12-2030 to 25-12-2030 adds 5 days to the sub stage's extended days.
        Assert.Equal(5, Browser.Scalar($"select Extanded_days from Project_Sub_stages where substage_id={s1}"));
        // The main stage's extended days come to 7, which is the 5 new days plus the 2 already on
        // s2.
        Assert.Equal(7, Browser.Scalar($"select Extanded_days from ProjectMain_stages where Mainstage_ID={m1}"));
        Assert.Equal(1, Browser.Scalar($"select status from request_data_for_date where sub_stage_id={s1}"));
    }

    [Fact]
    public async Task A_date_request_not_approved_is_refused_with_the_reason_given()
    {
        var (tag, m1, _, s2) = Stages();
        Browser.Execute("insert into request_data_for_date (main_stage_id, sub_stage_id, manager_id, sub_stage_emp_id, exist_comp_date, proposed_comp_date, reason, request_date, user_id)"
            + $" values ({m1}, {s2}, 1, 1, '10-12-2030', '15-01-2031', 'Need more time {tag}', '01-12-2030', 1)");
        int task = Id("Project_sub_sub_stage", "substage_id, sub_Sub_stage_desc", $"{s2}, 'Valves'", "subsubstage_id");
        Browser.Execute("insert into request_data_for_date_sub_sub_stage (main_stage_id, sub_stage_id, sub_sub_stage_emp_id, sub_stage_emp_id, exist_comp_date, proposed_comp_date, reason, user_id)"
            + $" values ({m1}, {s2}, {task}, 1, '05-12-2030', '20-12-2030', 'Valves late {tag}', 1)");
        var director = await Browser.SignIn(Browser.Director, Browser.DirectorPassword);
        await director.Open("html/Request_Approval.aspx");
        // The reason box is not rendered until NotApprove is clicked.
        Assert.DoesNotContain("txt_reason\"", director.Html);
        await director.ClickInRow("Need more time " + tag, "NotApprove");
        await director.Submit("btn_submit_reason", ("txt_reason", "Refused " + tag));
        Assert.DoesNotContain("Need more time " + tag, director.Html);
        var request = Browser.Query($"select status, not_approved_status, not_approved_reason from request_data_for_date where sub_stage_id={s2}").Rows[0];
        // Refusing leaves status at 0, sets not_approved_status to 1 and stores the director's
        // reason.
        Assert.Equal(new object[] { 0, 1, "Refused " + tag }, request.ItemArray);
        Assert.Equal(new DateTime(2030, 12, 10), Browser.Scalar($"select PDC_date from Project_Sub_stages where substage_id={s2}"));

        await director.ClickInRow("Valves late " + tag, "NotApprove");
        await director.Submit("btn_submit_reason", ("txt_reason", "Not now " + tag));
        Assert.DoesNotContain("Valves late " + tag, director.Html);
        Assert.Equal(new object[] { 1, "Not now " + tag }, Browser.Query($"select not_approved_status, not_approved_reason from request_data_for_date_sub_sub_stage where sub_stage_id={s2}").Rows[0].ItemArray);
        // Refusing the task request writes to its own table and leaves the sub-stage request's
        // reason as it was.
        Assert.Equal("Refused " + tag, Browser.Scalar($"select not_approved_reason from request_data_for_date where sub_stage_id={s2}"));
    }

    [Fact]
    public async Task A_percentage_request_sent_and_approved_scales_the_progress_rows()
    {
        var (tag, m1, s1, s2) = Stages();
        int task = Id("Project_sub_sub_stage", "substage_id, sub_Sub_stage_desc", $"{s2}, 'Valves'", "subsubstage_id");
        // Progress rows are s1: 40 and 30, s2: 50 with no task, and s2: 20 for the task.
        foreach (var (sub, t, percentage) in new[] { (s1, 0, 40), (s1, 0, 30), (s2, 0, 50), (s2, task, 20) })
            Id("Work_progress", "Mainstage_ID, substage_id, subsubstage_id, EID, progress_desc, progress_percentages", $"{m1}, {sub}, {t}, 2, 'Work {tag}', {percentage}", "work_progress_id");
        Id("request_for_percentages_change", "sub_stage_id, task_id, total_per, reason_for_delay", $"{s2}, {task}, 50, 'Valves redone {tag}'", "req_per_id");
        var employee = await Browser.SignIn(Browser.Employee, Browser.EmployeePassword);
        await employee.Open($"html/Send_request1.aspx?sub={s1}");
        // The employee asks to take 10 percent off s1's progress.
        await employee.Submit("btn_send_request_percentages", ("txt_percentages", "10"), ("txt_reason_forpercentages", "Rework " + tag));
        Assert.Equal("Your request sent successfully.", employee.Text("lbl_msg_percentages"));

        var director = await Browser.SignIn(Browser.Director, Browser.DirectorPassword);
        await director.Open("html/Request_Approval.aspx");
        await director.ClickInRow("Rework " + tag, "Approve1");
        Assert.Contains("alert('Your Request approved successfully..!!');", director.Html);
        decimal[] Progress() => Browser.Query($"select progress_percentages from Work_progress where progress_desc='Work {tag}' order by 1").Rows.Cast<System.Data.DataRow>().Select(r => (decimal)r[0]).ToArray();
        // Approving multiplies each s1 row by (100 − 10) / 100: 40 becomes 36 and 30 becomes 27.
        // The s2 rows stay at 50 and 20.
        Assert.Equal(new[] { 20m, 27m, 36m, 50m }, Progress());
        Assert.Equal(1, Browser.Scalar($"select status from request_for_percentages_change where sub_stage_id={s1}"));

        await director.Submit("Button1", (director.NameInRow("Valves redone " + tag, "chk_approval_request1"), "on"));
        // Approving the seeded task request of 50 halves only that task's row, from 20 to 10, and
        // leaves s2's row without a task at 50.
        Assert.Equal(new[] { 10m, 27m, 36m, 50m }, Progress());
    }
}
