<%@ Page Language="C#" MasterPageFile="~/html/MasterPage.master" AutoEventWireup="true" Inherits="html_showpending_PO_Order" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
<h3>Pending purchase orders</h3>
<asp:HiddenField ID="hf_from_date_enquiry" runat="server" /><asp:HiddenField ID="hf_month_no_enquiry" runat="server" /><asp:HiddenField ID="hf_todate_enquiry" runat="server" /><asp:HiddenField ID="hf_year_no_enquiry" runat="server" />
<p>Month: <asp:Label ID="lblCurrentMonth" runat="server" /></p>
<p>Principal: <asp:DropDownList ID="ddlType" runat="server" AppendDataBoundItems="true" AutoPostBack="true" OnSelectedIndexChanged="ddlType_SelectedIndexChanged" /> <asp:Label ID="lbl_no_search" runat="server" /></p>
<asp:Panel ID="Panel2" runat="server">
<asp:GridView ID="Gr_PO_Details" runat="server" AutoGenerateColumns="false"><Columns>
<asp:BoundField DataField="Cust_PO_No" HeaderText="PO no." /><asp:BoundField DataField="Principal_Name" HeaderText="Principal" /><asp:BoundField DataField="CrName" HeaderText="Customer" /><asp:BoundField DataField="showdate" HeaderText="Date" />
<asp:BoundField DataField="Address" HeaderText="Address" /><asp:BoundField DataField="Date_Of_Place_Order" HeaderText="Order placed" /><asp:BoundField DataField="unit_Details" HeaderText="Unit details" />
<asp:BoundField DataField="Qty" HeaderText="Qty" /><asp:BoundField DataField="Payment_Terms" HeaderText="Payment terms" /><asp:BoundField DataField="Advance_Payment" HeaderText="Advance payment" />
<asp:BoundField DataField="Delivery_Date" HeaderText="Delivery date" /><asp:BoundField DataField="Balance_Payment" HeaderText="Balance payment" /><asp:BoundField DataField="PBG_CG" HeaderText="PBG/CG" />
<asp:BoundField DataField="Remark" HeaderText="Remark" /><asp:BoundField DataField="Drawings_EC" HeaderText="Drawings EC" /><asp:BoundField DataField="EC_Activity" HeaderText="EC activity" />
<asp:BoundField DataField="Comimssionin_Activity" HeaderText="Commissioning activity" /><asp:BoundField DataField="Pre_Commissioning_Act" HeaderText="Pre-commissioning" />
<asp:BoundField DataField="Balance_Payment2" HeaderText="Balance payment 2" /><asp:BoundField DataField="Manual_Drawings" HeaderText="Manual drawings" /><asp:BoundField DataField="CForm_Date" HeaderText="C-form date" />
<asp:BoundField DataField="CForm_Recieved" HeaderText="C-form received" /><asp:BoundField DataField="OA_PI" HeaderText="OA/PI" /><asp:BoundField DataField="Installation_Act" HeaderText="Installation" />
<asp:BoundField DataField="OA" HeaderText="OA" /><asp:BoundField DataField="unit_Receipt_Date" HeaderText="Unit receipt date" /><asp:BoundField DataField="IBR_Folder_Calculation" HeaderText="IBR folder calculation" />
</Columns></asp:GridView>
</asp:Panel>
</asp:Content>
