<%@ Page Language="c#" AutoEventWireup="false" Inherits="IdeaWall.personal.specials.topics" %>
<%@ Register TagPrefix="uc" TagName="UIHeader" Src="../../controls/uiheader.ascx" %>
<%@ Register TagPrefix="uc" TagName="UPPersonal" Src="../../controls/uppersonal.ascx" %>
<html>
<head><asp:Literal id="mTitle" runat="server"></asp:Literal></head>
<body>
<uc:UIHeader id="UIHeader" runat="server"></uc:UIHeader>
<uc:UPPersonal id="UPPersonal" runat="server"></uc:UPPersonal>
<h3><asp:Label id="my_nick" runat="server"></asp:Label></h3>
<h2>专辑“<asp:Literal id="tTitle" runat="server"></asp:Literal>”的主题</h2> <a href="default.aspx">我的专辑</a>
<form method="post">
	<select id="orderby" runat="server">
		<option value="PDate Desc">最新发表</option>
		<option value="PDate Asc">最早发表</option>
		<option value="RCount Desc">回复最多</option>
	</select>
	<input type="submit" value="排序">
</form>
<form action="../../service/topics_action.aspx" method="post">
	<input type="hidden" id="specialid" runat="server">
	<asp:Repeater id="rTopics" runat="server"><ItemTemplate>
	<div><input type="checkbox" name="Topic" value="<%#DataBinder.Eval(Container.DataItem,"ID")%>">
		<a href="../../topics/topic_detail.aspx?topicid=<%#DataBinder.Eval(Container.DataItem,"ID")%>"><%#Server.HtmlEncode(Convert.ToString(DataBinder.Eval(Container.DataItem,"Title")))%></a>
		回复 <%#DataBinder.Eval(Container.DataItem,"RCount")%> <%#DataBinder.Eval(Container.DataItem,"PDate")%></div>
	</ItemTemplate></asp:Repeater>
	<asp:Label id="dqStat" runat="server"></asp:Label>
	<button type="submit" name="Command" value="Special_Topics_Delete">从专辑中删除选中的主题</button><br>
	<input type="hidden" id="topicsid" runat="server"> <span id="topicsname"></span>
	<a href="javascript:void(0)" onclick="window.open('gettopics.aspx', 'gettopics', 'width=500,height=400'); return false;">选择主题</a>
	<button type="submit" name="Command" value="Special_Topic_Entry">添加到专辑</button>
</form>
</body>
</html>
