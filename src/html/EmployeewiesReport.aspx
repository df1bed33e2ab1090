<%@ Page Language="C#" MasterPageFile="~/html/MasterPage.master" AutoEventWireup="true" Inherits="html_EmployeewiesReport" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h3>Employee report</h3>
    <asp:HiddenField ID="hfpageload" runat="server" /><asp:HiddenField ID="hf_date" runat="server" /><asp:HiddenField ID="hf_designation" runat="server" />
    <asp:HiddenField ID="hf_empID" runat="server" /><asp:HiddenField ID="hf_from_date" runat="server" /><asp:HiddenField ID="hf_todate" runat="server" />
    <asp:HiddenField ID="hf_month_no" runat="server" /><asp:HiddenField ID="hf_year_no" runat="server" /><asp:HiddenField ID="hf_user_id" runat="server" />
    <asp:GridView ID="gv_employee_list" runat="server" AutoGenerateColumns="false" OnRowCommand="gv_employee_list_RowCommand">
        <Columns>
            <asp:TemplateField HeaderText="Employee"><ItemTemplate><asp:LinkButton ID="lnk_mainstage" runat="server" CommandName="Select" CommandArgument='<%# Container.DataItemIndex %>' Text='<%# Eval("EName") %>' /> <asp:Label ID="lbl_empid" runat="server" Text='<%# Eval("EID") %>' /></ItemTemplate></asp:TemplateField>
            <asp:BoundField DataField="Designation" HeaderText="Designation" />
        </Columns>
    </asp:GridView>
    <p>
        <asp:Button ID="btn_previus" runat="server" Text="Previous" OnClick="btn_previus_Click" />
        <asp:Label ID="lbl_month_year" runat="server" />
        <asp:Button ID="btn_next" runat="server" Text="Next" Enabled="false" OnClick="btn_next_Click" />
        <asp:Label ID="lbl_end_msg" runat="server" />
    </p>
    <p>
        From (dd/mm/yyyy): <asp:TextBox ID="txt_from_date" runat="server" />
        To: <asp:TextBox ID="txt_to_date" runat="server" />
        <asp:Button ID="btn_show_employee_wise_reoprt" runat="server" Text="Show" OnClick="btn_show_employee_wise_reoprt_Click" />
        <asp:Label ID="lbl_msg" runat="server" ForeColor="Red" />
    </p>
    <asp:Panel ID="pnl_show_Quotation" runat="server" Visible="false">
        <asp:GridView ID="gv_show_employee_reoprt" runat="server" AutoGenerateColumns="false" AllowPaging="true" OnPageIndexChanging="gv_show_employee_reoprt_PageIndexChanging" OnRowDataBound="gv_show_employee_reoprt_RowDataBound">
            <Columns>
                <asp:TemplateField HeaderText="Date"><ItemTemplate><asp:Label ID="lblQuoteSendToPName5" runat="server" Text='<%# Eval("add_date") %>' /></ItemTemplate></asp:TemplateField>
                <asp:TemplateField HeaderText="Day's time"><ItemTemplate><asp:Label ID="lbl_emp_total_work_time" runat="server" /></ItemTemplate></asp:TemplateField>
                <asp:BoundField DataField="PName" HeaderText="Project" />
                <asp:BoundField DataField="CName" HeaderText="Customer" />
                <asp:BoundField DataField="Mainstage_name" HeaderText="Main stage" />
                <asp:BoundField DataField="sub_stage_desc" HeaderText="Sub stage" />
                <asp:TemplateField HeaderText="Task"><ItemTemplate><div id="div_task_name" runat="server"><asp:Label ID="lbl_sub_Sub_stage_desc" runat="server" Text='<%# Eval("sub_Sub_stage_desc") %>' /></div></ItemTemplate></asp:TemplateField>
                <asp:BoundField DataField="progress_desc" HeaderText="Progress" />
                <asp:BoundField DataField="progress_percentages" HeaderText="%" />
                <asp:BoundField DataField="daily_expenses_cost" HeaderText="Expenses" />
                <asp:BoundField DataField="daily_expenses_description" HeaderText="Expenses for" />
                <asp:BoundField DataField="start_time" HeaderText="Start" />
                <asp:BoundField DataField="end_time" HeaderText="End" />
                <asp:BoundField DataField="Total_time" HeaderText="Time" />
            </Columns>
        </asp:GridView>
    </asp:Panel>
</asp:Content>
