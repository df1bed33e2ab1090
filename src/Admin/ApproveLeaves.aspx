<%@ Page Language="C#" MasterPageFile="~/html/MasterPage.master" AutoEventWireup="true" Inherits="ASP.Admin_ApproveLeaves" Title="Approve leaves" %>
<asp:Content ID="Content1" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h3>Approve leaves</h3>
    <asp:UpdateProgress ID="UpdateProgress2" runat="server" AssociatedUpdatePanelID="UpdatePanel1">
        <ProgressTemplate>Please wait...</ProgressTemplate>
    </asp:UpdateProgress>
    <asp:UpdatePanel ID="UpdatePanel1" runat="server">
        <ContentTemplate>
            <asp:Panel ID="Panel4" runat="server">
                <asp:Panel ID="Panel1" runat="server">
                    <asp:GridView ID="GridView1" runat="server" AutoGenerateColumns="false" OnRowDataBound="GridView1_RowDataBound">
                        <Columns>
                            <asp:TemplateField HeaderText="Approve">
                                <ItemTemplate><asp:CheckBox ID="chk_all" runat="server" /></ItemTemplate>
                            </asp:TemplateField>
                            <asp:TemplateField HeaderText="Not approve">
                                <ItemTemplate><asp:CheckBox ID="chk_all_Not" runat="server" /><asp:Label ID="lblRowId" runat="server" Text='<%# Eval("RowId") %>' Visible="false" /></ItemTemplate>
                            </asp:TemplateField>
                            <asp:BoundField DataField="EName" HeaderText="Employee" />
                            <asp:BoundField DataField="Purpose" HeaderText="Purpose" />
                            <asp:TemplateField HeaderText="Type">
                                <ItemTemplate><asp:Label ID="lblType" runat="server" Text='<%# Eval("Type") %>' /></ItemTemplate>
                            </asp:TemplateField>
                            <asp:TemplateField HeaderText="Date">
                                <ItemTemplate><asp:Label ID="lblFrom" runat="server" Text='<%# Eval("fromdatevar") %>' /><asp:Label ID="lblTo" runat="server" Text='<%# Eval("Todatevar") %>' Visible="false" /></ItemTemplate>
                            </asp:TemplateField>
                            <asp:BoundField DataField="Dayscount" HeaderText="Days" />
                        </Columns>
                    </asp:GridView>
                </asp:Panel>
                <asp:Button ID="btnApprove" runat="server" Text="Approve / Not approve" OnClick="btnApprove_Click" />
            </asp:Panel>
            <asp:Label ID="lblMsg" runat="server" />
            <asp:Label ID="lblTestChk" runat="server" ForeColor="Green" />
        </ContentTemplate>
    </asp:UpdatePanel>
</asp:Content>
