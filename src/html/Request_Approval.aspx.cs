/*
 * Lists the signed-in user's pending change requests and applies approvals or rejections to them.
 * There are three kinds: sub-stage completion-date requests, sub-sub-stage (task) completion-date
 * requests, and progress-percentage reductions. Page_Load reads the user id from session and, on
 * first load, fills three grids through the bind methods. The row commands and bulk buttons then
 * read hidden labels from each row, write new dates or percentages through dbconnect, mark the
 * request status=1 and rebind. Date approvals also roll summed Extanded_days up one level, and
 * each approval or rejection lowers the master page's pending count by one.
 */
using System;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Net.Mail;



public partial class html_Request_Approval : System.Web.UI.Page
{
    /// <summary>
    /// Scratch table reused by every query on the page. Each bind or approval step replaces it, so
    /// nothing in it survives from one step to the next.
    /// </summary>
    DataTable dt;
    /// <summary>
    /// Id of the signed-in user, taken from session on each request. Every pending-request query
    /// filters on it, and the roll-up sums count only rows owned by it.
    /// </summary>
    int User_id;
    int EID;

    /// <summary>
    /// On a postback this runs before the button and grid events, so User_id is set by the time the
    /// handlers build their queries.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {


        try
        {

            // All three session keys must be present. Redirect ends the response by aborting the
            // request thread, so the parses below are not reached; the abort still passes through
            // the catch here and gets logged.
            if (Session["Admin"] == null || Session["User_id"] == null || Session["EID"] == null)
            {
                Response.Redirect("~/index.aspx");
            }

            User_id = int.Parse(Session["User_id"].ToString());
            EID = int.Parse(Session["EID"].ToString());

            // Grids are bound only on first load. On postback their rows, including the hidden
            // labels the handlers read, come back from view state, and each handler rebinds after
            // it changes data.
            if (!IsPostBack)
            {

                // Order matters for pnl_date_request, which both date binds share. The
                // sub-sub-stage bind may show it again but never hides it, so it ends visible when
                // either date grid has rows.
                bind_gridview_request();
                bind_gridview_sub_sub_stage_request();
                bind_gridview_percentages_request();

            }

            // Parses the same session value a second time; the result equals the one above.
            User_id = int.Parse(Session["User_id"].ToString());


        }
        catch (Exception ee)
        {
            // Any failure, such as a non-numeric session value, is only logged, and the page
            // renders with whatever was bound before it.
            ErrorLog.write(ee);
        }

    }


    /// <summary>
    /// Fills the percentage-change grid with pending requests (status 0, not rejected) on
    /// sub-stages whose user_id is the current user. Joins pull stage, project and employee names
    /// for display, and panel visibility follows whether any row came back.
    /// </summary>
    private void bind_gridview_percentages_request()
    {

        try
        {

            string strq;


            // Filters on ps.user_id, the sub-stage's owner, while the two date binds filter on the
            // request's own user_id. task_id is selected so the approve handlers can tell a
            // task-level request from a sub-stage one.
            strq = "select r.req_per_id, r.total_per,r.reason_for_delay,pm.Mainstage_name,ps.sub_stage_desc,e.EName,r.sub_stage_id,pm.Mainstage_ID,p.PName,r.request_date,r.task_id from request_for_percentages_change r inner join Project_Sub_stages ps on r.sub_stage_id=ps.substage_id inner join "+
                    "  ProjectMain_stages pm on pm.Mainstage_ID=ps.Mainstage_ID inner join  Project_master p on pm.prid=p.PrID "+
                    "  inner join   EmployeeMaster e  on ps.EMPid=e.EID where r.status=0 and ps.user_id=" + User_id + "   and r.not_approved_status!=1  ";






            dt = new DataTable();

            dt = dbconnect.getData(strq);

            // An empty result hides the whole panel rather than binding an empty grid, so the grid
            // keeps its earlier rows but is not shown.
            if (dt.Rows.Count > 0)
            {


                gv_percentages_approval.DataSource = dt;
                gv_percentages_approval.DataBind();

                pnl_percentages_requset.Visible = true;


            }
            else
            {

                pnl_percentages_requset.Visible = false;

            }


        }
        catch (Exception ee)
        {
            ErrorLog.write(ee);

        }
    }



    /// <summary>
    /// Fills the sub-stage date-request grid with requests addressed to the current user
    /// (r.user_id) that are still pending and not rejected. The employee shown is the one named on
    /// the request through sub_stage_emp_id.
    /// </summary>
    public void bind_gridview_request()
    {
        try
        {

            string strq = "select r.req_id, r.exist_comp_date,r.proposed_comp_date,pm.Mainstage_name,ps.sub_stage_desc,e.EName,r.main_stage_id,r.sub_stage_id,reason,p.PName,r.request_date " +
                           " from request_data_for_date r inner join ProjectMain_stages pm on r.main_stage_id=pm.Mainstage_ID inner join Project_master p on pm.prid=p.PrID " +
                           " inner join Project_Sub_stages ps on r.sub_stage_id=ps.substage_id inner join EmployeeMaster e on r.sub_stage_emp_id=e.EID " +
                           "where r.status=0 and r.user_id=" + User_id + " and r.not_approved_status!=1 ";
            dt = new DataTable();

            dt = dbconnect.getData(strq);


            // Both the grid wrapper and the shared date panel are toggled here. On an empty result
            // the shared panel is hidden, and only bind_gridview_sub_sub_stage_request turns it
            // back on.
            if (dt.Rows.Count > 0)
            {

                gv_show_request_data.DataSource = dt;
                gv_show_request_data.DataBind();

                div_request_data.Visible = true;
                pnl_date_request.Visible = true;

            }
            else
            {
                div_request_data.Visible = false;

                pnl_date_request.Visible = false;


            }
        }
        catch (Exception ee)
        {
            ErrorLog.write(ee);
        }
    }
    /// <summary>
    /// Bulk approval for every ticked row of the sub-stage date grid, using the same date rules as
    /// the Approve row command. It has no try block of its own, so an exception from one row leaves
    /// this method and the rows after it are not processed.
    /// </summary>
    protected void btn_approval_Click(object sender, EventArgs e)
    {
        foreach (GridViewRow row in gv_show_request_data.Rows)
        {
            // Reset for each row so one row's decision cannot carry into the next.
            int item_check_value = 0;

            if (((CheckBox)row.Cells[0].FindControl("chk_approval_request")).Checked)
            {

                // Hidden labels in the row template carry the ids and dates. All are read as text
                // and concatenated into the SQL below.
                string req_id = ((Label)row.Cells[0].FindControl("lbl_req_id")).Text;
                string mainstageid = ((Label)row.Cells[0].FindControl("lbl_mainStage_id")).Text;
                string substage_id = ((Label)row.Cells[0].FindControl("lbl_substage_id")).Text;

                int extandeddays = 0;


                double days = 0;

                string existcompdate = ((Label)row.Cells[0].FindControl("lbl_sub_stageexistingdate")).Text;
                string proposedcompdate = ((Label)row.Cells[0].FindControl("lbl_sub_stage_proposed_date")).Text;

                // The labels must hold exactly dd-MM-yyyy, or ParseExact throws FormatException.
                // Both dates land at midnight, so their difference is a whole number of days.
                DateTime existdate = DateTime.ParseExact(existcompdate, "dd-MM-yyyy", System.Globalization.CultureInfo.InvariantCulture);
                DateTime propocompdate = DateTime.ParseExact(proposedcompdate, "dd-MM-yyyy", System.Globalization.CultureInfo.InvariantCulture);


                // Latest planned completion date across all sub-stages of the same main stage.
                // When ExecScal returns an empty string, the block below is skipped and days stays
                // 0.
                string maxdate = dbconnect.ExecScal("select MAX(PDC_date) from Project_Sub_stages where Mainstage_ID=" + mainstageid);

                if (maxdate != "")
                {
                    DateTime currmaxdate = System.Convert.ToDateTime(maxdate);
                    // Only a proposed date past the main stage's current latest end counts as an
                    // extension. Example: existing day 10, proposed day 15, latest end day 12
                    // gives days 5 and extandeddays 5. With a latest end of day 20, days is still
                    // 5, but extandeddays is cleared to 0 below.
                    if (currmaxdate < propocompdate)
                    {
                        TimeSpan diff = propocompdate - existdate;
                        days = diff.TotalDays;
                        extandeddays = System.Convert.ToInt32(days);
                        item_check_value = 1;

                    }
                    else
                    {
                        item_check_value = 0;

                        TimeSpan diff = propocompdate - existdate;
                        days = diff.TotalDays;
                        extandeddays = System.Convert.ToInt32(days);

                    }

                }


                // The sub-stage date moves by days in every case. When the max-date check was
                // skipped, days is 0 and the existing date is written back unchanged. A proposed
                // date before the existing one gives negative days and moves the date earlier.
                DateTime new_pdc_date = existdate.AddDays(days);

                // Only the extension case keeps a non-zero count, so shifts inside the main
                // stage's current span add nothing to the roll-up.
                if (item_check_value == 0)
                {
                    extandeddays = 0;
                }



                // The date is concatenated with DateTime's default ToString, which includes the
                // time and follows the server culture. The row commands use ToShortDateString
                // instead, and in both cases the database parses the text.
                string up_main_query = "Update  Project_Sub_stages set PDC_date='" + new_pdc_date + "', Extanded_days=" + extandeddays + " where substage_id=" + substage_id;

                int rec = dbconnect.ExecuteNonQuery(up_main_query);


                // Follow-up writes run only when the sub-stage row was actually updated. If no row
                // matched, the request stays pending.
                if (rec > 0)
                {

                    // Recomputes the main stage's extension as the sum over the current user's
                    // sub-stages in it, instead of adding to the old total, so it always reflects
                    // the stored sub-stage values.
                    string strq2 = "select SUM(Extanded_days) as  days  from Project_Sub_stages where user_id=" + User_id + " and Mainstage_ID=" + mainstageid;

                    dt = new DataTable();
                    dt = dbconnect.getData(strq2);
                    // Stays empty when the sum query returns no row, and is placed into the update
                    // as it is.
                    string days1 = "";
                    if (dt.Rows.Count > 0)
                    {
                        days1 = dt.Rows[0]["days"].ToString();
                    }

                    string strq3 = "update ProjectMain_stages set Extanded_days=" + days1 + " where Mainstage_ID=" + mainstageid + "";
                    dbconnect.ExecuteNonQuery(strq3);




                    // Marks the request approved, so the status=0 filter in bind_gridview_request
                    // no longer returns it.
                    string strq_up = "update request_data_for_date set status=1 where req_id=" + req_id;
                    dbconnect.ExecuteNonQuery(strq_up);

                    // Lowers the master page's pending count by one for each approved request.
                    int count = Master.count_recodes_app;
                    Master.PropertyMaster_count_records = count - 1;

                }




            }

        }
        // Rebinds once after the loop, so the rows being iterated are not replaced while it runs.
        bind_gridview_request();

    }



    /// <summary>
    /// Bulk approval for ticked rows of the percentage grid. For each one, every Work_progress row
    /// of the sub-stage or task is cut by the request's total_per percent, and the request is
    /// marked approved.
    /// </summary>
    protected void Button1_Click(object sender, EventArgs e)
    {
        try
        {
            foreach (GridViewRow row in gv_percentages_approval.Rows)
            {
                if (((CheckBox)row.Cells[0].FindControl("chk_approval_request1")).Checked)
                {


                    string req_id = ((Label)row.Cells[0].FindControl("lbl_req_id1")).Text;
                    string mainstageid = ((Label)row.Cells[0].FindControl("lbl_mainStage_id1")).Text;

                    string sub_stage_id = ((Label)row.Cells[0].FindControl("lbl_substage_id1")).Text;
                    string sub_percentages = ((Label)row.Cells[0].FindControl("lbl_sub_stagepercentages")).Text;
                    string task_id = ((Label)row.Cells[0].FindControl("lbl_task_id")).Text;


                    // A task_id of "0" or empty means a sub-stage-level request and selects by
                    // substage_id; otherwise it selects by subsubstage_id. New value = progress −
                    // progress/100 × total_per at two decimals; e.g. progress 80 with total_per 25
                    // gives 80 − 20 = 60.00.
                    string strq = "select work_progress_id, (convert (decimal(10,2), progress_percentages-(progress_percentages/100*(select (total_per) from request_for_percentages_change where req_per_id=" + req_id + ")))) as percentages" +
                        "  from Work_progress  where  " + (task_id == "0" || task_id == "" ? "substage_id=" + sub_stage_id : "subsubstage_id=" + task_id);




                    dt = new DataTable();

                    dt = dbconnect.getData(strq);

                    if (dt.Rows.Count > 0)
                    {
                        // Counts successful updates so the request status is written only once, on
                        // the first success.
                        int count = 0;


                        foreach (DataRow dr in dt.Rows)
                        {

                            string rec_id = dr["work_progress_id"].ToString();

                            string sub_days = dr["percentages"].ToString();


                            // The decimal result is written back as quoted text and left to the
                            // database to convert to the column type.
                            string strq2 = "update Work_progress set  progress_percentages='" + sub_days + "'  where work_progress_id=" + rec_id;



                            int sn = dbconnect.ExecuteNonQuery(strq2);

                            if (sn > 0)
                            {
                                if (count == 0)
                                {
                                    string strq25 = "update request_for_percentages_change set status=1 where req_per_id=" + req_id;

                                    dbconnect.ExecuteNonQuery(strq25);
                                }

                                count = count + 1;




                            }
                        }


                        // Runs once per request that had Work_progress rows, even if none of the
                        // updates succeeded.
                        int count1 = Master.count_recodes_app;
                        Master.PropertyMaster_count_records = count1 - 1;

                        // The alert is queued only when Work_progress rows were found. A request
                        // with no progress rows stays pending and shows no message.
                        ScriptManager.RegisterClientScriptBlock(this.Page, this.GetType(), "MyScript", "alert('Your Request approved successfully..!!');", true);





                    }







                }
            }
            // Rebinds after the loop so approved requests drop out of the grid.
            bind_gridview_percentages_request();



        }
        catch (Exception ee)
        {
            ErrorLog.write(ee);
        }
    }
    /// <summary>
    /// Saves a rejection for a date request picked through a NotApprove row command. hf_row_id
    /// holds the request id, and hf_sub_sub_stage_row chooses the table: "1" for task-level
    /// requests, anything else for sub-stage ones.
    /// </summary>
    protected void btn_submit_reason_Click(object sender, EventArgs e)
    {

        try
        {

            // The pending count drops before the id is checked, so it is lowered even when the
            // hidden field holds no number.
            int count = Master.count_recodes_app;
            Master.PropertyMaster_count_records = count - 1;


            int row_req_id;
            if (int.TryParse(hf_row_id.Value, out row_req_id))
            {
                // Doubling single quotes keeps the reason inside its SQL string literal.
                // not_approved_status=1 removes the request from both date binds, whose queries
                // exclude that status.
                string quer = "Update  " + (hf_sub_sub_stage_row.Value == "1" ? "request_data_for_date_sub_sub_stage" : "request_data_for_date") + " set  not_approved_status=1 ,not_approved_reason='" + txt_reason.Text.Replace("'", "''") + "' where req_id=" + row_req_id;

                dbconnect.ExecuteNonQuery(quer);
            }

            // Both date grids are rebound because the rejected request may belong to either one.
            bind_gridview_request();
            bind_gridview_sub_sub_stage_request();

        }
        catch (Exception ee)
        {

            ErrorLog.write(ee);

        }





    }
    /// <summary>
    /// Per-row actions on the sub-stage date grid. Approve applies the same date and roll-up steps
    /// as btn_approval_Click to a single row, and NotApprove opens the reason popup.
    /// </summary>
    protected void gv_show_request_data_RowCommand(object sender, GridViewCommandEventArgs e)
    {

        try
        {

            if (e.CommandName.Equals("Approve"))
            {

                // CommandArgument must carry the row's index among the grid's current rows, since
                // it indexes Rows directly.
                int row_index = Convert.ToInt32(e.CommandArgument);




                int extandeddays = 0;



                double days = 0;

                string req_id = ((Label)gv_show_request_data.Rows[row_index].FindControl("lbl_req_id")).Text;
                string mainstageid = ((Label)gv_show_request_data.Rows[row_index].FindControl("lbl_mainStage_id")).Text;

                string sub_stage_id = ((Label)gv_show_request_data.Rows[row_index].FindControl("lbl_substage_id")).Text;



                int item_check_value = 0;

                string existcompdate = ((Label)gv_show_request_data.Rows[row_index].FindControl("lbl_sub_stageexistingdate")).Text;
                string proposedcompdate = ((Label)gv_show_request_data.Rows[row_index].FindControl("lbl_sub_stage_proposed_date")).Text;

                DateTime existdate = DateTime.ParseExact(existcompdate, "dd-MM-yyyy", System.Globalization.CultureInfo.InvariantCulture);
                DateTime propocompdate = DateTime.ParseExact(proposedcompdate, "dd-MM-yyyy", System.Globalization.CultureInfo.InvariantCulture);



                string maxdate = dbconnect.ExecScal("select MAX(PDC_date) from Project_Sub_stages where Mainstage_ID=" + mainstageid);
                if (maxdate != "")
                {
                    DateTime currmaxdate = System.Convert.ToDateTime(maxdate);
                    if (currmaxdate < propocompdate)
                    {
                        TimeSpan diff = propocompdate - existdate;
                        days = diff.TotalDays;
                        extandeddays = System.Convert.ToInt32(days);
                        item_check_value = 1;

                    }
                    else
                    {
                        item_check_value = 0;

                        TimeSpan diff = propocompdate - existdate;
                        days = diff.TotalDays;
                        extandeddays = System.Convert.ToInt32(days);

                    }
                }

                DateTime new_pdc_date = existdate.AddDays(days);

                if (item_check_value == 0)
                {
                    extandeddays = 0;
                }

                // ToShortDateString drops the time part and formats the date in the server
                // culture.
                string up_main_query = "Update  Project_Sub_stages set PDC_date='" + new_pdc_date.ToShortDateString() + "', Extanded_days=" + extandeddays + " where substage_id=" + sub_stage_id;

                int rec = dbconnect.ExecuteNonQuery(up_main_query);

                if (rec > 0)
                {
                    string strq2 = "select SUM(Extanded_days) as  days  from Project_Sub_stages where user_id=" + User_id + " and Mainstage_ID=" + mainstageid;

                    dt = new DataTable();
                    dt = dbconnect.getData(strq2);
                    string days1 = "";
                    if (dt.Rows.Count > 0)
                    {
                        days1 = dt.Rows[0]["days"].ToString();
                    }

                    string strq3 = "update ProjectMain_stages set Extanded_days=" + days1 + " where Mainstage_ID=" + mainstageid + "";
                    dbconnect.ExecuteNonQuery(strq3);

                    string strq_up = "update request_data_for_date set status=1 where req_id=" + req_id;
                    dbconnect.ExecuteNonQuery(strq_up);

                    int count = Master.count_recodes_app;
                    Master.PropertyMaster_count_records = count - 1;

                    // Rebinds only after a successful update; a failed update leaves the grid as
                    // it was.
                    bind_gridview_request();

                }
            }
            else if (e.CommandName.Equals("NotApprove"))
            {
                int row_index = Convert.ToInt32(e.CommandArgument);

                Label lblreqid = (Label)gv_show_request_data.Rows[row_index].FindControl("lbl_req_id");
                // The id waits in a hidden field until the popup's submit posts back. Clearing
                // hf_sub_sub_stage_row sends the rejection to request_data_for_date.
                hf_row_id.Value = lblreqid.Text;
                hf_sub_sub_stage_row.Value = "";
                // Hides the percentage popup first so only the date popup is open.
                ModalPopupEx_per_approval.Hide();
                popup_for_date_approval.Show();

            }






        }
        catch (Exception ee)
        {

            ErrorLog.write(ee);

        }

    }

    /// <summary>
    /// Per-row actions on the percentage grid. Approve1 reduces the Work_progress rows the way
    /// Button1_Click does, and NotApprove1 opens the percentage rejection popup.
    /// </summary>
    protected void gv_percentages_approval_RowCommand(object sender, GridViewCommandEventArgs e)
    {

        try
        {

            if (e.CommandName.Equals("Approve1"))
            {




                // This inner catch logs approval failures itself, so they never reach the outer
                // handler.
                try
                {



                    int row_index = Convert.ToInt32(e.CommandArgument);



                    string req_id = ((Label)gv_percentages_approval.Rows[row_index].FindControl("lbl_req_id1")).Text;
                    string mainstageid = ((Label)gv_percentages_approval.Rows[row_index].FindControl("lbl_mainStage_id1")).Text;

                    string sub_stage_id = ((Label)gv_percentages_approval.Rows[row_index].FindControl("lbl_substage_id1")).Text;

                    string task_id = ((Label)gv_percentages_approval.Rows[row_index].FindControl("lbl_task_id")).Text;

                    string sub_percentages = ((Label)gv_percentages_approval.Rows[row_index].FindControl("lbl_sub_stagepercentages")).Text;

                    string total_per = "";
                    // Same task-versus-sub-stage choice and formula as Button1_Click, written out
                    // as two complete queries.
                    if (task_id == "0" || task_id=="")
                    {
                        total_per = "select work_progress_id, (convert (decimal(10,2), progress_percentages-(progress_percentages/100*(select (total_per) from request_for_percentages_change where req_per_id=" + req_id + ")))) as percentages  from Work_progress  where  substage_id=" + sub_stage_id;

                    }
                    else
                    {
                        total_per = "select work_progress_id, (convert (decimal(10,2), progress_percentages-(progress_percentages/100*(select (total_per) from request_for_percentages_change where req_per_id=" + req_id + ")))) as percentages  from Work_progress  where  subsubstage_id=" + task_id;

                    }
                    



                    dt = new DataTable();

                    dt = dbconnect.getData(total_per);

                    if (dt.Rows.Count > 0)
                    {
                        int count = 0;


                        // The foreach keeps the rows of the table it started with. The rebinding
                        // inside the loop replaces the dt field but does not change what is
                        // iterated.
                        foreach (DataRow dr in dt.Rows)
                        {

                            string rec_id = dr["work_progress_id"].ToString();

                            string sub_days = dr["percentages"].ToString();
                           
                            string strq2 = "update Work_progress set  progress_percentages='" + sub_days + "'  where work_progress_id=" + rec_id;

                            int sn = dbconnect.ExecuteNonQuery(strq2);

                            if (sn > 0)
                            {
                                if (count == 0)
                                {
                                    string strq25 = "update request_for_percentages_change set status=1 where req_per_id=" + req_id;

                                    dbconnect.ExecuteNonQuery(strq25);
                                }

                                count = count + 1;
                                // Rebinds after each successful update rather than once at the
                                // end, so the grid may be rebound several times in one request.
                                bind_gridview_percentages_request();

                            }
                        }

                        int count1 = Master.count_recodes_app;
                        Master.PropertyMaster_count_records = count1 - 1;                      
                        ScriptManager.RegisterClientScriptBlock(this.Page, this.GetType(), "MyScript", "alert('Your Request approved successfully..!!');", true);

                    }
                }
                catch (Exception ee)
                {

                    ErrorLog.write(ee);

                }



            }
            else if (e.CommandName.Equals("NotApprove1"))
            {




                int row_index = Convert.ToInt32(e.CommandArgument);
                Label lblreqid = (Label)gv_percentages_approval.Rows[row_index].FindControl("lbl_req_id1");
                // hf_per_id is separate from hf_row_id, so this id does not overwrite one stored
                // for a date rejection.
                hf_per_id.Value = lblreqid.Text;
                popup_for_date_approval.Hide();
                ModalPopupEx_per_approval.Show();

            }





        }
        catch (Exception ee)
        {

            ErrorLog.write(ee);

        }

    }
    /// <summary>
    /// Saves a rejection for the percentage request whose id NotApprove1 stored in hf_per_id. It
    /// lowers the count and escapes quotes the same way btn_submit_reason_Click does.
    /// </summary>
    protected void btn_percentages_not_approve_Click(object sender, EventArgs e)
    {

        try
        {

            int count = Master.count_recodes_app;
            Master.PropertyMaster_count_records = count - 1;


            int per_req_id;
            if (int.TryParse(hf_per_id.Value, out per_req_id))
            {
                string quer = "Update  request_for_percentages_change set  not_approved_status=1 ,not_approved_reason='" + txt_per_not_ap_reason.Text.Replace("'", "''") + "' where req_per_id=" + per_req_id;

                dbconnect.ExecuteNonQuery(quer);
            }

            bind_gridview_percentages_request();

        }
        catch (Exception ee)
        {

            ErrorLog.write(ee);

        }





    }
    /// <summary>
    /// Per-row actions on the task (sub-sub-stage) date grid. Approve repeats the sub-stage flow
    /// one level down: it updates the Project_sub_sub_stage row, sums that table's Extanded_days
    /// into the parent sub-stage, and marks the request_data_for_date_sub_sub_stage row approved.
    /// </summary>
    protected void gv_sub_sub_stage_RowCommand(object sender, GridViewCommandEventArgs e)
    {

        try
        {

            if (e.CommandName.Equals("Approve"))
            {

                int row_index = Convert.ToInt32(e.CommandArgument);




                int extandeddays = 0;



                double days = 0;

                string req_id = ((Label)gv_sub_sub_stage.Rows[row_index].FindControl("lbl_sub_sub_stage_req_id")).Text;
                string mainstageid = ((Label)gv_sub_sub_stage.Rows[row_index].FindControl("lbl_sub_sub_stagemainStage_id")).Text;

                string sub_stage_id = ((Label)gv_sub_sub_stage.Rows[row_index].FindControl("lbl_sub_sub_stagesubstage_id")).Text;



                string subsubstage_id = ((Label)gv_sub_sub_stage.Rows[row_index].FindControl("lbl_subsubstage_id_val")).Text;

                int item_check_value = 0;

                string existcompdate = ((Label)gv_sub_sub_stage.Rows[row_index].FindControl("lbl_sub_sub_stagesub_stageexistingdate")).Text;

                string proposedcompdate = ((Label)gv_sub_sub_stage.Rows[row_index].FindControl("lbl_sub_sub_stagesub_stage_proposed_date")).Text;

                DateTime existdate = DateTime.ParseExact(existcompdate, "dd-MM-yyyy", System.Globalization.CultureInfo.InvariantCulture);

                DateTime propocompdate = DateTime.ParseExact(proposedcompdate, "dd-MM-yyyy", System.Globalization.CultureInfo.InvariantCulture);



                // The latest end date is taken over all tasks in the main stage, not only those
                // under this sub-stage.
                string sub_stage_maxpdcdate = dbconnect.ExecScal("select MAX(PDC_date) from Project_sub_sub_stage where Mainstage_ID=" + mainstageid);


                if (sub_stage_maxpdcdate != "")
                {
                    DateTime currmaxdate = System.Convert.ToDateTime(sub_stage_maxpdcdate);
                    if (currmaxdate < propocompdate)
                    {
                        TimeSpan diff = propocompdate - existdate;
                        days = diff.TotalDays;
                        extandeddays = System.Convert.ToInt32(days);
                        item_check_value = 1;

                    }
                    else
                    {
                        item_check_value = 0;

                        TimeSpan diff = propocompdate - existdate;
                        days = diff.TotalDays;
                        extandeddays = System.Convert.ToInt32(days);

                    }




                }


                DateTime new_pdc_date = existdate.AddDays(days);



                if (item_check_value == 0)
                {
                    extandeddays = 0;
                }



                string up_main_query = "Update  Project_sub_sub_stage set PDC_date='" + new_pdc_date.ToShortDateString() + "', Extanded_days=" + extandeddays + " where subsubstage_id=" + subsubstage_id;


                int rec = dbconnect.ExecuteNonQuery(up_main_query);

                if (rec > 0)
                {
                    // The roll-up goes to the sub-stage and sums the current user's tasks under
                    // it; the main stage's total is not recomputed here.
                    string strq2 = "select SUM(Extanded_days) as  days  from Project_sub_sub_stage where user_id=" + User_id + " and substage_id=" + sub_stage_id;

                    dt = new DataTable();
                    dt = dbconnect.getData(strq2);
                    string days1 = "";
                    if (dt.Rows.Count > 0)
                    {
                        days1 = dt.Rows[0]["days"].ToString();
                    }

                    string strq3 = "update Project_Sub_stages set Extanded_days=" + days1 + " where substage_id=" + sub_stage_id;

                    dbconnect.ExecuteNonQuery(strq3);

                    string strq_up = "update request_data_for_date_sub_sub_stage set status=1 where req_id=" + req_id;
                    dbconnect.ExecuteNonQuery(strq_up);

                    int count = Master.count_recodes_app;
                    Master.PropertyMaster_count_records = count - 1;

                    bind_gridview_sub_sub_stage_request();

                }



            }


            else if (e.CommandName.Equals("NotApprove"))
            {
                int row_index = Convert.ToInt32(e.CommandArgument);

                Label lblreqid = (Label)gv_sub_sub_stage.Rows[row_index].FindControl("lbl_sub_sub_stage_req_id");
                hf_row_id.Value = lblreqid.Text;
                // Setting "1" routes the shared date popup's submit to
                // request_data_for_date_sub_sub_stage.
                hf_sub_sub_stage_row.Value = "1";
                ModalPopupEx_per_approval.Hide();
                popup_for_date_approval.Show();

            }






        }
        catch (Exception ee)
        {

            ErrorLog.write(ee);

        }
    }
    /// <summary>
    /// Bulk version of the task Approve command for each ticked row of gv_sub_sub_stage. Its
    /// checkbox shares an id with the sub-stage grid's, which works because FindControl looks
    /// inside each row.
    /// </summary>
    protected void btn_sub_sub_stage_Click(object sender, EventArgs e)
    {
        try
        {

            foreach (GridViewRow row in gv_sub_sub_stage.Rows)
            {
                int item_check_value = 0;

                if (((CheckBox)row.Cells[0].FindControl("chk_approval_request")).Checked)
                {

                    string req_id = ((Label)row.Cells[0].FindControl("lbl_sub_sub_stage_req_id")).Text;
                    string mainstageid = ((Label)row.Cells[0].FindControl("lbl_sub_sub_stagemainStage_id")).Text;

                    string sub_stage_id = ((Label)row.Cells[0].FindControl("lbl_sub_sub_stagesubstage_id")).Text;
                    string subsub_stage_id = ((Label)row.Cells[0].FindControl("lbl_subsubstage_id_val")).Text;


                    int extandeddays = 0;


                    double days = 0;

                    string existcompdate = ((Label)row.Cells[0].FindControl("lbl_sub_sub_stagesub_stageexistingdate")).Text;
                    string proposedcompdate = ((Label)row.Cells[0].FindControl("lbl_sub_sub_stagesub_stage_proposed_date")).Text;

                    DateTime existdate = DateTime.ParseExact(existcompdate, "dd-MM-yyyy", System.Globalization.CultureInfo.InvariantCulture);
                    DateTime propocompdate = DateTime.ParseExact(proposedcompdate, "dd-MM-yyyy", System.Globalization.CultureInfo.InvariantCulture);


                    string maxdate = dbconnect.ExecScal("select MAX(PDC_date) from Project_sub_sub_stage where Mainstage_ID=" + mainstageid);

                    if (maxdate != "")
                    {
                        DateTime currmaxdate = System.Convert.ToDateTime(maxdate);
                        if (currmaxdate < propocompdate)
                        {
                            TimeSpan diff = propocompdate - existdate;
                            days = diff.TotalDays;
                            extandeddays = System.Convert.ToInt32(days);
                            item_check_value = 1;

                        }
                        else
                        {
                            item_check_value = 0;

                            TimeSpan diff = propocompdate - existdate;
                            days = diff.TotalDays;
                            extandeddays = System.Convert.ToInt32(days);

                        }




                    }


                    DateTime new_pdc_date = existdate.AddDays(days);


                    if (item_check_value == 0)
                    {
                        extandeddays = 0;
                    }



                    string up_main_query = "Update  Project_sub_sub_stage set PDC_date='" + new_pdc_date.ToShortDateString() + "', Extanded_days=" + extandeddays + " where subsubstage_id=" + subsub_stage_id;

                    int rec = dbconnect.ExecuteNonQuery(up_main_query);


                    if (rec > 0)
                    {
                        string strq2 = "select SUM(Extanded_days) as  days  from Project_sub_sub_stage where user_id=" + User_id + " and substage_id=" + sub_stage_id;

                        dt = new DataTable();
                        dt = dbconnect.getData(strq2);
                        string days1 = "";
                        if (dt.Rows.Count > 0)
                        {
                            days1 = dt.Rows[0]["days"].ToString();
                        }

                        string strq3 = "update Project_Sub_stages set Extanded_days=" + days1 + " where substage_id=" + sub_stage_id;

                        dbconnect.ExecuteNonQuery(strq3);

                        string strq_up = "update request_data_for_date_sub_sub_stage set status=1 where req_id=" + req_id;
                        dbconnect.ExecuteNonQuery(strq_up);

                        int count = Master.count_recodes_app;
                        Master.PropertyMaster_count_records = count - 1;

                    }




                }

            }
            // Rebinds once, after every ticked row has been handled.
            bind_gridview_sub_sub_stage_request();




        }
        catch (Exception ee)
        {

            ErrorLog.write(ee);

        }

    }

    /// <summary>
    /// Fills the task-level date grid with pending, unrejected requests addressed to the current
    /// user, adding the task description and id to the sub-stage columns.
    /// </summary>
    public void bind_gridview_sub_sub_stage_request()
    {
        try
        {
            // The task row is matched by comparing pss.subsubstage_id with the request's
            // sub_sub_stage_emp_id column.
            string strq = " select r.req_id, r.exist_comp_date,r.proposed_comp_date,pm.Mainstage_name,ps.sub_stage_desc,e.EName,r.main_stage_id,r.sub_stage_id,reason,p.PName,r.request_date,pss.sub_Sub_stage_desc , pss.subsubstage_id" +
                        " from request_data_for_date_sub_sub_stage r inner join ProjectMain_stages pm on r.main_stage_id=pm.Mainstage_ID inner join Project_master p on pm.prid=p.PrID " +
                        " inner join    Project_Sub_stages ps on r.sub_stage_id=ps.substage_id inner join Project_sub_sub_stage pss on pss.subsubstage_id=r.sub_sub_stage_emp_id " +
                        " inner join EmployeeMaster e on r.sub_stage_emp_id=e.EID where r.status=0 and r.user_id=" + User_id + " and r.not_approved_status!=1";

            dt = new DataTable();

            dt = dbconnect.getData(strq);

            // Toggles the grid's own visibility as well as its wrapper. On an empty result
            // pnl_date_request is left alone, so it keeps the state bind_gridview_request gave it.
            if (dt.Rows.Count > 0)
            {

                gv_sub_sub_stage.DataSource = dt;
                gv_sub_sub_stage.DataBind();
                gv_sub_sub_stage.Visible = true;

                div_sub_sub_stage.Visible = true;
                pnl_date_request.Visible = true;

            }
            else
            {
                gv_sub_sub_stage.Visible = false;

                div_sub_sub_stage.Visible = false;

            }
        }
        catch (Exception ee)
        {
            ErrorLog.write(ee);
        }
    }
}
