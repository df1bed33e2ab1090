<%@ Page Language="C#" MasterPageFile="~/html/MasterPage.master" AutoEventWireup="true" Inherits="ASP.html_Line_graph" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h3>Line graph</h3>
    Project:
    <asp:DropDownList ID="DropDownList1" runat="server" DataSourceID="SqlDataSource1" DataTextField="PName" DataValueField="PrID" AppendDataBoundItems="true" AutoPostBack="true" OnSelectedIndexChanged="DropDownList1_SelectedIndexChanged">
        <asp:ListItem Value="0">Select project</asp:ListItem>
    </asp:DropDownList>
    <asp:SqlDataSource ID="SqlDataSource1" runat="server" ConnectionString="<%$ ConnectionStrings:Project_monitorConnectionString %>" SelectCommand="select PrID, PName from Project_master where user_id=@User_id order by PName">
        <SelectParameters><asp:SessionParameter Name="User_id" SessionField="User_id" /></SelectParameters>
    </asp:SqlDataSource>
    <asp:Chart ID="chart_show_line_graph_popup" runat="server"><ChartAreas><asp:ChartArea Name="ChartArea1" /></ChartAreas></asp:Chart>
</asp:Content>
