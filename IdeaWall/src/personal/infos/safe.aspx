<%@ Page Language="c#" AutoEventWireup="false" Inherits="IdeaWall.personal.infos.safe" %>
<%@ Register TagPrefix="uc" TagName="UIHeader" Src="../../controls/uiheader.ascx" %>
<%@ Register TagPrefix="uc" TagName="UPPersonal" Src="../../controls/uppersonal.ascx" %>
<html>
<head><asp:Literal id="mTitle" runat="server"></asp:Literal></head>
<body>
<uc:UIHeader id="UIHeader" runat="server"></uc:UIHeader>
<uc:UPPersonal id="UPPersonal" runat="server"></uc:UPPersonal>
<h3><asp:Label id="my_nick" runat="server"></asp:Label></h3>
<h2>修改密码</h2> <a href="base.aspx">修改基本信息</a>
<form action="../../service/personal_action.aspx" method="post">
	<input type="hidden" name="Command" value="Modify_Safe">
	旧密码 <input type="password" id="oldpass" runat="server"><br>
	新密码 <input type="password" id="password" runat="server"><br>
	确认新密码 <input type="password" id="confirm" runat="server"><br>
	<input type="submit" value="修改">
</form>
</body>
</html>
