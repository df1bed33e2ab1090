public partial class Admin_AddExpenses
{
    protected global::System.Web.UI.WebControls.TextBox txtDate;
    protected global::System.Web.UI.WebControls.TextBox txtTA;
    protected global::System.Web.UI.WebControls.TextBox txtTANarration;
    protected global::System.Web.UI.WebControls.TextBox txtDA;
    protected global::System.Web.UI.WebControls.TextBox txtLodging;
    protected global::System.Web.UI.WebControls.TextBox txtOthers;
    protected global::System.Web.UI.WebControls.TextBox txtOtherNarration;
    protected global::System.Web.UI.WebControls.Label lblInsert;
    protected global::System.Web.UI.WebControls.Label lblInsertSend;
    protected global::System.Web.UI.WebControls.Label lblView;
    protected global::System.Web.UI.WebControls.Label lblremaining;
    protected global::System.Web.UI.WebControls.Panel Panel2;
    protected global::System.Web.UI.WebControls.Panel Panel3;
    protected global::System.Web.UI.WebControls.Panel Panel4;
    protected global::System.Web.UI.WebControls.GridView GridView1;
    protected global::System.Web.UI.WebControls.GridView GridView2;
    protected global::System.Web.UI.WebControls.GridView GridView3;
}
