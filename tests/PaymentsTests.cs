/*
 * Tests the payment and closed-invoice pages against seeded customers, invoices and payments.
 * Customer and Invoice insert rows and look up their keys, Balance reselects customer and invoice
 * to read the outstanding amount, and ClickInRow pages a grid until the wanted row shows.
 * AssertNotified and AssertMailed check the notification rows and the alert mail that an update or
 * delete produces. Within a test the steps depend on the running balance, so each payment is
 * checked before the next one is posted.
 */
using System.Net;
using System.Text.RegularExpressions;

namespace ProjectMonitor.Tests;

public class PaymentsTests
{
    /// <summary>
    /// Runs a scalar query and converts its result to an int, used here for keys and counts.
    /// </summary>
    static int Id(string sql) => Convert.ToInt32(Browser.Scalar(sql));

    static int Customer(string name)
    {
        Browser.Execute($"insert into ClientMaster (CName, user_id) values ('{name}', 1)");
        // The lookup goes by customer name, so callers pass unique names.
        return Id($"select CID from ClientMaster where CName='{name}'");
    }

    // An invoice of company user_id, assigned to the employee (EID 2).
    static int Invoice(int cid, string no, int amount, string date, int deleted = 0, int user_id = 1)
    {
        Browser.Execute($"insert into DebtorsMaster (Invoice_No, Invoice_Date, invoice_date_var, cid, CrName, Amount, Emp_id, DeleStatus, user_id) values ('{no}', '{date}', '{date}', {cid}, '{no}', {amount}, 2, {deleted}, {user_id})");
        // The invoice number is looked up afterwards, so it must be unique across the table.
        return Id($"select Rowid from DebtorsMaster where Invoice_No='{no}'");
    }

    // The balance the page shows for the invoice, its customer and then the invoice chosen.
    static async Task<string> Balance(Browser b, int cid, int rowid)
    {
        await b.Open("html/payment.aspx");
        await b.Select("ddlCrName", cid.ToString());
        await b.Select("ddlpname", rowid.ToString());
        return b.Value("txtpono");
    }

    /// <summary>
    /// Returns the whole select element whose name ends with id, options included, so a test can
    /// check which invoices a dropdown offers. It returns an empty string when no such select is
    /// present.
    /// </summary>
    static string Select(Browser b, string id) => Regex.Match(b.Html, "<select [^>]*name=\"[^\"]*" + id + "\".*?</select>", RegexOptions.Singleline).Value;

    // Clicks the grid's link (lnkEdit, lnkDelete) in the row that shows text, paging the grid until that row is on the page.
    static async Task ClickInRow(Browser b, string text, string link)
    {
        // The loop starts at grid page 2 and clicks the pager link "Page$N" each round until the
        // row appears. If the row is already on the current page, it clicks nothing.
        for (int page = 2; b.Row(text) == ""; page++)
            await b.ClickInRow("Page$" + page, "Page$" + page);
        await b.ClickInRow(text, link);
    }

    // The seeded employees notified of the record: the invoice's employee (2), and the admin (1) when an employee acted.
    static void AssertNotified(int record, int action, params string[] eids) =>
        Assert.Equal(eids, Browser.Query($"select distinct eid from STf_Notifications where record_id={record} and action={action} and page_name='Paymentupdate' and eid in (1, 2) order by eid").Rows.Cast<System.Data.DataRow>().Select(r => r[0].ToString()));

    // The alert mail whose text has all the given parts goes to the invoice's employee, copied to cc.
    static async Task AssertMailed(string cc, params string[] parts)
    {
        string mail = await Browser.Mail(parts);
        // A missing mail becomes an empty string here, so the To check fails as an assertion
        // rather than throwing.
        Assert.Contains("employee@company.example", Regex.Match(mail ?? "", "^To:.*$", RegexOptions.Multiline).Value);
        // When the mail has no Cc line, the match fails and the group value is empty, so passing
        // "" asserts that no one was copied.
        Assert.Equal(cc, Regex.Match(mail, "^Cc: (.*?)\\s*$", RegexOptions.Multiline).Groups[1].Value);
    }

    [Fact]
    public async Task A_payment_lowers_the_balance_and_Yes_closes_the_invoice()
    {
        string name = Browser.Unique("Pay");
        int cid = Customer(name);
        int rowid = Invoice(cid, name + "-1", 10000, "2026-03-05");
        int other = Invoice(cid, name + "-2", 500, "2026-03-06");
        // This invoice belongs to a second customer, so it must not appear in the first customer's
        // invoice list.
        Invoice(Customer(name + "b"), name + "-3", 700, "2026-03-07");
        var b = await Browser.SignIn(Browser.Employee, Browser.EmployeePassword);
        await b.Open("html/payment.aspx");
        await b.Select("ddlCrName", cid.ToString());
        Assert.Contains(name + "-2", Select(b, "ddlpname"));
        Assert.DoesNotContain(name + "-3", Select(b, "ddlpname"));
        await b.Select("ddlpname", rowid.ToString());
        Assert.Equal("05 Mar 2026", b.Value("txtDate"));
        Assert.Equal("10,000.00", b.Value("txtpono"));
        var expired = b.WithoutSession();
        // The post from the expired session must redirect to sign-in without saving a payment,
        // which the count of one below confirms.
        await expired.Submit("btnSubmit", ("txtAmount", "4000"), ("TextBox1", name));
        Assert.EndsWith("/index.aspx", expired.Url.AbsolutePath);

        await b.Submit("btnSubmit", ("txtAmount", "4000"), ("ddl_payment_terms", "Cheque"), ("TextBox1", name));
        Assert.Equal("Record inserted successfully", b.Text("lblInsert"));
        // A non-numeric amount is refused and leaves the count at the single payment of 4000.
        await b.Submit("btnSubmit", ("txtAmount", "four thousand"), ("TextBox1", name));
        Assert.Equal("Record not saved", b.Text("lblInsert"));
        Assert.Equal(1, Id($"select count(*) from Payment where Bank_Detail='{name}'"));
        AssertNotified(Id($"select Id from Payment where Bank_Detail='{name}'"), 1, "1", "2");
        // The invoice is deselected and chosen again so the page recomputes the balance: 10,000 −
        // 4,000 = 6,000.00.
        await b.Select("ddlpname", "-Select-");
        await b.Select("ddlpname", rowid.ToString());
        Assert.Equal("6,000.00", b.Value("txtpono"));
        await b.Submit("btnSubmit", ("txtAmount", "6000"), ("TextBox1", name));
        await b.Select("ddlpname", "-Select-");
        await b.Select("ddlpname", rowid.ToString());
        Assert.Equal("0.00", b.Value("txtpono"));
        // Once the balance reaches 0.00, the submit button is rendered disabled.
        Assert.Contains("disabled", Regex.Match(b.Html, "<input [^>]*btnSubmit[^>]*>").Value);

        // Answering Yes closes the invoice, and it then drops out of the customer's list while the
        // other open invoice stays selectable.
        await b.Submit("btn_yes_delete_close");
        Assert.Equal(1, Id($"select PI_close from DebtorsMaster where Rowid={rowid} and close_reason='Payment received.'"));
        await b.Select("ddlCrName", "0");
        await b.Select("ddlCrName", cid.ToString());
        Assert.DoesNotContain(name + "-1", Select(b, "ddlpname"));
        Assert.Contains(name + "-2", Select(b, "ddlpname"));
        await b.Select("ddlpname", other.ToString());
        Assert.DoesNotContain("disabled", Regex.Match(b.Html, "<input [^>]*btnSubmit[^>]*>").Value);
    }

    [Fact]
    public async Task A_payment_updated_then_deleted_leaves_the_list_notifies_and_mails()
    {
        string name = Browser.Unique("Bank"), bank = Browser.Unique("Chq"), kept = Browser.Unique("Kept");
        int cid = Customer(name), rowid = Invoice(cid, name, 5000, "2026-04-01");
        // Seeds two payments of 1000 and 300 against a 5000 invoice; only the first is updated and
        // deleted.
        Browser.Execute($"insert into Payment (Rowid, Received_Payment, Payment_Type, Bank_Detail, user_id) values ({rowid}, 1000, 'Cash', '{bank}', 1), ({rowid}, 300, 'Cash', '{kept}', 1)");
        int id = Id($"select Id from Payment where Bank_Detail='{bank}'");
        var employee = await Browser.SignIn(Browser.Employee, Browser.EmployeePassword);
        await employee.Open("html/payment.aspx");
        await ClickInRow(employee, bank, "lnkEdit");
        // Update posts the first grid row's edit fields; a non-numeric amount is refused without
        // saving.
        await employee.Click("lnkUpdate", 0, ("ReceiveP", "two thousand"));
        Assert.Equal("Record not saved", employee.Text("lbl_delete_msg"));
        await employee.Click("lnkUpdate", 0, ("ReceiveP", "2500"), ("PType", "NEFT"), ("bank", name + "u"));
        Assert.Matches("2500.00.*NEFT", employee.Row(name + "u").Replace("\n", ""));
        AssertNotified(id, 2, "1", "2");
        await AssertMailed("director@company.example", "Payment Updated", name + "u");
        // After the update the balance is 5000 − 2500 − 300 = 2,200.00.
        Assert.Equal("2,200.00", await Balance(employee, cid, rowid));

        var director = await Browser.SignIn(Browser.Director, Browser.DirectorPassword);
        await director.Open("html/payment.aspx");
        await ClickInRow(director, name + "u", "lnkDelete");
        Assert.Equal("Record deleted successfully.", director.Text("lbl_delete_msg"));
        Assert.Equal("", director.Row(name + "u"));
        Assert.NotEqual("", director.Row(kept));
        Assert.Equal("Y", Browser.Scalar($"select delestatus from Payment where Id={id}"));
        // The director deleted the payment, so only the invoice's employee (2) is notified and the
        // admin is not.
        AssertNotified(id, 3, "2");
        await AssertMailed("", "Payment Deleted", name + "u");
        // The deleted payment no longer counts, so the balance is 5000 − 300 = 4,700.00.
        Assert.Equal("4,700.00", await Balance(director, cid, rowid));
    }

    [Fact]
    public async Task Deleted_invoices_are_counted_and_paged()
    {
        // Creates a separate company with its own admin and Accounts user, so only this test's
        // invoices are counted on the closed-invoice page.
        int company = Random.Shared.Next(100000, 2000000000);
        string email = "acc" + Guid.NewGuid().ToString("N")[..8] + "@company.example";
        Browser.Execute($"insert into tb_admin_user (user_id, Company_email_id, password) values ({company}, '{email}', 'pw')");
        Browser.Execute($"insert into AdminSignin (Username, user_id) values ('{email}', {company})");
        Browser.Execute($"insert into EmployeeMaster (EName, EUname, Designation, Type, user_id) values ('Accounts', '{email}', 'Director', 'A', {company})");
        var b = await Browser.SignIn(email, "pw");
        await b.Open("html/closedinvoice.aspx");
        Assert.Equal("No records found.", b.Text("lbl_delete_msg"));

        string name = Browser.Unique("Del");
        // Invoices 1 to 11 are marked deleted and invoice 12 is not; invoice 13 is added deleted,
        // which makes 12 deleted invoices.
        for (int i = 1; i <= 12; i++) Invoice(0, name + "-" + i, 100 * i, $"2026-05-{i:00}", i == 12 ? 0 : 1, company);
        Invoice(0, name + "-13", 1300, "2026-05-13", 1, company);
        await b.Open("html/closedinvoice.aspx");
        Assert.Equal("12 records found.", b.Text("lbl_delete_msg"));
        Assert.Contains("13 May 2026", b.Html);
        // Invoice 12 is not deleted, so its number must not appear; the trailing "<" keeps "-1"
        // from also matching "-12".
        Assert.DoesNotContain(name + "-12<", b.Html);
        var expired = b.WithoutSession();
        await expired.Click("GridView3", 0);
        Assert.EndsWith("/index.aspx", expired.Url.AbsolutePath);
        // After the grid postback the count is still 12, and the oldest deleted invoices are on
        // the page.
        await b.Click("GridView3", 0);
        Assert.Equal("12 records found.", b.Text("lbl_delete_msg"));
        Assert.Contains(name + "-1<", b.Html);
        Assert.Contains("02 May 2026", b.Html);

        // A payment on the undeleted invoice 12 is seeded, and deleting it from the payment page
        // removes its row.
        Browser.Execute($"insert into Payment (Rowid, Received_Payment, Bank_Detail) select Rowid, 50, '{name}' from DebtorsMaster where Invoice_No='{name}-12'");
        await b.Open("html/payment.aspx");
        await b.ClickInRow(name, "lnkDelete");
        Assert.Equal("", b.Row(name));
    }
}
