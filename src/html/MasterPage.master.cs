/*
 * Shows the menu only when a user id is in session. It then sums, in one scalar query, the user's
 * AvailLeaves rows with Approve 'Pending' and the rows with status 0 in three request tables.
 * Setting PropertyMaster_count_records stores the total and writes it to the label;
 * count_recodes_app only reads it back. A non-numeric session id or a failed query is logged and
 * leaves the count at 0.
 */
using System;
using System.Web.UI;

public partial class html_MasterPage : System.Web.UI.MasterPage
{
    private int count_records;

    // The number of records waiting for approval, as the page shows it.
    public int count_recodes_app
    {
        get { return count_records; }
    }

    public int PropertyMaster_count_records
    {
        get { return count_records; }
        set
        {
            count_records = value;
            lbl_count_records.Text = value.ToString();
        }
    }

    protected void Page_Load(object sender, EventArgs e)
    {
        pnl_menu.Visible = Session["User_id"] != null;
        if (!pnl_menu.Visible)
        {
            return;
        }
        try
        {
            int user_id = int.Parse(Session["User_id"].ToString());
            // A NULL not_approved_status fails the != 1 test in SQL, so those rows are not
            // counted.
            PropertyMaster_count_records = Convert.ToInt32(dbconnect.ExecScal("select (select count(*) from AvailLeaves a inner join EmployeeMaster e on a.ECode=e.EID where a.Approve='Pending' and e.user_id=" + user_id + ")"
                + "+(select count(*) from request_data_for_date where status=0 and not_approved_status!=1 and user_id=" + user_id + ")"
                + "+(select count(*) from request_data_for_date_sub_sub_stage where status=0 and not_approved_status!=1 and user_id=" + user_id + ")"
                + "+(select count(*) from request_for_percentages_change where status=0 and not_approved_status!=1 and user_id=" + user_id + ")"));
        }
        catch (Exception ex)
        {
            ErrorLog.write(ex);
        }
    }
}
