/*
 * Records travel and other expenses for one employee, chosen by the RowId session value, and moves
 * them through unsent, sent and approved views. On every request, Page_Load looks up that
 * employee's eid and stores it in the EID field. Each button handler then filters AddExpenses or
 * AssignAdvance rows by EID and user_id. New expenses are inserted through the SpAddExpenses
 * stored procedure and stay in the remaining list until they are checked and sent, which sets
 * SentFlag. Each list handler binds one grid and makes one panel visible while hiding the other
 * two.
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


public partial class Admin_AddExpenses : System.Web.UI.Page
{
    /// <summary>
    /// Employee eid found by Page_Load; it stays null when no EmployeeMaster row matches RowId and
    /// user_id.
    /// </summary>
    string EID;
    int user_id;
    /// <summary>
    /// Shared by Page_Load and its queries; the click handlers use their own local tables.
    /// </summary>
    DataTable dt;
    /// <summary>
    /// Used only by btnSubmit_Click, which sets its connection string, opens it, then closes and
    /// disposes it.
    /// </summary>
    SqlConnection cn = new SqlConnection();

    /// <summary>
    /// Doubles each single quote so the value can sit inside a quoted literal in the concatenated
    /// SQL below.
    /// </summary>
    static string quote(object value)
    {
        return Convert.ToString(value).Replace("'", "''");
    }

    protected void Page_Load(object sender, EventArgs e)
    {
        System.Threading.Thread.Sleep(1000);
        // Status labels are reset on each request so messages from an earlier postback do not
        // linger.
        lblInsert.Text = "";
        lblremaining.Text = "";

        
        lblView.Text = "";
        lblInsertSend.Text = ""; 
     

        // If any of the three session values is missing, the user is sent back to the index page,
        // and Redirect ends the response before the parses below run.
        if (Session["Admin"] == null || Session["User_id"] == null || Session["RowId"] == null)
        {
            Response.Redirect("~/index.aspx");
        }

        if (!IsPostBack)
        {
            user_id = int.Parse(Session["User_id"].ToString());

            dt = dbconnect.getData("select eid,EName from EmployeeMaster where Eid='" + quote(Session["RowId"]) + "'" + " and user_id=" + user_id + "");

            if (dt.Rows.Count > 0)
            {
                EID = dt.Rows[0]["eid"].ToString();
            }

            // With Approved=1 on the first load, approved sent expenses not yet shown are listed
            // in GridView3. Each listed row then gets Showflag=1, so the same approvals are not
            // listed again on a later visit.
            if (Request.QueryString["Approved"] == "1")
            {
                try
                {
                    dt = dbconnect.getData("select Rowid,(select CONVERT(CHAR(10),SubmittedDate,105)) as SubmittedDate,TA,DA,Lodging,Others,Total,TANarration,OtherNarration from AddExpenses where EmpID='" + quote(EID) + "' and SentFlag=1 and ApproveExpenses=1 and ShowFlag=0 and user_id=" + user_id + "");

                    if (dt.Rows.Count > 0)
                    {
                        GridView3.DataSource = dt;
                        GridView3.DataBind();
                        try
                        {
                            // Row ids are read back from the bound grid's lblRowid labels, so this
                            // loop must come after DataBind.
                            foreach (GridViewRow row in GridView3.Rows)
                            {
                                string rowid = ((Label)row.FindControl("lblRowid")).Text;

                                dbconnect.ExecuteNonQuery("update AddExpenses set Showflag=1 where Rowid='" + quote(rowid) + "' and user_id=" + user_id + "");
                            }
                        }
                        catch (Exception ex)
                        {
                            ErrorLog.write(ex);
                        }
                    }
                    else
                    {
                        lblremaining.Text = "No records found";
                    }
                }
                catch (Exception ex)
                {
                    ErrorLog.write(ex);
                }
            }
        }

        // Fields do not survive between requests, so user_id and EID are resolved again here on
        // every request. This includes postbacks and happens before any click handler runs.
        user_id = int.Parse(Session["User_id"].ToString());

        dt = dbconnect.getData("select eid,EName from EmployeeMaster where Eid='" + quote(Session["RowId"]) + "'" + " and user_id=" + user_id + "");

        if (dt.Rows.Count > 0)
        {
            EID = dt.Rows[0]["eid"].ToString();
        }
        
    }
    protected void btnSubmit_Click(object sender, EventArgs e)
    {
        try
        {
            double TA, DA, Lodging, Others, Total;
            string TANarration, otherNarration;

            // A blank amount box counts as 0. Text that is not a number throws, and the outer
            // catch reports "Record not inserted".
            if (txtTA.Text == "")
            {
                TA = 0;
            }
            else
            {
                TA = Convert.ToDouble(txtTA.Text);
            }

            if (txtDA.Text == "")
            {
                DA = 0;
            }
            else
            {
                DA = Convert.ToDouble(txtDA.Text);
            }

            if (txtLodging.Text == "")
            {
                Lodging = 0;
            }
            else
            {
                Lodging = Convert.ToDouble(txtLodging.Text);
            }

            if (txtOthers.Text == "")
            {
                Others = 0;
            }
            else
            {
                Others = Convert.ToDouble(txtOthers.Text);
            }
            
            // Example: TA 100, DA 50, Lodging blank and Others 25.5 give a Total of 175.5.
            Total = TA + DA + Lodging + Others;
            TANarration = txtTANarration.Text.Trim();
            otherNarration = txtOtherNarration.Text.Trim();

            // Parsed under the server's current culture; unreadable text fails into the outer
            // catch before any connection is opened.
            DateTime submittedDate = Convert.ToDateTime(txtDate.Text);


            cn.ConnectionString = ConfigurationManager.ConnectionStrings["Project_monitorConnectionString"].ConnectionString;
            SqlCommand cmd = new SqlCommand("SpAddExpenses", cn);
            cmd.CommandType = CommandType.StoredProcedure;

            // EID is a string here and is converted to bigint when the command runs.
            cmd.Parameters.Add("@EmpID", SqlDbType.BigInt).Value = EID;
            cmd.Parameters.Add("@SubmittedDate", SqlDbType.DateTime).Value = submittedDate;
            cmd.Parameters.Add("@TA", SqlDbType.Decimal).Value =TA;
            cmd.Parameters.Add("@DA", SqlDbType.Decimal).Value = DA;
            cmd.Parameters.Add("@Lodging", SqlDbType.Decimal).Value = Lodging;
            cmd.Parameters.Add("@Others", SqlDbType.Decimal).Value = Others;
            cmd.Parameters.Add("@Total", SqlDbType.Decimal).Value =Total;
            cmd.Parameters.Add("@TANarration", SqlDbType.VarChar).Value = TANarration;
            cmd.Parameters.Add("@OtherNarration", SqlDbType.VarChar).Value = otherNarration;
            cmd.Parameters.Add("@user_id", SqlDbType.Int).Value = user_id;

            // Open and execute failures are logged and reported. The finally block closes and
            // disposes the connection whether or not the insert worked.
            try
            {
                cn.Open();

                cmd.ExecuteNonQuery();
                lblInsert.Visible = true;
                lblInsert.Text = "Record inserted successfully";
                // After a successful insert, the unsent list is shown and the form is emptied; on
                // failure, the entered values stay in the boxes.
                show_remaininng_expenses();
                clear();
            }
            catch (System.Exception ex)
            {
                ErrorLog.write(ex);
                lblInsert.Text = "Record not inserted";
            }
            finally
            {
                cn.Close();
                cn.Dispose();
            }
        }
        catch (Exception ex)
        {
            ErrorLog.write(ex);
            lblInsert.Text = "Record not inserted";
        }
    }
    void clear()
    {
        txtDate.Text = "";
        txtTA.Text = "";
        txtTANarration.Text = "";
        txtDA.Text = "";
        txtLodging.Text = "";
        txtOthers.Text = "";
        txtOtherNarration.Text = "";
       
    }
    /// <summary>
    /// Lists this employee's expenses that are neither sent nor approved in GridView1 and switches
    /// to Panel4. When there are none, only the message is set, and the panels and grid keep their
    /// previous state.
    /// </summary>
    public void show_remaininng_expenses()
    {
        try
        {
            DataTable dt = dbconnect.getData("select Rowid,(select CONVERT(CHAR(10),SubmittedDate,105)) as SubmittedDate,TA,DA,Lodging,Others,Total,TANarration,OtherNarration from AddExpenses where EmpID='" + quote(EID) + "' and SentFlag=0 and ApproveExpenses=0 and user_id=" + user_id + "");

            if (dt.Rows.Count > 0)
            {
                GridView1.DataSource = dt;
                GridView1.DataBind();
                Panel2.Visible = false;
                Panel4.Visible = true;
                Panel3.Visible = false;
            }
            else
            {
                lblremaining.Text = "No records found";
            }
        }
        catch (Exception ex)
        {
            ErrorLog.write(ex);
        }
    }
    protected void btnShowRemaining_Click(object sender, EventArgs e)
    {
        show_remaininng_expenses();
    }
    protected void btnSendFinally_Click(object sender, EventArgs e)
    {
        string rowid="";
        
        try
        {
            // rowid keeps the id of the last checked row, so it is still empty only when no box
            // was checked, which triggers the prompt below.
            foreach (GridViewRow row in GridView1.Rows)
            {

                // The checkbox is looked up in the row's second cell.
                CheckBox chk_all = (CheckBox)row.Cells[1].FindControl("chk_all");

                if (chk_all.Checked == true)
                {
                    rowid = ((Label)row.FindControl("lblRowid")).Text;
                    // Each checked row is updated on its own. SentFlag=1 drops it out of the
                    // remaining list that is refreshed after the loop.
                    dbconnect.ExecuteNonQuery("update AddExpenses set SentFlag=1 where Rowid='" + quote(rowid) + "' and user_id=" + user_id + "");
                    
                    lblInsertSend.Text = "Sent successfully";
                }
              
            }
            show_remaininng_expenses();

            if (rowid == "")
            {
                lblInsertSend.Text = "Please select Expenses to send";
            }
        }
        catch (Exception ex)
        {
            ErrorLog.write(ex);
        }
    }
    protected void btnShow_Click(object sender, EventArgs e)
    {
        // Dates are returned as dd-mm-yyyy through SQL Server style 105, and rows are ordered on
        // AssignedDate descending.
        DataTable dt = dbconnect.getData("select AdvanceID,(select CONVERT(CHAR(10),AssignedDate,105)) as AssignedDate,AssignAdvance,TotalExpenses,(select CONVERT(CHAR(10),TillDate,105)) as TillDate,Sanctioned,Balance from AssignAdvance where EmpID='" + quote(EID) + "' and user_id=" + user_id + " order by AssignedDate DESC");

        if (dt.Rows.Count > 0)
        {
            GridView2.DataSource = dt;
            GridView2.DataBind();

            Panel2.Visible = true;
            Panel3.Visible = false;
            Panel4.Visible = false;
        }
        else
        {
            lblView.Text = "No search found for this Employee";
        }
    }
    protected void btnShowSent_Click(object sender, EventArgs e)
    {
        try
        {
            // Unlike the Approved=1 view, this lists every sent record, whether or not it is
            // approved or already shown.
            DataTable dt = dbconnect.getData("select Rowid,(select CONVERT(CHAR(10),SubmittedDate,105)) as SubmittedDate,TA,DA,Lodging,Others,Total,TANarration,OtherNarration from AddExpenses where EmpID='" + quote(EID) + "' and SentFlag=1 and user_id=" + user_id + "");

            if (dt.Rows.Count > 0)
            {
                GridView3.DataSource = dt;
                GridView3.DataBind();
                Panel3.Visible = true;
                Panel4.Visible = false;
                Panel2.Visible=false;
            }
            else
            {
                lblremaining.Text = "No records found";
            }
        }
        catch (Exception ex)
        {
            ErrorLog.write(ex);
        }
    }
}
