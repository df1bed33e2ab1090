<%@ Page Language="C#" MasterPageFile="~/html/MasterPage.master" AutoEventWireup="true" Inherits="html_Dailyprogress_details" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
<h3>My sub stages</h3>
<asp:GridView ID="gv_sub_stages" runat="server" AutoGenerateColumns="false" EmptyDataText="No sub stages assigned to you."><Columns>
<asp:BoundField DataField="PName" HeaderText="Project" />
<asp:BoundField DataField="Mainstage_name" HeaderText="Main stage" />
<asp:BoundField DataField="sub_stage_desc" HeaderText="Sub stage" />
<asp:BoundField DataField="pdc_date" HeaderText="PDC" />
<asp:HyperLinkField Text="Request date change" DataNavigateUrlFields="Mainstage_ID,substage_id" DataNavigateUrlFormatString="~/html/Send_request1.aspx?m_s={0}&amp;ss={1}" />
<asp:HyperLinkField Text="Request percentage change" DataNavigateUrlFields="substage_id" DataNavigateUrlFormatString="~/html/Send_request1.aspx?sub={0}" />
</Columns></asp:GridView>
</asp:Content>
