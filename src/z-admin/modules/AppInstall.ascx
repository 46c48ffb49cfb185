<%@ Control Language="C#" AutoEventWireup="true" Inherits="z_admin_modules_AppInstall" %>
<p><asp:Literal ID="litMessage" runat="server" /></p>
<p>Login <asp:TextBox ID="tboxLogin" runat="server" /></p>
<p>Password <asp:TextBox ID="tboxPassword" runat="server" TextMode="Password" /></p>
<asp:Button ID="btnInstall" runat="server" Text="Install" OnClick="btnInstall_Click" />
