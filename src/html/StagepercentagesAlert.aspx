<%@ Page Language="C#" MasterPageFile="~/html/MasterPage.master" AutoEventWireup="true" Inherits="html_StagepercentagesAlert" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h3>Stage alerts</h3>
    <asp:GridView ID="gv_percentages_completed_alert" runat="server" AutoGenerateColumns="false" OnRowDataBound="gv_percentages_completed_alert_RowDataBound">
        <Columns>
            <asp:BoundField DataField="PName" HeaderText="Project" />
            <asp:BoundField DataField="Mainstage_name" HeaderText="Main stage" />
            <asp:BoundField DataField="sub_stage_desc" HeaderText="Sub stage" />
            <asp:BoundField DataField="EName" HeaderText="Employee" />
            <asp:TemplateField HeaderText="Start date"><ItemTemplate><asp:Label ID="lbl_startdate" runat="server" Text='<%# Eval("start_date") %>' /></ItemTemplate></asp:TemplateField>
            <asp:TemplateField HeaderText="PDC"><ItemTemplate><asp:Label ID="lbl_pdc" runat="server" Text='<%# Eval("pdc_date") %>' /></ItemTemplate></asp:TemplateField>
            <asp:TemplateField HeaderText="Days remaining"><ItemTemplate><asp:Label ID="lbl_totaldays" runat="server" Text='<%# Eval("totaldays") %>' /></ItemTemplate></asp:TemplateField>
            <asp:TemplateField HeaderText="% of span"><ItemTemplate><asp:Label ID="lbl_tot_al_da_ys" runat="server" /></ItemTemplate></asp:TemplateField>
        </Columns>
    </asp:GridView>
</asp:Content>
