/*
 * Lists pending leave requests for employees under the signed-in admin's user_id and lets the
 * admin approve or reject them in bulk. Page_Load checks the session and loads user_id on every
 * request. bindgrid shows the rows still marked Pending. The button handler writes each ticked
 * decision to AvailLeaves, then rebinds so decided rows drop out.
 */
using System;
using System.Configuration;
using System.Data;
using System.Data.SqlClient;
using System.Web.UI.WebControls;

namespace ASP {

    public partial class Admin_ApproveLeaves : System.Web.UI.Page {
        private string EID;
        private int user_id;
        private SqlConnection cn = new SqlConnection();

        protected void Page_Load(object sender, EventArgs e) {
            // Both session keys must be set; otherwise the request is sent to the start page
            // before any query reads Session["User_id"].
            if (Session["Admin"] == null || Session["User_id"] == null) {
                Response.Redirect("~/index.aspx");
            }
            if (!IsPostBack) {
                user_id = int.Parse(Session["User_id"].ToString());
                EID = dbconnect.ExecScal("select eid,EName from EmployeeMaster where  EID=" + Session["RowId"] + " and user_id=" + user_id);
                bindgrid();
            }
            // The page object is rebuilt on each request, so user_id is reloaded on postbacks too;
            // the button handler filters its updates by it.
            user_id = int.Parse(Session["User_id"].ToString());
            EID = dbconnect.ExecScal("select eid,EName from EmployeeMaster where  EID=" + Session["RowId"] + " and user_id=" + user_id);
        }

        private void bindgrid() {
            try {
                // Only rows with Approve='Pending' whose employee has the current user_id are
                // listed, so rows decided by the button vanish on the next bind.
                DataTable leaves = dbconnect.getData("SELECT a.RowId,e.EName,fromdatevar,Todatevar,Purpose,a.Type,Dayscount from AvailLeaves a,EmployeeMaster e where a.ECode=e.EID and Approve='Pending' and e.user_id=" + user_id);
                // An empty result hides the whole panel instead of showing an empty grid.
                if (leaves.Rows.Count == 0) {
                    Panel4.Visible = false;
                } else {
                    Panel4.Visible = true;
                    GridView1.Visible = true;
                    GridView1.DataSource = leaves;
                    GridView1.DataBind();
                }
            } catch (Exception ex) {
                ErrorLog.write(ex);
            }
        }

        protected void btnApprove_Click(object sender, EventArgs e) {
            cn.ConnectionString = ConfigurationManager.ConnectionStrings["Project_monitorConnectionString"].ConnectionString;
            try {
                // Each row's two boxes are read independently; if both are ticked, both updates
                // run in order, so the row ends as 'Not Approve' and the count falls by two.
                foreach (GridViewRow row in GridView1.Rows) {
                    CheckBox chkApprove = (CheckBox)row.Cells[1].FindControl("chk_all");
                    CheckBox chkNotApprove = (CheckBox)row.Cells[1].FindControl("chk_all_Not");
                    if (chkApprove.Checked) {
                        // Doubling single quotes keeps a quote in the label from closing the SQL
                        // literal, e.g. 1'2 becomes 1''2.
                        string rowId = ((Label)row.FindControl("lblRowId")).Text.Replace("'", "''");
                        string approveQuery = "update AvailLeaves set Approve='Approve' where Rowid='" + rowId + "' and user_id=" + user_id;
                        dbconnect.ExecuteNonQuery(approveQuery);
                        // For each decided row, the master's property is set to one less than
                        // count_recodes_app.
                        int count = Master.count_recodes_app;
                        Master.PropertyMaster_count_records = count - 1;
                        lblTestChk.Text = "Approved successfully";
                    }
                    if (chkNotApprove.Checked) {
                        string rowId = ((Label)row.FindControl("lblRowId")).Text.Replace("'", "''");
                        string rejectQuery = "update AvailLeaves set Approve='Not Approve' where Rowid='" + rowId + "' and user_id=" + user_id;
                        dbconnect.ExecuteNonQuery(rejectQuery);
                        lblTestChk.Text = "Not Approved";
                        int count = Master.count_recodes_app;
                        Master.PropertyMaster_count_records = count - 1;
                    }
                }
                bindgrid();
            } catch (Exception ex) {
                ErrorLog.write(ex);
            }
        }

        protected void GridView1_RowDataBound(object sender, GridViewRowEventArgs e) {
            // Header and footer rows have a negative index and carry no labels to rewrite.
            if (e.Row.RowIndex < 0) {
                return;
            }
            if (e.Row.RowType == DataControlRowType.DataRow) {
                Label lblType = (Label)e.Row.FindControl("lblType");
                Label lblTo = (Label)e.Row.FindControl("lblTo");
                Label lblFrom = (Label)e.Row.FindControl("lblFrom");
                // For multi-day leaves the From column shows both ends, as "A To B"; other types
                // keep the single date.
                if (lblType.Text == "Multiple") {
                    lblFrom.Text = lblFrom.Text + " To " + lblTo.Text;
                }
            }
        }
    }
}
