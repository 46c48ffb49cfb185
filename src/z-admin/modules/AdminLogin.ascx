<%@ Control Language="C#" AutoEventWireup="true" Inherits="z_admin_modules_AdminLogin" %>
<p><asp:Literal ID="litMessage" runat="server" /></p>
<p>Login <asp:TextBox ID="tboxLogin" runat="server" /></p>
<p>Password <asp:TextBox ID="tboxPassword" runat="server" TextMode="Password" /></p>
<asp:Button ID="btnLogin" runat="server" Text="Login" OnClick="btnLogin_Click" />
