<%@ Page Language="c#" AutoEventWireup="false" Inherits="IdeaWall.manage.topics.recycle" %>
<%@ Register TagPrefix="uc" TagName="Header" Src="../controls/header.ascx" %>
<%@ Register TagPrefix="uc" TagName="Mate" Src="../controls/mate.ascx" %>
<%@ Register TagPrefix="uc" TagName="Status" Src="../controls/status.ascx" %>
<html>
<head><uc:Mate id="Mate" runat="server"></uc:Mate></head>
<body>
<uc:Header id="Header" runat="server"></uc:Header>
<uc:Status id="Status" runat="server"></uc:Status>
<h3>回收站</h3>
<input type="hidden" id="topicid" runat="server">
<input type="hidden" id="pageid" runat="server">
<div id="lStat" runat="server"></div>
<asp:DataList id="d_Topics" runat="server">
	<ItemTemplate>
		<a href="../../topics/topic_detail.aspx?topicid=<%#DataBinder.Eval(Container.DataItem,"TopicID")%>" target="_blank"><%#Server.HtmlEncode(Convert.ToString(DataBinder.Eval(Container.DataItem,"Title")))%></a>
		<%#DataBinder.Eval(Container.DataItem,"Date")%>
		<a href="../services/topic_action.aspx?Command=Topic_Unrecycle&topicid=<%#DataBinder.Eval(Container.DataItem,"TopicID")%>&pageid=<%#pageid.Value%>">还原</a>
		<a href="../services/topic_action.aspx?Command=Topic_Remove&topicid=<%#DataBinder.Eval(Container.DataItem,"TopicID")%>&pageid=<%#pageid.Value%>">彻底删除</a>
		<div><%#DataBinder.Eval(Container.DataItem,"Content")%></div>
	</ItemTemplate>
</asp:DataList>
<div id="lPage" runat="server"></div>
</body>
</html>
