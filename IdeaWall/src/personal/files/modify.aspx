<%@ Page Language="c#" AutoEventWireup="false" Inherits="IdeaWall.personal.files.modify" %>
<%@ Register TagPrefix="uc" TagName="UIHeader" Src="../../controls/uiheader.ascx" %>
<%@ Register TagPrefix="uc" TagName="UPPersonal" Src="../../controls/uppersonal.ascx" %>
<html>
<head><asp:Literal id="mTitle" runat="server"></asp:Literal></head>
<body>
<uc:UIHeader id="UIHeader" runat="server"></uc:UIHeader>
<uc:UPPersonal id="UPPersonal" runat="server"></uc:UPPersonal>
<h3><asp:Label id="my_nick" runat="server"></asp:Label></h3>
<h2>修改文件名</h2> <a href="default.aspx">我的文件</a>
<form action="../../service/topics_action.aspx" method="post">
	<input type="hidden" name="Command" value="File_Modify">
	<input type="hidden" id="fileid" runat="server">
	文件名 <input type="text" id="filename" runat="server">
	<input type="submit" value="修改">
</form>
</body>
</html>
