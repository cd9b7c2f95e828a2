<%@ Page Language="c#" AutoEventWireup="false" Inherits="IdeaWall.manage.topics.complaint" %>
<%@ Register TagPrefix="uc" TagName="Header" Src="../controls/header.ascx" %>
<%@ Register TagPrefix="uc" TagName="Mate" Src="../controls/mate.ascx" %>
<%@ Register TagPrefix="uc" TagName="Status" Src="../controls/status.ascx" %>
<html>
<head><uc:Mate id="Mate" runat="server"></uc:Mate></head>
<body>
<uc:Header id="Header" runat="server"></uc:Header>
<uc:Status id="Status" runat="server"></uc:Status>
<h3>举报的主题</h3>
<input type="hidden" id="topicid" runat="server">
<input type="hidden" id="pageid" runat="server">
<div id="lStat" runat="server"></div>
<asp:DataList id="d_Topics" runat="server">
	<ItemTemplate>
		<a href="../../topics/topic_detail.aspx?topicid=<%#DataBinder.Eval(Container.DataItem,"TopicID")%>" target="_blank"><%#Server.HtmlEncode(Convert.ToString(DataBinder.Eval(Container.DataItem,"Title")))%></a>
		举报理由：<%#Server.HtmlEncode(Convert.ToString(DataBinder.Eval(Container.DataItem,"Remark")))%>
		<%#DataBinder.Eval(Container.DataItem,"Ip")%> <%#DataBinder.Eval(Container.DataItem,"Date")%>
		<a href="../services/topic_action.aspx?Command=Topic_Recycle&topicid=<%#DataBinder.Eval(Container.DataItem,"TopicID")%>&pageid=<%#pageid.Value%>">放入回收站</a>
		<a href="../services/topic_action.aspx?Command=Topic_Uncomplaint&topicid=<%#DataBinder.Eval(Container.DataItem,"TopicID")%>&pageid=<%#pageid.Value%>">取消举报</a>
	</ItemTemplate>
</asp:DataList>
<div id="lPage" runat="server"></div>
</body>
</html>
