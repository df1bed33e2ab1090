public partial class html_payment
{
    protected global::System.Web.UI.WebControls.Button btnSubmit;
    protected global::System.Web.UI.WebControls.DropDownList ddlCrName;
    protected global::System.Web.UI.WebControls.DropDownList ddlpname;
    protected global::System.Web.UI.WebControls.DropDownList ddl_payment_terms;
    protected global::System.Web.UI.WebControls.TextBox txtDate;
    protected global::System.Web.UI.WebControls.TextBox txtpono;
    protected global::System.Web.UI.WebControls.TextBox txtAmount;
    protected global::System.Web.UI.WebControls.TextBox TextBox1;
    protected global::System.Web.UI.WebControls.Label Balance;
    protected global::System.Web.UI.WebControls.Label lblInsert;
    protected global::System.Web.UI.WebControls.Label lbl_delete_msg;
    protected global::System.Web.UI.WebControls.HiddenField HiddenField_close_PI;
    protected global::System.Web.UI.WebControls.HiddenField hf_employeename;
    protected global::System.Web.UI.WebControls.HiddenField hf_subject_emp;
    protected global::System.Web.UI.WebControls.Panel pnlAdd;
    protected global::System.Web.UI.WebControls.Panel pnladminedit;
    protected global::System.Web.UI.WebControls.GridView GridView2;
    protected global::AjaxControlToolkit.ModalPopupExtender ModalPopupExtender_delete_close;
}
