<%@ Page Language="c#" AutoEventWireup="false" Inherits="IdeaWall.personal.infos._base" %>
<%@ Register TagPrefix="uc" TagName="UIHeader" Src="../../controls/uiheader.ascx" %>
<%@ Register TagPrefix="uc" TagName="UPPersonal" Src="../../controls/uppersonal.ascx" %>
<html>
<head><asp:Literal id="mTitle" runat="server"></asp:Literal></head>
<body>
<uc:UIHeader id="UIHeader" runat="server"></uc:UIHeader>
<uc:UPPersonal id="UPPersonal" runat="server"></uc:UPPersonal>
<h3><asp:Label id="my_nick" runat="server"></asp:Label></h3>
<h2>修改基本信息</h2> <a href="safe.aspx">修改密码</a>
<form action="../../service/personal_action.aspx" method="post" enctype="multipart/form-data">
	<input type="hidden" name="Command" value="Modify_Info">
	昵称 <input type="text" id="nick" runat="server"><br>
	性别 <input type="radio" id="sex0" name="sex" value="0" runat="server"> 男 <input type="radio" id="sex1" name="sex" value="1" runat="server"> 女<br>
	生日 <input type="text" id="birthday" runat="server"><br>
	分组 <asp:Label id="lGradeName" runat="server"></asp:Label><br>
	心情 <input type="text" id="mood" runat="server"><br>
	头像 <img id="preview" runat="server" alt=""> <input type="file" id="header" runat="server">
	<a href="../../service/personal_action.aspx?Command=User_Header_Delete">删除头像</a><br>
	<input type="submit" value="保存">
</form>
</body>
</html>
