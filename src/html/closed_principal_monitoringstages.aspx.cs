/*
 * Shows purchase-order rows for a principal chosen by the signed-in user, and shows or hides grid
 * columns according to the monitoring stages stored for that principal. On first load Page_Load
 * checks the session and fills the principal drop-down. When a principal is selected, the change
 * handler sets column visibility from the stage ids and then calls BindGrid2 to load the rows. The
 * user_id field is read from Session on every request because page fields don't survive postbacks.
 * A static web method returns a principal's record as DataSet XML, replacing its user_id argument
 * with the session value.
 */
using System;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Data.SqlClient;

public partial class html_closed_principal_monitoringstages : System.Web.UI.Page
{
    /// <summary>
    /// Stays zero until Page_Load sets it, so every query that filters on user_id depends on
    /// Page_Load having run first in the request.
    /// </summary>
    int user_id;
    protected void Page_Load(object sender, EventArgs e)
    {
        try
        {
            // Response.Redirect(string) ends the response by throwing ThreadAbortException, so
            // nothing below runs when either session key is missing. The catch block sees that
            // exception before the runtime rethrows it.
            if (Session["Admin"] == null || Session["User_id"] == null)
            {
                Response.Redirect("~/index.aspx");
            }
            if (!IsPostBack)
            {
                // Must be set before BindPrincipal, whose query filters on it.
                user_id = int.Parse(Session["User_id"].ToString());
                BindPrincipal();

            }
            // Repeated for postbacks so the selection handler and BindGrid2 use the current user's
            // id. A non-numeric session value makes int.Parse throw, which lands in the catch.
            user_id = int.Parse(Session["User_id"].ToString());
        }
        catch (Exception ex)
        {
            ErrorLog.write(ex);
        }
    }

    protected void BindGrid2()
    {
        try
        {
            int princeId;
            // When "-Select-" is chosen, its value is its text, so TryParse leaves princeId at 0
            // and the query filters on Prince_id 0.
            int.TryParse(ddl_PrincipalName.SelectedValue, out princeId);
            DataTable dt = new DataTable();
            // Joins PO details to the principal and client names and formats the date through
            // ufsFormat as showdate. It keeps only Status=1 rows for this user and principal.
            dt = dbconnect.getData("select p.Principal_Name,c.CName as CrName,(SELECT [dbo].[ufsFormat] (ac.Date, 'dd Mmm yyyy')) as showdate ,ac.* from  Add_Customer_PO_Details ac inner join principal_Master p on p.Prince_id=ac.prince_id inner join ClientMaster c on c.CID=ac.Cust_id  where ac.user_id=" + user_id + " and Status=1 and p.Prince_id= " + princeId);
            if (dt.Rows.Count > 0)
            {
                Gr_PO_Details.DataSource = dt;
                Gr_PO_Details.DataBind();
                // For example, three rows give the text "3record found!!!!".
                lbl_no_search.Text = dt.Rows.Count + "record found!!!!";
                Gr_PO_Details.Visible = true;
            }
            else
            {
                lbl_no_search.Text = " No records found!!";
                // Hiding the grid on an empty result keeps the rows bound for a previous principal
                // from showing.
                Gr_PO_Details.Visible = false;
            }
        }
        catch (Exception ex)
        {
            ErrorLog.write(ex);
        }
    }

    protected void BindPrincipal()
        {
            ddl_PrincipalName.Items.Insert(0, new ListItem("-Select-"));
            DataTable dt = new DataTable();
            dt = dbconnect.getData("select prince_id,Principal_Name from Principal_Master where user_id=" + user_id);
            ddl_PrincipalName.Items.Clear();
            ddl_PrincipalName.Items.Insert(0, new ListItem("-Select-"));
            // When the user has no principals, the list holds only the "-Select-" item.
            if (dt.Rows.Count > 0)
            {
                ddl_PrincipalName.DataSource = dt;
                ddl_PrincipalName.DataTextField = "Principal_Name";
                ddl_PrincipalName.DataValueField = "prince_id";
                ddl_PrincipalName.DataBind();
            }
        }

    [System.Web.Services.WebMethod(EnableSession = true)]
    public static string bind_principal_colunm(string user_id,string Prince_id)
    {
        DataSet ds = new DataSet();
        // Without both session keys the method returns the XML of an empty DataSet instead of
        // querying.
        if (HttpContext.Current.Session["Admin"] == null || HttpContext.Current.Session["User_id"] == null)
        {
            return ds.GetXml();
        }
        // The caller's user_id value is overwritten, so the stored procedure always receives the
        // session's user id.
        user_id = HttpContext.Current.Session["User_id"].ToString();
        SqlDataAdapter adp = new SqlDataAdapter();
        DataTable dt = new DataTable();
        adp = new SqlDataAdapter("sp_select_principal", dbconnect.getConnection());
        adp.SelectCommand.CommandType = CommandType.StoredProcedure;
        // Both values are passed as strings and converted to int when the command runs, so a
        // non-numeric Prince_id makes Fill throw.
        adp.SelectCommand.Parameters.Add("@Prince_id", SqlDbType.Int).Value = Prince_id;
        adp.SelectCommand.Parameters.Add("@user_id", SqlDbType.Int).Value = user_id;
        // The table name becomes the element name of each row in the returned XML.
        dt.TableName = "Principal_Master";
        adp.Fill(dt);
        // The table is added only when it has rows, so an unmatched principal yields the same
        // empty-DataSet XML as a missing session.
        if (dt.Rows.Count > 0)
        {
            ds.Tables.Add(dt);
        }
        return ds.GetXml();
    }
    protected void ddl_PrincipalName_seelcted(object sender, EventArgs e)
    {
        try
        {
            // Each flag records that its stage id appeared in an earlier row. This stops a later
            // row with a different id from hiding a column that an earlier row turned on.
            int enqCol = 0, sumCol = 0, CataCol = 0, rfqCol = 0, revCol = 0, StriCol = 0, PurCol = 0, RecCol = 0, OAIssCol = 0, AckCol = 0, LCIssCol = 0, ComExeCol = 0, InsCol = 0;
            int princeId;
            int.TryParse(ddl_PrincipalName.SelectedValue, out princeId);
            string query = "select stages_id  from Monitoring_stages_id  where princ_id=" + princeId + " and user_id=" + user_id;
            DataTable dt1 = new DataTable();
            dt1 = dbconnect.getData(query);
            // If the principal has no stage rows, column visibility stays as it was before this
            // postback.
            if (dt1.Rows.Count > 0)
            {
                // For example, take rows with ids "10" then "14". The first row shows column 21
                // and hides 17 and the other mapped columns. The second row shows 17 and leaves 21
                // visible because enqCol is already 1. Indexes follow the grid's declared column
                // order.
                foreach(DataRow dr in dt1.Rows)
                {
                    string id = dr["stages_id"].ToString();
                    // Ids are compared as strings, so "010" would not match "10".
                    if (id == "10")
                    {
                        Gr_PO_Details.Columns[21].Visible = true;
                        enqCol=1;
                    }
                    else if(enqCol == 0)
                    {
                         Gr_PO_Details.Columns[21].Visible = false;
                    }
                    if (id == "14")
                    {
                        Gr_PO_Details.Columns[17].Visible = true;
                        sumCol = 1;
                    }
                    else if (sumCol == 0)
                    {
                        Gr_PO_Details.Columns[17].Visible = false;
                    }
                    if (id == "15")
                    {
                        Gr_PO_Details.Columns[25].Visible = true;
                        CataCol = 1;
                    }
                    else if (CataCol == 0)
                    {
                        Gr_PO_Details.Columns[25].Visible = false;
                    }
                    if (id == "16")
                    {
                        Gr_PO_Details.Columns[22].Visible = true;
                        rfqCol = 1;
                    }
                    else if (rfqCol == 0)
                    {
                        Gr_PO_Details.Columns[22].Visible = false;
                    }
                    if (id == "17")
                    {
                        Gr_PO_Details.Columns[19].Visible = true;
                        revCol = 1;
                    }
                    else if (revCol == 0)
                    {
                        Gr_PO_Details.Columns[19].Visible = false;
                    }
                    if (id == "18")
                    {
                        Gr_PO_Details.Columns[20].Visible = true;
                        StriCol = 1;
                    }
                    else if (StriCol == 0)
                    {
                        Gr_PO_Details.Columns[20].Visible = false;
                    }
                    if (id == "20")
                    {
                        Gr_PO_Details.Columns[18].Visible = true;
                        PurCol = 1;
                    }
                    else if (PurCol == 0)
                    {
                        Gr_PO_Details.Columns[18].Visible = false;
                    }
                    if (id == "21")
                    {
                        Gr_PO_Details.Columns[15].Visible = true;
                        RecCol = 1;
                    }
                    else if (RecCol == 0)
                    {
                        Gr_PO_Details.Columns[15].Visible = false;
                    }
                    if (id == "22")
                    {
                        Gr_PO_Details.Columns[16].Visible = true;
                        OAIssCol = 1;
                    }
                    else if (OAIssCol == 0)
                    {
                        Gr_PO_Details.Columns[16].Visible = false;
                    }
                    if (id == "23")
                    {
                        Gr_PO_Details.Columns[14].Visible = true;
                        AckCol = 1;
                    }
                    else if (AckCol == 0)
                    {
                        Gr_PO_Details.Columns[14].Visible = false;
                    }
                    if (id == "24")
                    {
                        Gr_PO_Details.Columns[26].Visible = true;
                        LCIssCol = 1;
                    }
                    else if (LCIssCol == 0)
                    {
                        Gr_PO_Details.Columns[26].Visible = false;
                    }
                    if (id == "25")
                    {
                        Gr_PO_Details.Columns[23].Visible = true;
                        ComExeCol = 1;
                    }
                    else if (ComExeCol == 0)
                    {
                        Gr_PO_Details.Columns[23].Visible = false;
                    }
                    if (id == "26")
                    {
                        Gr_PO_Details.Columns[24].Visible = true;
                        InsCol = 1;
                    }
                    else if (InsCol == 0)
                    {
                        Gr_PO_Details.Columns[24].Visible = false;
                    }
                }
            }                

            
            // The grid is bound after visibility is set, so it renders with the chosen columns. It
            // is bound even when no stage rows were found.
            BindGrid2();
            
        }
        catch (Exception ex)
        {
            // Errors are logged and not rethrown, so the page renders with whatever state was
            // reached.
            ErrorLog.write(ex);
        }
    }

}
