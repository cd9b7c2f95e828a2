<%@ Page Language="c#" AutoEventWireup="false" Inherits="IdeaWall.member.login" %>
<%@ Register TagPrefix="uc" TagName="UIHeader" Src="../controls/uiheader.ascx" %>
<html>
<head><asp:Literal id="mTitle" runat="server"></asp:Literal></head>
<body>
<uc:UIHeader id="UIHeader" runat="server"></uc:UIHeader>
<form action="../service/user_action.aspx" method="post">
	<input type="hidden" name="Command" value="User_Logon">
	<input type="hidden" id="prevurl" runat="server">
	电子邮箱 <input type="text" name="email"><br>
	密码 <input type="password" name="password"><br>
	<input type="checkbox" name="remember" value="1"> 记住我<br>
	<input type="submit" value="登录"> <a href="forget.aspx">忘记密码？</a>
</form>
<asp:Label id="lRegister" runat="server"></asp:Label>
</body>
</html>
