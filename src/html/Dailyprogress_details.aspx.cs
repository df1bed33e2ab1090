/*
 * Fills the sub-stage grid with the signed-in employee's Stage_days_remaining rows, ordered by pdc
 * and then sub-stage ID, after sending visitors without Admin or User_id in the session to the
 * sign-in page.
 */
using System;
using System.Data;

public partial class html_Dailyprogress_details : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        if (Session["Admin"] == null || Session["User_id"] == null)
        {
            Response.Redirect("~/index.aspx");
        }
        try
        {
            int User_id = Int32.Parse(Session["User_id"].ToString());
            // EID is not among the session keys checked above, so a missing EID throws here and is
            // logged, and the grid stays unbound.
            int EID = Int32.Parse(Session["EID"].ToString());
            string sql = "select substage_id,Mainstage_ID,PName,Mainstage_name,sub_stage_desc,pdc_date from Stage_days_remaining where EMPid=" + EID + " and user_id=" + User_id + " order by pdc,substage_id";
            DataTable dt = dbconnect.getData(sql);
            gv_sub_stages.DataSource = dt;
            gv_sub_stages.DataBind();
        }
        catch (Exception ex)
        {
            ErrorLog.write(ex);
        }
    }
}
