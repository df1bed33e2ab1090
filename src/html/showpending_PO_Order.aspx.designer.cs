public partial class html_showpending_PO_Order
{
    protected global::System.Web.UI.WebControls.DropDownList ddlType;
    protected global::System.Web.UI.WebControls.Label lblCurrentMonth;
    protected global::System.Web.UI.WebControls.Label lbl_no_search;
    protected global::System.Web.UI.WebControls.HiddenField hf_from_date_enquiry;
    protected global::System.Web.UI.WebControls.HiddenField hf_month_no_enquiry;
    protected global::System.Web.UI.WebControls.HiddenField hf_todate_enquiry;
    protected global::System.Web.UI.WebControls.HiddenField hf_year_no_enquiry;
    protected global::System.Web.UI.WebControls.Panel Panel2;
    protected global::System.Web.UI.WebControls.GridView Gr_PO_Details;
}
