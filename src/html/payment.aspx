<%@ Page Language="C#" MasterPageFile="~/html/MasterPage.master" AutoEventWireup="true" Inherits="html_payment" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <asp:Button ID="btnAddNew" runat="server" Text="Add payment" OnClick="btnAddNew_Click" />
    <asp:Button ID="btnShowOutside" runat="server" Text="Payments" OnClick="btnShowOutside_Click" />
    <asp:Panel ID="pnlAdd" runat="server">
        <p>Customer: <asp:DropDownList ID="ddlCrName" runat="server" DataTextField="CName" DataValueField="CID" AppendDataBoundItems="true" AutoPostBack="true" OnSelectedIndexChanged="ddlCrName_SelectedIndexChanged"><asp:ListItem Value="0">-Select-</asp:ListItem></asp:DropDownList></p>
        <p>Invoice: <asp:DropDownList ID="ddlpname" runat="server" AppendDataBoundItems="true" AutoPostBack="true" OnSelectedIndexChanged="ddlpname_SelectedIndexChanged" /></p>
        <p>Invoice date: <asp:TextBox ID="txtDate" runat="server" ReadOnly="true" /></p>
        <p><asp:Label ID="Balance" runat="server" Text="Balance:" /> <asp:TextBox ID="txtpono" runat="server" ReadOnly="true" /></p>
        <p>Amount: <asp:TextBox ID="txtAmount" runat="server" /></p>
        <p>Payment type: <asp:DropDownList ID="ddl_payment_terms" runat="server"><asp:ListItem>Cheque</asp:ListItem><asp:ListItem>NEFT/RTGS</asp:ListItem><asp:ListItem>Cash</asp:ListItem></asp:DropDownList></p>
        <p>Bank details: <asp:TextBox ID="TextBox1" runat="server" /></p>
        <asp:Button ID="btnSubmit" runat="server" Text="Submit" OnClick="btnSubmit_Click" />
        <asp:Label ID="lblInsert" runat="server" />
        <asp:HiddenField ID="HiddenField_close_PI" runat="server" />
        <asp:HiddenField ID="hf_employeename" runat="server" />
        <asp:HiddenField ID="hf_subject_emp" runat="server" />
        <asp:Button ID="btnPopupTarget" runat="server" style="display:none" />
        <ajaxToolkit:ModalPopupExtender ID="ModalPopupExtender_delete_close" runat="server" TargetControlID="btnPopupTarget" PopupControlID="pnlClose" />
        <asp:Panel ID="pnlClose" runat="server">Close this invoice? <asp:Button ID="btn_yes_delete_close" runat="server" Text="Yes" OnClick="btn_yes_delete_close_Click" /></asp:Panel>
    </asp:Panel>
    <asp:Panel ID="pnladminedit" runat="server">
        <asp:Label ID="lbl_delete_msg" runat="server" />
        <asp:GridView ID="GridView2" runat="server" AutoGenerateColumns="false" AllowPaging="true" OnPageIndexChanging="GridView2_PageIndexChanging" OnRowEditing="GridView2_RowEditing" OnRowUpdating="GridView2_RowUpdating" OnRowCancelingEdit="GridView2_RowCancelingEdit">
            <Columns>
                <asp:TemplateField HeaderText="ID"><ItemTemplate><asp:Label ID="lblID" runat="server" Text='<%# Eval("Id") %>' /></ItemTemplate></asp:TemplateField>
                <asp:TemplateField HeaderText="Customer"><ItemTemplate><asp:Label ID="lblCrName0" runat="server" Text='<%# Eval("CrName") %>' /></ItemTemplate></asp:TemplateField>
                <asp:BoundField HeaderText="Invoice" DataField="Invoice_No" ReadOnly="true" />
                <asp:TemplateField HeaderText="Amount"><ItemTemplate><asp:Label ID="lblpay" runat="server" Text='<%# Eval("Received_Payment") %>' /></ItemTemplate><EditItemTemplate><asp:TextBox ID="ReceiveP" runat="server" Text='<%# Eval("Received_Payment") %>' /></EditItemTemplate></asp:TemplateField>
                <asp:TemplateField HeaderText="Payment type"><ItemTemplate><asp:Label ID="lbl_payment_type" runat="server" Text='<%# Eval("Payment_Type") %>' /></ItemTemplate><EditItemTemplate><asp:TextBox ID="PType" runat="server" Text='<%# Eval("Payment_Type") %>' /></EditItemTemplate></asp:TemplateField>
                <asp:TemplateField HeaderText="Bank details"><ItemTemplate><asp:Label ID="lbl_bank" runat="server" Text='<%# Eval("Bank_Detail") %>' /></ItemTemplate><EditItemTemplate><asp:TextBox ID="bank" runat="server" Text='<%# Eval("Bank_Detail") %>' /></EditItemTemplate></asp:TemplateField>
                <asp:TemplateField><ItemTemplate><asp:LinkButton ID="lnkEdit" runat="server" CommandName="Edit" Text="Edit" /> <asp:LinkButton ID="lnkDelete" runat="server" Text="Delete" OnClick="DeleteCustomer" /></ItemTemplate><EditItemTemplate><asp:LinkButton ID="lnkUpdate" runat="server" CommandName="Update" Text="Update" /> <asp:LinkButton ID="lnkCancel" runat="server" CommandName="Cancel" Text="Cancel" /></EditItemTemplate></asp:TemplateField>
            </Columns>
        </asp:GridView>
    </asp:Panel>
</asp:Content>
