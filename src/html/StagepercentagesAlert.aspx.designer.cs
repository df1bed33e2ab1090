public partial class html_StagepercentagesAlert
{
    protected global::System.Web.UI.WebControls.GridView gv_percentages_completed_alert;
}
