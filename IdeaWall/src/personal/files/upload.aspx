<%@ Page Language="c#" AutoEventWireup="false" Inherits="IdeaWall.personal.files.upload" %>
<%@ Register TagPrefix="uc" TagName="UIHeader" Src="../../controls/uiheader.ascx" %>
<%@ Register TagPrefix="uc" TagName="UPPersonal" Src="../../controls/uppersonal.ascx" %>
<html>
<head><asp:Literal id="mTitle" runat="server"></asp:Literal></head>
<body>
<uc:UIHeader id="UIHeader" runat="server"></uc:UIHeader>
<uc:UPPersonal id="UPPersonal" runat="server"></uc:UPPersonal>
<h2>上传新文件</h2> <a href="default.aspx">我的文件</a>
<form id="Form1" runat="server">
	<iframe id="my_frame" name="my_frame" src="my_frame.aspx" width="500" height="200"></iframe>
	<div id="file_button"><input type="button" id="bok" runat="server" value="再添加一个文件" onclick="addFile()"></div>
	<div id="file_link"></div>
	<div id="file_result">选择文件后点击框中的“上传”按钮。</div>
</form>
<script>
var fileCount = 0;
function addFile() {
	var d = window.frames["my_frame"].document;
	var k = "file" + (++fileCount);
	var row = d.createElement("div");
	row.innerHTML = '<input type="file" name="' + k + '" onchange="this.form.elements[\'' + k + '_name\'].value = this.value.replace(/^.*[\\\\\\/]/, \'\')">'
		+ '<input type="hidden" name="' + k + '" value="' + k + '"><input type="hidden" name="' + k + '_name">';
	d.getElementById("files").appendChild(row);
}
</script>
</body>
</html>
