<%@ Page Language="c#" AutoEventWireup="false" Inherits="IdeaWall.personal.post" %>
<%@ Register TagPrefix="uc" TagName="UIHeader" Src="../controls/uiheader.ascx" %>
<%@ Register TagPrefix="uc" TagName="UPPersonal" Src="../controls/uppersonal.ascx" %>
<html>
<head><asp:Literal id="mTitle" runat="server"></asp:Literal></head>
<body>
<uc:UIHeader id="UIHeader" runat="server"></uc:UIHeader>
<uc:UPPersonal id="UPPersonal" runat="server"></uc:UPPersonal>
<h3><asp:Label id="my_nick" runat="server"></asp:Label></h3>
<h2>发表新主题</h2>
<form action="../service/topics_action.aspx" method="post">
	<input type="hidden" name="Command" value="Topic_Post">
	标题 <input type="text" id="title" runat="server"><br>
	分类 <select id="sortid" runat="server" onchange="sort_grade_info(this.value)"></select> <span id="sortgrade"></span><br>
	<asp:Repeater id="rGrades" runat="server"></asp:Repeater>
	内容 <textarea name="content" rows="10" cols="60"></textarea><br>
	<input type="checkbox" name="ishtml" value="1"> 纯文本（保留换行）
	<input type="checkbox" name="jlogin" value="1"> 仅登录用户可见
	<input type="checkbox" name="jvisit" value="1"> 禁止回复<br>
	标签 <input type="text" id="tags" runat="server"> （以逗号分隔）<br>
	<input type="submit" value="发表">
</form>
<script>
function sort_grade_info(id) {
	var x = new XMLHttpRequest();
	x.open("GET", "../service/ajax_action.aspx?Command=Sort_Grade_Info&sortid=" + id, true);
	x.onreadystatechange = function () { if (x.readyState == 4) document.getElementById("sortgrade").innerHTML = x.responseText; };
	x.send(null);
}
</script>
</body>
</html>
