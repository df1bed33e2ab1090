<%@ Page Language="C#" MasterPageFile="~/html/MasterPage.master" AutoEventWireup="true" Inherits="html_PName_codes" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
<h3>Product codes</h3>
<p>Code: <asp:TextBox ID="txtPCode" runat="server" /> Name: <asp:TextBox ID="txtPName" runat="server" />
<asp:Button ID="btnSave" runat="server" Text="Save" OnClick="btnSave_Click" /> <asp:Button ID="btnShowAll" runat="server" Text="Show all" OnClick="btnShowAll_Click" />
<asp:Label ID="lblInsert" runat="server" /> <asp:Label ID="lblTest" runat="server" /></p>
<asp:GridView ID="GridView1" runat="server" AutoGenerateColumns="false" AllowPaging="true" OnRowEditing="EditCustomer" OnRowCancelingEdit="CancelEdit" OnRowUpdating="UpdateCustomer" OnPageIndexChanging="OnPaging"><Columns>
<asp:TemplateField HeaderText="Code"><ItemTemplate><asp:Label ID="lblPCode" runat="server" Text='<%# Eval("PCode") %>' /></ItemTemplate></asp:TemplateField>
<asp:TemplateField HeaderText="Name"><ItemTemplate><%# Eval("PName") %></ItemTemplate><EditItemTemplate><asp:TextBox ID="txtPName" runat="server" Text='<%# Eval("PName") %>' /></EditItemTemplate></asp:TemplateField>
<asp:CommandField ShowEditButton="true" />
<asp:TemplateField><ItemTemplate><asp:LinkButton ID="lnkRemove" runat="server" Text="Delete" CommandArgument='<%# Eval("PCode") %>' OnClick="DeleteCustomer" /></ItemTemplate></asp:TemplateField>
</Columns></asp:GridView>
</asp:Content>
