<%@ Page Language="c#" AutoEventWireup="false" Inherits="IdeaWall.personal.specials.create" %>
<%@ Register TagPrefix="uc" TagName="UIHeader" Src="../../controls/uiheader.ascx" %>
<%@ Register TagPrefix="uc" TagName="UPPersonal" Src="../../controls/uppersonal.ascx" %>
<html>
<head><asp:Literal id="mTitle" runat="server"></asp:Literal></head>
<body>
<uc:UIHeader id="UIHeader" runat="server"></uc:UIHeader>
<uc:UPPersonal id="UPPersonal" runat="server"></uc:UPPersonal>
<h3><asp:Label id="my_nick" runat="server"></asp:Label></h3>
<h2>创建新专辑</h2> <a href="default.aspx">我的专辑</a>
<form action="../../service/topics_action.aspx" method="post">
	<input type="hidden" name="Command" value="Special_Create">
	名称 <input type="text" id="title" runat="server"><br>
	简介<br><textarea name="content" rows="5" cols="60"></textarea><br>
	<input type="submit" value="创建">
</form>
</body>
</html>
