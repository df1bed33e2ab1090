<%@ Page Language="C#" MasterPageFile="~/html/MasterPage.master" AutoEventWireup="true" Inherits="index" Title="Project Monitor" %>
<asp:Content ID="Content1" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <asp:Panel ID="pnl_signin" runat="server">
        <h3>Sign in</h3>
        <p>E-mail: <asp:TextBox ID="txtEmail" runat="server" /></p>
        <p>Password: <asp:TextBox ID="txtPassword" runat="server" TextMode="Password" /></p>
        <asp:Button ID="btnSignin" runat="server" Text="Sign in" OnClick="btnSignin_Click" />
        <asp:Label ID="lblMsg" runat="server" ForeColor="Red" />
        <p><a href="html/ForgotPassword.aspx">Forgot password?</a></p>
    </asp:Panel>
    <asp:Label ID="lblSignedIn" runat="server" />
</asp:Content>
