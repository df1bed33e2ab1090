<%@ Page Language="C#" MasterPageFile="~/html/MasterPage.master" AutoEventWireup="true" Inherits="html_closedinvoice" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h3>Deleted invoices</h3>
    <asp:Label ID="lbl_delete_msg" runat="server" />
    <asp:GridView ID="GridView3" runat="server" AutoGenerateColumns="false" AllowPaging="true" OnPageIndexChanging="GridView3_PageIndexChanging">
        <Columns>
            <asp:BoundField HeaderText="Invoice" DataField="Invoice_No" />
            <asp:BoundField HeaderText="Date" DataField="invoice_date_var" />
            <asp:BoundField HeaderText="Customer" DataField="CrName" />
            <asp:BoundField HeaderText="Amount" DataField="Amount" />
            <asp:BoundField HeaderText="Employee" DataField="EmpName" />
            <asp:BoundField HeaderText="Reason" DataField="Reason" />
        </Columns>
    </asp:GridView>
</asp:Content>
