/*
 * On first load, shows the rows returned by the select_percentages_alert_list stored procedure for
 * the logged-in user in gv_Remainingdays_percentages_wise_alert. Page_Load checks the session and
 * stores User_id before calling the bind method, which reads that field.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Data.SqlClient;

    public partial class html_Completiondaysremaining : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            if (Session["Admin"] == null || Session["User_id"] == null)
            {
                Response.Redirect("~/index.aspx");
            }

           User_id = int.Parse(Session["User_id"].ToString());

            if (!IsPostBack)
            {
                bind_Remainingdays_percentages_wise_alert_gv();
            }
        }


        public void bind_Remainingdays_percentages_wise_alert_gv()
        {
            try
            {
                DataTable dt = new DataTable();

                SqlDataAdapter adt = new SqlDataAdapter("select_percentages_alert_list", dbconnect.getConnection());
                adt.SelectCommand.CommandType = CommandType.StoredProcedure;
                adt.SelectCommand.Parameters.Add("@user_id", SqlDbType.BigInt).Value = User_id;
                adt.Fill(dt);

                // An empty result leaves the grid unbound; errors from the procedure or connection
                // are logged, and the grid stays empty.
                if (dt.Rows.Count > 0)
                {

                    gv_Remainingdays_percentages_wise_alert.DataSource = dt;
                    gv_Remainingdays_percentages_wise_alert.DataBind();
                }

            }
            catch (Exception ex)
            {
                ErrorLog.write(ex);
            }
        }

        /// <summary>
        /// Set from Session on each request before binding.
        /// </summary>
        private int User_id;
    }
