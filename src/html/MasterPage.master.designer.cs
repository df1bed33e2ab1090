public partial class html_MasterPage
{
    protected global::System.Web.UI.ScriptManager ScriptManager1;
    protected global::System.Web.UI.WebControls.Panel pnl_menu;
    protected global::System.Web.UI.WebControls.Label lbl_count_records;
    protected global::System.Web.UI.WebControls.ContentPlaceHolder ContentPlaceHolder1;
}
