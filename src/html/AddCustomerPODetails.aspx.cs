/*
 * Records, lists, edits and closes customer purchase-order details filed under a principal and a
 * customer, all limited to the signed-in user id taken from session. On first load Page_Load fills
 * the customer, principal and close-reason dropdowns. On every request it re-reads the user id and
 * calls bindcust, so user_id, EID and Type are set before any click handler runs. btnSubmit both
 * inserts and updates, choosing by its own Text. edit_Click loads a record into the form, puts its
 * PO id in hf_edit and switches that Text to "Update". BindGrid2 lists open records for the chosen
 * principal, and closing runs lnkclose_Click, then the modal popup, then
 * btn_yes_delete_close_Click.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Configuration;
using System.Data.SqlClient;
using System.Data;

public partial class html_AddCustomerPODetails : System.Web.UI.Page
{
    /// <summary>
    /// Session user id, rebuilt on every request in Page_Load. Until then it stays 0, and each
    /// query and stored procedure on this page filters by it.
    /// </summary>
    int user_id = 0;
    /// <summary>
    /// Connection shared by btnSubmit_Click and update_monitoringstages_ref_close. Each of them
    /// assigns the connection string from configuration before opening it and closes it again in
    /// its catch.
    /// </summary>
    SqlConnection cn = new SqlConnection();
    /// <summary>
    /// Adapter used only by bind_enquiry_end_status.
    /// </summary>
    SqlDataAdapter adt = null;
    /// <summary>
    /// Shared table that both bind_customer_dropdown and bind_enquiry_end_status overwrite; the
    /// other methods use local tables of the same name.
    /// </summary>
    DataTable dt;
    string PID = "";
    /// <summary>
    /// Employee id of the signed-in admin, set by bindcust; it keeps its previous value, null on a
    /// fresh page instance, when no employee row matches.
    /// </summary>
    public string EID;
    /// <summary>
    /// PO id of the record being closed. Page fields are rebuilt on each request, so between
    /// showing the popup and confirming it the id travels in HiddenField_close, not in this field.
    /// </summary>
    string report_id = "";
    public string area;
    /// <summary>
    /// Designation of the signed-in employee from bindcust. BindGrid2 compares it with "E" and "VA"
    /// to choose its query.
    /// </summary>
    public string Type;

    protected void Page_Load(object sender, EventArgs e)
    {
        // Both session keys must exist. Response.Redirect with only a URL ends the response, so
        // nothing below runs for a signed-out visitor.
        if (Session["Admin"] == null || Session["User_id"] == null)
        {
            Response.Redirect("~/index.aspx");
        }
        // Dropdowns are bound only on the first load, so on postbacks the user's selections are
        // still there when click handlers read them.
        if (!IsPostBack)
        {
            // user_id has to be set before the calls below because each of them puts it into its
            // query; for example, session User_id "7" gives user_id 7.
            user_id = Convert.ToInt32(Session["User_id"].ToString());
            bindcust();
            hf_user_id.Value = user_id.ToString();
             bind_customer_dropdown();
            // The grid panel stays hidden until BindGrid2 finds rows.
            Panel2.Visible = false;
            BindPrincipal();
            bind_enquiry_end_status();
        }       
        // Repeated on every request, postbacks included, because page fields start fresh each
        // time. On the first load bindcust therefore runs twice.
        user_id = Convert.ToInt32(Session["User_id"].ToString());
        hf_user_id.Value = user_id.ToString();
        bindcust();
    }
    /// <summary>
    /// Finds the employee whose username matches the admin sign-in row for the session RowId and
    /// the current user_id, and copies the first match's eid and Designation into EID and Type. A
    /// missing RowId makes ToString throw; the exception is logged and both fields stay as they
    /// were.
    /// </summary>
    protected void bindcust()
    {
        try
        {
            SqlDataAdapter adt1 = new SqlDataAdapter("select e.eid,e.ECode,e.EName,e.Designation from EmployeeMaster e inner join AdminSignin as a on a.Username=e.EUname and a.rowid=@rowid and a.user_id=" + user_id, dbconnect.getConnection());
            adt1.SelectCommand.Parameters.AddWithValue("@rowid", Session["RowId"].ToString());
            DataTable dt1 = new DataTable();
            adt1.Fill(dt1);
            if (dt1.Rows.Count > 0)
            {
                EID = dt1.Rows[0]["eid"].ToString();
                Type = dt1.Rows[0]["Designation"].ToString();
            }
        }
        catch (Exception ex)
        {
            ErrorLog.write(ex);
        }
    }
    /// <summary>
    /// Fills the principal dropdown with the current user's principals, keeping "-Select-" as the
    /// first entry. BindGrid2 treats that entry as no choice made.
    /// </summary>
    protected void BindPrincipal()
    {    
        ddl_PrincipalName.Items.Insert(0,new ListItem("-Select-"));
        DataTable dt = new DataTable();
        dt = dbconnect.getData("select prince_id,Principal_Name from Principal_Master where user_id=" + user_id);
        // Clearing here throws away the entry inserted above and anything from an earlier bind, so
        // calling this again does not duplicate items.
        ddl_PrincipalName.Items.Clear();
        ddl_PrincipalName.Items.Insert(0, new ListItem("-Select-"));
        if (dt.Rows.Count > 0)
        {
            ddl_PrincipalName.DataSource = dt;
            ddl_PrincipalName.DataTextField = "Principal_Name";
            ddl_PrincipalName.DataValueField = "prince_id";
            ddl_PrincipalName.DataBind();
        }
    }
    /// <summary>
    /// Page method that client script can call. It runs sp_select_principal for the given principal
    /// id and the session user id and returns the result as DataSet XML.
    /// </summary>
    [System.Web.Services.WebMethod]
    public static string bind_principal_colunm(string user_id, string Prince_id)
    {
        DataSet ds = new DataSet();
        SqlDataAdapter adt = new SqlDataAdapter();
        DataTable dt = new DataTable();
        adt = new SqlDataAdapter("sp_select_principal", dbconnect.getConnection());
        adt.SelectCommand.CommandType = CommandType.StoredProcedure;
        // The string id becomes an Int parameter and is converted when the command runs; text that
        // is not a number throws, and nothing here catches it.
        adt.SelectCommand.Parameters.Add("@Prince_id", SqlDbType.Int).Value = Prince_id;
        // The user id comes from the session, read through HttpContext because a static method has
        // no page instance.
        adt.SelectCommand.Parameters.Add("@user_id", SqlDbType.Int).Value = Convert.ToInt32(HttpContext.Current.Session["User_id"]);
        // Naming the table sets the element name for its rows in the returned XML.
        dt.TableName = "Principal_Master";
        adt.Fill(dt);
        // With no rows the table is left out, and the caller gets the XML of an empty DataSet.
        if (dt.Rows.Count > 0)
        {
            ds.Tables.Add(dt);
        }
        return ds.GetXml();
    }
    /// <summary>
    /// Fills the customer dropdown with distinct customer names and ids for the current user,
    /// sorted by name, after the "-Select-" entry. The result is also left in the shared dt field.
    /// </summary>
    public void bind_customer_dropdown()
    {
        ddlCrName.Items.Clear();
        ddlCrName.Items.Insert(0, new ListItem("-Select-"));
        dt = dbconnect.getData(" SELECT distinct CName as CrName,CID from ClientMaster where user_id="+user_id +"  order by CrName");
        ddlCrName.DataTextField = "CrName";
        ddlCrName.DataValueField = "CID";
        ddlCrName.DataSource = dt;
        ddlCrName.DataBind();
    }
    protected void btnSubmit_Click(object sender, EventArgs e)
    {
        try
        {            
            // "Submit" inserts a new record. edit_Click switches the text to "Update" after
            // loading a record, and the update branch switches it back.
            if (btnSubmit.Text == "Submit")
            {
                pnlAddNew.Visible = true;
                cn.ConnectionString = ConfigurationManager.ConnectionStrings["Project_monitorConnectionString"].ConnectionString;
                SqlCommand cmd = new SqlCommand("sp_Customer_PO_Details_inasert", cn);
                cmd.CommandType = CommandType.StoredProcedure;                
                // Selected values go into Int parameters. If "-Select-" is still chosen,
                // converting the value fails when the command runs, and the catch shows "Record
                // not saved".
                cmd.Parameters.Add("@Prince_id", SqlDbType.Int).Value = ddl_PrincipalName.SelectedValue;
                cmd.Parameters.Add("@Cust_id", SqlDbType.Int).Value = ddlCrName.SelectedValue;
                cmd.Parameters.Add("@Address", SqlDbType.VarChar).Value = txtAddress.Text;
                // Dates are sent as plain text in this branch, so converting them is left to the
                // stored procedure.
                cmd.Parameters.Add("@Date", SqlDbType.VarChar).Value = txtdatecust.Text;
                cmd.Parameters.Add("@Date_Of_Place_Order", SqlDbType.VarChar).Value = txtdateorder.Text;
                cmd.Parameters.Add("@unit_Details", SqlDbType.VarChar).Value = txtunitdetail.Text;
                cmd.Parameters.Add("@Qty", SqlDbType.VarChar).Value = txtqty.Text;
                cmd.Parameters.Add("@payment_Terms", SqlDbType.VarChar).Value = txtpayterm.Text;
                cmd.Parameters.Add("@Advance_Payment", SqlDbType.VarChar).Value = txtadvpay.Text;
                cmd.Parameters.Add("@Delivery_Date", SqlDbType.VarChar).Value = txtdiliverydate.Text;
                cmd.Parameters.Add("@Balance_Payment", SqlDbType.VarChar).Value = txtbalpay.Text;
                cmd.Parameters.Add("@PBG_CG", SqlDbType.VarChar).Value = txtpbg.Text;
                cmd.Parameters.Add("@Remark", SqlDbType.VarChar).Value = txtremark.Text;
                cmd.Parameters.Add("@Cust_PO_No", SqlDbType.VarChar).Value = txtcustpo.Text;
                cmd.Parameters.Add("@Drawings_EC", SqlDbType.VarChar).Value = txtdraw.Text;
                cmd.Parameters.Add("@EC_Activity", SqlDbType.VarChar).Value = txtECActi.Text;
                cmd.Parameters.Add("@Comimssionin_Activity", SqlDbType.VarChar).Value = txtcoommiss.Text;
                cmd.Parameters.Add("@Pre_Commissioning_Act", SqlDbType.VarChar).Value = txtprecommiss.Text;
                cmd.Parameters.Add("@Balance_Payment2", SqlDbType.VarChar).Value = txtbalpayment2.Text;
                cmd.Parameters.Add("@Manual_Drawings", SqlDbType.VarChar).Value = txtmanuDraw.Text;
                cmd.Parameters.Add("@CForm_Date", SqlDbType.VarChar).Value = txtcForm.Text;
                cmd.Parameters.Add("@CForm_Recieved", SqlDbType.VarChar).Value = txtCFormReciv.Text;
                cmd.Parameters.Add("@OA_PI", SqlDbType.VarChar).Value = txtOADraw.Text;
                cmd.Parameters.Add("@Installation_Act", SqlDbType.VarChar).Value = txtinstall.Text;
                cmd.Parameters.Add("@OA", SqlDbType.VarChar).Value = txtOA.Text;
                cmd.Parameters.Add("@unit_Receipt_Date", SqlDbType.VarChar).Value = txtunitrecip.Text;
                cmd.Parameters.Add("@IBR_Folder_Calculation", SqlDbType.VarChar).Value = txtIBR.Text;
                cmd.Parameters.Add("@user_id", SqlDbType.Int).Value = user_id;                
                cn.Open();
                cmd.ExecuteNonQuery();
                cn.Close();
                // After an insert the form is emptied but the grid is not rebound; the user sees
                // the new row after pressing show.
                lblInsert.Text = "Record inserted successfully";
                Clear();
                hf_show_from.Value = "showAll";
                lbl_no_search.Text = "";
            }
            else if (btnSubmit.Text == "Update")
            {
                cn.ConnectionString = ConfigurationManager.ConnectionStrings["Project_monitorConnectionString"].ConnectionString;
                SqlCommand cmd = new SqlCommand("sp_Customer_PO_Details_update", cn);
                cmd.CommandType = CommandType.StoredProcedure;
                // hf_edit holds the PO id that edit_Click stored when the record was loaded.
                cmd.Parameters.Add("@PO_id", SqlDbType.Int).Value = hf_edit.Value;
                // Principal and customer are not parameters of the update; only the PO id, the
                // text fields and the user id are sent.
                cmd.Parameters.Add("@Address", SqlDbType.VarChar).Value = txtAddress.Text;
                // This date is typed DateTime here, unlike the insert, so the text must convert to
                // a date when the command runs or the catch is taken.
                cmd.Parameters.Add("@Date", SqlDbType.DateTime).Value = txtdatecust.Text;
                cmd.Parameters.Add("@Date_Of_Place_Order", SqlDbType.VarChar).Value = txtdateorder.Text;
                cmd.Parameters.Add("@unit_Details", SqlDbType.VarChar).Value =txtunitdetail.Text;
                cmd.Parameters.Add("@Qty", SqlDbType.VarChar).Value =txtqty.Text;
                cmd.Parameters.Add("@payment_Terms", SqlDbType.VarChar).Value = txtpayterm.Text;
                cmd.Parameters.Add("@Advance_Payment", SqlDbType.VarChar).Value = txtadvpay.Text;
                cmd.Parameters.Add("@Delivery_Date", SqlDbType.VarChar).Value = txtdiliverydate.Text;
                cmd.Parameters.Add("@Balance_Payment", SqlDbType.VarChar).Value = txtbalpay.Text;
                cmd.Parameters.Add("@PBG_CG", SqlDbType.VarChar).Value =txtpbg.Text;
                cmd.Parameters.Add("@Remark", SqlDbType.VarChar).Value = txtremark.Text;
                cmd.Parameters.Add("@Cust_PO_No", SqlDbType.VarChar).Value = txtcustpo.Text;
                cmd.Parameters.Add("@Drawings_EC", SqlDbType.VarChar).Value = txtdraw.Text;
                cmd.Parameters.Add("@EC_Activity", SqlDbType.VarChar).Value = txtECActi.Text;
                cmd.Parameters.Add("@Comimssionin_Activity", SqlDbType.VarChar).Value = txtcoommiss.Text;
                cmd.Parameters.Add("@Pre_Commissioning_Act", SqlDbType.VarChar).Value = txtprecommiss.Text;
                cmd.Parameters.Add("@Balance_Payment2", SqlDbType.VarChar).Value = txtbalpayment2.Text;
                cmd.Parameters.Add("@Manual_Drawings", SqlDbType.VarChar).Value = txtmanuDraw.Text;
                cmd.Parameters.Add("@CForm_Date", SqlDbType.VarChar).Value = txtcForm.Text;
                cmd.Parameters.Add("@CForm_Recieved", SqlDbType.VarChar).Value = txtCFormReciv.Text;
                cmd.Parameters.Add("@OA_PI", SqlDbType.VarChar).Value = txtOADraw.Text;
                cmd.Parameters.Add("@Installation_Act", SqlDbType.VarChar).Value = txtinstall.Text;
                cmd.Parameters.Add("@OA", SqlDbType.VarChar).Value = txtOA.Text;
                cmd.Parameters.Add("@unit_Receipt_Date", SqlDbType.VarChar).Value = txtunitrecip.Text;
                cmd.Parameters.Add("@IBR_Folder_Calculation", SqlDbType.VarChar).Value = txtIBR.Text;
                cmd.Parameters.Add("@user_id", SqlDbType.Int).Value = user_id;
                cn.Open();
                cmd.ExecuteNonQuery();
                cn.Close();
                lblInsert.Text = "Record Updeted successfully";
                Clear();
                // Returning to "Submit" makes the next click insert instead of updating the same
                // PO id again.
                btnSubmit.Text = "Submit";
                // Rebinds so the grid shows the edited values.
                BindGrid2();
                hf_show_from.Value = "showAll";
                pnlAddNew.Visible = true;
            }
        }
        catch (Exception Ex)
        {
            // Closing a connection that is already closed, or was never opened, does nothing, so
            // this is harmless whichever line failed.
            cn.Close();
            lblInsert.Text = "Record not saved";
            ErrorLog.write(Ex);
        }
    }
    /// <summary>
    /// Empties every input and the customer selection. The principal choice and hf_edit are left as
    /// they are, so the mode still depends only on btnSubmit's text.
    /// </summary>
    private void Clear()
    {
        txtIBR.Text = ""; txtAddress.Text =""; txtECActi.Text = ""; txtdiliverydate.Text = ""; txtinstall.Text = ""; ddlCrName.ClearSelection(); txtmanuDraw.Text = ""; txtOA.Text = ""; txtOADraw.Text = "";
            txtpayterm.Text = ""; txtpbg.Text = ""; txtprecommiss.Text = ""; txtqty.Text = ""; txtremark.Text = ""; txtunitdetail.Text = ""; txtunitrecip.Text = "";  txtbalpayment2.Text = "";
            txtbalpay.Text = ""; txtadvpay.Text = ""; txtcForm.Text = ""; txtCFormReciv.Text = ""; txtcustpo.Text = ""; txtIBR.Text = ""; txtdraw.Text = ""; txtdateorder.Text = "";txtdatecust.Text="";
            txtcoommiss.Text = "";
            
    }
    protected void btnshow_Click(object sender, EventArgs e)
    {
        try
        {
            // Sets the same hidden marker that the insert and update paths set before the grid is
            // bound.
            hf_show_from.Value = "showAll";
            BindGrid2();
          lblInsert.Text="";
        }
        catch (Exception Ex)
        {
            ErrorLog.write(Ex);
        }
    }
    /// <summary>
    /// Lists open records, those with a NULL Status, for the current user and the selected
    /// principal. Each row gets principal and customer names and a formatted showdate, and the grid
    /// shows only the stage columns set up for that principal.
    /// </summary>
    protected void BindGrid2()
    {
        try
        {
            DataTable dt = new DataTable();
            // The placeholder entry means no principal is chosen, so the method shows the
            // no-records message and skips the query.
            if (ddl_PrincipalName.SelectedItem.Text == "-Select-")
            {
                Panel2.Visible = false;
                lbl_no_search.Text = " No records found!!";
            }
            
            else 
            {
                // Designations "E" and "VA" use the first query. Any other value, including null
                // when bindcust found no employee, uses the DISTINCT query.
                if (Type == "E" || Type=="VA")
                {
                    string arr_city = "";
                    dt = dbconnect.getData("select p.Principal_Name,c.CName as CrName, (SELECT [dbo].[ufsFormat] (ac.Date, 'dd Mmm yyyy')) as showdate ,ac.* from  Add_Customer_PO_Details ac inner join principal_Master p on p.Prince_id=ac.prince_id inner join ClientMaster c on c.CID=ac.Cust_id  where ac.user_id=" + user_id + " and ac.prince_id=" + Convert.ToInt32(ddl_PrincipalName.SelectedValue) + (arr_city == "" ? "" : " and c.CrCity in(" + arr_city + ")") + "  and  Status is NULL");
                }
                else
                {
                    dt = dbconnect.getData("select distinct p.Principal_Name,c.CName as  CrName, (SELECT [dbo].[ufsFormat] (ac.Date, 'dd Mmm yyyy')) as showdate ,ac.* from  Add_Customer_PO_Details ac inner join principal_Master p on p.Prince_id=ac.prince_id inner join ClientMaster c on c.CID=ac.Cust_id  where ac.user_id=" + user_id + " and ac.prince_id=" + Convert.ToInt32(ddl_PrincipalName.SelectedValue) + " and  Status is NULL");
                }
                // Stage columns are set only when records exist; with no rows the panel is simply
                // hidden.
                if (dt.Rows.Count > 0)
                {
                    // Each flag marks that its stage id was already seen in the loop, so a later
                    // row cannot hide a column an earlier row showed.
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

                    DataTable dt3 = new DataTable();
                    // Stage ids set up for this principal and user decide which of grid columns 14
                    // to 26 are visible.
                    string stages_qr = "select distinct stages_id  from Monitoring_stages_id  where princ_id=" + Convert.ToInt32(ddl_PrincipalName.SelectedValue) + " and user_id=" + user_id;
                    dt3 = new DataTable();
                    dt3 = dbconnect.getData(stages_qr);

                    // With no stage rows the loop never runs, and every column keeps the
                    // visibility it already had.
                    if (dt3.Rows.Count > 0)
                    {
                        // Each row shows the column for its own stage and hides any column whose
                        // stage has not been seen yet. For example, rows "14" then "10": the first
                        // shows column 17 and hides 21. The second shows 21, and 17 stays visible
                        // because sumCol is 1.
                        foreach (DataRow dr in dt3.Rows)
                        {
                            string stages_id = dr["stages_id"].ToString();
                           
                            // The mapping from stage id to column is 10→21, 14→17, 15→25, 16→22,
                            // 17→19, 18→20, 20→18, 21→15, 22→16, 23→14, 24→26, 25→23, 26→24. Any
                            // other id changes nothing.
                            if (stages_id == "10")
                            {
                                Gr_PO_Details.Columns[21].Visible = true;
                                enqCol = 1;
                            }
                            else if (enqCol == 0)
                            {
                                Gr_PO_Details.Columns[21].Visible = false;
                            }
                            if (stages_id == "14")
                            {
                                Gr_PO_Details.Columns[17].Visible = true;
                                sumCol = 1;
                            }
                            else if (sumCol == 0)
                            {
                                Gr_PO_Details.Columns[17].Visible = false;
                            }
                            if (stages_id == "15")
                            {
                                Gr_PO_Details.Columns[25].Visible = true;
                                CataCol = 1;
                            }
                            else if (CataCol == 0)
                            {
                                Gr_PO_Details.Columns[25].Visible = false;
                            }
                            if (stages_id == "16")
                            {
                                Gr_PO_Details.Columns[22].Visible = true;
                                rfqCol = 1;
                            }
                            else if (rfqCol == 0)
                            {
                                Gr_PO_Details.Columns[22].Visible = false;
                            }
                            
                            if (stages_id == "17")
                            {
                                Gr_PO_Details.Columns[19].Visible = true;
                                revCol = 1;
                            }
                            else if (revCol == 0)
                            {
                                Gr_PO_Details.Columns[19].Visible = false;
                            }
                            if (stages_id == "18")
                            {
                                Gr_PO_Details.Columns[20].Visible = true;
                                StriCol = 1;
                            }
                            else if (StriCol == 0)
                            {
                                Gr_PO_Details.Columns[20].Visible = false;
                            }
                            if (stages_id == "20")
                            {
                                Gr_PO_Details.Columns[18].Visible = true;
                                PurCol = 1;
                            }
                            else if (PurCol == 0)
                            {
                                Gr_PO_Details.Columns[18].Visible = false;
                            }
                            if (stages_id == "21")
                            {
                                Gr_PO_Details.Columns[15].Visible = true;
                                RecCol = 1;
                            }
                            else if (RecCol == 0)
                            {
                                Gr_PO_Details.Columns[15].Visible = false;
                            }
                            
                            if (stages_id == "22")
                            {
                                Gr_PO_Details.Columns[16].Visible = true;
                                OAIssCol = 1;
                            }
                            else if (OAIssCol == 0)
                            {
                                Gr_PO_Details.Columns[16].Visible = false;
                            }
                            if (stages_id == "23")
                            {
                                Gr_PO_Details.Columns[14].Visible = true;
                                AckCol = 1;
                            }
                            else if (AckCol == 0)
                            {
                                Gr_PO_Details.Columns[14].Visible = false;
                            }
                            if (stages_id == "24")
                            {
                                Gr_PO_Details.Columns[26].Visible = true;
                                LCIssCol = 1;
                            }
                            else if (LCIssCol == 0)
                            {
                                Gr_PO_Details.Columns[26].Visible = false;
                            }
                            if (stages_id == "25")
                            {
                                Gr_PO_Details.Columns[23].Visible = true;
                                ComExeCol = 1;
                            }
                            else if (ComExeCol == 0)
                            {
                                Gr_PO_Details.Columns[23].Visible = false;
                            }
                            if (stages_id == "26")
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
                    // Binding comes after the visibility pass, so the grid is rendered with the
                    // final column set. With 3 rows the label reads "3 records found!!".
                    Panel2.Visible = true;
                    Gr_PO_Details.DataSource = dt;
                    Gr_PO_Details.DataBind();
                    lbl_no_search.Text = dt.Rows.Count + " records found!!";
                }
                else
                {
                    Panel2.Visible = false;
                    lbl_no_search.Text = " No records found!!";
                }
            }
                
        }
        catch (Exception ex)
        {
            // Failures such as a non-numeric principal value are logged only; the panel and label
            // keep their earlier state.
            ErrorLog.write(ex);
        }
    }

    #region DELETE BUTTON
    /// <summary>
    /// Opens the close popup for one row. It refreshes the reason list, takes the PO id from the
    /// link's CommandArgument and keeps it in HiddenField_close for the confirm click.
    /// </summary>
    protected void lnkclose_Click(object sender, EventArgs e)
    {
        try
        {
            bind_enquiry_end_status();
            LinkButton butt = (LinkButton)sender;
            report_id = butt.CommandArgument;
            HiddenField_close.Value = report_id;
            ModalPopupExtende11.Show();
        }
        catch (Exception ex)
        {
            ErrorLog.write(ex);
        }
    }
    /// <summary>
    /// Fills the close-reason dropdown from sp_bind_dropdown_enquiry_end_status for the current
    /// user, with status value 5, after a "-Select-" entry. When nothing comes back it shows a
    /// message asking for reasons to be added first.
    /// </summary>
    public void bind_enquiry_end_status()
    {
        try
        {
            ddl_delete_close_reason.Items.Clear();
            ddl_delete_close_reason.Items.Insert(0, new ListItem("-Select-"));
            adt = new SqlDataAdapter("sp_bind_dropdown_enquiry_end_status", dbconnect.getConnection());
            adt.SelectCommand.CommandType = CommandType.StoredProcedure;
            adt.SelectCommand.Parameters.AddWithValue("@user_id", System.Data.SqlDbType.Int).Value = user_id;
            adt.SelectCommand.Parameters.AddWithValue("@status_Value", System.Data.SqlDbType.Int).Value = 5;
            dt = new DataTable();
            adt.Fill(dt);
            if (dt.Rows.Count > 0)
            {
                lbl_no_tour_msg.Text = "";
                ddl_delete_close_reason.DataSource = dt;
                ddl_delete_close_reason.DataTextField = "status_desc";
                ddl_delete_close_reason.DataValueField = "status_id";
                ddl_delete_close_reason.DataBind();
            }
            else
            {
                lbl_no_tour_msg.Text = "Please go to enquiry/Quotation end status master.  And fill reason.";
            }
        }
        catch (Exception ex)
        {
            ErrorLog.write(ex);
        }
    }
    protected void btn_no_delete_close_Click(object sender, EventArgs e)
    {
        ModalPopupExtende11.Hide();
    }
    /// <summary>
    /// Reads the PO id saved in the hidden field when the popup opened, closes the record with the
    /// reason's display text rather than its value, then rebinds the grid.
    /// </summary>
    protected void btn_yes_delete_close_Click(object sender, EventArgs e)
    {
        try
        {
            report_id = HiddenField_close.Value;
            update_monitoringstages_ref_close(report_id, ddl_delete_close_reason.SelectedItem.Text);
            lbldeb1.Visible = true;
            lbldeb1.Text = "Selected Record close successfully";
            BindGrid2();
        }
        catch (Exception ex)
        {
            ErrorLog.write(ex);
        }
    }
    /// <summary>
    /// Runs sp_update_Monitoring_stages_close_ref with the user id, PO id and reason. Exceptions
    /// are logged and not rethrown, and the finally block closes the connection on every path.
    /// </summary>
    public void update_monitoringstages_ref_close
  (string po_id, string reason)
    {
        try
        {
            cn.ConnectionString = ConfigurationManager.ConnectionStrings["Project_monitorConnectionString"].ConnectionString;
            SqlCommand cmd_info = new SqlCommand("sp_update_Monitoring_stages_close_ref", cn);
            cmd_info.CommandType = CommandType.StoredProcedure;
            cmd_info.Parameters.Add("@user_id", SqlDbType.BigInt).Value = user_id;
            // The PO id string is converted to Int when the command runs; a non-numeric id ends up
            // in the catch.
            cmd_info.Parameters.Add("@PO_id", SqlDbType.Int).Value = po_id;
            cmd_info.Parameters.Add("@Resaon", SqlDbType.VarChar).Value = reason;
            cn.Open();
            cmd_info.ExecuteNonQuery();
            cn.Close();
        }
        catch (Exception ex)
        {
            cn.Close();
            ErrorLog.write(ex);
        }
        finally
        {
            cn.Close();
        }
    }
    #endregion   

    /// <summary>
    /// Loads one record into the form for editing. It clears the form, stores the row's PO id from
    /// CommandArgument in hf_edit for the update branch, copies each column into its textbox and
    /// switches btnSubmit to "Update".
    /// </summary>
    protected void edit_Click(object sender, EventArgs e)
    {

        try
        {
            lblInsert.Text = "";
            Clear();
            LinkButton Butt = (LinkButton)sender;
            String id = Butt.CommandArgument;
            hf_edit.Value = id;
            // The query is limited to the current user, so an id belonging to another user returns
            // no rows. Rows[0] then throws, the outer catch logs it, and the form stays cleared in
            // insert mode.
            DataTable dt1 = dbconnect.getData("select cust_id,Address,Date,Date_Of_Place_Order,unit_Details,Qty,Payment_Terms,Advance_Payment,Delivery_Date,Balance_Payment,PBG_CG,Remark,Cust_PO_No,Drawings_EC,EC_Activity,Comimssionin_Activity,Pre_Commissioning_Act,Balance_Payment2,Manual_Drawings,CForm_Date,CForm_Recieved,OA_PI,Installation_Act,OA,unit_Receipt_Date,IBR_Folder_Calculation  from Add_Customer_PO_Details where user_id=" + user_id + " and PO_id=" + Convert.ToInt32(id) + "");
            string cust_id = dt1.Rows[0]["cust_id"].ToString();
            string Address = dt1.Rows[0]["Address"].ToString();
            string Date = dt1.Rows[0]["Date"].ToString();
            string Date_Of_Place_Order = dt1.Rows[0]["Date_Of_Place_Order"].ToString();
            string unit_Details = dt1.Rows[0]["unit_Details"].ToString();
            string Qty = dt1.Rows[0]["Qty"].ToString();
            string payment_Terms = dt1.Rows[0]["Payment_Terms"].ToString();
            string Advance_Payment = dt1.Rows[0]["Advance_Payment"].ToString();
            string Delivery_Date = dt1.Rows[0]["Delivery_Date"].ToString();
            string Balance_Payment = dt1.Rows[0]["Balance_Payment"].ToString();
            string PBG_CG = dt1.Rows[0]["PBG_CG"].ToString();
            string Remark = dt1.Rows[0]["Remark"].ToString();

            string Cust_PO_No = dt1.Rows[0]["Cust_PO_No"].ToString();
            string Drawings_EC = dt1.Rows[0]["Drawings_EC"].ToString();
            string EC_Activity = dt1.Rows[0]["EC_Activity"].ToString();
            string Comimssionin_Activity = dt1.Rows[0]["Comimssionin_Activity"].ToString();
            string Pre_Commissioning_Act = dt1.Rows[0]["Pre_Commissioning_Act"].ToString();
            string Balance_Payment2 = dt1.Rows[0]["Balance_Payment2"].ToString();
            string Manual_Drawings = dt1.Rows[0]["Manual_Drawings"].ToString();
            string CForm_Date = dt1.Rows[0]["CForm_Date"].ToString();
            string CForm_Recieved = dt1.Rows[0]["CForm_Recieved"].ToString();
            string OA_PI = dt1.Rows[0]["OA_PI"].ToString();
            string Installation_Act = dt1.Rows[0]["Installation_Act"].ToString();
            string OA = dt1.Rows[0]["OA"].ToString();
            string unit_Receipt_Date = dt1.Rows[0]["unit_Receipt_Date"].ToString();
            string IBR_Folder_Calculation = dt1.Rows[0]["IBR_Folder_Calculation"].ToString();

            // Setting SelectedValue to a customer id missing from the dropdown throws. Catching it
            // here still lets the remaining fields be filled.
            try
            {
                ddlCrName.SelectedValue = cust_id;
            }
            catch(Exception ex)
            {
                ErrorLog.write(ex);
            }

            txtAddress.Text = Address; txtdatecust.Text = Date; txtdateorder.Text = Date_Of_Place_Order; txtunitdetail.Text = unit_Details; txtqty.Text = Qty; txtpayterm.Text = payment_Terms;
            txtdiliverydate.Text = Delivery_Date; txtbalpay.Text = Balance_Payment; txtpbg.Text = PBG_CG; txtremark.Text = Remark; txtcustpo.Text = Cust_PO_No;  txtdraw.Text = Drawings_EC;
            txtECActi.Text = EC_Activity; txtcoommiss.Text = Comimssionin_Activity; txtprecommiss.Text = Pre_Commissioning_Act;txtbalpayment2.Text=Balance_Payment2;
            txtmanuDraw.Text=Manual_Drawings; txtcForm.Text=CForm_Date; txtCFormReciv.Text=CForm_Recieved; txtOA.Text=OA;txtOADraw.Text=OA_PI; txtinstall.Text=Installation_Act;
            txtunitrecip.Text=unit_Receipt_Date; txtIBR.Text=IBR_Folder_Calculation;txtadvpay.Text=Advance_Payment;
            // From here the next btnSubmit click takes the update branch and uses the PO id in
            // hf_edit.
            btnSubmit.Text = "Update";
        }
        catch (Exception ex)
        {
            ErrorLog.write(ex);
        }
    }
}
