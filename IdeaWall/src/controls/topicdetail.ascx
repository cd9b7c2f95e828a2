<%@ Control Language="c#" AutoEventWireup="false" Inherits="IdeaWall.controls.TOPICDetail" %>
<div id="pick">
	<h3>相关话题</h3>
	<asp:Repeater id="rSameTopic" runat="server"><ItemTemplate>
		<div><a href="<%=Ideas.Common.Local%>/topics/topic_detail.aspx?topicid=<%#DataBinder.Eval(Container.DataItem,"ID")%>"><%#Server.HtmlEncode(Convert.ToString(DataBinder.Eval(Container.DataItem,"Title")))%></a></div>
	</ItemTemplate></asp:Repeater>
	<h3>作者的其他话题</h3>
	<asp:Repeater id="rUserTopic" runat="server"><ItemTemplate>
		<div><a href="<%=Ideas.Common.Local%>/topics/topic_detail.aspx?topicid=<%#DataBinder.Eval(Container.DataItem,"ID")%>"><%#Server.HtmlEncode(Convert.ToString(DataBinder.Eval(Container.DataItem,"Title")))%></a></div>
	</ItemTemplate></asp:Repeater>
	<h3>新会员</h3>
	<asp:Repeater id="rUserNews" runat="server"><ItemTemplate>
		<div><a href="<%=Ideas.Common.Local%>/users/u,<%#DataBinder.Eval(Container.DataItem,"ID")%>.aspx"><%#Server.HtmlEncode(Convert.ToString(DataBinder.Eval(Container.DataItem,"Nick")))%></a></div>
	</ItemTemplate></asp:Repeater>
</div>
