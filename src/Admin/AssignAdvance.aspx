<%@ Page Language="C#" MasterPageFile="~/html/MasterPage.master" AutoEventWireup="true" Inherits="Admin_AssignAdvance" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h3>Assign advance</h3>
    <p>Employee: <asp:DropDownList ID="ddlEName" runat="server" DataSourceID="SqlDataSource1" DataTextField="EName" DataValueField="EID" AppendDataBoundItems="true" /></p>
    <asp:SqlDataSource ID="SqlDataSource1" runat="server" ConnectionString="<%$ ConnectionStrings:Project_monitorConnectionString %>" SelectCommand="select EID, EName from EmployeeMaster where user_id=@user_id order by EName">
        <SelectParameters><asp:SessionParameter Name="user_id" SessionField="User_id" Type="Int32" /></SelectParameters>
    </asp:SqlDataSource>
    <p>Amount: <asp:TextBox ID="txtAdvanceAmount" runat="server" /></p>
    <asp:Button ID="btnSubmitAdvance" runat="server" Text="Submit" OnClick="btnSubmitAdvance_Click" />
    <asp:Button ID="btnShow" runat="server" Text="Show" OnClick="btnShow_Click" />
    <p><asp:Label ID="lblInsert" runat="server" /> <asp:Label ID="lblPrevBal" runat="server" /> <asp:Label ID="lblView" runat="server" /></p>
    <asp:GridView ID="GridView1" runat="server" AutoGenerateColumns="false">
        <Columns>
            <asp:BoundField DataField="AssignedDate" HeaderText="Assigned" />
            <asp:BoundField DataField="AssignAdvance" HeaderText="Advance" />
            <asp:BoundField DataField="TotalExpenses" HeaderText="Total expenses" />
            <asp:BoundField DataField="TillDate" HeaderText="Till" />
            <asp:BoundField DataField="Sanctioned" HeaderText="Sanctioned" />
            <asp:BoundField DataField="Balance" HeaderText="Balance" />
        </Columns>
    </asp:GridView>
</asp:Content>
