public partial class Admin_AssignAdvance
{
    protected global::System.Web.UI.WebControls.DropDownList ddlEName;
    protected global::System.Web.UI.WebControls.TextBox txtAdvanceAmount;
    protected global::System.Web.UI.WebControls.Label lblInsert;
    protected global::System.Web.UI.WebControls.Label lblPrevBal;
    protected global::System.Web.UI.WebControls.Label lblView;
    protected global::System.Web.UI.WebControls.GridView GridView1;
}
