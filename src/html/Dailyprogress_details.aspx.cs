using System;
using System.Data;

public partial class html_Dailyprogress_details : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        if (Session["Admin"] == null && Session["User_id"] == null)
        {
            Response.Redirect("~/index.aspx");
        }
        try
        {
            int User_id = Int32.Parse(Session["User_id"].ToString());
            int EID = Int32.Parse(Session["EID"].ToString());
            string sql = "select ps.substage_id,ps.Mainstage_ID,p.PName,pm.Mainstage_name,ps.sub_stage_desc,convert(char(10),ps.PDC_date,105) as pd_date from Project_Sub_stages ps inner join ProjectMain_stages pm on pm.Mainstage_ID=ps.Mainstage_ID inner join Project_master p on p.PrID=pm.prid where ps.EMPid=" + EID + " and ps.user_id=" + User_id + " order by ps.PDC_date,ps.substage_id";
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
