public partial class html_Dailyprogress_details
{
    protected global::System.Web.UI.WebControls.GridView gv_sub_stages;
}
