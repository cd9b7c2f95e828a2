<%@ Control Language="c#" AutoEventWireup="false" Inherits="IdeaWall.controls.PICKUser" %>
<div id="pick">
	<h3>每日话题</h3>
	<asp:Repeater id="rTopicDay" runat="server"><ItemTemplate>
		<div><a href="<%=Ideas.Common.Local%>/topics/date,<%#((DateTime)DataBinder.Eval(Container.DataItem,"Date")).ToShortDateString()%>.aspx"><%#((DateTime)DataBinder.Eval(Container.DataItem,"Date")).ToShortDateString()%></a> (<%#DataBinder.Eval(Container.DataItem,"TCount")%>)</div>
	</ItemTemplate></asp:Repeater>
	<h3>热门话题</h3>
	<asp:Repeater id="rTopicHot" runat="server"><ItemTemplate>
		<div><a href="<%=Ideas.Common.Local%>/topics/topic_detail.aspx?topicid=<%#DataBinder.Eval(Container.DataItem,"ID")%>"><%#Server.HtmlEncode(Convert.ToString(DataBinder.Eval(Container.DataItem,"Title")))%></a></div>
	</ItemTemplate></asp:Repeater>
	<h3>最新话题</h3>
	<asp:Repeater id="rTopicNews" runat="server"><ItemTemplate>
		<div><a href="<%=Ideas.Common.Local%>/topics/topic_detail.aspx?topicid=<%#DataBinder.Eval(Container.DataItem,"ID")%>"><%#Server.HtmlEncode(Convert.ToString(DataBinder.Eval(Container.DataItem,"Title")))%></a></div>
	</ItemTemplate></asp:Repeater>
	<h3>新会员</h3>
	<asp:Repeater id="rUserNews" runat="server"><ItemTemplate>
		<div><a href="<%=Ideas.Common.Local%>/users/u,<%#DataBinder.Eval(Container.DataItem,"ID")%>.aspx"><%#Server.HtmlEncode(Convert.ToString(DataBinder.Eval(Container.DataItem,"Nick")))%></a></div>
	</ItemTemplate></asp:Repeater>
</div>
