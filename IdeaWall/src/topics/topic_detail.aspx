<%@ Page Language="c#" AutoEventWireup="false" Inherits="IdeaWall.topics.topic_detail" %>
<%@ Register TagPrefix="uc" TagName="UIHeader" Src="../controls/uiheader.ascx" %>
<%@ Register TagPrefix="uc" TagName="TOPICDetail" Src="../controls/topicdetail.ascx" %>
<html>
<head><asp:Literal id="mTitle" runat="server"></asp:Literal>
<script type="text/javascript">
function do_topic_jugde(id) {
	var x = new XMLHttpRequest();
	x.open("POST", "../service/topics_action.aspx", true);
	x.setRequestHeader("Content-Type", "application/x-www-form-urlencoded");
	x.onreadystatechange = function () {
		if (x.readyState != 4) return;
		var words = ["推荐成功，谢谢！", "推荐失败，请稍后再试。", "您今天已经推荐过此主题了。", "作者不能推荐自己的主题。", "请先登录再推荐主题。"];
		alert(words[parseInt(x.responseText, 10)] || x.responseText);
	};
	x.send("Command=Topic_Jugde&topicid=" + id);
}
function do_topic_delete(parentid, topicid) {
	if (confirm("确定要删除吗？")) location.href = "topic_action.aspx?Command=Delete&TopicID=" + topicid;
}
function show_user_card(n, userid, path) {
	var d = document.getElementById("ucard_" + n);
	if (!d) {
		d = document.createElement("div");
		d.id = "ucard_" + n;
		document.getElementById("ulink_" + n).parentNode.appendChild(d);
	}
	var x = new XMLHttpRequest();
	x.open("GET", path + "/service/ajax_action.aspx?Command=User_Card&userid=" + userid, true);
	x.onreadystatechange = function () { if (x.readyState == 4) { d.innerHTML = x.responseText; d.style.display = ""; } };
	x.send();
}
function hide_user_card(n, userid) {
	var d = document.getElementById("ucard_" + n);
	if (d) d.style.display = "none";
}
</script>
</head>
<body>
<uc:UIHeader id="UIHeader" runat="server"></uc:UIHeader>
<div><a href="sorts.aspx">分类</a><asp:Label id="gSort" runat="server"></asp:Label> -&gt; <asp:Label id="gTitle" runat="server"></asp:Label></div>
<h3><asp:Label id="hTitle" runat="server"></asp:Label></h3>
<div>作者 <asp:Label id="dAuthor" runat="server"></asp:Label> 分类 <asp:Label id="dSort" runat="server"></asp:Label>
	发表于 <asp:Label id="dPDate" runat="server"></asp:Label> 浏览 <asp:Label id="dVisit" runat="server"></asp:Label> <asp:Label id="dGrade" runat="server"></asp:Label></div>
<div><asp:Label id="dContent" runat="server"></asp:Label></div>
<asp:Repeater id="rAffixs" runat="server"></asp:Repeater>
<div>标签 <asp:Label id="dTags" runat="server"></asp:Label></div>
<div><asp:Label id="dReply" runat="server"></asp:Label> <asp:Label id="dJugde" runat="server"></asp:Label><asp:Label id="dManage" runat="server"></asp:Label></div>
<h3>回复</h3>
<asp:Repeater id="rReplys" runat="server"><ItemTemplate>
	<div>
		<%#Ideas.WI.Trans_Topic_Positin(Container.ItemIndex,12)%> 楼
		<a id="ulink_<%#Container.ItemIndex%>" href="../users/u,<%#DataBinder.Eval(Container.DataItem,"UserID")%>.aspx" onmouseover="show_user_card(<%#Container.ItemIndex%>, <%#DataBinder.Eval(Container.DataItem,"UserID")%>, '..');" onmouseout="hide_user_card(<%#Container.ItemIndex%>, <%#DataBinder.Eval(Container.DataItem,"UserID")%>);"><%#Server.HtmlEncode(Convert.ToString(DataBinder.Eval(Container.DataItem,"Nick")))%></a>
		<%#Ideas.WI.Trans_Topic_Date(DataBinder.Eval(Container.DataItem,"PDate"))%>
		| <a href="#reply" onclick="document.getElementById('quiteid').value='<%#DataBinder.Eval(Container.DataItem,"ID")%>';">引用</a><%#Ideas.WI.Trans_Topic_Manage(DataBinder.Eval(Container.DataItem,"UserID"),DataBinder.Eval(Container.DataItem,"ParentID"),DataBinder.Eval(Container.DataItem,"ID"))%>
		<div><%#DataBinder.Eval(Container.DataItem,"Content")%></div>
	</div>
</ItemTemplate></asp:Repeater>
<asp:Label id="dqStat" runat="server">共 {0} 条回复，{1} 页，第 {2} 页</asp:Label>
<asp:Label id="dqPage" runat="server"></asp:Label>
<a name="reply"></a>
<div id="pReply" runat="server">
	<form action="../service/topics_action.aspx" method="post">
		<input type="hidden" name="Command" value="Topic_Reply">
		<input type="hidden" id="topicid" runat="server">
		<input type="hidden" id="quiteid" runat="server">
		<input type="hidden" id="title" runat="server">
		<textarea name="content" rows="8" cols="60"></textarea><br>
		<input type="checkbox" name="ishtml" value="1"> 保留换行和空格
		<input type="submit" value="回复">
	</form>
</div>
<asp:Repeater id="rTopicHot" runat="server"></asp:Repeater>
<asp:Repeater id="rTopicNews" runat="server"></asp:Repeater>
<asp:Repeater id="rUserNews" runat="server"></asp:Repeater>
<uc:TOPICDetail id="TOPICDetail" runat="server"></uc:TOPICDetail>
</body>
</html>
