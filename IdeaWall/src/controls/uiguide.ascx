<%@ Control Language="c#" AutoEventWireup="false" Inherits="IdeaWall.controls.UIGuide" %>
<div id="guide">
	<h3>专辑</h3>
	<asp:Repeater id="rSpecials" runat="server"><ItemTemplate>
		<div><a href="<%#DataBinder.Eval(Container.DataItem,"Local")%>/topics/special_detail.aspx?specialid=<%#DataBinder.Eval(Container.DataItem,"ID")%>"><%#Server.HtmlEncode(Convert.ToString(DataBinder.Eval(Container.DataItem,"Name")))%></a></div>
	</ItemTemplate></asp:Repeater>
	<h3>分类</h3>
	<asp:Repeater id="rSorts" runat="server"><ItemTemplate>
		<div><a href="<%#DataBinder.Eval(Container.DataItem,"Local")%>/topics/sort,<%#DataBinder.Eval(Container.DataItem,"ID")%>.aspx"><%#Server.HtmlEncode(Convert.ToString(DataBinder.Eval(Container.DataItem,"Name")))%></a> (<%#DataBinder.Eval(Container.DataItem,"TCount")%>)</div>
	</ItemTemplate></asp:Repeater>
	<h3>等级</h3>
	<asp:Repeater id="rGrades" runat="server"><ItemTemplate>
		<div><a href="<%#DataBinder.Eval(Container.DataItem,"Local")%>/topics/grade,<%#DataBinder.Eval(Container.DataItem,"ID")%>.aspx"><%#Server.HtmlEncode(Convert.ToString(DataBinder.Eval(Container.DataItem,"Name")))%></a> (<%#DataBinder.Eval(Container.DataItem,"UCount")%>)</div>
	</ItemTemplate></asp:Repeater>
	<h3>标签</h3>
	<asp:Repeater id="rTags" runat="server"><ItemTemplate>
		<a href="<%#DataBinder.Eval(Container.DataItem,"Local")%>/topics/tag_topics.aspx?tagname=<%#Server.UrlEncode(DataBinder.Eval(Container.DataItem,"Name").ToString())%>"><%#Server.HtmlEncode(Convert.ToString(DataBinder.Eval(Container.DataItem,"Name")))%></a>
	</ItemTemplate></asp:Repeater>
	<h3>统计</h3>
	<asp:Literal id="rStat" runat="server">今日话题 {0}，今日回复 {1}，话题 {2}，回复 {3}，会员 {4}</asp:Literal>
</div>
