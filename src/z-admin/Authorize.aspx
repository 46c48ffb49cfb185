<%@ Page Language="C#" AutoEventWireup="true" Inherits="z_admin_Authorize" %>
<!DOCTYPE html>
<html>
<head><title>Sign in</title></head>
<body>
    <form runat="server">
        <asp:PlaceHolder ID="phDisabled" runat="server"><p><asp:Literal ID="litInfoText" runat="server" /></p></asp:PlaceHolder>
        <p>Username <asp:TextBox ID="tboxUsername" runat="server" /></p>
        <p>Password <asp:TextBox ID="tboxPassword" runat="server" TextMode="Password" /></p>
        <asp:Button ID="btnLogin" runat="server" Text="Login" OnClick="btnLogin_Click" />
    </form>
</body>
</html>
