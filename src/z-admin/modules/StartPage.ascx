<%@ Control Language="C#" AutoEventWireup="true" Inherits="z_admin_modules_StartPage" %>
<ul><asp:Literal ID="litMenu" runat="server" /></ul>
