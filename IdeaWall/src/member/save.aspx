<%@ Page Language="c#" AutoEventWireup="false" Inherits="IdeaWall.member.save" %>
<%@ Register TagPrefix="uc" TagName="UIHeader" Src="../controls/uiheader.ascx" %>
<html>
<head><asp:Literal id="mTitle" runat="server"></asp:Literal></head>
<body>
<uc:UIHeader id="UIHeader" runat="server"></uc:UIHeader>
<asp:Panel id="p_success" runat="server" Visible="false">
	<asp:Label id="l_success" runat="server"></asp:Label> <a href="login.aspx">登录</a>
</asp:Panel>
<asp:Panel id="p_error" runat="server" Visible="false">
	<asp:Label id="l_error" runat="server"></asp:Label> <asp:Label id="l_tip" runat="server"></asp:Label>
</asp:Panel>
</body>
</html>
