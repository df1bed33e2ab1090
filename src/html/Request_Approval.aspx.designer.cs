public partial class html_Request_Approval
{
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl div_request_data;
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl div_sub_sub_stage;
    protected global::System.Web.UI.WebControls.Panel pnl_date_request;
    protected global::System.Web.UI.WebControls.Panel pnl_percentages_requset;
    protected global::System.Web.UI.WebControls.GridView gv_show_request_data;
    protected global::System.Web.UI.WebControls.GridView gv_sub_sub_stage;
    protected global::System.Web.UI.WebControls.GridView gv_percentages_approval;
    protected global::System.Web.UI.WebControls.HiddenField hf_row_id;
    protected global::System.Web.UI.WebControls.HiddenField hf_per_id;
    protected global::System.Web.UI.WebControls.HiddenField hf_sub_sub_stage_row;
    protected global::System.Web.UI.WebControls.TextBox txt_reason;
    protected global::System.Web.UI.WebControls.TextBox txt_per_not_ap_reason;
    protected global::AjaxControlToolkit.ModalPopupExtender popup_for_date_approval;
    protected global::AjaxControlToolkit.ModalPopupExtender ModalPopupEx_per_approval;

    public new html_MasterPage Master
    {
        get { return ((html_MasterPage)(base.Master)); }
    }
}
