<%@ Page Language="C#" AutoEventWireup="true" Inherits="z_admin_Default" %>
<!DOCTYPE html>
<html>
<head><title>Z-Admin</title></head>
<body>
    <form runat="server">
        <h1><asp:Literal ID="litTitle" runat="server" /></h1>
        <asp:PlaceHolder ID="phModule" runat="server" />
    </form>
</body>
</html>
