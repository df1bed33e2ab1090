<%@ Page Language="C#" MasterPageFile="~/html/MasterPage.master" AutoEventWireup="true" Inherits="Admin_ApproveExpenses" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h3>Approve expenses</h3>
    <asp:GridView ID="GridView1" runat="server" AutoGenerateColumns="false">
        <Columns>
            <asp:TemplateField HeaderText="Employee"><ItemTemplate>
                <asp:LinkButton ID="lnkEName" runat="server" Text='<%# Eval("EName") %>' OnClick="lnkEName_Click" />
                <asp:Label ID="lblEID" runat="server" Text='<%# Eval("EmpID") %>' Visible="false" />
            </ItemTemplate></asp:TemplateField>
        </Columns>
    </asp:GridView>
    <asp:Button ID="btnShow" runat="server" Text="Show expense heads" OnClick="btnShow_Click" />
    <asp:Label ID="lblremaining" runat="server" />
    <asp:Panel ID="Panel4" runat="server" Visible="false">
        <asp:GridView ID="GridView2" runat="server" AutoGenerateColumns="false">
            <Columns>
                <asp:TemplateField HeaderText="No."><ItemTemplate><asp:Label ID="lblRowid" runat="server" Text='<%# Eval("Rowid") %>' /></ItemTemplate></asp:TemplateField>
                <asp:TemplateField HeaderText="Approve"><ItemTemplate><asp:CheckBox ID="chk_all" runat="server" /></ItemTemplate></asp:TemplateField>
                <asp:BoundField DataField="SubmittedDate" HeaderText="Date" />
                <asp:BoundField DataField="TA" HeaderText="TA" />
                <asp:BoundField DataField="DA" HeaderText="DA" />
                <asp:BoundField DataField="Lodging" HeaderText="Lodging" />
                <asp:BoundField DataField="Others" HeaderText="Others" />
                <asp:TemplateField HeaderText="Total"><ItemTemplate><asp:Label ID="lblTotal" runat="server" Text='<%# Eval("Total") %>' /></ItemTemplate></asp:TemplateField>
                <asp:BoundField DataField="TANarration" HeaderText="TA narration" />
                <asp:BoundField DataField="OtherNarration" HeaderText="Other narration" />
            </Columns>
        </asp:GridView>
        <asp:Button ID="btnApprove" runat="server" Text="Approve" OnClick="btnApprove_Click" />
    </asp:Panel>
    <asp:Label ID="lblInsertApprove" runat="server" />
    <asp:Panel ID="Panel2" runat="server" Visible="false">
        <asp:GridView ID="GridView3" runat="server" AutoGenerateColumns="false">
            <Columns>
                <asp:BoundField DataField="Head" HeaderText="Head" />
                <asp:BoundField DataField="Grade" HeaderText="Grade" />
                <asp:BoundField DataField="AreaType" HeaderText="Area type" />
                <asp:BoundField DataField="limit" HeaderText="Limit" />
            </Columns>
        </asp:GridView>
    </asp:Panel>
</asp:Content>
