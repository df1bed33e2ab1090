public partial class html_closedinvoice
{
    protected global::System.Web.UI.WebControls.Label lbl_delete_msg;
    protected global::System.Web.UI.WebControls.GridView GridView3;
}
