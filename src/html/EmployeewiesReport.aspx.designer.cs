public partial class html_EmployeewiesReport
{
    protected global::System.Web.UI.WebControls.HiddenField hfpageload;
    protected global::System.Web.UI.WebControls.HiddenField hf_date;
    protected global::System.Web.UI.WebControls.HiddenField hf_designation;
    protected global::System.Web.UI.WebControls.HiddenField hf_empID;
    protected global::System.Web.UI.WebControls.HiddenField hf_from_date;
    protected global::System.Web.UI.WebControls.HiddenField hf_month_no;
    protected global::System.Web.UI.WebControls.HiddenField hf_todate;
    protected global::System.Web.UI.WebControls.HiddenField hf_user_id;
    protected global::System.Web.UI.WebControls.HiddenField hf_year_no;
    protected global::System.Web.UI.WebControls.GridView gv_employee_list;
    protected global::System.Web.UI.WebControls.GridView gv_show_employee_reoprt;
    protected global::System.Web.UI.WebControls.TextBox txt_from_date;
    protected global::System.Web.UI.WebControls.TextBox txt_to_date;
    protected global::System.Web.UI.WebControls.Button btn_next;
    protected global::System.Web.UI.WebControls.Label lbl_month_year;
    protected global::System.Web.UI.WebControls.Label lbl_end_msg;
    protected global::System.Web.UI.WebControls.Label lbl_msg;
    protected global::System.Web.UI.WebControls.Panel pnl_show_Quotation;
}
