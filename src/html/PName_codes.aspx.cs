/*
 * Admin-only page that keeps a list of PCode/PName pairs. The save button inserts a pair through a
 * stored procedure. The show-all button loads every pair into GridView1, and the grid's edit,
 * update, cancel, delete and paging events change or reload that list. Reads go through
 * dbconnect.getData. Update and delete run one SQL batch that changes the row and then selects the
 * whole table, so GetData returns the refreshed list in a single round trip. The cn field is
 * shared by btnSave_Click and GetData, and each sets its connection string before opening it.
 */
using System;
using System.Data;
using System.Configuration;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;


public partial class html_PName_codes : System.Web.UI.Page
{
    string pname, pcode;
    /// <summary>
    /// A page instance lives for one request, so this connection is created per request and only
    /// gets a connection string when a handler needs it.
    /// </summary>
    SqlConnection cn = new SqlConnection();
    protected void Page_Load(object sender, EventArgs e)
    {
        // Any request without an Admin session value is sent to the login page before an event
        // handler runs.
        if (Session["Admin"] == null)
        {
            Response.Redirect("~/index.aspx");
        }
    }

   

    protected void btnSave_Click(object sender, EventArgs e)
    {
        
        // Both values are trimmed, so spaces typed around the name or code are not stored.
        pname = txtPName.Text.Trim();
        pcode = txtPCode.Text.Trim();

        cn.ConnectionString = ConfigurationManager.ConnectionStrings["Project_monitorConnectionString"].ConnectionString;

        SqlCommand cm = new SqlCommand("SpPnamecode", cn);
        cm.CommandType = CommandType.StoredProcedure;

        cm.Parameters.Add("@PName", SqlDbType.VarChar).Value = pname;
        cm.Parameters.Add("@PCode", SqlDbType.VarChar).Value =pcode;
       
        try
        {
            cn.Open();
            cm.ExecuteNonQuery();
            lblInsert.Visible = true;
            lblInsert.Text = "Record inserted successfully";



            // The boxes are cleared only after the insert succeeds, so a failed save keeps the
            // user's input.
            clear();
        }
        catch (Exception ex)
        {
            // The exception goes on to the caller, and the finally block still closes and disposes
            // the connection first.
            throw (ex);
        }
        finally
        {
            cn.Close();
            cn.Dispose();
        }
    }

    public void clear()
    {
        txtPCode.Text = "";
        txtPName.Text = "";
    }
    protected void btnShowAll_Click(object sender, EventArgs e)
    {
        bindgrid();
    }

    private void bindgrid()
    {
        try
        {
            DataTable dt = dbconnect.getData("SELECT PCode,PName from PName_codes order by PCode");

            // An empty table leaves the grid untouched and only shows the message label.
            if (dt.Rows.Count == 0)
            {
                
                lblTest.Visible = true;
                lblTest.Text = "No search found";
            }
            else 
            {
                GridView1.Visible = true;
                GridView1.DataSource = dt;
                GridView1.DataBind();
            }
        }
        catch (Exception c)
        {
            Response.Write(c.Message);
        }

    }

    //---------------Code for Gridview Edit, update, Cancel and delete

    protected void EditCustomer(object sender, GridViewEditEventArgs e)
    {
        // Setting EditIndex alone does not redraw the row; rebinding makes the grid render that
        // row with its edit template.
        GridView1.EditIndex = e.NewEditIndex;
        bindgrid();
    }

    protected void CancelEdit(object sender, GridViewCancelEditEventArgs e)
    {
        GridView1.EditIndex = -1;
        bindgrid();
    }


    protected void UpdateCustomer(object sender, GridViewUpdateEventArgs e)
    {
        // The code comes from a label, so it cannot be edited and serves as the key; only the name
        // text box supplies a new value.
        String code = ((Label)GridView1.Rows[e.RowIndex].FindControl("lblPCode")).Text;
        String name = ((TextBox)GridView1.Rows[e.RowIndex].FindControl("txtPName")).Text;
        SqlCommand cmd = new SqlCommand();
        cmd.CommandType = CommandType.Text;
        cmd.CommandText = @"update PName_codes set PName=@PName where PCode=@PCode; select PCode,PName from PName_codes";
        cmd.Parameters.Add("@PCode", SqlDbType.VarChar).Value = code;
        cmd.Parameters.Add("@PName", SqlDbType.VarChar).Value = name;
        // Resetting EditIndex before binding returns every row to read-only display along with the
        // refreshed data.
        GridView1.EditIndex = -1;
        GridView1.DataSource = GetData(cmd);
        GridView1.DataBind();
    }

    protected void DeleteCustomer(object sender, EventArgs e)
    {
        LinkButton lnkRemove = (LinkButton)sender;
        SqlCommand cmd = new SqlCommand();
        cmd.CommandType = CommandType.Text;
        cmd.CommandText = @"delete from  PName_codes where PCode=@PCode;select PCode,PName from PName_codes";
        // The remove link carries the row's PCode in its CommandArgument.
        cmd.Parameters.Add("@PCode", SqlDbType.VarChar).Value = lnkRemove.CommandArgument;

        GridView1.DataSource = GetData(cmd);
        GridView1.DataBind();

    }





    //Code for Pagination
    protected void OnPaging(object sender, GridViewPageEventArgs e)
    {
        // The data is loaded and bound first, then the new page index is set and the grid is bound
        // again so it shows that page.
        bindgrid();
        GridView1.PageIndex = e.NewPageIndex;
        GridView1.DataBind();
    }


    private DataTable GetData(SqlCommand cmd)
    {
        cn.ConnectionString = ConfigurationManager.ConnectionStrings["Project_monitorConnectionString"].ConnectionString;
        DataTable dt = new DataTable();
        SqlDataAdapter sda = new SqlDataAdapter();
        cmd.CommandType = CommandType.Text;
        cmd.Connection = cn;
        cn.Open();
        try
        {
            sda.SelectCommand = cmd;
            // The update or delete in the batch returns no result set, so Fill loads the rows of
            // the trailing select.
            sda.Fill(dt);
        }
        finally
        {
            cn.Close();
        }
        return dt;
    }
}
