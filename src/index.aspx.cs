/*
 * Sign-in page: with no admin in session it shows the sign-in panel, and otherwise a signed-in
 * line. btnSignin_Click checks the e-mail and password with a parameterized query that joins the
 * admin user, its sign-in row and its employee record. On a match it stores Admin, User_id, RowId
 * and EID in session, taking the first row if several match.
 */
using System;
using System.Data;
using System.Data.SqlClient;

public partial class index : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        pnl_signin.Visible = Session["Admin"] == null;
        if (Session["Admin"] != null)
        {
            lblSignedIn.Text = "Signed in as " + Server.HtmlEncode(Session["Admin"].ToString()) + ".";
        }
    }

    protected void btnSignin_Click(object sender, EventArgs e)
    {
        bool signed_in = false;
        try
        {
            SqlDataAdapter adt = new SqlDataAdapter("select a.rowid,t.user_id,e.EID from tb_admin_user t inner join AdminSignin a on a.Username=t.Company_email_id and a.user_id=t.user_id inner join EmployeeMaster e on e.EUname=a.Username and e.user_id=a.user_id where t.Company_email_id=@email and t.password=@password", dbconnect.getConnection());
            adt.SelectCommand.Parameters.AddWithValue("@email", txtEmail.Text.Trim());
            adt.SelectCommand.Parameters.AddWithValue("@password", txtPassword.Text);
            DataTable dt = new DataTable();
            adt.Fill(dt);
            if (dt.Rows.Count > 0)
            {
                Session["Admin"] = txtEmail.Text.Trim();
                Session["User_id"] = dt.Rows[0]["user_id"].ToString();
                Session["RowId"] = dt.Rows[0]["rowid"].ToString();
                Session["EID"] = dt.Rows[0]["EID"].ToString();
                signed_in = true;
            }
            else
            {
                lblMsg.Text = "Wrong e-mail or password.";
            }
        }
        catch (Exception ex)
        {
            ErrorLog.write(ex);
        }
        // The redirect stays outside the try because Response.Redirect ends the response with a
        // ThreadAbortException, which the catch would otherwise log as an error.
        if (signed_in)
        {
            Response.Redirect("~/index.aspx");
        }
    }
}
