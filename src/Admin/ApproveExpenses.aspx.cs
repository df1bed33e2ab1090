/*
 * Lets a logged-in admin approve an employee's submitted expenses and then update that employee's
 * latest advance. Page_Load lists employees with sent, unapproved expenses in GridView1. Clicking
 * a name stores the employee id in ViewState and shows that employee's pending rows in GridView2.
 * Approving flags the checked rows and recomputes the sanctioned total and balance on the newest
 * AssignAdvance record. All queries are filtered by the session's user_id.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Web.UI;
using System.Web.UI.WebControls;

public partial class Admin_ApproveExpenses : System.Web.UI.Page
{
    protected UpdateProgress UpdateProgress2;
    protected GridView GridView1;
    protected Panel pnlAddHead;
    protected Label lblremaining;
    protected GridView GridView2;
    protected Button btnShow;
    protected Label Label1;
    protected Button btnApprove;
    protected Label lblInsertApprove;
    protected Panel Panel4;
    protected Button btn_popup1;
    protected GridView GridView3;
    protected Panel Panel2;
    protected Panel Panel1;
    protected UpdatePanel UpdatePanel1;

    private int user_id;
    private int Rowid;
    private int EID;

    private double FinalTotal;

    protected void Page_Load(object sender, EventArgs e)
    {
        // The labels are cleared on every request, so a message shows only for the postback that
        // set it.
        lblInsertApprove.Text = "";
        lblremaining.Text = "";
        if (Session["Admin"] == null || Session["User_id"] == null)
        {
            Response.Redirect("~/index.aspx");
        }
        // The employee list is bound only on the first load, and GridView1 keeps its rows across
        // postbacks.
        if (!IsPostBack)
        {
            user_id = Int32.Parse(Session["User_id"].ToString());

            DataTable dt5 = dbconnect.getData("select distinct(e.EName),a.EmpID from EmployeeMaster e,AddExpenses a  where e.EID=a.EmpID and SentFlag=1 and ApproveExpenses=0 and e.user_id=" + user_id);
            if (dt5.Rows.Count > 0)
            {
                GridView1.DataSource = dt5;
                GridView1.DataBind();
            }
        }

        // Fields do not survive a postback, so user_id is read from the session again on every
        // request before any handler uses it.
        user_id = Int32.Parse(Session["User_id"].ToString());
    }

    protected void lnkEName_Click(object sender, EventArgs e)
    {
        LinkButton lnkEName = (LinkButton)sender;
        GridViewRow gvRow = (GridViewRow)lnkEName.NamingContainer;
        if (gvRow != null)
        {
            EID = Convert.ToInt32(((Label)gvRow.FindControl("lblEID")).Text);
            // The employee id is kept in ViewState because btnApprove_Click runs on a later
            // postback with a fresh page object.
            ViewState["EID"] = EID;
        }

        bindgrid(Rowid, EID);

        Panel4.Visible = true;
    }

    private void bindgrid(int Rowid, int EID)
    {
        try
        {
            // CONVERT style 105 formats SubmittedDate as dd-mm-yyyy. Only rows that were sent and
            // are still unapproved are returned.
            DataTable dt = dbconnect.getData("select Rowid,(select CONVERT(CHAR(10),SubmittedDate,105)) as SubmittedDate,TA,DA,Lodging,Others,Total,TANarration,OtherNarration from AddExpenses where EmpID='" + EID + "' and SentFlag=1 and ApproveExpenses=0 and user_id=" + user_id + "");
            if (dt.Rows.Count > 0)
            {
                GridView2.DataSource = dt;
                GridView2.DataBind();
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

    protected void btnApprove_Click(object sender, EventArgs e)
    {
        string getRowid = "";
        string getTotal;
        string s = "";

        string rec;
        string stt;

        double balAdv;
        double FinalTotal1 = 0;

        if (ViewState["EID"] != null)
        {
            EID = (int)ViewState["EID"];
        }

        try
        {
            // The sum is taken before any row is approved, so it covers both the rows about to be
            // approved and those left pending. It is written to TotalExpenses below.
            s = dbconnect.ExecScal("select sum(Total) from AddExpenses where EmpID='" + EID + "' and SentFlag=1 and ApproveExpenses=0 and user_id="+user_id);

            foreach (GridViewRow gvr in this.GridView2.Rows)
            {
                CheckBox cb = (CheckBox)gvr.Cells[1].FindControl("chk_all");

                if (cb.Checked)
                {
                    getRowid = ((Label)gvr.FindControl("lblRowid")).Text;
                    int approveRowid = Convert.ToInt32(getRowid);
                    dbconnect.ExecuteNonQuery("update AddExpenses set ApproveExpenses=1 where Rowid='" + approveRowid + "' and user_id=" + user_id + "");
                    lblInsertApprove.Text = "Approved successfully";

                    getTotal = ((Label)gvr.FindControl("lblTotal")).Text;
                    // A blank Total cell adds nothing to the running sum.
                    if (getTotal != "")
                    {
                        FinalTotal += Convert.ToDouble(getTotal);
                       
                    }
                }
            }
            // Rebinding drops the rows that were just approved from GridView2.
            bindgrid(Rowid, EID);
           
                #region AssignAdvance
            // getRowid is set only inside the checked branch, so an empty value means no row was
            // checked.
            if (getRowid == "")
            {
                lblInsertApprove.Text = "Please select Expenses to Approve";
            }
            else
            {
                // Only the advance with the newest AssignedDate for this employee is updated.
                DataTable dt6 = dbconnect.getData("select AdvanceID,AssignAdvance from AssignAdvance where EmpID='" + EID + "' and AssignedDate=(select max(AssignedDate) from AssignAdvance where EmpID='" + EID + "' and user_id=" + user_id + ") and user_id=" + user_id + "");
                if (dt6.Rows.Count > 0)
                {
                    int AdvID = Convert.ToInt32(dt6.Rows[0][0].ToString());
                    rec = dt6.Rows[0][1].ToString();

                    stt = dbconnect.ExecScal("select Sanctioned from AssignAdvance where AdvanceID='" + AdvID + "' and user_id=" + user_id + "");

                    // An empty Sanctioned value counts as zero previously sanctioned.
                    if (stt != "")
                    {
                        FinalTotal1 = Convert.ToDouble(stt);
                    }
                    FinalTotal += FinalTotal1;

                    // For example, with an advance of 5000, 1200 already sanctioned and approved
                    // rows of 300 and 500, FinalTotal becomes 2000 and the balance becomes 3000.
                    balAdv = Convert.ToDouble(rec) - FinalTotal;
                    DateTime maxDate = Convert.ToDateTime(dbconnect.ExecScal("select max(AssignedDate) from AssignAdvance where EmpID='" + EID + "' and user_id=" + user_id + ""));
                    dbconnect.ExecuteNonQuery("update AssignAdvance set TotalExpenses='" + s + "',TillDate='" + maxDate + "',Sanctioned='" + FinalTotal + "',Balance='" + balAdv + "' where AdvanceID='" + AdvID + "' and user_id=" + user_id);
                    // The running total is reset after it has been written.
                    FinalTotal = 0;
                }
            }
            #endregion
        }
        catch (Exception ex)
        {
            ErrorLog.write(ex);
        }
    }

    /// <summary>
    /// Shows the expense heads for this user_id and hides the employee detail panel.
    /// </summary>
    protected void btnShow_Click(object sender, EventArgs e)
    {
        try
        {
            DataTable dt = dbconnect.getData("select Rowid,Head,Grade,AreaType,limit from ExpenseMaster where user_id=" + user_id);
            if (dt.Rows.Count > 0)
            {
                GridView3.DataSource = dt;
                GridView3.DataBind();
                Panel2.Visible = true;
                Panel4.Visible = false;
            }
        }
        catch (Exception ex)
        {
            ErrorLog.write(ex);
        }
    }
}
