/*
 * These are end-to-end tests of the customer PO pages and the product-code page, driven through
 * Browser against the running site and mostly signed in as the director. Each test seeds its own
 * principals, customers and POs straight into the database under unique names, so leftover rows
 * from earlier runs do not match its checks. The tests then check both the rendered HTML and the
 * stored rows. Several tests replay a request from a copy of the browser without a session and
 * expect to land on index.aspx. The product-code tests find a code's grid row by counting the
 * codes that sort before it, because the grid shows ten rows a page.
 */
using System.Globalization;
using System.Text.Json;
using System.Text.RegularExpressions;

namespace ProjectMonitor.Tests;

public class CustomerPOTests
{
    const string AddPO = "html/AddCustomerPODetails.aspx", Pending = "html/showpending_PO_Order.aspx", Closed = "html/closed_principal_monitoringstages.aspx";

    // Headers of the visible stage columns (14 to 26).
    static string StageColumns(Browser b) => string.Join(",", Regex.Matches(b.Html, "<th[^>]*>([^<]*)</th>").Select(m => m.Groups[1].Value).Skip(14));

    static string Principal(params int[] stages)
    {
        string id = Browser.Scalar($"insert into Principal_Master (Principal_Name, user_id) values ('{Browser.Unique("Principal")}', 1) returning prince_id").ToString();
        foreach (int stage in stages) Browser.Execute($"insert into Monitoring_stages_id (stages_id, princ_id, user_id) values ({stage}, {id}, 1)");
        return id;
    }

    static string Customer() => Browser.Scalar($"insert into ClientMaster (CName, user_id) values ('{Browser.Unique("Customer")}', 1) returning CID").ToString();

    /// <summary>
    /// Each PO gets a fresh customer. Its Drawings_EC and IBR_Folder_Calculation texts embed the PO
    /// number, so a test can find its row as "Drawn " or "IBR " plus the number.
    /// </summary>
    static void PO(string principal, string no) =>
        Browser.Execute($"insert into Add_Customer_PO_Details (prince_id, Cust_id, Cust_PO_No, Drawings_EC, IBR_Folder_Calculation, user_id) values ({principal}, {Customer()}, '{no}', 'Drawn {no}', 'IBR {no}', 1)");

    /// <summary>
    /// Each call signs in anew, so every test has its own session cookie.
    /// </summary>
    static async Task<Browser> Open(string page)
    {
        var browser = await Browser.SignIn(Browser.Director, Browser.DirectorPassword);
        await browser.Open(page);
        return browser;
    }

    [Fact]
    public async Task A_PO_added_on_the_page_is_listed_under_its_principal_with_only_its_stage_columns()
    {
        // Principal a links stages 23 and 10, and b links 24 and 14. Only b has a PO until the
        // page adds one for a.
        string a = Principal(23, 10), b = Principal(24, 14), customer = Customer(), poA = Browser.Unique("PO"), poB = Browser.Unique("PO");
        PO(b, poB);
        var browser = await Open(AddPO);
        await browser.Submit("btnshow");
        Assert.Equal("No records found!!", browser.Text("lbl_no_search"));
        // The copy has the same form but no cookie, so posting it must send it back to sign-in.
        var expired = browser.WithoutSession();
        await expired.Submit("btnshow", ("ddl_PrincipalName", b));
        Assert.EndsWith("/index.aspx", expired.Url.AbsolutePath);
        await browser.Submit("btnSubmit", ("ddl_PrincipalName", a), ("ddlCrName", customer), ("txtcustpo", poA), ("txtdatecust", "12/05/2026"));
        Assert.Equal("Record inserted successfully", browser.Text("lblInsert"));

        await browser.Submit("btnshow", ("ddl_PrincipalName", a));
        Assert.Equal("1 records found!!", browser.Text("lbl_no_search"));
        // The typed 12/05/2026 is read month first, so the grid shows 05 Dec 2026.
        Assert.Contains("05 Dec 2026", browser.Html);
        // Headers from the fifteenth on are the stage columns, and only a's two stages appear.
        Assert.Equal("Drawings EC,C-form received", StageColumns(browser));

        await browser.Submit("btnshow", ("ddl_PrincipalName", b));
        Assert.DoesNotContain(poA, browser.Html);
        Assert.Contains("IBR " + poB, browser.Html);
        Assert.Equal("Pre-commissioning,IBR folder calculation", StageColumns(browser));
    }

    [Fact]
    public async Task Edit_fills_the_form_and_Update_changes_the_listed_PO()
    {
        string principal = Principal(23), po = Browser.Unique("PO");
        PO(principal, po);
        var browser = await Open(AddPO);
        await browser.Submit("btnshow", ("ddl_PrincipalName", principal));
        // The principal has a single PO, so the first Edit link is its own.
        await browser.Click("lnkedit");
        Assert.Equal(po, browser.Value("txtcustpo"));
        // Fill re-posts the values that Edit put into the form, so only the date and the remark
        // change.
        await browser.Submit("btnSubmit", ("txtdatecust", "12/05/2026"), ("txtremark", "Changed " + po));
        Assert.Equal("Record Updeted successfully", browser.Text("lblInsert"));
        Assert.Contains("Changed " + po, browser.Html);
        Assert.Contains("05 Dec 2026", browser.Html);
    }

    [Fact]
    public async Task A_closed_PO_moves_from_the_pending_list_to_the_closed_list()
    {
        // The principal called empty has no linked stages, yet its PO, other, must still be listed
        // on the pending page.
        string principal = Principal(23), empty = Principal(), po = Browser.Unique("PO"), other = Browser.Unique("PO"), reason = Browser.Unique("Lost");
        PO(principal, po);
        PO(empty, other);
        // The new close reason's ID is what the close dialog's reason list posts.
        string reasonId = Browser.Scalar($"insert into Enquiry_end_status_master (status_desc, status_value, user_id) values ('{reason}', 5, 1) returning status_id").ToString();
        var browser = await Open(Pending);
        // The label names the current month and year in full, as MMMM yyyy in the invariant
        // culture formats them.
        Assert.Equal(DateTime.Now.ToString("MMMM yyyy", CultureInfo.InvariantCulture), browser.Text("lblCurrentMonth"));
        await browser.Select("ddlType", principal);
        Assert.Contains("Drawn " + po, browser.Html);
        await browser.Select("ddlType", empty);
        Assert.DoesNotContain("Drawn " + po, browser.Html);
        Assert.Contains("Drawn " + other, browser.Html);
        var expired = browser.WithoutSession();
        await expired.Select("ddlType", principal);
        Assert.EndsWith("/index.aspx", expired.Url.AbsolutePath);

        await browser.Open(AddPO);
        await browser.Submit("btnshow", ("ddl_PrincipalName", principal));
        await browser.Click("lnkclose");
        // The close link opens a confirmation that takes a reason; its yes button does the
        // closing.
        await browser.Submit("btn_yes_delete_close", ("ddl_delete_close_reason", reasonId));
        Assert.Equal("Selected Record close successfully", browser.Text("lbldeb1"));
        Assert.Equal("No records found!!", browser.Text("lbl_no_search"));
        // The PO is stored with Status 1 and the reason's text, not its ID.
        Assert.Equal(reason, Browser.Scalar($"select close_reason from Add_Customer_PO_Details where Cust_PO_No='{po}' and Status=1"));

        await browser.Open(Pending);
        await browser.Select("ddlType", principal);
        Assert.DoesNotContain(po, browser.Html);
        await browser.Open(Closed);
        await browser.Select("ddl_PrincipalName", principal);
        Assert.Equal("1record found!!!!", browser.Text("lbl_no_search"));
        // With stage 23 alone linked, the closed list shows the single Drawings EC column.
        Assert.Equal("Drawings EC", StageColumns(browser));
        expired = browser.WithoutSession();
        await expired.Select("ddl_PrincipalName", principal);
        Assert.EndsWith("/index.aspx", expired.Url.AbsolutePath);
    }

    [Fact]
    public async Task An_employee_of_designation_E_sees_the_open_POs_of_the_principal()
    {
        const string email = "executive@company.example";
        // The executive account is created only when AdminSignin lacks it. It goes into
        // tb_admin_user, AdminSignin and EmployeeMaster with designation E, so later runs reuse
        // it.
        if (Convert.ToInt32(Browser.Scalar($"select count(*) from AdminSignin where Username='{email}'")) == 0)
            Browser.Execute($"insert into tb_admin_user (user_id, Company_email_id, password) values (1, '{email}', 'pw'); insert into AdminSignin (Username, user_id) values ('{email}', 1); "
                + $"insert into EmployeeMaster (EName, EUname, Designation, Type, user_id) values ('Executive', '{email}', 'E', 'E', 1)");
        string principal = Principal(23), po = Browser.Unique("PO");
        PO(principal, po);
        var browser = await Browser.SignIn(email, "pw");
        await browser.Open(AddPO);
        await browser.Submit("btnshow", ("ddl_PrincipalName", principal));
        Assert.Contains("Drawn " + po, browser.Html);
        await browser.Open(Pending);
        await browser.Select("ddlType", principal);
        Assert.Contains("Drawn " + po, browser.Html);
    }

    [Fact]
    public async Task The_page_method_answers_the_principals_stages_as_XML()
    {
        string principal = Principal(23, 10);
        var browser = await Open(Closed);
        foreach (string page in new[] { AddPO, Closed })
        {
            // The page method is posted as JSON, and ASP.NET wraps its string result in a "d"
            // property.
            string json = await browser.PageMethod(page + "/bind_principal_colunm", $"{{\"user_id\":\"1\",\"Prince_id\":\"{principal}\"}}");
            string xml = JsonDocument.Parse(json).RootElement.GetProperty("d").GetString();
            Assert.Contains("<stages_id>10</stages_id>", xml);
            Assert.Contains("<stages_id>23</stages_id>", xml);
        }
        // A browser that never signed in gets no stages back.
        Assert.DoesNotContain("stages_id", await new Browser().PageMethod(Closed + "/bind_principal_colunm", $"{{\"user_id\":\"1\",\"Prince_id\":\"{principal}\"}}"));
    }

    // A command (Edit$2, Page$3) of the codes grid.
    static Task Grid(Browser b, string command) => b.ClickInRow(command, command);

    // "Show all", and the pager to the page of code; its row there.
    static async Task<int> ShowCode(Browser browser, string code)
    {
        // The rows before code give its place: with 10 earlier codes, it is row 10 % 10 = 0 on
        // page 10 / 10 + 1 = 2. On page 1 no pager click is needed.
        await browser.Submit("btnShowAll");
        int before = Convert.ToInt32(Browser.Scalar($"select count(*) from PName_codes where PCode < '{code}'"));
        if (before >= 10) await Grid(browser, "Page$" + (before / 10 + 1));
        Assert.Contains(">" + code + "</span>", browser.Html);
        return before % 10;
    }

    [Fact]
    public async Task Product_codes_are_listed_by_code_ten_a_page_or_no_search_found()
    {
        // With the table emptied, Show all reports the no-result text.
        Browser.Execute("delete from PName_codes");
        var browser = await Open("html/PName_codes.aspx");
        await browser.Submit("btnShowAll");
        Assert.Equal("No search found", browser.Text("lblTest"));
        // This inserts C10 to C20, eleven codes. C20 has ten before it, so it is row 0 of page 2.
        for (int i = 10; i <= 20; i++) Browser.Execute($"insert into PName_codes (PCode, PName) values ('C{i}', 'Name {i}')");
        Assert.Equal(0, await ShowCode(browser, "C20"));
        Browser.Execute("delete from PName_codes");
    }

    [Fact]
    public async Task A_product_code_is_saved_edited_updated_and_deleted()
    {
        string code = Browser.Unique("C"), name = Browser.Unique("Pump");
        var browser = await Open("html/PName_codes.aspx");
        await browser.Submit("btnSave", ("txtPCode", code), ("txtPName", name));
        Assert.Equal("Record inserted successfully", browser.Text("lblInsert"));
        // After the save the text box renders without a value attribute, so Attr gives null.
        Assert.Null(browser.Value("txtPCode"));

        int row = await ShowCode(browser, code);
        await Grid(browser, "Edit$" + row);
        // Cancel turns the row back to read-only, so no txtPName box is left in the grid.
        await Grid(browser, "Cancel$" + row);
        Assert.DoesNotMatch("GridView1[^\"]*txtPName", browser.Html);
        await Grid(browser, "Edit$" + row);
        // The edited row's controls are named ctlNN with NN = row + 2, so row 0 posts its text box
        // as ctl02$txtPName.
        await browser.Click("$ctl00", 0, ($"ctl{row + 2:00}$txtPName", "Renamed " + name)); // Update
        Assert.Equal("Renamed " + name, Browser.Scalar($"select PName from PName_codes where PCode='{code}'"));

        row = await ShowCode(browser, code);
        // Each row shows one remove link, so the row's index picks its link.
        await browser.Click("lnkRemove", row);
        // count(*) comes back as a long, so the expected 0 must be 0L for Assert.Equal to match.
        Assert.Equal(0L, Browser.Scalar($"select count(*) from PName_codes where PCode='{code}'"));
    }
}
