<%@ Page Language="c#" AutoEventWireup="false" Inherits="IdeaWall.personal.invites.invite" %>
<%@ Register TagPrefix="uc" TagName="UIHeader" Src="../../controls/uiheader.ascx" %>
<%@ Register TagPrefix="uc" TagName="UPPersonal" Src="../../controls/uppersonal.ascx" %>
<html>
<head><asp:Literal id="mTitle" runat="server"></asp:Literal></head>
<body>
<uc:UIHeader id="UIHeader" runat="server"></uc:UIHeader>
<uc:UPPersonal id="UPPersonal" runat="server"></uc:UPPersonal>
<h3><asp:Label id="my_nick" runat="server"></asp:Label></h3>
<h2>邀请好友加入</h2> <a href="history.aspx">邀请历史</a>
<form action="../../service/personal_action.aspx" method="post">
	<input type="hidden" name="Command" value="Invite_Send">
	电子邮箱（多个以逗号或分号分隔）<br><textarea id="email" runat="server" rows="3" cols="60"></textarea><br>
	标题 <input type="text" id="title" runat="server"><br>
	内容<br><textarea id="content" runat="server" rows="8" cols="60"></textarea><br>
	<input type="submit" value="发送邀请">
</form>
</body>
</html>
