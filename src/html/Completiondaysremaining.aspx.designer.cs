public partial class html_Completiondaysremaining
{
    protected global::System.Web.UI.WebControls.GridView gv_Remainingdays_percentages_wise_alert;
}
