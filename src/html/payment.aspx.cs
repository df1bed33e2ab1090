/*
 * Records customer payments against open invoices held in DebtorsMaster, and lists, edits and
 * soft-deletes the payments already recorded. On first load the page fills the client list and the
 * payment grid. Choosing a client loads that client's open invoices, and choosing an invoice shows
 * its date and outstanding balance. Submit saves the payment through SpPayment, tags the invoice
 * and can offer to close it. HiddenField_close_PI carries the invoice Rowid from the invoice
 * dropdown to the close confirmation. Adds, edits and deletes each send notifications, and edits
 * and deletes also send mail on a background thread.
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
using System.Text;
using System.Net.Mail;
using System.Collections;

public partial class html_payment : System.Web.UI.Page
{
    /// <summary>
    /// Used by btnSubmit_Click, which disposes it in its finally, and by GridView2_RowUpdating,
    /// which only closes it.
    /// </summary>
    SqlConnection cn = new SqlConnection();
    /// <summary>
    /// Set on every request in Page_Load. It is the key for the Type lookup and for the message and
    /// mail helpers.
    /// </summary>
    public string EID;
    string show_EmpCode = "";
    public string EArea;
    string input = "";
    Enquiry_customer_list ecl = new Enquiry_customer_list();
    /// <summary>
    /// A value of "A" sends one notification to the assigned employees; any other value also
    /// notifies the admin list.
    /// </summary>
    public string Type;
    ArrayList arrStates = new ArrayList();
    CustomerList cust_list = new CustomerList();

    public string sss, sss1;

    public string dropcustnm;
    public string custid;
    public string invoice;
    public string service_Access;
    AddNotifications antf = new AddNotifications();
    public string allempids = "";
    public string alladmineids = "";

    private static string FileName, Extension, FolderPath, HDR, FilePath, invoiceno, state;
    public int user_id;
    private static string RowidForupdate;
    private string RefinedCities;
    private static decimal amount = 00;

    public int cid;
    System.Data.SqlClient.SqlDataAdapter adt;
    int duplicat_count;
    DataTable dt;
    string s2;
    employee emp = new employee();

    protected void Page_Load(object sender, EventArgs e)
    {
        try
        {
            // Without both session keys the request is redirected before any data is loaded.
            if (Session["Admin"] == null || Session["User_id"] == null)
            {
                Response.Redirect("~/index.aspx");
            }
            if (!IsPostBack)
            {
                user_id = Int32.Parse(Session["User_id"].ToString());

                
                
                bind_client_name_drop_down();
                BindGrid2();
            }
            // Set again outside the IsPostBack check so event handlers on postbacks have it.
            user_id = Int32.Parse(Session["User_id"].ToString());
            // EID must be resolved first because the Type query below filters on it.
            EID = dbconnect.ExecScal("select e.eid,e.EName from EmployeeMaster e inner join AdminSignin as a on a.Username=e.EUname and a.rowid=" + Convert.ToInt32(Session["RowId"]) + " and a.user_id=" + user_id + "");
            Type = dbconnect.ExecScal("select Type from EmployeeMaster where EID='" + EID + "'and user_id=" + user_id + "");

        }
        catch (Exception ex)
        {
            ErrorLog.write(ex);
        }
    }

    protected void btnAddNew_Click(object sender, EventArgs e)
    {
        pnlAdd.Visible = true;
        pnladminedit.Visible = false;
    }
    protected void btnShowOutside_Click(object sender, EventArgs e)
    {
        GridView2.Visible = true;
        pnladminedit.Visible = true;
        pnlAdd.Visible = false;
    }

    

    //// function bind the customer name from database into dropdown
    public void bind_client_name_drop_down()
    {
        // Loads each distinct client of the signed-in user, sorted by name.
        DataTable dt = dbconnect.getData("SELECT distinct CID,CName FROM ClientMaster where user_id='" + user_id + "' order by CName asc");
        if (dt.Rows.Count > 0)
        {
            ddlCrName.DataSource = dt;
            ddlCrName.DataBind();
        }
    }


    protected void ddlCrName_SelectedIndexChanged(object sender, EventArgs e)
    {
        try
        {
            txtpono.Text = "";
            txtDate.Text = "";
            // Removes the previous client's invoices and restores the placeholder before the new
            // invoices are bound.
            ddlpname.Items.Clear();
            ddlpname.Items.Insert(0, new ListItem("-Select-"));
            DataTable dt1 = new DataTable();
            // Only open invoices are listed: PI_close is 0 or NULL. Once
            // btn_yes_delete_close_Click sets PI_close to 1, the invoice drops off this list.
            dt1 = dbconnect.getData("select Rowid ,Invoice_No from DebtorsMaster where user_id = " + user_id + " and (PI_close=0 or PI_close is null)  and  cid=" + Convert.ToInt64(ddlCrName.SelectedValue) + "");
            ddlpname.Items.Clear();
            ddlpname.Items.Insert(0, new ListItem("-Select-"));
            if (dt1.Rows.Count > 0)
            {

                ddlpname.DataSource = dt1;
                ddlpname.DataTextField = "Invoice_No";
                ddlpname.DataValueField = "Rowid";
                ddlpname.DataBind();
            }
        
        }
        catch (Exception ex)
        {

            ErrorLog.write(ex);
        }

    }
    
    protected void ddlpname_SelectedIndexChanged(object sender, EventArgs e)
    {
        try
        {
            // Choosing the placeholder does nothing, so the fields cleared by the client change
            // stay empty.
            if (ddlpname.SelectedItem.Text != "-Select-")
            {
                //// hidden field keeps the Rowid for closing the invoice.
                HiddenField_close_PI.Value = ddlpname.SelectedItem.Value;
                //// fetch data from database 
                
                DataTable dt = new DataTable();
                // Amount and Balance are the same figure: the invoice amount minus any advance
                // received, with NULL counted as 0. For example, 10000 with 2500 received gives
                // 7500.
                dt = dbconnect.getData("" +
                    "select" +
                        "(SELECT [dbo].[ufsFormat] (Invoice_Date, 'dd Mmm yyyy')) as Invoice_Date " +
                        ",Amount - ISNULL (Invoice_Advance_Received, '0') as Amount, " +
                        "(select(Amount - ISNULL(Invoice_Advance_Received, '0'))) as Balance " +
                                "from DebtorsMaster where user_id = " + user_id + " and Rowid = " + Convert.ToInt64(ddlpname.SelectedValue) + " ");
                if (dt.Rows.Count > 0)
                {
                    txtDate.Text = dt.Rows[0]["Invoice_Date"].ToString();
                    txtpono.Text = dt.Rows[0]["Balance"].ToString();
                    txtpono.Text = Add_Thousand.add_thousand(txtpono.Text);
                    // Submit is disabled when the formatted outstanding amount reads 0.00, since
                    // nothing is left to pay.
                    if (txtpono.Text == "0.00")
                    {
                        btnSubmit.Enabled = false;
                    }
                    else
                    {
                        btnSubmit.Enabled = true;
                    }
                    // If the balance text is empty, the raw Amount is shown and the Balance
                    // control is hidden.
                    if (txtpono.Text == "")
                    {
                        txtpono.Text = Add_Thousand.add_thousand(dt.Rows[0]["Amount"].ToString());
                        Balance.Visible = false;

                    }
                    else
                        Balance.Visible = true;
                }
                else
                {
                    // Runs when the first query finds no row. It repeats the lookup with the
                    // client filter added and reads Invoice_Date and Amount.
                    dt = dbconnect.getData("select(SELECT [dbo].[ufsFormat] (Invoice_Date, 'dd Mmm yyyy')) as Invoice_Date ,Amount from DebtorsMaster " +
                        " where user_id = " + user_id + "and  cid=" + Convert.ToInt64(ddlCrName.SelectedValue) + " and Rowid=" + Convert.ToInt64(ddlpname.SelectedValue) + " ");
                    txtDate.Text = dt.Rows[0]["Invoice_Date"].ToString();
                    txtpono.Text = Add_Thousand.add_thousand(dt.Rows[0]["Amount"].ToString());
                    ddlpname.Text = "";
                }
            }
        }
        catch (Exception exception)
        {
            ErrorLog.write(exception);
        }
    }

   




    protected void btnSubmit_Click(object sender, EventArgs e)
    {
        try
        {
            cn.ConnectionString = ConfigurationManager.ConnectionStrings["Project_monitorConnectionString"].ConnectionString;
            SqlCommand cmd = new SqlCommand("SpPayment", cn);
            cmd.CommandType = CommandType.StoredProcedure;
            // The amount goes in as text and is converted to decimal when the command runs.
            // Non-numeric input makes ExecuteNonQuery throw, and the inner catch shows "Record not
            // saved".
            cmd.Parameters.Add("@Received_Payment", System.Data.SqlDbType.Decimal).Value = txtAmount.Text;


            cmd.Parameters.Add("@Payment_Type", System.Data.SqlDbType.VarChar).Value = ddl_payment_terms.SelectedItem.Text;

            cmd.Parameters.Add("@Bank_Detail", System.Data.SqlDbType.VarChar).Value = TextBox1.Text;

            // The Rowid of the chosen invoice links the payment to that DebtorsMaster row.
            cmd.Parameters.Add("@Rowid", System.Data.SqlDbType.BigInt).Value = ddlpname.SelectedValue;
            try
            {
                cn.Open();
                cmd.ExecuteNonQuery();
                lblInsert.Visible = true;
                lblInsert.Text = "Record inserted successfully";
                // Opens the prompt that asks whether to close the invoice; confirming runs
                // btn_yes_delete_close_Click.
                if (HiddenField_close_PI.Value != null)
                {
                    ModalPopupExtender_delete_close.Show();
                }
                // Runs only after SpPayment succeeds, tagging the invoice as converted to a
                // payment.
                dbconnect.ExecuteNonQuery("update DebtorsMaster set convertto='Payment' where Rowid='" + Convert.ToInt64(ddlpname.SelectedValue) + "'");
                ////Add STf_Notifications
                try
                {
                    string lid = "";
                    // Takes the highest Payment id across all invoices of this user as the id of
                    // the new payment for the notification.
                    lid = dbconnect.ExecScal("select MAX(id) from Payment p inner join DebtorsMaster d on p.Rowid = d.Rowid where d.user_id = " + user_id + "");
                    string lt = emp.find_Assigned_Employee_list_eid(Convert.ToString(user_id), lid, "Payment");
                    // In the notifications, action code 1 marks an add, 2 an update (RowUpdating)
                    // and 3 a delete (DeleteCustomer).
                    if (Type == "A")
                    {
                        antf.notificationadd(Convert.ToInt32(lid), user_id, 1, lt, "", 1, "Paymentupdate");
                    }
                    else
                    {
                        alladmineids = emp.find_admin_list_eid(Convert.ToString(user_id));
                        antf.notificationadd(Convert.ToInt32(lid), user_id, 1, lt, "", 1, "Paymentupdate");
                        antf.notificationadd(Convert.ToInt32(lid), user_id, 1, alladmineids, "", 1, "Paymentupdate");
                    }
                    hf_subject_emp.Value = "-New payment added - By " + hf_employeename.Value;
                    string receivepayment = Add_Thousand.add_thousand(txtAmount.Text);
                    // Adds ".00" when the formatted amount has no decimal point, so 5000 is shown
                    // as 5000.00.
                    if (!receivepayment.Contains(".") == true)
                    {
                        receivepayment = receivepayment + ".00";
                    }
                    string upd_alert_rp = "Amount :" + receivepayment;
                    string upd_alert_pt = ddl_payment_terms.SelectedItem.Text;
                    string upd_alert_bn = TextBox1.Text;
                    string custom_name = ddlCrName.SelectedItem.Text;
                    string upd_alert = upd_alert_rp + ", Payment Type : " + upd_alert_pt + ", Bank Details : " + upd_alert_bn;
                    // Unlike the edit and delete handlers, the built message is not used and no
                    // mail thread is started here.
                    Common_mail_messages.Message_admin_to_members1(user_id, EID, "New payment added.", custom_name, upd_alert, "");
                }
                catch (Exception exe)
                {
                    ErrorLog.write(exe);
                }
                // Only the payment type is reset; the amount and bank text boxes keep their
                // values.
                ddl_payment_terms.ClearSelection();
            }
            catch (Exception exe)
            {
                lblInsert.Text = "Record not saved";
                ErrorLog.write(exe);
            }
            finally
            {
                cn.Close();
                cn.Dispose();
            }

        }

        catch (Exception exe)
        {
            ErrorLog.write(exe);

        }

    }


    protected void btn_yes_delete_close_Click(object sender, EventArgs e)
    {
        try
        {
            // Closes the invoice with a fixed reason, limited to this user's rows, and then clears
            // the hidden Rowid.
            dbconnect.ExecuteNonQuery("update DebtorsMaster set close_reason='Payment received.' ,PI_close='1' where Rowid=" + Convert.ToInt64(HiddenField_close_PI.Value) + " and user_id=" + user_id + "");
            HiddenField_close_PI.Value = "";
        }
        catch (Exception exe)
        {
            ErrorLog.write(exe);
        }
    }


    //TO BIND DATA IN GRID
    protected void BindGrid2()
    {
        try
        {
            DataTable dt = new DataTable();
            // Soft-deleted payments, whose delestatus is set, are left out; only rows with a NULL
            // delestatus are listed.
            dt = dbconnect.getData(
                 "select p.Id,p.Bank_Detail,p.Payment_Type,p.Received_Payment,d.Invoice_No,d.Rowid,d.invoice_date_var" +
                        ",d.CrName,d.Crstate,d.payment_terms,d.Amount " +
                 "from DebtorsMaster d inner join Payment p on p.Rowid=d.Rowid where d.user_id=" + user_id + " and p. delestatus is null");
            if (dt.Rows.Count > 0)
            {
                GridView2.DataSource = dt;
                GridView2.DataBind();
            }
            else
            {
                // An empty table is still bound so the grid becomes visible and shows its empty
                // state.
                GridView2.Visible = true;
                GridView2.DataSource = dt;
                GridView2.DataBind();
            }
        }
        catch (Exception exe)
        {
            ErrorLog.write(exe);
        }
    }
    /// <summary>
    /// Soft-deletes the payment on the clicked grid row. The row is found through the link button's
    /// NamingContainer, and the amount, type, bank and customer are read for the message before the
    /// row goes away.
    /// </summary>
    protected void DeleteCustomer(object sender, EventArgs e)
    {
        lblInsert.Text = "";
        try
        {
            LinkButton l = (LinkButton)sender;
            GridViewRow gvr = (GridViewRow)l.NamingContainer;
            Label rid = (Label)gvr.FindControl("lblID");
            string amount = ((Label)gvr.FindControl("lblpay")).Text;
            string method = ((Label)gvr.FindControl("lbl_payment_type")).Text;
            string bank = ((Label)gvr.FindControl("lbl_bank")).Text;
            string cust_name = ((Label)gvr.FindControl("lblCrName0")).Text;

            // Setting delestatus to 'Y' keeps the row in the table but hides it from BindGrid2.
            string del = "update payment set delestatus='Y' where Id=" + Convert.ToInt64(rid.Text) + " ";
            dbconnect.ExecuteNonQuery(del);
            lbl_delete_msg.Text = "Record deleted successfully.";
            lbl_delete_msg.Visible = true;
            try
            {
                string lt = emp.find_Assigned_Employee_list_eid(Convert.ToString(user_id), rid.Text, "Payment");
                if (Type == "A")
                {
                    antf.notificationadd(Convert.ToInt32(rid.Text), user_id, 1, lt, "", 3, "Paymentupdate");
                }
                else
                {
                    alladmineids = emp.find_admin_list_eid(Convert.ToString(user_id));
                    antf.notificationadd(Convert.ToInt32(rid.Text), user_id, 1, lt, "", 3, "Paymentupdate");
                    antf.notificationadd(Convert.ToInt32(rid.Text), user_id, 1, alladmineids, "", 3, "Paymentupdate");
                }
                hf_subject_emp.Value = "- Payment Deleted - By " + hf_employeename.Value;
                string receivepayment = Add_Thousand.add_thousand(amount);
                if (!receivepayment.Contains(".") == true)
                {
                    receivepayment = receivepayment + ".00";
                }
                string upd_alert_rp = "Amount :" + receivepayment;
                string upd_alert_pt = method;
                string upd_alert_bn = bank;
                string upd_alert = upd_alert_rp + ", Payment Type : " + upd_alert_pt + ", Bank Details : " + upd_alert_bn;
                string sbody = Common_mail_messages.Message_admin_to_members1(user_id, EID, "Payment Deleted.", cust_name, upd_alert, "");
                // Recipient addresses and the message body are built on the request thread; the
                // background thread only sends the mail.
                string admin_emailID = emp.find_Assigned_Employee_list_emails(Convert.ToString(user_id), rid.Text, "Payment");
                // The lambda captures the two strings. send_notification_mail also reads
                // hf_subject_emp, user_id and EID from the page, so these are set before Start.
                mail_thread = new System.Threading.Thread(() => send_notification_mail(admin_emailID, sbody));
                mail_thread.Start();
            }
            catch (Exception exe)
            {
                ErrorLog.write(exe);
            }
            // The grid is rebound even if notification fails, so the deleted row disappears.
            BindGrid2();
        }
        catch (Exception exe)
        {
            ErrorLog.write(exe);

        }
    }

    //// grid view 2 
    protected void GridView2_RowEditing(object sender, GridViewEditEventArgs e)
    {
        // EditIndex must be set before rebinding so that row renders its edit template.
        GridView2.EditIndex = e.NewEditIndex;
        GridView2.EditRowStyle.BackColor = System.Drawing.Color.LightSkyBlue;
        BindGrid2();
        GridViewRow row = GridView2.Rows[e.NewEditIndex];
        TextBox ReceivePayment = (TextBox)row.FindControl("ReceiveP");
        TextBox PaymentType = (TextBox)row.FindControl("PType");
        TextBox Bank = (TextBox)row.FindControl("bank");

    }
    protected void GridView2_RowUpdating(object sender, GridViewUpdateEventArgs e)
    {
        try
        {

            // lblID holds the payment Id; the other values come from the edit template's text
            // boxes.
            string rid = ((Label)GridView2.Rows[e.RowIndex].FindControl("lblID")).Text;
            string receivepayment = ((TextBox)GridView2.Rows[e.RowIndex].FindControl("ReceiveP")).Text;
            string paymenttype = ((TextBox)GridView2.Rows[e.RowIndex].FindControl("PType")).Text;
            string bank = ((TextBox)GridView2.Rows[e.RowIndex].FindControl("bank")).Text;
            string cust_name = ((Label)GridView2.Rows[e.RowIndex].FindControl("lblCrName0")).Text;

            cn.ConnectionString = ConfigurationManager.ConnectionStrings["Project_monitorConnectionString"].ConnectionString;
            // The text values are converted to decimal and bigint when the command runs. A bad
            // amount throws here, and the outer catch shows "Record not saved".
            SqlCommand cmd = new SqlCommand("update  payment set Received_Payment=@Received_Payment,Payment_Type=@Payment_Type,Bank_Detail=@Bank_Detail where Id =@Id", cn);
            cmd.Parameters.Add("@Received_Payment", System.Data.SqlDbType.Decimal).Value = receivepayment;
            cmd.Parameters.Add("@Payment_Type", System.Data.SqlDbType.VarChar).Value = paymenttype;
            cmd.Parameters.Add("@Bank_Detail", System.Data.SqlDbType.VarChar).Value = bank;
            cmd.Parameters.Add("@Id", System.Data.SqlDbType.BigInt).Value = rid;
            try
            {
                cn.Open();
                cmd.ExecuteNonQuery();
            }
            finally
            {
                // Closes the connection but does not dispose it, so the field can still be used on
                // this request.
                cn.Close();
            }
            try
            {
                string lt = emp.find_Assigned_Employee_list_eid(Convert.ToString(user_id), rid, "Payment");
                if (Type == "A")
                {
                    antf.notificationadd(Convert.ToInt32(rid), user_id, 1, lt, "", 2, "Paymentupdate");
                }
                else
                {
                    alladmineids = emp.find_admin_list_eid(Convert.ToString(user_id));
                    antf.notificationadd(Convert.ToInt32(rid), user_id, 1, lt, "", 2, "Paymentupdate");
                    antf.notificationadd(Convert.ToInt32(rid), user_id, 1, alladmineids, "", 2, "Paymentupdate");
                }
                hf_subject_emp.Value = "- Payment Updated - By " + hf_employeename.Value;
                string upd_rece_pay = Add_Thousand.add_thousand(receivepayment);
                if (!upd_rece_pay.Contains(".") == true)
                {
                    upd_rece_pay = upd_rece_pay + ".00";
                }
                string upd_alert_rp = "Amount :" + upd_rece_pay;
                string upd_alert_pt = paymenttype;
                string upd_alert_bn = bank;
                string upd_alert = upd_alert_rp + ", Payment Type : " + upd_alert_pt + ", Bank Details : " + upd_alert_bn;
                string sbody = Common_mail_messages.Message_admin_to_members1(user_id, EID, "Payment Updated.", cust_name, upd_alert, "");
                string admin_emailID = emp.find_Assigned_Employee_list_emails(Convert.ToString(user_id), rid, "Payment");
                mail_thread = new System.Threading.Thread(() => send_notification_mail(admin_emailID, sbody));
                mail_thread.Start();
            }
            catch (Exception exe)
            {
                ErrorLog.write(exe);
            }
            // Leaves edit mode and rebinds so the row shows the saved values.
            GridView2.EditIndex = -1;
            BindGrid2();
        }
        catch (Exception exe)
        {
            lbl_delete_msg.Text = "Record not saved";
            ErrorLog.write(exe);
        }
    }

    protected void GridView2_RowCancelingEdit(object sender, GridViewCancelEditEventArgs e)
    {
        lbl_delete_msg.Text = "";
        // Leaving edit mode without saving; the rebind restores the stored values.
        GridView2.EditIndex = -1;
        BindGrid2();
    }

    protected void GridView2_PageIndexChanging(object sender, GridViewPageEventArgs e)
    {
        // The new page index takes effect only after the grid is rebound.
        GridView2.PageIndex = e.NewPageIndex;
        BindGrid2();

    }
    /// <summary>
    /// Holds the most recent mail thread; each edit or delete replaces it with a new one.
    /// </summary>
    System.Threading.Thread mail_thread;

    /// <summary>
    /// Runs on the background thread. It looks up the reporting admin for this user and EID, trims
    /// the trailing comma from the address list (so "a,b," becomes "a,b") and hands everything to
    /// NotificationMail. The subject is "Alert/Notification" followed by the text the handler put
    /// in hf_subject_emp.
    /// </summary>
    private void send_notification_mail(string admin_emailID, string sbody)
    {
        try
        {
            Assignedadmin assignadm = new Assignedadmin();
            string reptoadmin = assignadm.checkreportedadmin(Convert.ToString(user_id), EID);
            string adm_emails = admin_emailID.TrimEnd(',');
            MailMessage mail = new MailMessage();
            NotificationMail nm = new NotificationMail(adm_emails, "Alert/Notification" + hf_subject_emp.Value, sbody,
                reptoadmin, EID, mail, user_id.ToString());
            nm.Notification_Mail();
        }
        catch (Exception exe)
        {
            ErrorLog.write(exe);

        }
    }
}
