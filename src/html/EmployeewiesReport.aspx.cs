/*
 * Serves an employee-wise work report page. On each request it checks the session and reloads the
 * signed-in user's id and designation; on first load it also fills the employee list and shows the
 * current month and year. Picking an employee row, which acts only when the designation is
 * "Director", stores that employee's id in a hidden field and loads the current month's report.
 * Previous/next buttons step one month at a time using the month and year kept in hidden fields,
 * and the date range is kept there too so grid paging can rebind. Two static page methods repeat
 * the month stepping and the report query without postbacks, returning plain objects instead of
 * binding grids.
 */
using System;
using System.Data;
using System.Configuration;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using System.Web.Services;
using System.Collections.Generic;
public partial class html_EmployeewiesReport : System.Web.UI.Page
{
    /// <summary>
    /// Holds the last table filled by either bind method; each bind replaces it with a new
    /// DataTable.
    /// </summary>
    public DataTable dt;
    SqlDataReader dr;
    SqlCommand cmd;
    int User_id;
    SqlDataAdapter adt;
    /// <summary>
    /// Shared by find_designation, which opens and closes it itself, and by the adapters in
    /// bind_employee_reoprt_grid and find_employee_wise_day_work_time_total, whose Fill opens and
    /// closes a connection that is closed when called.
    /// </summary>
    public SqlConnection con = new SqlConnection(System.Configuration.ConfigurationManager.ConnectionStrings["Project_monitorConnectionString"].ConnectionString);
    /// <summary>
    /// Page fields are rebuilt on every request, so Page_Load refills Home_EMPID, designation and
    /// User_id each time before any event handler reads them.
    /// </summary>
    String Home_EMPID, designation;
    /// <summary>
    /// Date of the previous data row while gv_show_employee_reoprt binds; it starts empty on each
    /// request, so date grouping restarts with every bind.
    /// </summary>
    string report_date = "";
    protected void Page_Load(object sender, EventArgs e)
    {
        try
        {

            // Both session keys are required; without either one the request is sent to index.aspx
            // before User_id is parsed.
            if (Session["Admin"] == null || Session["User_id"] == null)
            {
                Response.Redirect("~/index.aspx");
            }
            if (!IsPostBack)
            {
                if (Session["Admin"] != null && Session["EID"] != null)
                {
                    Home_EMPID = Session["EID"].ToString();
                   designation = find_designation(Home_EMPID);
                  
                }
                hfpageload.Value = "Yes";
              
              
                // bind_employee_list reads the User_id field, so it has to be parsed before that
                // call.
                User_id = int.Parse(Session["User_id"].ToString());
               
                bind_employee_list();

                // find current month and year

                string mont_No, Date_year, today_date = "", current_month_name, current_year;
               
             
                // DateTime.Now.Month converts to "1" through "12" with no leading zero, which is
                // the form find_month matches.
                mont_No = Convert.ToString( DateTime.Now.Month ); 
                Date_year = Convert.ToString(DateTime.Now.Year);

                current_year = Date_year;
                hf_year_no.Value = Date_year;
                hf_month_no.Value = mont_No;
                current_month_name = find_month(mont_No);
               
                lbl_month_year.Text = current_month_name +" "+ current_year;
                // today_date is never assigned on this path, so hf_date starts empty until a month
                // is bound.
                hf_date.Value = today_date;
            }
            // This block runs on postbacks too, because gv_employee_list_RowCommand and the report
            // methods read designation and User_id from fields that do not survive between
            // requests. If EID is missing, Home_EMPID stays null and find_designation searches
            // with DBNull.
            if (Session["Admin"] != null && Session["EID"] != null)
            {
                Home_EMPID = Session["EID"].ToString();
            }
            User_id = int.Parse(Session["User_id"].ToString());
            designation = find_designation(Home_EMPID);
            hf_user_id.Value = User_id.ToString();
            hf_designation.Value = designation;
        }
        catch (Exception ex)
        {

            ErrorLog.write(ex);
        }
    }
    /// <summary>
    /// Returns the Designation column for the given EID, or an empty string when no row comes back
    /// or the value is NULL. A null eid is sent as DBNull rather than left unset.
    /// </summary>
    private string find_designation(string eid)
    {
        string designation_name = "";
        using (SqlCommand cmd_designation = new SqlCommand("select Designation from EmployeeMaster where EID=@eid", con))
        {
            cmd_designation.Parameters.AddWithValue("@eid", (object)eid ?? DBNull.Value);
            // Opened here and closed in finally, so con is left closed for the adapters that share
            // it afterwards.
            con.Open();
            try
            {
                object result = cmd_designation.ExecuteScalar();
                if (result != null && result != DBNull.Value)
                {
                    designation_name = result.ToString();
                }
            }
            finally
            {
                con.Close();
            }
        }
        return designation_name;
    }
    /// <summary>
    /// Fills gv_employee_list from a stored procedure keyed by the User_id field. With no rows the
    /// grid is not rebound, so it keeps whatever it already held.
    /// </summary>
    public void bind_employee_list()
    {
        try
        {
            // Uses the connection from dbconnect.getConnection rather than the page's con.
            adt = new SqlDataAdapter("sp_select_employee_list_report", dbconnect.getConnection());
            adt.SelectCommand.CommandType = CommandType.StoredProcedure;
            adt.SelectCommand.Parameters.Add("@user_id", SqlDbType.BigInt).Value = User_id;
            dt = new DataTable();
            adt.Fill(dt);
            if (dt.Rows.Count > 0)
            {
                gv_employee_list.DataSource = dt;
                gv_employee_list.DataBind();
            }

        }
        catch (Exception ex)
        {
            ErrorLog.write(ex);
        }

    }
    /// <summary>
    /// Needs an employee picked first, since hf_empID is only set by gv_employee_list_RowCommand.
    /// The typed dates are copied to hidden fields so that paging rebinds with the same range even
    /// if the text boxes change later.
    /// </summary>
    protected void btn_show_employee_wise_reoprt_Click(object sender, EventArgs e)
    {
        // A typed range replaces the month view, so the month label is hidden.
        lbl_month_year.Visible = false;
        try
        {
            if (hf_empID.Value == "")
            {
                lbl_msg.Text = "Please Select employee.";
            }
            else
            {
                hf_from_date.Value = txt_from_date.Text;
                hf_todate.Value = txt_to_date.Text;
                bind_employee_reoprt_grid(txt_from_date.Text, txt_to_date.Text, User_id, hf_empID.Value);
            }

        }
        catch (Exception ex)
        {

            ErrorLog.write(ex);
        }
    }
    /// <summary>
    /// Runs the report procedure for the date strings and employee id and binds
    /// gv_show_employee_reoprt; the panel is made visible whether or not rows come back. All four
    /// parameters are sent as varchar, so the procedure receives dates exactly as typed or built,
    /// such as "1/4/&lt;year&gt;".
    /// </summary>
    public void bind_employee_reoprt_grid(string from_date, string to_date, int user_id, string empid)
    {
        try
        {
            adt = new SqlDataAdapter("sp_select_employee_wise_reoprt", con);
            adt.SelectCommand.CommandType = CommandType.StoredProcedure;
            adt.SelectCommand.Parameters.Add("@from_date", SqlDbType.VarChar).Value = from_date;
            adt.SelectCommand.Parameters.Add("@to_date", SqlDbType.VarChar).Value = to_date;
            adt.SelectCommand.Parameters.Add("@user_id", SqlDbType.VarChar).Value = User_id;
            adt.SelectCommand.Parameters.Add("@emp_id", SqlDbType.VarChar).Value = empid;
            dt = new DataTable();
            adt.Fill(dt);
            if (dt.Rows.Count > 0)
            {

                lbl_msg.Text = "";
                pnl_show_Quotation.Visible = true;
                gv_show_employee_reoprt.DataSource = dt;
                gv_show_employee_reoprt.DataBind();

            }
            else
            {
                // With no rows, the grid is bound to a one-row table of empty strings carrying the
                // report's column names. The grid therefore renders one blank row instead of
                // nothing, and "No Data Found." is shown. That row also passes through
                // gv_show_employee_reoprt_RowDataBound, where its empty date is looked up for a
                // day total.
                dt = new DataTable();
                dt.Columns.Add("work_progress_id");
                dt.Columns.Add("progress_desc");
                dt.Columns.Add("progress_percentages");
                dt.Columns.Add("add_date");
                dt.Columns.Add("daily_expenses_cost");
                dt.Columns.Add("daily_expenses_description");
                dt.Columns.Add("CName");
                dt.Columns.Add("PName");
                dt.Columns.Add("Mainstage_name");
                dt.Columns.Add("sub_stage_desc");
                dt.Columns.Add("p_sub_ss");
                dt.Columns.Add("sub_Sub_stage_desc");
                dt.Columns.Add("start_time");
                dt.Columns.Add("end_time");
                dt.Columns.Add("Total_time");

                
                dt.Rows.Add();
                dt.Rows[0]["work_progress_id"] = "";
                dt.Rows[0]["progress_desc"] = "";
               dt.Rows[0]["progress_percentages"] = "";
                dt.Rows[0]["add_date"] = "";
                dt.Rows[0]["daily_expenses_cost"] = "";
                dt.Rows[0]["daily_expenses_description"] = "";
                dt.Rows[0]["CName"] = "";
                dt.Rows[0]["PName"] = "";
                dt.Rows[0]["Mainstage_name"] = "";
                dt.Rows[0]["sub_stage_desc"] = "";
                dt.Rows[0]["p_sub_ss"] = "";
                dt.Rows[0]["sub_Sub_stage_desc"] = "";
                dt.Rows[0]["start_time"] = "";
                dt.Rows[0]["end_time"] = "";
                dt.Rows[0]["Total_time"] = "";
                gv_show_employee_reoprt.DataSource = dt;
                gv_show_employee_reoprt.DataBind();

                pnl_show_Quotation.Visible = true;
                lbl_msg.Text = "No Data Found.";
            }

        }
        catch (Exception ex)
        {

            ErrorLog.write(ex);
        }
    }
    /// <summary>
    /// Rebinds with the range saved in hidden fields, which hold the last range used by a typed
    /// search or a month step.
    /// </summary>
    protected void gv_show_employee_reoprt_PageIndexChanging(object sender, GridViewPageEventArgs e)
    {
        gv_show_employee_reoprt.PageIndex = e.NewPageIndex;
        bind_employee_reoprt_grid(hf_from_date.Value, hf_todate.Value, User_id, hf_empID.Value);
    }
    protected void gv_employee_list_RowCommand(object sender, GridViewCommandEventArgs e)
    {
        try
        {
            lbl_month_year.Visible = true;
            // Acts only on the "Select" command, and only when the designation loaded in Page_Load
            // is exactly "Director"; otherwise the month label is shown and nothing else changes.
            if (e.CommandName.Equals("Select") && designation == "Director")
            {
                // CommandArgument carries the index of the clicked row within the current page of
                // the grid.
                int index = Convert.ToInt32(e.CommandArgument);
                Label emp_id = (Label)gv_employee_list.Rows[index].FindControl("lbl_empid");
                hf_empID.Value = emp_id.Text;
                // The list is rebound before the link is bolded, because DataBind recreates the
                // rows and would drop formatting set earlier; the link is looked up again in the
                // rebound row at the same index.
                bind_employee_list();
                LinkButton lnksub = (LinkButton)gv_employee_list.Rows[index].FindControl("lnk_mainstage");
                lnksub.Font.Bold = true;
                emp_id.Visible = false;
                // Passing 0 selects the current-month branch of bind_reoprt_monthwise, which
                // covers the first of this month up to today.
                bind_reoprt_monthwise(0, "");
            }
        }
        catch (Exception ex)
        {

            ErrorLog.write(ex);
        }
    }
    /// <summary>
    /// Maps "1" through "12", without leading zeros, to English month names; any other string,
    /// including "01", returns an empty string.
    /// </summary>
    public string find_month(string monthnumber)
    {
        string month = "";
        if (monthnumber == "1")
        {
            month = "January";
        }
        else if (monthnumber == "2")
        {
            month = "February";
        }
        else if (monthnumber == "3")
        {
            month = "March";
        }
        else if (monthnumber == "4")
        {
            month = "April";
        }
        else if (monthnumber == "5")
        {
            month = "May";
        }
        else if (monthnumber == "6")
        {
            month = "June";
        }
        else if (monthnumber == "7")
        {
            month = "July";
        }
        else if (monthnumber == "8")
        {
            month = "August";
        }
        else if (monthnumber == "9")
        {
            month = "September";
        }
        else if (monthnumber == "10")
        {
            month = "October";
        }
        else if (monthnumber == "11")
        {
            month = "November";
        }
        else if (monthnumber == "12")
        {
            month = "December";
        }
        return month;
    }
    /// <summary>
    /// A month_no of 0 shows the current month. Any other value steps from the month and year in
    /// hf_month_no and hf_year_no, depending on whether pre_next is "pre" or "next". Each branch
    /// writes the new month back to those hidden fields and the range to hf_from_date and
    /// hf_todate, then binds the report for that range.
    /// </summary>
    public void bind_reoprt_monthwise(int month_no, string pre_next)
    {
        string musterday = "";
        string mont_No = "", Date_year = "", today_date = "", current_month_name = "", current_year = "";
        int yearno, monthno, maxday;
        string todday_month, today_year, current_month;

        if (month_no == 0)
        {
            // current month

            musterday = DateTime.Now.ToString("dd/MM/yyyy");
            // The from date is the 1st of this month in d/M/yyyy, e.g. "1/3/<year>" for March,
            // while the end date is today in dd/MM/yyyy, so the two strings differ in zero
            // padding.
            mont_No = Convert.ToString(DateTime.Now.Month);
            Date_year = Convert.ToString(DateTime.Now.Year);

            current_year = Date_year;

            today_date = "1" + "/" + mont_No + "/" + Date_year;
            hf_year_no.Value = Date_year;
            hf_month_no.Value = mont_No;
            hf_from_date.Value = today_date;
            hf_todate.Value = musterday;
            current_month_name = find_month(mont_No);
            // Stepping forward past the current month is blocked by disabling Next.
            btn_next.Enabled = false;
        }
        else if (pre_next == "pre")
        {
            // Any step back leaves the current month, so Next is enabled again and the end message
            // is cleared.
            btn_next.Enabled = true;
            lbl_end_msg.Text = "";

            yearno = Convert.ToInt32(hf_year_no.Value);
            monthno = Convert.ToInt32(hf_month_no.Value);
            // Going back from month 1 gives 0, which wraps to month 12 of the previous year.
            monthno = monthno - 1;
            if (monthno == 0)
            {
                monthno = 12;
                yearno--;
            }
            current_year = yearno.ToString();
            current_month_name = find_month(monthno.ToString());

            // DaysInMonth gives the last day, so the range spans the whole month; for example,
            // month 2 of a leap year ends at "29/2/<year>".
            maxday = DateTime.DaysInMonth(yearno, monthno);
            musterday = maxday.ToString() + "/" + monthno.ToString() + "/" + yearno.ToString();
           today_date = "1" + "/" + monthno + "/" + yearno;
            hf_year_no.Value = yearno.ToString();
            hf_month_no.Value = monthno.ToString();
            hf_from_date.Value = today_date;
            hf_todate.Value = musterday;
        }
        else if (pre_next == "next")
        {
            yearno = Convert.ToInt32(hf_year_no.Value);
            monthno = Convert.ToInt32(hf_month_no.Value);
            // Going forward from month 12 gives 13, which wraps to month 1 of the next year.
            monthno = monthno + 1;
            if (monthno == 13)
            {
                monthno = 1;
                yearno++;
            }
            current_year = yearno.ToString();
            current_month_name = find_month(monthno.ToString());

            maxday = DateTime.DaysInMonth(yearno, monthno);
            musterday = maxday.ToString() + "/" + monthno.ToString() + "/" + yearno.ToString();
            today_date = "1" + "/" + monthno + "/" + yearno;
            hf_year_no.Value = yearno.ToString();
            hf_month_no.Value = monthno.ToString();
            hf_from_date.Value = today_date;
            hf_todate.Value = musterday;
            


            todday_month = Convert.ToString(DateTime.Now.Month);
            today_year = Convert.ToString(DateTime.Now.Year);
            current_month = find_month(todday_month);



            // The new month is compared with today's month as a "Month Year" string. Only an exact
            // match disables Next and shows the end message.
            if ((current_month_name + " " + current_year) == (current_month + " " + today_year))
            {
                btn_next.Enabled = false;
                lbl_end_msg.Text = "You have reached at end of records.";
            }
        }

        if (mont_No != "11" && mont_No != "12" && mont_No != "10")
        {
            mont_No = "0" + mont_No;
        }
        lbl_month_year.Text = current_month_name + " " + current_year;
        hf_date.Value = today_date;
        // Binds with the freshly built strings; hf_empID still holds the employee chosen in
        // gv_employee_list_RowCommand.
        bind_employee_reoprt_grid(today_date, musterday, User_id, hf_empID.Value);
    }
    


    /// <summary>
    /// Any nonzero month_no skips the current-month branch; the value itself is not otherwise used.
    /// </summary>
    protected void btn_previus_Click(object sender, EventArgs e)
    {
         bind_reoprt_monthwise(1, "pre");            
    }
    protected void btn_next_Click(object sender, EventArgs e)
    {
         bind_reoprt_monthwise(1, "next");       
    }
    protected void gv_show_employee_reoprt_RowDataBound(object sender, GridViewRowEventArgs e)
    {
        // Header and footer rows have a negative RowIndex and carry no report labels, so they are
        // skipped.
        if (e.Row.RowIndex < 0)
            return;              
        try
        {
            Label lbl_add_date = (Label)e.Row.FindControl("lblQuoteSendToPName5");
            Label lbl_total_emp_work = (Label)e.Row.FindControl("lbl_emp_total_work_time");
           
            // report_date holds the previous data row's date. The first row of each date keeps its
            // date and gets the day total, and following rows with the same date have their date
            // label blanked. Blanking the label leaves report_date unchanged, so a run of equal
            // dates all compare against the first one.
            if (report_date == "")
            {
                report_date = lbl_add_date.Text;
                lbl_total_emp_work.Text= find_employee_wise_day_work_time_total(hf_empID.Value, report_date);                
            }
            else if (report_date == lbl_add_date.Text)
            {
                lbl_add_date.Text = "";
            }
            else
            {
                report_date = lbl_add_date.Text;
                lbl_total_emp_work.Text = find_employee_wise_day_work_time_total(hf_empID.Value, report_date);                

            }
            Label lbl_sub_sub_stage_desc = (Label)e.Row.FindControl("lbl_sub_Sub_stage_desc");
            HtmlGenericControl div_task_name = (HtmlGenericControl)e.Row.FindControl("div_task_name");
            // Rows with no sub-sub stage text hide the task block.
            if (lbl_sub_sub_stage_desc.Text == "")
            {
                div_task_name.Visible = false;
            }

          
        }
        catch (Exception ex)
        {

            ErrorLog.write(ex);
        }
    }
    /// <summary>
    /// Returns the to_tal_ti_me column of the first row from select_employeewise_work_times for one
    /// employee and date, with User_id taken from the field. It returns an empty string when no row
    /// comes back, or when the query throws, in which case the exception is logged first.
    /// </summary>
    public string find_employee_wise_day_work_time_total(string empid,string dateval)
    {
        string totaltime = "";
        try
        {
            SqlDataAdapter adt_time = new SqlDataAdapter("select_employeewise_work_times", con);
            adt_time.SelectCommand.CommandType = CommandType.StoredProcedure;
            adt_time.SelectCommand.Parameters.Add("@dateval", SqlDbType.VarChar).Value = dateval;
            // empid arrives as a string and is converted to bigint when the command runs; a
            // non-numeric value fails there and is caught below.
            adt_time.SelectCommand.Parameters.Add("@empid", SqlDbType.BigInt).Value = empid;
            adt_time.SelectCommand.Parameters.Add("@user_id", SqlDbType.BigInt).Value = User_id;           
            DataTable dt_time = new DataTable();
            adt_time.Fill(dt_time);
            if(dt_time.Rows.Count>0)
            {
                totaltime = dt_time.Rows[0]["to_tal_ti_me"].ToString();

            }

        }
        catch (Exception ex)
        {
            ErrorLog.write(ex);
        }
        return totaltime;

    }
    #region web service
    /// <summary>
    /// A static copy of find_month, needed because static page methods cannot call instance
    /// members. It follows the same input rules.
    /// </summary>
    public static string find_month_name(string monthnumber)
    {
        string month = "";
        if (monthnumber == "1")
        {
            month = "January";
        }
        else if (monthnumber == "2")
        {
            month = "February";
        }
        else if (monthnumber == "3")
        {
            month = "March";
        }
        else if (monthnumber == "4")
        {
            month = "April";
        }
        else if (monthnumber == "5")
        {
            month = "May";
        }
        else if (monthnumber == "6")
        {
            month = "June";
        }
        else if (monthnumber == "7")
        {
            month = "July";
        }
        else if (monthnumber == "8")
        {
            month = "August";
        }
        else if (monthnumber == "9")
        {
            month = "September";
        }
        else if (monthnumber == "10")
        {
            month = "October";
        }
        else if (monthnumber == "11")
        {
            month = "November";
        }
        else if (monthnumber == "12")
        {
            month = "December";
        }
        return month;
    }
    /// <summary>
    /// Result of one month step from bind_monthWise_report. It holds start and end dates in the
    /// same d/M/yyyy form the postback path builds, the resulting month and year numbers that a
    /// later call can pass back as Monthno and YearNo, a "Month Year" label and the end-of-records
    /// message.
    /// </summary>
    public class MonthDetails
    {
        public string startdate { get; set; }
        public string enddate { get; set; }
        public string yearno { get; set; }
        public string monthno { get; set; }
        public string month_year { get; set; }
        public string end_msg { get; set; }
    }
    /// <summary>
    /// Stateless counterpart of bind_reoprt_monthwise, with the month and year supplied by the
    /// caller instead of hidden fields. A pre_next of "" describes the given month, or the current
    /// month when Monthno is 0; "pre" and "next" step one month and wrap the year. It returns a
    /// one-element array, or an empty array if anything throws; for example, a Monthno outside 1 to
    /// 12 makes DaysInMonth throw.
    /// </summary>
    [WebMethod]
    public static MonthDetails[] bind_monthWise_report(int Monthno, int YearNo, string pre_next)
    {

        List<MonthDetails> details = new List<MonthDetails> { };
        try
        {

            MonthDetails md = new MonthDetails();

            string musterday = "", mont_No = "", Date_year = "", today_date = "", current_month_name = "", current_year = "";
            int yearno, monthno, maxday;
            if (pre_next == "")
            {
                if (Monthno == 0)
                {
                    // Current month: from the 1st up to today, built the same way as in the
                    // postback path.
                    musterday = DateTime.Now.ToString("dd/MM/yyyy");
                    mont_No = Convert.ToString(DateTime.Now.Month);
                    Date_year = Convert.ToString(DateTime.Now.Year);
                    current_year = Date_year;
                    today_date = "1" + "/" + mont_No + "/" + Date_year;
                }
                else
                {
                    current_year = YearNo.ToString();
                    Date_year = current_year;
                    mont_No = Monthno.ToString();
                    current_month_name = find_month_name(Monthno.ToString());

                    maxday = DateTime.DaysInMonth(YearNo, Monthno);
                    musterday = maxday.ToString() + "/" + Monthno.ToString() + "/" + YearNo.ToString();
                    today_date = "1" + "/" + Monthno + "/" + YearNo;
                }
                md.yearno = current_year;
                md.monthno = mont_No;
                md.startdate = today_date;
                md.enddate = musterday;
                // Recomputed from mont_No so that the current-month case also gets a name; for a
                // given month it repeats the earlier lookup.
                current_month_name = find_month_name(mont_No);
                md.end_msg = "";

            }
            else if (pre_next == "pre")
            {
                yearno = YearNo;
                monthno = Monthno;
                // Stepping back from a Monthno of 0 gives -1 here, which DaysInMonth rejects, so
                // that call returns an empty array.
                monthno = monthno - 1;
                if (monthno == 0)
                {
                    monthno = 12;
                    yearno--;
                }
                current_year = yearno.ToString();
                current_month_name = find_month_name(monthno.ToString());

                maxday = DateTime.DaysInMonth(yearno, monthno);
                musterday = maxday.ToString() + "/" + monthno.ToString() + "/" + yearno.ToString();
                today_date = "1" + "/" + monthno + "/" + yearno;
                md.yearno = yearno.ToString();
                md.monthno = monthno.ToString();
                md.startdate = today_date;
                md.enddate = musterday;
                md.end_msg = "";
            }
            else if (pre_next == "next")
            {
                yearno =YearNo;
                monthno = Monthno;
                monthno = monthno + 1;
                if (monthno == 13)
                {
                    monthno = 1;
                    yearno++;
                }
                current_year = yearno.ToString();
                current_month_name = find_month_name(monthno.ToString());

                maxday = DateTime.DaysInMonth(yearno, monthno);
                musterday = maxday.ToString() + "/" + monthno.ToString() + "/" + yearno.ToString();
                today_date = "1" + "/" + monthno + "/" + yearno;
                md.yearno = yearno.ToString();
                md.monthno = monthno.ToString();
                md.startdate = today_date;
                md.enddate = musterday;


               string mont = Convert.ToString(DateTime.Now.Month);
               string Date_year1 = Convert.ToString(DateTime.Now.Year);

                string current_month = find_month_name(mont);

                // Unlike the postback path, this only sets end_msg and changes no control.
                if ((current_month_name + " " + current_year) == (current_month + " " + Date_year1))
                {
                   
                    md.end_msg = "You have reached at end of records.";
                }
                else
                {
                  
                    md.end_msg = "";
                }
            }

            if (mont_No != "11" && mont_No != "12" && mont_No != "10")
            {
                mont_No = "0" + mont_No;
            }
            md.month_year = current_month_name + " " + current_year;
            details.Add(md);
        }
        catch (Exception ex)
        {

            ErrorLog.write(ex);
        }
        return details.ToArray();
    }
    /// <summary>
    /// EnableSession lets this static method read the session. It returns an empty array when
    /// either session key is missing, and replaces the user_id argument with the session's User_id.
    /// Rows come back as ReportDetails, with repeated dates blanked as in
    /// gv_show_employee_reoprt_RowDataBound.
    /// </summary>
    [WebMethod(EnableSession = true)]
    public static ReportDetails[] bind_employee_reoprt(string from_date, string to_date, string user_id, string empid)
    {
        SqlDataAdapter adt = new SqlDataAdapter();
        DataTable dt=new DataTable();
        List<ReportDetails> details = new List<ReportDetails> { };
        try
        {
            if (HttpContext.Current.Session["Admin"] == null || HttpContext.Current.Session["User_id"] == null)
            {
                return details.ToArray();
            }
            user_id = HttpContext.Current.Session["User_id"].ToString();
            adt = new SqlDataAdapter("sp_select_employee_wise_reoprt", dbconnect.getConnection());
            adt.SelectCommand.CommandType = CommandType.StoredProcedure;
            adt.SelectCommand.Parameters.Add("@from_date", SqlDbType.VarChar).Value = from_date;
            adt.SelectCommand.Parameters.Add("@to_date", SqlDbType.VarChar).Value = to_date;
            adt.SelectCommand.Parameters.Add("@user_id", SqlDbType.VarChar).Value = user_id;
            adt.SelectCommand.Parameters.Add("@emp_id", SqlDbType.VarChar).Value = empid;
            dt = new DataTable();
            adt.Fill(dt);
            if (dt.Rows.Count > 0)
            {
                string report_date = "";

                // Same grouping as the grid: report_date tracks the last date seen, and a date
                // equal to it is sent as an empty string.
                foreach (DataRow dr in dt.Rows)
                {

                    ReportDetails rd = new ReportDetails();
                    string add_date = dr["add_date"].ToString();
                    if (report_date == add_date)
                    {
                        add_date = "";
                    }
                    else
                    {
                        report_date = add_date;
                    }
                    // Unlike the grid, the day total is looked up for every row, repeated dates
                    // included, always using the group's date held in report_date.
                    string total_time = "";
                    // A failure here is logged and leaves total_time empty for this row only; the
                    // loop carries on with the next row.
                    try
                    {
                        SqlDataAdapter adts = new SqlDataAdapter("select_employeewise_work_times", dbconnect.getConnection() );
                        adts.SelectCommand.CommandType = CommandType.StoredProcedure;
                        adts.SelectCommand.Parameters.Add("@dateval", SqlDbType.VarChar).Value = report_date;
                        adts.SelectCommand.Parameters.Add("@empid", SqlDbType.BigInt).Value = empid;
                        adts.SelectCommand.Parameters.Add("@user_id", SqlDbType.BigInt).Value = user_id;
                        DataTable dts = new DataTable();
                        adts.Fill(dts);
                        if (dts.Rows.Count > 0)
                        {
                            total_time = dts.Rows[0]["to_tal_ti_me"].ToString();

                        }

                    }
                    catch (Exception ex)
                    {
                        ErrorLog.write(ex);
                    }
                    rd.add_date=add_date;
                    rd.total_time=total_time;                   
                    rd.start_time = dr["start_time"].ToString();
                    rd.end_time = dr["end_time"].ToString();
                    // The per-row task time from column Total_time goes to Total_tasktime, kept
                    // apart from the day total in total_time.
                    rd.Total_tasktime = dr["Total_time"].ToString();
                    rd.CName = dr["CName"].ToString();
                    rd.PName = dr["PName"].ToString();
                    rd.Mainstage_name = dr["Mainstage_name"].ToString();
                    rd.sub_stage_desc = dr["sub_stage_desc"].ToString();
                    rd.sub_Sub_stage_desc = dr["sub_Sub_stage_desc"].ToString();
                    rd.progress_desc = dr["progress_desc"].ToString();
                    rd.progress_percentages = dr["progress_percentages"].ToString();
                    rd.daily_expenses_cost = dr["daily_expenses_cost"].ToString();
                    rd.daily_expenses_description = dr["daily_expenses_description"].ToString();
                    details.Add(rd);
                }
              
            }
        }
        catch (Exception ex)
        {

            ErrorLog.write(ex);
        }
        return details.ToArray();
    }
    /// <summary>
    /// One report row as returned by bind_employee_reoprt. Every value is the ToString of its
    /// column, so database NULLs arrive as empty strings.
    /// </summary>
    public class ReportDetails
    {
        public string add_date { get; set; }
        public string total_time { get; set; }
        public string start_time { get; set; }
        public string end_time { get; set; }
        public string Total_tasktime { get; set; }
        public string CName { get; set; }
        public string PName { get; set; }
        public string Mainstage_name { get; set; }
        public string sub_stage_desc { get; set; }       
        public string sub_Sub_stage_desc { get; set; }
        public string progress_desc { get; set; }
        public string progress_percentages { get; set; }      
        public string daily_expenses_cost { get; set; }
        public string daily_expenses_description { get; set; }
    }
    #endregion
}
