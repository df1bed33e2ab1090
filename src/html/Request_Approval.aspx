<%@ Page Language="C#" MasterPageFile="~/html/MasterPage.master" AutoEventWireup="true" Inherits="html_Request_Approval" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <asp:Panel ID="pnl_date_request" runat="server">
        <div id="div_request_data" runat="server">
            <h3>Date change requests</h3>
            <asp:GridView ID="gv_show_request_data" runat="server" AutoGenerateColumns="false" OnRowCommand="gv_show_request_data_RowCommand">
                <Columns>
                    <asp:TemplateField><ItemTemplate><asp:CheckBox ID="chk_approval_request" runat="server" /><asp:Label ID="lbl_req_id" runat="server" Text='<%# Eval("req_id") %>' Visible="false" /><asp:Label ID="lbl_mainStage_id" runat="server" Text='<%# Eval("main_stage_id") %>' Visible="false" /><asp:Label ID="lbl_substage_id" runat="server" Text='<%# Eval("sub_stage_id") %>' Visible="false" /></ItemTemplate></asp:TemplateField>
                    <asp:BoundField DataField="PName" HeaderText="Project" />
                    <asp:BoundField DataField="Mainstage_name" HeaderText="Stage" />
                    <asp:BoundField DataField="sub_stage_desc" HeaderText="Sub stage" />
                    <asp:BoundField DataField="EName" HeaderText="Employee" />
                    <asp:TemplateField HeaderText="Present date"><ItemTemplate><asp:Label ID="lbl_sub_stageexistingdate" runat="server" Text='<%# Eval("exist_comp_date") %>' /></ItemTemplate></asp:TemplateField>
                    <asp:TemplateField HeaderText="Proposed date"><ItemTemplate><asp:Label ID="lbl_sub_stage_proposed_date" runat="server" Text='<%# Eval("proposed_comp_date") %>' /></ItemTemplate></asp:TemplateField>
                    <asp:BoundField DataField="reason" HeaderText="Reason" />
                    <asp:ButtonField CommandName="Approve" Text="Approve" />
                    <asp:ButtonField CommandName="NotApprove" Text="Not approve" />
                </Columns>
            </asp:GridView>
            <asp:Button ID="btn_approval" runat="server" Text="Approve ticked" OnClick="btn_approval_Click" />
        </div>
    </asp:Panel>
    <div id="div_sub_sub_stage" runat="server">
        <h3>Sub-sub-stage date change requests</h3>
        <asp:GridView ID="gv_sub_sub_stage" runat="server" AutoGenerateColumns="false" OnRowCommand="gv_sub_sub_stage_RowCommand">
            <Columns>
                <asp:TemplateField><ItemTemplate><asp:CheckBox ID="chk_approval_request" runat="server" /><asp:Label ID="lbl_sub_sub_stage_req_id" runat="server" Text='<%# Eval("req_id") %>' Visible="false" /><asp:Label ID="lbl_sub_sub_stagemainStage_id" runat="server" Text='<%# Eval("main_stage_id") %>' Visible="false" /><asp:Label ID="lbl_sub_sub_stagesubstage_id" runat="server" Text='<%# Eval("sub_stage_id") %>' Visible="false" /><asp:Label ID="lbl_subsubstage_id_val" runat="server" Text='<%# Eval("subsubstage_id") %>' Visible="false" /></ItemTemplate></asp:TemplateField>
                <asp:BoundField DataField="PName" HeaderText="Project" />
                <asp:BoundField DataField="Mainstage_name" HeaderText="Stage" />
                <asp:BoundField DataField="sub_stage_desc" HeaderText="Sub stage" />
                <asp:BoundField DataField="sub_Sub_stage_desc" HeaderText="Sub-sub stage" />
                <asp:BoundField DataField="EName" HeaderText="Employee" />
                <asp:TemplateField HeaderText="Present date"><ItemTemplate><asp:Label ID="lbl_sub_sub_stagesub_stageexistingdate" runat="server" Text='<%# Eval("exist_comp_date") %>' /></ItemTemplate></asp:TemplateField>
                <asp:TemplateField HeaderText="Proposed date"><ItemTemplate><asp:Label ID="lbl_sub_sub_stagesub_stage_proposed_date" runat="server" Text='<%# Eval("proposed_comp_date") %>' /></ItemTemplate></asp:TemplateField>
                <asp:BoundField DataField="reason" HeaderText="Reason" />
                <asp:ButtonField CommandName="Approve" Text="Approve" />
                <asp:ButtonField CommandName="NotApprove" Text="Not approve" />
            </Columns>
        </asp:GridView>
        <asp:Button ID="btn_sub_sub_stage" runat="server" Text="Approve ticked" OnClick="btn_sub_sub_stage_Click" />
    </div>
    <asp:Panel ID="pnl_percentages_requset" runat="server">
        <h3>Percentage change requests</h3>
        <asp:GridView ID="gv_percentages_approval" runat="server" AutoGenerateColumns="false" OnRowCommand="gv_percentages_approval_RowCommand">
            <Columns>
                <asp:TemplateField><ItemTemplate><asp:CheckBox ID="chk_approval_request1" runat="server" /><asp:Label ID="lbl_req_id1" runat="server" Text='<%# Eval("req_per_id") %>' Visible="false" /><asp:Label ID="lbl_mainStage_id1" runat="server" Text='<%# Eval("Mainstage_ID") %>' Visible="false" /><asp:Label ID="lbl_substage_id1" runat="server" Text='<%# Eval("sub_stage_id") %>' Visible="false" /><asp:Label ID="lbl_task_id" runat="server" Text='<%# Eval("task_id") %>' Visible="false" /></ItemTemplate></asp:TemplateField>
                <asp:BoundField DataField="PName" HeaderText="Project" />
                <asp:BoundField DataField="Mainstage_name" HeaderText="Stage" />
                <asp:BoundField DataField="sub_stage_desc" HeaderText="Sub stage" />
                <asp:BoundField DataField="EName" HeaderText="Employee" />
                <asp:TemplateField HeaderText="Percentage"><ItemTemplate><asp:Label ID="lbl_sub_stagepercentages" runat="server" Text='<%# Eval("total_per") %>' /></ItemTemplate></asp:TemplateField>
                <asp:BoundField DataField="reason_for_delay" HeaderText="Reason" />
                <asp:ButtonField CommandName="Approve1" Text="Approve" />
                <asp:ButtonField CommandName="NotApprove1" Text="Not approve" />
            </Columns>
        </asp:GridView>
        <asp:Button ID="Button1" runat="server" Text="Approve ticked" OnClick="Button1_Click" />
    </asp:Panel>
    <asp:HiddenField ID="hf_row_id" runat="server" />
    <asp:HiddenField ID="hf_per_id" runat="server" />
    <asp:HiddenField ID="hf_sub_sub_stage_row" runat="server" />
    <asp:Button ID="btn_date_popup" runat="server" style="display:none" />
    <ajaxToolkit:ModalPopupExtender ID="popup_for_date_approval" runat="server" TargetControlID="btn_date_popup" PopupControlID="pnl_date_reason" />
    <asp:Panel ID="pnl_date_reason" runat="server">
        Reason for not approving the date: <asp:TextBox ID="txt_reason" runat="server" />
        <asp:Button ID="btn_submit_reason" runat="server" Text="Submit" OnClick="btn_submit_reason_Click" />
    </asp:Panel>
    <asp:Button ID="btn_per_popup" runat="server" style="display:none" />
    <ajaxToolkit:ModalPopupExtender ID="ModalPopupEx_per_approval" runat="server" TargetControlID="btn_per_popup" PopupControlID="pnl_per_reason" />
    <asp:Panel ID="pnl_per_reason" runat="server">
        Reason for not approving the percentage: <asp:TextBox ID="txt_per_not_ap_reason" runat="server" />
        <asp:Button ID="btn_percentages_not_approve" runat="server" Text="Submit" OnClick="btn_percentages_not_approve_Click" />
    </asp:Panel>
</asp:Content>
