<%@ Page Language="c#" AutoEventWireup="false" Inherits="IdeaWall.manage.users.invite" %>
<%@ Register TagPrefix="uc" TagName="Header" Src="../controls/header.ascx" %>
<%@ Register TagPrefix="uc" TagName="Mate" Src="../controls/mate.ascx" %>
<%@ Register TagPrefix="uc" TagName="Status" Src="../controls/status.ascx" %>
<html>
<head><uc:Mate id="Mate" runat="server"></uc:Mate></head>
<body>
<uc:Header id="Header" runat="server"></uc:Header>
<uc:Status id="Status" runat="server"></uc:Status>
<h3>邀请会员</h3>
<form action="../services/user_action.aspx" method="post">
	<input type="hidden" name="Command" value="User_Invite">
	电子邮箱（逗号或分号分隔）<br><textarea id="temail" runat="server" rows="3" cols="60"></textarea><br>
	标题 <input type="text" id="title" runat="server" size="60"><br>
	内容<br><textarea id="content" runat="server" rows="8" cols="60"></textarea><br>
	<input type="submit" value="发送邀请">
</form>
</body>
</html>
