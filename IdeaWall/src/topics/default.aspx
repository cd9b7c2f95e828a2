<%@ Page Language="c#" AutoEventWireup="false" Inherits="IdeaWall.topics._default" %>
<%@ Register TagPrefix="uc" TagName="UIHeader" Src="../controls/uiheader.ascx" %>
<%@ Register TagPrefix="uc" TagName="PICKTopic" Src="../controls/picktopic.ascx" %>
<html>
<head><asp:Literal id="mTitle" runat="server"></asp:Literal></head>
<body>
<uc:UIHeader id="UIHeader" runat="server"></uc:UIHeader>
<h3>全部话题</h3>
<form action="<%=Ideas.Common.Local%>/topics/default.aspx" method="get">
	排序
	<select id="orderby" runat="server" onchange="this.form.submit()">
		<option value="RDate Desc">最新回复</option>
		<option value="PDate Desc">最新发表</option>
		<option value="JCount Desc">推荐最多</option>
		<option value="RCount Desc">回复最多</option>
		<option value="VCount Desc">浏览最多</option>
	</select>
</form>
<asp:Repeater id="rTopics" runat="server"><ItemTemplate>
	<div><a href="<%=Ideas.Common.Local%>/topics/topic_detail.aspx?topicid=<%#DataBinder.Eval(Container.DataItem,"ID")%>"><%#DataBinder.Eval(Container.DataItem,"Title_Html")%></a>
	<a href="<%=Ideas.Common.Local%>/topics/sort,<%#DataBinder.Eval(Container.DataItem,"SortID")%>.aspx"><%#Server.HtmlEncode(Convert.ToString(DataBinder.Eval(Container.DataItem,"Sort")))%></a>
	<a href="<%=Ideas.Common.Local%>/users/u,<%#DataBinder.Eval(Container.DataItem,"UserID")%>.aspx"><%#Server.HtmlEncode(Convert.ToString(DataBinder.Eval(Container.DataItem,"Nick")))%></a>
	<%#DataBinder.Eval(Container.DataItem,"PDate","{0:yyyy-MM-dd HH:mm}")%>
	回复 <%#DataBinder.Eval(Container.DataItem,"RCount")%> 浏览 <%#DataBinder.Eval(Container.DataItem,"VCount")%> 推荐 <%#DataBinder.Eval(Container.DataItem,"JCount")%></div>
</ItemTemplate></asp:Repeater>
<asp:Label id="dqStat" runat="server">共 {0} 个主题，{1} 页，第 {2} 页</asp:Label>
<asp:Label id="dqPage" runat="server"></asp:Label>
<asp:Repeater id="rTopicHot" runat="server"></asp:Repeater>
<asp:Repeater id="rTopicNews" runat="server"></asp:Repeater>
<asp:Repeater id="rUserNews" runat="server"></asp:Repeater>
<uc:PICKTopic id="PICKTopic" runat="server"></uc:PICKTopic>
</body>
</html>
