public partial class html_closed_principal_monitoringstages
{
    protected global::System.Web.UI.WebControls.DropDownList ddl_PrincipalName;
    protected global::System.Web.UI.WebControls.Label lbl_no_search;
    protected global::System.Web.UI.WebControls.GridView Gr_PO_Details;
}
