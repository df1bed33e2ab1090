/*
 * Records cash advances for an employee and shows that employee's advance history, scoped to the
 * signed-in user. Page_Load sends anyone without an admin session to the index page and reads
 * user_id from session on every request. Submit reads the balance of the employee's latest advance
 * row, adds it to the typed amount and saves the total through a stored procedure. Show loads all
 * of that employee's advance rows into the grid.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Configuration;
using System.Data;
using System.Data.SqlClient;
using System.Web.Security;
using System.Net.Mail;

public partial class Admin_AssignAdvance : System.Web.UI.Page
{
    /// <summary>
    /// The connection string is set and the connection opened only inside btnSubmitAdvance_Click,
    /// and the finally there closes and disposes it.
    /// </summary>
    SqlConnection cn = new SqlConnection();
    /// <summary>
    /// Page fields are lost between requests, so Page_Load sets this on every request for the
    /// handlers that run after it.
    /// </summary>
    int user_id;
    protected void Page_Load(object sender, EventArgs e)
    {
        // Messages are cleared on each request so text from an earlier postback does not stay on
        // screen.
        lblInsert.Text = "";
        lblPrevBal.Text = "";
        lblView.Text = "";
        if (Session["Admin"] == null || Session["User_id"] == null)
        {
            Response.Redirect("~/index.aspx");
        }
        if (!IsPostBack)
        {
            user_id = Int32.Parse(Session["User_id"].ToString());
            // The placeholder sits at index 0, and btnShow_Click treats SelectedIndex 0 as
            // "nothing chosen".
            ddlEName.Items.Insert(0, new ListItem("-Select-"));
        }
        // This runs outside the IsPostBack check because button postbacks need user_id too.
        user_id = Int32.Parse(Session["User_id"].ToString());
    }
    protected void btnSubmitAdvance_Click(object sender, EventArgs e)
    {
        try
        {
            int EmpID;
            double AssAdv;
            // Only the date part is kept, so the time is midnight.
            DateTime AssignedDate = DateTime.Now.Date;
            double bal_amount;
            string s1;
            EmpID = Convert.ToInt32(ddlEName.SelectedItem.Value);
            AssAdv = Convert.ToDouble(txtAdvanceAmount.Text);
            bal_amount = 0;
            DataTable dt_bal = new DataTable();
            // Finds the row with the latest AssignedDate for this employee and user. If no row
            // exists, the count check below falls back to a zero balance.
            dt_bal = dbconnect.getData("select Balance from AssignAdvance where EmpID='" + EmpID + "' and user_id="+user_id+" and AssignedDate=(select max(AssignedDate) from AssignAdvance where EmpID='" + EmpID + "' and user_id=" + user_id + ")");
            if (dt_bal.Rows.Count > 0)
            {
                s1 = dt_bal.Rows[0]["Balance"].ToString();
                // A NULL Balance comes back as an empty string and counts as zero.
                if (s1 == "")
                {
                    bal_amount = 0;

                }
                else
                {
                    bal_amount = Convert.ToDouble(s1);
                }
            }
            else
            {
                bal_amount = 0;
            }
            // The previous balance carries forward: an entry of 5000 with a last balance of 1200
            // saves 6200 as @AssignAdvance.
            AssAdv = AssAdv + bal_amount;
            cn.ConnectionString = ConfigurationManager.ConnectionStrings["Project_monitorConnectionString"].ConnectionString;

            SqlCommand cmd = new SqlCommand("SpAssignAdvance", cn);
            cmd.CommandType = CommandType.StoredProcedure;
            cmd.Parameters.Add("@EmpID", System.Data.SqlDbType.BigInt).Value = EmpID;
            cmd.Parameters.Add("@AssignAdvance", System.Data.SqlDbType.Decimal).Value = AssAdv;
            cmd.Parameters.Add("@AssignedDate", System.Data.SqlDbType.DateTime).Value = AssignedDate;
            cmd.Parameters.Add("@user_id", System.Data.SqlDbType.Int).Value = user_id;
            try
            {
                cn.Open();
                cmd.ExecuteNonQuery();
                lblInsert.Visible = true;
                lblInsert.Text = "Record inserted successfully";
                lblPrevBal.Visible = true;
                lblPrevBal.Text = "Previous Balance is " + bal_amount + " and forwarded in Advance.";
                // The form is reset only after a successful save, so a failed save leaves the
                // input in place for another try.
                clear();
            }
            catch (Exception exe)
            {
                ErrorLog.write(exe);
                lblInsert.Text = "Record not inserted";
            }
            finally
            {
                cn.Close();
                cn.Dispose();
            }
        }
        catch (Exception exe)
        {
            // This outer catch handles conversion errors before the save, such as a non-numeric
            // amount or the "-Select-" placeholder, whose value cannot convert to an int.
            ErrorLog.write(exe);
            lblInsert.Text = "Record not inserted";
        }
         
            
        }
    protected void clear()
    {
            
        ddlEName.ClearSelection();
        txtAdvanceAmount.Text = "";
    }

    protected void btnShow_Click(object sender, EventArgs e)
    {
        try
        {
            string EmpID = ddlEName.SelectedItem.Value;
            // The value read above is converted only when a real employee is chosen, so the
            // placeholder text never reaches Convert.ToInt64.
            if (ddlEName.SelectedIndex > 0)
            {
                // Both dates are turned into dd-mm-yyyy text (style 105) before the rows go to the
                // grid.
                DataTable dt = dbconnect.getData("select AdvanceID,(select CONVERT(CHAR(10),AssignedDate,105)) as AssignedDate,AssignAdvance,TotalExpenses,(select CONVERT(CHAR(10),TillDate,105)) as TillDate,Sanctioned,Balance from AssignAdvance where EmpID='" + Convert.ToInt64(EmpID) + "' and user_id="+user_id+" order by AssignedDate DESC");
                if (dt.Rows.Count > 0)
                {
                    GridView1.DataSource = dt;
                    GridView1.DataBind();
                }
                else
                {
                    // Binding a null source empties rows left over from an earlier search.
                    GridView1.DataSource = null;
                    GridView1.DataBind();
                    lblView.Text = "No search found for this Employee";
                }
            }
            else
            {
                lblView.Text = "Please select Employee from list";
            }
        }
        catch (Exception ex)
        {
            ErrorLog.write(ex);
        }
    }
}
