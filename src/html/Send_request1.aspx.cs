/*
 * Lets a signed-in user raise one of two change requests against a project stage and stores it
 * through a stored procedure. Page_Load checks the session, reads stage ids from the query string,
 * shows one of two panels and fills in the current completion date. The two button handlers then
 * use the ids that Page_Load stored in page fields on the same request. A "sub" parameter selects
 * the percentage request; otherwise both "m_s" and "ss" are needed for the date request, or the
 * user is sent to the daily progress page. Both requests are stored with status 0 and today's date
 * as text.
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

public partial class html_Send_request1 : System.Web.UI.Page
{
    protected System.Web.UI.WebControls.Label lbl_Completion_date;
    protected System.Web.UI.WebControls.TextBox txt_existing_comp_date;
    protected System.Web.UI.WebControls.Label Label1;
    protected System.Web.UI.WebControls.TextBox txt_proposed_completiondate;
    protected AjaxControlToolkit.CalendarExtender ce_proposed_completiondate;
    protected System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator10;
    protected System.Web.UI.WebControls.Label lbl_reason;
    protected System.Web.UI.WebControls.TextBox txt_reason_desc;
    protected System.Web.UI.WebControls.Button btn_send_request;
    protected System.Web.UI.WebControls.Panel pnl_date_request;
    protected System.Web.UI.WebControls.Label Label2;
    protected System.Web.UI.WebControls.TextBox txt_percentages;
    protected System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator1;
    protected System.Web.UI.WebControls.Label Label4;
    protected System.Web.UI.WebControls.TextBox txt_reason_forpercentages;
    protected System.Web.UI.WebControls.Button btn_send_request_percentages;
    protected System.Web.UI.WebControls.Label lbl_msg_percentages;
    protected System.Web.UI.WebControls.Panel pnl_request_for_percentages;

    public System.Data.DataTable dt;
    System.Data.SqlClient.SqlDataReader dr;
    System.Data.SqlClient.SqlCommand cmd;
    System.Data.SqlClient.SqlDataAdapter adt;
    /// <summary>
    /// Shared by both handlers: each opens it just before executing and closes it after, and each
    /// catch block closes it again in case execution failed while it was open.
    /// </summary>
    public System.Data.SqlClient.SqlConnection con = new System.Data.SqlClient.SqlConnection(System.Configuration.ConfigurationManager.ConnectionStrings["Project_monitorConnectionString"].ConnectionString);
    /// <summary>
    /// Page fields do not survive between requests, so these are set again in Page_Load on every
    /// request, postbacks included. Click handlers run after Page_Load, so they see these values.
    /// main_stage_id stays 0 on the percentage path.
    /// </summary>
    int User_id, sub_stage_id, main_stage_id;
    protected void Page_Load(object sender, EventArgs e)
    {
        // Response.Redirect ends the response here, so the parse below only runs when both session
        // values are present.
        if (Session["Admin"] == null || Session["User_id"] == null)
        {
            Response.Redirect("~/index.aspx");
        }
        User_id = Int32.Parse(Session["User_id"].ToString());

        if (Request.QueryString["sub"] != null) //to enable % change textbox
        {
            // The percentage branch wins: when "sub" is present, "m_s" and "ss" are not read at
            // all, and a non-numeric value makes Convert.ToInt32 throw.
            sub_stage_id = Convert.ToInt32(Request.QueryString["sub"]);
            pnl_request_for_percentages.Visible = true;


        }

        else
        {
            if (Request.QueryString["m_s"] != null)  //to enable completion date textbox
            {
                main_stage_id = Convert.ToInt32(Request.QueryString["m_s"]);
                pnl_date_request.Visible = true;
                
            }
            else
            {
                Response.Redirect("~/html/Dailyprogress_details.aspx");
            }
            if (Request.QueryString["ss"] != null)
            {
                sub_stage_id = Convert.ToInt32(Request.QueryString["ss"]);
                // Filtering on user_id too means a sub-stage belonging to another user returns no
                // rows, which leaves the existing-date box empty. Style 105 renders the date as
                // dd-mm-yyyy, exactly ten characters, so it fits char(10).
                string sql = "select [sub_stage_desc],convert(char(10),start_date,105)as start_date,CONVERT(char (10),PDC_date,105)as pd_date, PDC_date,substage_id,substage_percentages from [Project_Sub_stages] where substage_id=" + sub_stage_id+"  and user_id="+User_id;
                dt = new DataTable();
                dt = dbconnect.getData(sql);
                if(dt.Rows.Count>0)
                {
                    txt_existing_comp_date.Text = dt.Rows[0]["pd_date"].ToString();
                }
            }
            else
            {
                Response.Redirect("~/html/Dailyprogress_details.aspx");
            }

        }
    }
    /// <summary>
    /// Looks up the main stage's manager and the sub-stage's responsible employee, then inserts the
    /// date request. If either lookup finds no row, 0 is sent for that id.
    /// </summary>
    protected void btn_send_request_Click(object sender, EventArgs e)
    {
        try
        {
            string exist_comp = txt_existing_comp_date.Text;
            string proposed_comp_date = txt_proposed_completiondate.Text;
            int manager_id = 0,sub_emp_id=0;
            string sql = "select mainstage_manager_id from ProjectMain_stages where Mainstage_ID=" + main_stage_id;
            dt = new DataTable();
            dt = dbconnect.getData(sql);
            if (dt.Rows.Count > 0)
            {
                manager_id = Convert.ToInt32(dt.Rows[0]["mainstage_manager_id"].ToString());
            }
            string sql1 = "select EMPid from Project_Sub_stages where substage_id=" + sub_stage_id; //to get sub stage persons id(who is responsile for this work)
             dt = new DataTable();
            dt = dbconnect.getData(sql1);
            if (dt.Rows.Count > 0)
            {
                sub_emp_id = Convert.ToInt32(dt.Rows[0]["EMPid"].ToString());
            }
            string ReasonDesc = txt_reason_desc.Text;

            cmd = new SqlCommand("sp_insert_request_for_date_app", con);
            cmd.CommandType = System.Data.CommandType.StoredProcedure;
            // Both dates are passed as plain strings of up to 50 characters exactly as typed or as
            // loaded; nothing here parses or compares them.
            cmd.Parameters.Add("@exist_comp_date", System.Data.SqlDbType.VarChar, 50).Value = exist_comp;
            cmd.Parameters.Add("@proposed_comp_date", System.Data.SqlDbType.VarChar, 50).Value = proposed_comp_date;
            cmd.Parameters.Add("@main_stage_id", System.Data.SqlDbType.Int).Value = main_stage_id;
            cmd.Parameters.Add("@sub_stage_id", System.Data.SqlDbType.Int).Value = sub_stage_id;
            cmd.Parameters.Add("@manager_id", System.Data.SqlDbType.Int).Value = manager_id;
            cmd.Parameters.Add("@user_id", System.Data.SqlDbType.Int).Value = User_id;
            cmd.Parameters.Add("@status", System.Data.SqlDbType.Bit).Value = 0;
            cmd.Parameters.Add("@sub_stage_emp_id", System.Data.SqlDbType.Int).Value = sub_emp_id;
            cmd.Parameters.Add("@reason", System.Data.SqlDbType.VarChar,200).Value = ReasonDesc;
            // A two-digit day, two-digit month and four-digit year separated by dashes, the same
            // layout the existing date was read in.
            cmd.Parameters.Add("@request_date", System.Data.SqlDbType.VarChar).Value = DateTime.Now.ToString("dd-MM-yyyy");


            cmd.Connection.Open();
            int isSaved = cmd.ExecuteNonQuery();
            cmd.Connection.Close();
            // Only a positive row count shows the alert and clears the inputs; otherwise the page
            // comes back with no message at all.
            if (isSaved > 0)
            {
                System.Web.UI.ScriptManager.RegisterClientScriptBlock(this.Page, this.GetType(), "MyScript", "alert('Request Sent successfully..!!');", true);
                clear();
            }
        }
        catch (Exception err)
        {
            // Covers a failure after Open; Close on a connection that is already closed does
            // nothing. The exception text is then written straight into the response.
            con.Close();
            Response.Write(err.Message);
        }
    }
    /// <summary>
    /// Leaves txt_existing_comp_date untouched, so the current date stays on screen after a
    /// successful request.
    /// </summary>
    public void clear()
    {
        txt_reason_desc.Text = "";
        txt_proposed_completiondate.Text = "";
    }
    /// <summary>
    /// Sends a request to change the sub-stage's total percentage. An empty or non-numeric
    /// percentage makes the conversion throw, which lands in the catch and shows the failure
    /// message.
    /// </summary>
    protected void btn_send_request_percentages_Click(object sender, EventArgs e)
    {
        try
        {
            int total_per = Convert.ToInt32(txt_percentages.Text);

            cmd = new SqlCommand("sp_insert_request_percenntages", con);
            cmd.CommandType = System.Data.CommandType.StoredProcedure;
            // Each AddWithValue call first stores the SqlDbType enum as the parameter's value; the
            // .Value assignment that follows replaces it with the real value.
            cmd.Parameters.AddWithValue("@total_per", System.Data.SqlDbType.Int).Value = total_per;
            cmd.Parameters.AddWithValue("@sub_stage_id", System.Data.SqlDbType.Int).Value = sub_stage_id;
            cmd.Parameters.AddWithValue("@status", System.Data.SqlDbType.Bit).Value = 0;
            cmd.Parameters.AddWithValue("@reason_for_delay", System.Data.SqlDbType.VarChar).Value = txt_reason_forpercentages.Text;
            cmd.Parameters.AddWithValue("@user_id", System.Data.SqlDbType.BigInt).Value = User_id;
            cmd.Parameters.Add("@request_date", System.Data.SqlDbType.VarChar).Value = DateTime.Now.ToString("dd-MM-yyyy");
            cmd.Connection.Open();
            int RowAffected = cmd.ExecuteNonQuery();
            cmd.Connection.Close();
            // Unlike the date handler, a zero or negative row count shows an explicit failure
            // message.
            if (RowAffected > 0)
            {
                lbl_msg_percentages.Text = "Your request sent successfully.";
                txt_percentages.Text = "";
                txt_reason_forpercentages.Text = "";
            }
            else
            {
                 lbl_msg_percentages.Text = "Your request not submitted.";
            }

        }
        catch (Exception ex)
        {
            con.Close();
            lbl_msg_percentages.Text = "Your request not submitted.";
            // The exception goes to ErrorLog instead of the page, so the user sees only the
            // generic message.
            ErrorLog.write(ex);
        }
    }
}
