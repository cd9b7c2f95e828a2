<%@ Page Language="c#" AutoEventWireup="false" Inherits="IdeaWall.manage.login" %>
<%@ Register TagPrefix="uc" TagName="Mate" Src="controls/mate.ascx" %>
<%@ Register TagPrefix="uc" TagName="Status" Src="controls/status.ascx" %>
<html>
<head><uc:Mate id="Mate" runat="server"></uc:Mate></head>
<body>
<uc:Status id="Status" runat="server"></uc:Status>
<form action="services/manager_action.aspx" method="post">
	<input type="hidden" name="Command" value="Manager_Logon">
	<input type="hidden" id="gourl" runat="server">
	帐号 <input type="text" name="username"><br>
	密码 <input type="password" name="password"><br>
	验证码 <input type="text" name="validatecode"> <img src="validate.aspx"><br>
	<input type="submit" value="登录">
</form>
</body>
</html>
