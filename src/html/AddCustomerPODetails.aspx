<%@ Page Language="C#" MasterPageFile="~/html/MasterPage.master" AutoEventWireup="true" Inherits="html_AddCustomerPODetails" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
<h3>Customer purchase orders</h3>
<asp:HiddenField ID="hf_user_id" runat="server" /><asp:HiddenField ID="hf_edit" runat="server" /><asp:HiddenField ID="hf_show_from" runat="server" /><asp:HiddenField ID="HiddenField_close" runat="server" />
<p>Principal: <asp:DropDownList ID="ddl_PrincipalName" runat="server" AppendDataBoundItems="true" /> <asp:Button ID="btnshow" runat="server" Text="Show" OnClick="btnshow_Click" /></p>
<asp:Panel ID="pnlAddNew" runat="server">
<p>Customer: <asp:DropDownList ID="ddlCrName" runat="server" AppendDataBoundItems="true" /></p>
<p>Customer PO no.: <asp:TextBox ID="txtcustpo" runat="server" /></p>
<p>Address: <asp:TextBox ID="txtAddress" runat="server" /></p>
<p>Date (mm/dd/yyyy): <asp:TextBox ID="txtdatecust" runat="server" /></p>
<p>Date of placing order: <asp:TextBox ID="txtdateorder" runat="server" /></p>
<p>Unit details: <asp:TextBox ID="txtunitdetail" runat="server" /></p>
<p>Qty: <asp:TextBox ID="txtqty" runat="server" /></p>
<p>Payment terms: <asp:TextBox ID="txtpayterm" runat="server" /></p>
<p>Advance payment: <asp:TextBox ID="txtadvpay" runat="server" /></p>
<p>Delivery date: <asp:TextBox ID="txtdiliverydate" runat="server" /></p>
<p>Balance payment: <asp:TextBox ID="txtbalpay" runat="server" /></p>
<p>PBG/CG: <asp:TextBox ID="txtpbg" runat="server" /></p>
<p>Remark: <asp:TextBox ID="txtremark" runat="server" /></p>
<p>Drawings EC: <asp:TextBox ID="txtdraw" runat="server" /></p>
<p>EC activity: <asp:TextBox ID="txtECActi" runat="server" /></p>
<p>Commissioning activity: <asp:TextBox ID="txtcoommiss" runat="server" /></p>
<p>Pre-commissioning: <asp:TextBox ID="txtprecommiss" runat="server" /></p>
<p>Balance payment 2: <asp:TextBox ID="txtbalpayment2" runat="server" /></p>
<p>Manual drawings: <asp:TextBox ID="txtmanuDraw" runat="server" /></p>
<p>C-form date: <asp:TextBox ID="txtcForm" runat="server" /></p>
<p>C-form received: <asp:TextBox ID="txtCFormReciv" runat="server" /></p>
<p>OA/PI: <asp:TextBox ID="txtOADraw" runat="server" /></p>
<p>Installation: <asp:TextBox ID="txtinstall" runat="server" /></p>
<p>OA: <asp:TextBox ID="txtOA" runat="server" /></p>
<p>Unit receipt date: <asp:TextBox ID="txtunitrecip" runat="server" /></p>
<p>IBR folder calculation: <asp:TextBox ID="txtIBR" runat="server" /></p>
<asp:Button ID="btnSubmit" runat="server" Text="Submit" OnClick="btnSubmit_Click" /> <asp:Label ID="lblInsert" runat="server" />
</asp:Panel>
<p><asp:Label ID="lbl_no_search" runat="server" /> <asp:Label ID="lbldeb1" runat="server" /></p>
<asp:Panel ID="Panel2" runat="server">
<asp:GridView ID="Gr_PO_Details" runat="server" AutoGenerateColumns="false"><Columns>
<asp:TemplateField HeaderText="PO no."><ItemTemplate><%# Eval("Cust_PO_No") %> <asp:LinkButton ID="lnkedit" runat="server" Text="Edit" CommandArgument='<%# Eval("PO_id") %>' OnClick="edit_Click" /> <asp:LinkButton ID="lnkclose" runat="server" Text="Close" CommandArgument='<%# Eval("PO_id") %>' OnClick="lnkclose_Click" /></ItemTemplate></asp:TemplateField>
<asp:BoundField DataField="Principal_Name" HeaderText="Principal" /><asp:BoundField DataField="CrName" HeaderText="Customer" /><asp:BoundField DataField="showdate" HeaderText="Date" />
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
<asp:Button ID="btnPopup" runat="server" style="display:none" />
<ajaxToolkit:ModalPopupExtender ID="ModalPopupExtende11" runat="server" TargetControlID="btnPopup" PopupControlID="pnlClose" />
<asp:Panel ID="pnlClose" runat="server">
<p>Close this PO? Reason: <asp:DropDownList ID="ddl_delete_close_reason" runat="server" AppendDataBoundItems="true" /> <asp:Label ID="lbl_no_tour_msg" runat="server" /></p>
<asp:Button ID="btn_yes_delete_close" runat="server" Text="Yes" OnClick="btn_yes_delete_close_Click" /> <asp:Button ID="btn_no_delete_close" runat="server" Text="No" OnClick="btn_no_delete_close_Click" />
</asp:Panel>
</asp:Content>
