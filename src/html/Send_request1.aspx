<%@ Page Language="C#" MasterPageFile="~/html/MasterPage.master" AutoEventWireup="true" Inherits="html_Send_request1" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <asp:Panel ID="pnl_date_request" runat="server" Visible="false">
        <h3>Request a new completion date</h3>
        <p><asp:Label ID="lbl_Completion_date" runat="server" Text="Present completion date:" /> <asp:TextBox ID="txt_existing_comp_date" runat="server" ReadOnly="true" /></p>
        <p><asp:Label ID="Label1" runat="server" Text="Proposed completion date (dd-mm-yyyy):" /> <asp:TextBox ID="txt_proposed_completiondate" runat="server" />
            <ajaxToolkit:CalendarExtender ID="ce_proposed_completiondate" runat="server" TargetControlID="txt_proposed_completiondate" Format="dd-MM-yyyy" />
            <asp:RequiredFieldValidator ID="RequiredFieldValidator10" runat="server" ControlToValidate="txt_proposed_completiondate" ForeColor="Red" ErrorMessage="Enter the proposed date." /></p>
        <p><asp:Label ID="lbl_reason" runat="server" Text="Reason:" /> <asp:TextBox ID="txt_reason_desc" runat="server" TextMode="MultiLine" /></p>
        <asp:Button ID="btn_send_request" runat="server" Text="Send" OnClick="btn_send_request_Click" />
    </asp:Panel>
    <asp:Panel ID="pnl_request_for_percentages" runat="server" Visible="false">
        <h3>Request a percentage change</h3>
        <p><asp:Label ID="Label2" runat="server" Text="Percentage:" /> <asp:TextBox ID="txt_percentages" runat="server" />
            <asp:RequiredFieldValidator ID="RequiredFieldValidator1" runat="server" ControlToValidate="txt_percentages" ForeColor="Red" ErrorMessage="Enter the percentage." /></p>
        <p><asp:Label ID="Label4" runat="server" Text="Reason:" /> <asp:TextBox ID="txt_reason_forpercentages" runat="server" TextMode="MultiLine" /></p>
        <asp:Button ID="btn_send_request_percentages" runat="server" Text="Send" OnClick="btn_send_request_percentages_Click" />
        <asp:Label ID="lbl_msg_percentages" runat="server" ForeColor="Green" />
    </asp:Panel>
</asp:Content>
