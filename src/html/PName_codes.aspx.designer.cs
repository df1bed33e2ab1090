public partial class html_PName_codes
{
    protected global::System.Web.UI.WebControls.GridView GridView1;
    protected global::System.Web.UI.WebControls.Label lblInsert;
    protected global::System.Web.UI.WebControls.Label lblTest;
    protected global::System.Web.UI.WebControls.TextBox txtPCode;
    protected global::System.Web.UI.WebControls.TextBox txtPName;
}
