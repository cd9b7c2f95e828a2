<%@ Page Language="c#" AutoEventWireup="false" Inherits="IdeaWall.member.forget" %>
<%@ Register TagPrefix="uc" TagName="UIHeader" Src="../controls/uiheader.ascx" %>
<html>
<head><asp:Literal id="mTitle" runat="server"></asp:Literal></head>
<body>
<uc:UIHeader id="UIHeader" runat="server"></uc:UIHeader>
<form action="send.aspx" method="post">
	电子邮箱 <input type="text" name="email"> <input type="submit" value="找回密码">
</form>
<asp:Label id="lRegister" runat="server"></asp:Label>
</body>
</html>
