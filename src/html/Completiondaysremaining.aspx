<%@ Page Language="C#" MasterPageFile="~/html/MasterPage.master" AutoEventWireup="true" Inherits="html_Completiondaysremaining" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h3>Days remaining to completion</h3>
    <asp:GridView ID="gv_Remainingdays_percentages_wise_alert" runat="server" AutoGenerateColumns="false">
        <Columns>
            <asp:BoundField DataField="PName" HeaderText="Project" />
            <asp:BoundField DataField="Mainstage_name" HeaderText="Main stage" />
            <asp:BoundField DataField="sub_stage_desc" HeaderText="Sub stage" />
            <asp:BoundField DataField="EName" HeaderText="Employee" />
            <asp:BoundField DataField="pdc_date" HeaderText="PDC" />
            <asp:BoundField DataField="days_remaining" HeaderText="Days remaining" />
            <asp:BoundField DataField="completed_percentages" HeaderText="Completed %" />
        </Columns>
    </asp:GridView>
</asp:Content>
