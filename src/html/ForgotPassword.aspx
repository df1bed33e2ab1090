<%@ Page Language="C#" AutoEventWireup="true" Inherits="ASP.html_ForgotPassword" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <title>Forgot password - Project Monitor</title>
</head>
<body>
    <form id="form1" runat="server">
        <h2>Project Monitor: forgot password</h2>
        <p>
            E-mail: <asp:TextBox ID="txtEmail" runat="server" />
            <asp:RequiredFieldValidator ID="RequiredFieldValidator3" runat="server" ControlToValidate="txtEmail" ForeColor="Red" Display="Dynamic" ErrorMessage="Enter email id." />
            <asp:RegularExpressionValidator ID="RegularExpressionValidator1" runat="server" ControlToValidate="txtEmail" ForeColor="Red" Display="Dynamic" ValidationExpression="\w+([-+.']\w+)*@\w+([-.]\w+)*\.\w+([-.]\w+)*" ErrorMessage="Enter valid email id." />
        </p>
        <asp:Button ID="txtSubmit" runat="server" Text="Submit" OnClick="txtSubmit_Click" />
        <p><asp:Label ID="lbl_pass_msg" runat="server" /> <asp:Label ID="Label1" runat="server" /></p>
        <a href="../index.aspx">Sign in</a>
    </form>
</body>
</html>
