<%@ Page Language="c#" AutoEventWireup="false" Inherits="IdeaWall.personal.specials.gettopics" %>
<%@ Register TagPrefix="uc" TagName="UPPersonal" Src="../../controls/uppersonal.ascx" %>
<html>
<head><asp:Literal id="mTitle" runat="server"></asp:Literal></head>
<body>
<uc:UPPersonal id="UPPersonal" runat="server" Visible="false"></uc:UPPersonal>
<select id="sortid" runat="server"></select> <input type="text" id="searchkey"> <input type="button" value="查找" onclick="search()">
<form id="list"></form>
<input type="button" value="确定" onclick="pick()">
<script>
function search() {
	var x = new XMLHttpRequest();
	x.open("GET", "../../service/ajax_action.aspx?Command=Special_Search_Topic&sortid=" + document.getElementById("sortid").value
		+ "&searchkey=" + encodeURIComponent(document.getElementById("searchkey").value), true);
	x.onreadystatechange = function () { if (x.readyState == 4) document.getElementById("list").innerHTML = x.responseText; };
	x.send(null);
}
function pick() {
	var o = window.opener.document, ids = [], titles = [], c = document.getElementsByName("pick");
	for (var i = 0; i < c.length; i++) if (c[i].checked) { ids.push(c[i].value); titles.push(c[i].title); }
	o.getElementById("topicsid").value = ids.join(",");
	o.getElementById("topicsname").innerHTML = titles.join(", ").replace(/</g, "&lt;");
	window.close();
}
</script>
</body>
</html>
