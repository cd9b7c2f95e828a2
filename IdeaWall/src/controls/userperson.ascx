<%@ Control Language="c#" AutoEventWireup="false" Inherits="IdeaWall.controls.USERPerson" %>
<div id="person">
	<asp:Literal id="tDetail" runat="server"><img src="{0}" alt="头像"><br>
	昵称：{1}<br>
	性别：{2}，年龄：{3}<br>
	话题 {4}，回复 {5}<br>
	分组：<a href="../topics/grade,{7}.aspx">{6}</a><br>
	最近登录：{8}<br>
	心情：{9}</asp:Literal>
	<h3>专辑</h3>
	<asp:Repeater id="rSpecials" runat="server"><ItemTemplate>
		<div><a href="<%=Ideas.Common.Local%>/topics/special_detail.aspx?specialid=<%#DataBinder.Eval(Container.DataItem,"ID")%>"><%#Server.HtmlEncode(Convert.ToString(DataBinder.Eval(Container.DataItem,"Name")))%></a> (<%#DataBinder.Eval(Container.DataItem,"TCount")%>)</div>
	</ItemTemplate></asp:Repeater>
</div>
