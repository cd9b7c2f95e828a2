<%@ Page Language="c#" AutoEventWireup="false" Inherits="IdeaWall.personal.messages.getrecvs" %>
<%@ Register TagPrefix="uc" TagName="UPPersonal" Src="../../controls/uppersonal.ascx" %>
<html>
<head><asp:Literal id="mTitle" runat="server"></asp:Literal></head>
<body>
<uc:UPPersonal id="UPPersonal" runat="server" Visible="false"></uc:UPPersonal>
<select id="gradeid" runat="server"></select> <input type="text" id="searchkey"> <input type="button" value="查找" onclick="search()">
<form id="list"></form>
<input type="button" value="确定" onclick="pick()">
<script>
function search() {
	var x = new XMLHttpRequest();
	x.open("GET", "../../service/ajax_action.aspx?Command=Message_Search_User&gradeid=" + document.getElementById("gradeid").value
		+ "&searchkey=" + encodeURIComponent(document.getElementById("searchkey").value), true);
	x.onreadystatechange = function () { if (x.readyState == 4) document.getElementById("list").innerHTML = x.responseText; };
	x.send(null);
}
function pick() {
	var o = window.opener.document, ids = [], nicks = [], c = document.getElementsByName("pick");
	if (o.getElementById("RecvsID").value != "") { ids.push(o.getElementById("RecvsID").value); nicks.push(o.getElementById("RecvsNick").value); }
	for (var i = 0; i < c.length; i++) if (c[i].checked) { ids.push(c[i].value); nicks.push(c[i].title); }
	o.getElementById("RecvsID").value = ids.join(",");
	o.getElementById("RecvsNick").value = nicks.join(",");
	o.getElementById("recvs").value = nicks.join(",");
	window.close();
}
</script>
</body>
</html>
