/*
 * Admin-only page that shows the signed-in user's invoices marked as deleted in DebtorsMaster, in
 * GridView3, with a count message and paging. On the first request Page_Load checks the session,
 * reads the employee's designation and the user id, and binds the grid. The paging handler rebinds
 * the grid using the User_id that Page_Load sets again on every request. Errors are written to
 * ErrorLog instead of being shown on the page.
 */
using System;
using System.Configuration;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Data.SqlClient;
using System.Net.Mail;



public partial class html_closedinvoice : System.Web.UI.Page
{
    #region Global variables
    SqlConnection cn = new SqlConnection();
    public DataTable dt;

    public string sss;
    SqlDataReader dr;
    int sub_srno_print = 1;
    SqlCommand cmd;
    string p_id = "";
    string check_pre_sub_id = "";
    public string EID;
    public string EArea;
    public string Type;
    char ch1 = 'A';
    public string show_plan = "";
    string report_id = "";
    public string sss1, dropcustnm, custid, invoice, service_Access;
    private int User_id;
    private static int total_ass_days;
    public string prid;
    public string state;

    public SqlConnection con = new SqlConnection(ConfigurationManager.ConnectionStrings["Project_monitorConnectionString"].ConnectionString);
    #endregion
    public int empid;
    string sdate;
    string endate;
    string s;
    DateTime sdatedd;
    DateTime enddate;
    private string designation;

    #region pageload
    protected void Page_Load(object sender, EventArgs e)
    {
        try
        {
            // Both Admin and User_id must be in session; if either is missing, the visitor goes to
            // the login page.
            if (Session["Admin"] == null || Session["User_id"] == null)
            {
                Response.Redirect("~/index.aspx");
            }

        if (!IsPostBack)
        {

            // Session EID is parsed as an integer, so a missing or non-numeric value throws and
            // ends up in the catch below.
            designation = dbconnect.ExecScal("select Designation from EmployeeMaster where EID=" + int.Parse(Session["EID"].ToString()) + "");
            
                User_id = int.Parse(Session["User_id"].ToString());

                if (Session["Admin"] != null && Session["EID"] != null)
                {
                    empid = Convert.ToInt32(Session["EID"].ToString());
                }
                
                bindgridview3();
            }
            // Fields do not survive between requests, so User_id is set again on postbacks for the
            // paging handler's rebind.
            User_id = int.Parse(Session["User_id"].ToString());
       }
        catch (Exception ex)
        {
            ErrorLog.write(ex);
        }
    }
    #endregion

    #region bindgridview3_deletedinvoice
    protected void bindgridview3()
    {
        try
        {
            DataTable dt = new DataTable();
            // DeleStatus=1 selects the deleted invoices. The date comes back as text formatted by
            // the database function, and Amount is returned a second time as Balance.
            dt = dbconnect.getData("select d.Rowid,Invoice_No,(SELECT [dbo].[ufsFormat] (invoice_date_var, 'dd Mmm yyyy'))as invoice_date_var,CrName,person,pono,Crstate,Amount,Remarkbyadmin,cid,payment_terms,Amount as Balance,d.EmpName,d.Reason from DebtorsMaster d  where user_id=" + User_id + " and d.DeleStatus=1 order by invoice_date_var desc");
            if (dt.Rows.Count > 0)
            {
                GridView3.Visible = true;
                GridView3.DataSource = dt;
                lbl_delete_msg.Text = dt.Rows.Count + " records found.";
                GridView3.DataBind();
            }
            else
            {
                // With no rows the grid stays visible but is not rebound, and the label reports
                // that nothing was found.
                GridView3.Visible = true;
               lbl_delete_msg.Text = "No records found.";
            }
        }
        catch (Exception ex)
        {
            ErrorLog.write(ex);
        }

    }
    protected void GridView3_PageIndexChanging(object sender, GridViewPageEventArgs e)
    {
        // The new page index must be set before rebinding so the grid shows the requested page.
        GridView3.PageIndex = e.NewPageIndex;
        bindgridview3();
    }

    #endregion
}
