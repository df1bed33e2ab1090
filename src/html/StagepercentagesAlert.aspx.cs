/*
 * Lists stage rows in gv_percentages_completed_alert, choosing one of two stored procedures by
 * whether the current employee's Designation is Director. Page_Load checks the session and picks
 * the procedure only on the first request. Either bind method fills the grid or hides it when no
 * rows come back. As each data row binds, gv_percentages_completed_alert_RowDataBound turns
 * lbl_totaldays into a percentage of the days between the row's start and pdc dates, or shows a
 * negative count in red.
 */
using System;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Data.SqlClient;

    public partial class html_StagepercentagesAlert : System.Web.UI.Page
    {
        /// <summary>
        /// Shared by both bind methods, each of which replaces it with a fresh table.
        /// </summary>
        DataTable dt;
        /// <summary>
        /// User_id and EID are parsed from Session; sub_stage_count is not read in this code.
        /// </summary>
        int User_id, sub_stage_count, EID;

        /// <summary>
        /// Each bind method replaces it with an adapter for its own procedure.
        /// </summary>
        SqlDataAdapter adt;

        protected void Page_Load(object sender, EventArgs e)
        {
            if (!IsPostBack)
            {
                // The session is checked only on the first request; postbacks go straight to the
                // parse at the end of Page_Load.
                if (Session["Admin"] == null || Session["User_id"] == null || Session["EID"] == null)
                {
                    Response.Redirect("~/index.aspx");
                }

                User_id = int.Parse(Session["User_id"].ToString());

                EID = int.Parse(Session["EID"].ToString());

                if (!IsPostBack)
                {
                    // An exact match on "Director" picks the admin procedure, filtered by user
                    // only. Any other value uses the employee procedure, which also filters by the
                    // session EID.
                    designation = dbconnect.ExecScal("select Designation from EmployeeMaster where EID=" + Session["EID"].ToString());

                    if (designation == "Director")
                    {
                        bind_list_Days_remaining_tocomplete_stage_Admin();
                    }
                    else
                    {
                        bind_list_Days_remaining_tocomplete_stage_Employee();
                    }
                }

                User_id = int.Parse(Session["User_id"].ToString());
            }
            User_id = int.Parse(Session["User_id"].ToString());
        }

        /// <summary>
        /// Filled from EmployeeMaster on the first request only.
        /// </summary>
        string designation = "";

        public void bind_list_Days_remaining_tocomplete_stage_Admin()
        {
            try
            {
                adt = new SqlDataAdapter("select_Days_remaining_to_complete_stage_list", dbconnect.getConnection());
                adt.SelectCommand.CommandType = CommandType.StoredProcedure;
                adt.SelectCommand.Parameters.Add("@User_id", SqlDbType.BigInt).Value = User_id;
                dt = new DataTable();
                adt.Fill(dt);

                if (dt.Rows.Count > 0)
                {
                    gv_percentages_completed_alert.Visible = true;

                    gv_percentages_completed_alert.DataSource = dt;
                    gv_percentages_completed_alert.DataBind();
                }
                else
                {
                    gv_percentages_completed_alert.Visible = false;
                }
            }
            catch (Exception ex)
            {
                ErrorLog.write(ex);
            }
        }

        public void bind_list_Days_remaining_tocomplete_stage_Employee()
        {
            try
            {
                adt = new SqlDataAdapter("select_Days_remaining_to_complete_stage_list_employee", dbconnect.getConnection());
                adt.SelectCommand.CommandType = CommandType.StoredProcedure;
                adt.SelectCommand.Parameters.Add("@User_id", SqlDbType.BigInt).Value = User_id;
                // The session EID is passed as text and converted to bigint when the command runs.
                adt.SelectCommand.Parameters.Add("@eid", SqlDbType.BigInt).Value = Session["EID"].ToString();
                dt = new DataTable();
                adt.Fill(dt);

                if (dt.Rows.Count > 0)
                {
                    gv_percentages_completed_alert.Visible = true;

                    gv_percentages_completed_alert.DataSource = dt;
                    gv_percentages_completed_alert.DataBind();
                }
                else
                {
                    gv_percentages_completed_alert.Visible = false;
                }
            }
            catch (Exception ex)
            {
                ErrorLog.write(ex);
            }
        }

        protected void gv_percentages_completed_alert_RowDataBound(object sender, GridViewRowEventArgs e)
        {
            try
            {
                // Header and footer rows have RowIndex -1 and carry no labels to read.
                if (e.Row.RowIndex < 0)
                {
                    return;
                }


                Label lbl_totaldays = (Label)e.Row.FindControl("lbl_totaldays");
                Label lbl_tot_al_da_ys = (Label)e.Row.FindControl("lbl_tot_al_da_ys");

                Label lbl_startdate = (Label)e.Row.FindControl("lbl_startdate");
                Label lbl_pdc = (Label)e.Row.FindControl("lbl_pdc");

                // Dates arrive as dd-MM-yyyy text; swapping '-' for '/' lets ParseExact read them
                // with the dd/MM/yyyy pattern.
                string StartDate = lbl_startdate.Text.Replace('-', '/');
                string Enddate = lbl_pdc.Text.Replace('-', '/');


                // A minus sign in the day count marks a negative value. It is shown in red, and no
                // percentage is computed.
                if (lbl_totaldays.Text.Contains('-'))
                {
                    lbl_totaldays.ForeColor = System.Drawing.Color.Red;
                }
                else
                {
                    // Each date is reformatted to MM/dd/yyyy and parsed back with
                    // Convert.ToDateTime, which reads it under the server's current culture.
                    string def_date = System.DateTime.ParseExact(StartDate, "dd/MM/yyyy",
                  System.Globalization.CultureInfo.InvariantCulture).ToString("MM/dd/yyyy",
                  System.Globalization.CultureInfo.InvariantCulture);

                    DateTime default_date = Convert.ToDateTime(def_date);


                    string pdc = System.DateTime.ParseExact(Enddate, "dd/MM/yyyy",
                 System.Globalization.CultureInfo.InvariantCulture).ToString("MM/dd/yyyy",
                 System.Globalization.CultureInfo.InvariantCulture);

                    DateTime Pdc_startdate = Convert.ToDateTime(pdc);

                    TimeSpan TS = Pdc_startdate - default_date;
                    double Remaining_days = TS.TotalDays;


                    // Convert.ToInt32 rounds the span to the nearest whole day, with halves going
                    // to the even number.
                    int RD = Convert.ToInt32(Remaining_days);


                    // Example: 12 in lbl_totaldays over a 30-day span gives 12 / 30 * 100 = 40,
                    // shown as "40". A zero-day span throws DivideByZeroException, which is caught
                    // and logged, leaving lbl_tot_al_da_ys as bound.
                    decimal per = Convert.ToDecimal(lbl_totaldays.Text) / RD * 100;

                    // The "##" pattern rounds away the decimals and prints nothing for a result of
                    // zero.
                    lbl_tot_al_da_ys.Text = per.ToString("##");
                }

            }
            catch (Exception ex)
            {
                ErrorLog.write(ex);
            }
        }
    }
