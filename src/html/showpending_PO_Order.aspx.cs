/*
 * Lists pending purchase-order entries (Status NULL) for the signed-in user and for a principal
 * chosen in ddlType. On the first load it puts the current month range into hidden fields and a
 * label, and fills the principal list. On every request it reads the user id again and, through
 * bindcust, the employee id and designation, which BindGrid2 needs during postbacks. Choosing a
 * principal reads that principal's configured stage ids, shows the grid column for each stage
 * present and hides the rest, then binds the grid through BindGrid2.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;


public partial class html_showpending_PO_Order :  System.Web.UI.Page
{
    SqlConnection cn = new SqlConnection();

    string to_date = "";
    string start_date = "";
    private string month_no = "";
    private string year = "";
    private string month_sting = "", year_no = "";
    private int user_id;
    /// <summary>
    /// Employee id as text, set by bindcust from the first matching row.
    /// </summary>
    public string EID;
    /// <summary>
    /// Holds the stage ids read by ddlType_SelectedIndexChanged; the grid methods use their own
    /// local tables.
    /// </summary>
    private DataTable dt;
    /// <summary>
    /// Designation of the signed-in employee, set by bindcust and tested by BindGrid2 for the E and
    /// VA branch.
    /// </summary>
    public string Type;

    
    protected void Page_Load(object sender, EventArgs e)
    {
        // A missing Admin or User_id session value sends the visitor to the login page.
        if (Session["Admin"] == null || Session["User_id"] == null)
        {
            Response.Redirect("~/index.aspx");
        }
        // The month range and principal list are set up only on the first request; later postbacks
        // keep them through view state and the hidden fields.
        if (!IsPostBack)
        {
                user_id = int.Parse(Session["User_id"].ToString());
                // to_date is today as dd-MM-yyyy, while start_date below is built without zero
                // padding: in month 3 it reads 1-3- followed by the year.
                to_date = DateTime.Now.ToString("dd-MM-yyyy"); //dd-MM-yyyy
                month_no = System.Convert.ToString(DateTime.Now.Month);
                year = System.Convert.ToString(DateTime.Now.Year);
                year_no = year;
                start_date = 1 + "-" + month_no + "-" + year; 
                // The month and range go into hidden fields so they are posted back with the form
                // on later requests.
                hf_year_no_enquiry.Value = year;
                hf_month_no_enquiry.Value = month_no;
                hf_from_date_enquiry.Value = start_date;
                hf_todate_enquiry.Value = to_date;
                 // find_month expects the unpadded number, so it must run before the padding
                 // below; given 03 it would return an empty string.
                 month_sting = find_month(month_no);
                if (month_no == "11" || month_no == "12" || month_no == "10")
                {
                }
                else
                {
                    // Months 1 to 9 get a leading zero, so 3 becomes 03; 10, 11 and 12 already
                    // have two digits.
                    month_no = "0" + month_no;
                }
            
                lblCurrentMonth.Text = month_sting + " " + year_no;
                lbl_no_search.Text = "";
                BindPrincipal();
        }
         // These run on postbacks too, because fields start empty on each request, and the
         // SelectedIndexChanged handler runs after Page_Load and needs user_id and Type.
         user_id = int.Parse(Session["User_id"].ToString());
         bindcust();
    }
    protected void bindcust()
    {
        try
        {
            DataTable dt = new DataTable();
            // The employee is found by joining the login row from Session RowId, with single
            // quotes doubled inside the literal, to EmployeeMaster by user name; only the first
            // matching row sets EID and Type.
            dt = dbconnect.getData("select e.eid,e.ECode,e.EName,e.Designation from EmployeeMaster e inner join AdminSignin as a on a.Username=e.EUname and a.rowid='" + Session["RowId"].ToString().Replace("'", "''") + "' and a.user_id=" + user_id + "");
            if (dt.Rows.Count > 0)
            {
                EID = dt.Rows[0]["eid"].ToString();
                Type = dt.Rows[0]["Designation"].ToString();
            }
        }
        catch (Exception ex)
        {
            ErrorLog.write(ex);
        }
    }

     protected void BindPrincipal()
    {
        DataTable dt = new DataTable();
        dt = dbconnect.getData("select prince_id,Principal_Name from Principal_Master where user_id=" + user_id + "");
        // The -Select- item's value equals its text, and whether it survives DataBind depends on
        // the list's AppendDataBoundItems setting; with no principals nothing is bound.
        ddlType.Items.Insert(0, new ListItem("-Select-"));
        if (dt.Rows.Count > 0)
        {
            ddlType.DataSource = dt;
            ddlType.DataTextField = "Principal_Name";
            ddlType.DataValueField = "prince_id";
            ddlType.DataBind();
        }
        
    }



     protected void BindGrid2()
     {
       
         try
         {
             DataTable dt = new DataTable();
             // arr_city is always empty here, so the city filter is left out and this branch runs
             // the same query as the other one.
             if (Type == "E" || Type == "VA")
             {
                 string arr_city = "";

                 // Status is NULL keeps only entries that are still pending, joined to their
                 // principal and client names.
                 dt = dbconnect.getData("select p.Principal_Name,c.CName as CrName,(SELECT [dbo].[ufsFormat] (ac.Date, 'dd Mmm yyyy')) as showdate ,ac.* from  Add_Customer_PO_Details ac inner join principal_Master p on p.Prince_id=ac.prince_id inner join ClientMaster c on c.CID=ac.Cust_id  where ac.user_id=" + user_id + " and ac.prince_id=" + int.Parse(ddlType.SelectedValue) + (arr_city == "" ? "" : " and c.CrCity in(" + arr_city + ")") + " and Status is NULL");
               
             }
             else
             {
                 dt = dbconnect.getData("select p.Principal_Name,c.CName as CrName,(SELECT [dbo].[ufsFormat] (ac.Date, 'dd Mmm yyyy')) as showdate ,ac.* from  Add_Customer_PO_Details ac inner join principal_Master p on p.Prince_id=ac.prince_id inner join ClientMaster c on c.CID=ac.Cust_id  where ac.user_id=" + user_id + " and ac.prince_id=" + int.Parse(ddlType.SelectedValue) + " and Status is NULL" );

             }
             if (dt.Rows.Count > 0)
             { 
                 Panel2.Visible = true;
                 Gr_PO_Details.Visible = true;
                 Gr_PO_Details.DataSource = dt;
                 Gr_PO_Details.DataBind();
                 
                 lbl_no_search.Text=dt.Rows.Count +" records found!!";
                
             } 
                    else                
                    {
                        // With no rows the grid and its panel are hidden, and the label says so.
                        Gr_PO_Details.Visible = false;
                        Panel2.Visible = false;
                        lbl_no_search.Text = " No records found!!";
                    }
         }
         catch (Exception ex)
         {
             ErrorLog.write(ex);
         }
     }

     protected void ddlType_SelectedIndexChanged(object sender, EventArgs e)
     {
         try
         {
             // One flag per stage column; once a row has shown a column, its flag stops later rows
             // from hiding it again.
             int enqCol = 0;
             int sumCol = 0;
             int CataCol = 0;
             int rfqCol = 0;
             int revCol = 0;
             int StriCol = 0;
             int PurCol = 0;
             int RecCol = 0;
             int OAIssCol = 0;
             int AckCol = 0;
             int LCIssCol = 0;
             int ComExeCol = 0;
             int InsCol = 0;
             // int.Parse fails on the -Select- item, whose value is its text, and the catch logs
             // the error before any column changes.
             string query1 = "select stages_id  from Monitoring_stages_id  where princ_id=" + int.Parse(ddlType.SelectedValue) + " and user_id=" + user_id + "";
             dt = new DataTable();
             dt = dbconnect.getData(query1);
             if (dt.Rows.Count > 0)
             {
                 // A column ends up visible only if some row has its stage id, whatever the row
                 // order. For example, rows 14 then 10 show column 17 and hide column 21 on the
                 // first row, then the second row shows column 21.
                 foreach (DataRow dr in dt.Rows)
                 {


                     string stages_id = dr["stages_id"].ToString();
                     // Stage 10 maps to column 21, and the blocks below map 14 to 17, 15 to 25, 16
                     // to 22, 17 to 19, 18 to 20, 20 to 18, 21 to 15, 22 to 16, 23 to 14, 24 to
                     // 26, 25 to 23 and 26 to 24. The grid needs at least 27 columns for these
                     // indexes, and columns 0 to 13 are never touched here.
                     if (stages_id == "10")
                     {
                         Gr_PO_Details.Columns[21].Visible = true;
                         enqCol = 1; 
                     }
                     else
                     {
                         if (enqCol == 0)
                         {
                             Gr_PO_Details.Columns[21].Visible = false;
                         }
                     }

                     if (stages_id == "14")
                     {
                         Gr_PO_Details.Columns[17].Visible = true;
                         sumCol = 1; 
                     }
                     else
                     {
                         if (sumCol == 0)
                         {
                             Gr_PO_Details.Columns[17].Visible = false;
                         }
                     }

                     if (stages_id == "15")
                     {
                         Gr_PO_Details.Columns[25].Visible = true;
                         CataCol = 1;
                     }
                     else
                     {
                         if (CataCol == 0)
                         {
                             Gr_PO_Details.Columns[25].Visible = false;
                         }
                     }
                     

                     if (stages_id == "16")
                     {
                         Gr_PO_Details.Columns[22].Visible = true;
                         rfqCol = 1;
                     }
                     else
                     {
                         if (rfqCol == 0)
                         {
                             Gr_PO_Details.Columns[22].Visible = false;
                         }
                     }

                     if (stages_id == "17")
                     {
                         Gr_PO_Details.Columns[19].Visible = true;
                         revCol = 1;
                     }
                     else
                     {
                         if (revCol == 0)
                         {
                             Gr_PO_Details.Columns[19].Visible = false;
                         }
                     }
                     if (stages_id == "18")
                     {
                         Gr_PO_Details.Columns[20].Visible = true;
                         StriCol = 1;
                     }
                     else
                     {
                         if (StriCol == 0)
                         {
                             Gr_PO_Details.Columns[20].Visible = false;
                         }
                     }
                     if (stages_id == "20")
                     {
                         Gr_PO_Details.Columns[18].Visible = true;
                         PurCol = 1;
                     }
                     else
                     {
                         if (PurCol == 0)
                         {
                             Gr_PO_Details.Columns[18].Visible = false;
                         }
                     }

                     if (stages_id == "21")
                     {
                         Gr_PO_Details.Columns[15].Visible = true;
                         RecCol = 1;
                     }
                     else
                     {
                         if (RecCol == 0)
                         {
                             Gr_PO_Details.Columns[15].Visible = false;
                         }
                     }
                     if (stages_id == "22")
                     {
                         Gr_PO_Details.Columns[16].Visible = true;
                         OAIssCol = 1;
                     }
                     else
                     {
                         if (OAIssCol == 0)
                         {
                             Gr_PO_Details.Columns[16].Visible = false;
                         }
                     }
                     if (stages_id == "23")
                     {
                         Gr_PO_Details.Columns[14].Visible = true;
                         AckCol = 1;
                     }
                     else
                     {
                         if (AckCol == 0)
                         {
                             Gr_PO_Details.Columns[14].Visible = false;
                         }
                     }
                     if (stages_id == "24")
                     {
                         Gr_PO_Details.Columns[26].Visible = true;
                         LCIssCol = 1;
                     }
                     else
                     {
                         if (LCIssCol == 0)
                         {
                             Gr_PO_Details.Columns[26].Visible = false;
                         }
                     }
                     if (stages_id == "25")
                     {
                         Gr_PO_Details.Columns[23].Visible = true;
                         ComExeCol = 1;
                     }
                     else
                     {
                         if (ComExeCol == 0)
                         {
                             Gr_PO_Details.Columns[23].Visible = false;
                         }
                     }
                     if (stages_id == "26")
                     {
                         Gr_PO_Details.Columns[24].Visible = true;
                         InsCol = 1;
                     }
                     else
                     {
                         if (InsCol == 0)
                         {
                             Gr_PO_Details.Columns[24].Visible = false;
                         }
                     }
                 }
                 BindGrid2();
                 // Panel2 is made visible after BindGrid2, so when no orders are found the panel
                 // shows again with the grid hidden inside it.
                 Panel2.Visible = true;
             }
             else
             {
                 // With no configured stages, the columns keep the visibility they already had.
                 BindGrid2();
             }
         }
         catch (Exception ex)
         {
             ErrorLog.write(ex);
         }
     }

     /// <summary>
     /// Maps the unpadded strings 1 to 12 to English month names; anything else, such as 03 or 13,
     /// returns an empty string.
     /// </summary>
     public string find_month(string monthnumber)
    {
        string month = "";
        if (monthnumber == "1")
        {
            month = "January";
        }
        else if (monthnumber == "2")
        {
            month = "February";
        }
        else if (monthnumber == "3")
        {
            month = "March";
        }
        else if (monthnumber == "4")
        {
            month = "April";
        }
        else if (monthnumber == "5")
        {
            month = "May";
        }
        else if (monthnumber == "6")
        {
            month = "June";
        }
        else if (monthnumber == "7")
        {
            month = "July";
        }
        else if (monthnumber == "8")
        {
            month = "August";
        }
        else if (monthnumber == "9")
        {
            month = "September";
        }
        else if (monthnumber == "10")
        {
            month = "October";
        }
        else if (monthnumber == "11")
        {
            month = "November";
        }
        else if (monthnumber == "12")
        {
            month = "December";
        }
        return month;
    }

     
     
}
