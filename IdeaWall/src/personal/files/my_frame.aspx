<%@ Page Language="c#" AutoEventWireup="false" Inherits="IdeaWall.personal.files.my_frame" %>
<%@ Register TagPrefix="uc" TagName="UPPersonal" Src="../../controls/uppersonal.ascx" %>
<html>
<head><asp:Literal id="scriptOnLoad" runat="server"></asp:Literal></head>
<body>
<uc:UPPersonal id="UPPersonal" runat="server" Visible="false"></uc:UPPersonal>
<form action="my_frame.aspx" method="post" enctype="multipart/form-data">
	<input type="hidden" name="_Upload_Command" value="Upload_File">
	<input type="hidden" id="_Upload_UserID" runat="server">
	<div id="files"></div>
	<input type="button" id="bok" runat="server" value="上传">
</form>
<asp:Literal id="fileResult" runat="server"></asp:Literal>
</body>
</html>
