<%@ Page Language="c#" AutoEventWireup="false" Inherits="IdeaWall.manage.users.modify" %>
<%@ Register TagPrefix="uc" TagName="Header" Src="../controls/header.ascx" %>
<%@ Register TagPrefix="uc" TagName="Mate" Src="../controls/mate.ascx" %>
<%@ Register TagPrefix="uc" TagName="Status" Src="../controls/status.ascx" %>
<html>
<head><uc:Mate id="Mate" runat="server"></uc:Mate></head>
<body>
<uc:Header id="Header" runat="server"></uc:Header>
<uc:Status id="Status" runat="server"></uc:Status>
<h3>修改会员：<asp:Label id="lusernick" runat="server"></asp:Label></h3>
<form action="../services/user_action.aspx" method="post" enctype="multipart/form-data">
	<input type="hidden" name="Command" value="User_Modify">
	<input type="hidden" id="uid" runat="server">
	电子邮箱 <input type="text" id="email" runat="server"><br>
	新密码 <input type="text" id="password" runat="server">（不改请留空）<br>
	昵称 <input type="text" id="nick" runat="server"><br>
	性别 <input type="radio" id="sex0" name="sex" value="0" runat="server"> 男 <input type="radio" id="sex1" name="sex" value="1" runat="server"> 女<br>
	生日 <input type="text" id="birthday" runat="server"><br>
	分组 <select id="gradeid" runat="server"></select><br>
	权限 <select id="popemid" runat="server">
		<option value="0">会员</option>
		<option value="1">管理员</option>
		<option value="2">超级管理员</option>
	</select><br>
	心情 <input type="text" id="mood" runat="server"><br>
	头像 <img id="preview" runat="server"> <input type="file" id="header" runat="server"><br>
	备注<br><textarea id="remark" runat="server" rows="4" cols="60"></textarea><br>
	<input type="submit" value="保存">
</form>
</body>
</html>
