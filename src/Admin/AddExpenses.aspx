<%@ Page Language="C#" MasterPageFile="~/html/MasterPage.master" AutoEventWireup="true" Inherits="Admin_AddExpenses" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h3>Add expenses</h3>
    <p>Date: <asp:TextBox ID="txtDate" runat="server" /></p>
    <p>TA: <asp:TextBox ID="txtTA" runat="server" /> TA narration: <asp:TextBox ID="txtTANarration" runat="server" /></p>
    <p>DA: <asp:TextBox ID="txtDA" runat="server" /></p>
    <p>Lodging: <asp:TextBox ID="txtLodging" runat="server" /></p>
    <p>Others: <asp:TextBox ID="txtOthers" runat="server" /> Other narration: <asp:TextBox ID="txtOtherNarration" runat="server" /></p>
    <asp:Button ID="btnSubmit" runat="server" Text="Submit" OnClick="btnSubmit_Click" />
    <asp:Label ID="lblInsert" runat="server" />
    <p>
        <asp:Button ID="btnShowRemaining" runat="server" Text="Show remaining" OnClick="btnShowRemaining_Click" />
        <asp:Button ID="btnShowSent" runat="server" Text="Show sent expenses" OnClick="btnShowSent_Click" />
        <asp:Button ID="btnShow" runat="server" Text="Show advance" OnClick="btnShow_Click" />
        <asp:Label ID="lblremaining" runat="server" /> <asp:Label ID="lblView" runat="server" />
    </p>
    <asp:Panel ID="Panel4" runat="server">
        <asp:GridView ID="GridView1" runat="server" AutoGenerateColumns="false">
            <Columns>
                <asp:TemplateField HeaderText="No."><ItemTemplate><asp:Label ID="lblRowid" runat="server" Text='<%# Eval("Rowid") %>' /></ItemTemplate></asp:TemplateField>
                <asp:TemplateField HeaderText="Send"><ItemTemplate><asp:CheckBox ID="chk_all" runat="server" /></ItemTemplate></asp:TemplateField>
                <asp:BoundField DataField="SubmittedDate" HeaderText="Date" />
                <asp:BoundField DataField="TA" HeaderText="TA" />
                <asp:BoundField DataField="DA" HeaderText="DA" />
                <asp:BoundField DataField="Lodging" HeaderText="Lodging" />
                <asp:BoundField DataField="Others" HeaderText="Others" />
                <asp:BoundField DataField="Total" HeaderText="Total" />
                <asp:BoundField DataField="TANarration" HeaderText="TA narration" />
                <asp:BoundField DataField="OtherNarration" HeaderText="Other narration" />
            </Columns>
        </asp:GridView>
        <asp:Button ID="btnSendFinally" runat="server" Text="Send" OnClick="btnSendFinally_Click" />
    </asp:Panel>
    <asp:Label ID="lblInsertSend" runat="server" />
    <asp:Panel ID="Panel3" runat="server">
        <asp:GridView ID="GridView3" runat="server" AutoGenerateColumns="false">
            <Columns>
                <asp:TemplateField HeaderText="No."><ItemTemplate><asp:Label ID="lblRowid" runat="server" Text='<%# Eval("Rowid") %>' /></ItemTemplate></asp:TemplateField>
                <asp:BoundField DataField="SubmittedDate" HeaderText="Date" />
                <asp:BoundField DataField="TA" HeaderText="TA" />
                <asp:BoundField DataField="DA" HeaderText="DA" />
                <asp:BoundField DataField="Lodging" HeaderText="Lodging" />
                <asp:BoundField DataField="Others" HeaderText="Others" />
                <asp:BoundField DataField="Total" HeaderText="Total" />
                <asp:BoundField DataField="TANarration" HeaderText="TA narration" />
                <asp:BoundField DataField="OtherNarration" HeaderText="Other narration" />
            </Columns>
        </asp:GridView>
    </asp:Panel>
    <asp:Panel ID="Panel2" runat="server">
        <asp:GridView ID="GridView2" runat="server" AutoGenerateColumns="false">
            <Columns>
                <asp:BoundField DataField="AssignedDate" HeaderText="Assigned" />
                <asp:BoundField DataField="AssignAdvance" HeaderText="Advance" />
                <asp:BoundField DataField="TotalExpenses" HeaderText="Total expenses" />
                <asp:BoundField DataField="TillDate" HeaderText="Till" />
                <asp:BoundField DataField="Sanctioned" HeaderText="Sanctioned" />
                <asp:BoundField DataField="Balance" HeaderText="Balance" />
            </Columns>
        </asp:GridView>
    </asp:Panel>
</asp:Content>
