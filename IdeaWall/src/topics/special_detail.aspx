<%@ Page Language="c#" AutoEventWireup="false" Inherits="IdeaWall.topics.special_detail" %>
<%@ Register TagPrefix="uc" TagName="UIHeader" Src="../controls/uiheader.ascx" %>
<html>
<head><asp:Literal id="mTitle" runat="server"></asp:Literal></head>
<body>
<uc:UIHeader id="UIHeader" runat="server"></uc:UIHeader>
<div><a href="<%=Ideas.Common.Local%>/topics/specials.aspx">专辑</a> -&gt; <asp:Label id="gSpecial" runat="server"></asp:Label></div>
<h3><asp:Label id="hSpecial" runat="server"></asp:Label></h3>
<div><asp:Label id="hContent" runat="server"></asp:Label></div>
<form action="<%=Ideas.Common.Local%>/topics/special_detail.aspx" method="get">
	<input type="hidden" id="specialid" runat="server">
	排序
	<select id="orderby" runat="server" onchange="this.form.submit()">
		<option value="JCount Desc">推荐最多</option>
		<option value="RCount Desc">回复最多</option>
		<option value="VCount Desc">浏览最多</option>
		<option value="PDate Desc">最新发表</option>
	</select>
</form>
<asp:Repeater id="rTopics" runat="server"><ItemTemplate>
	<div><a href="<%=Ideas.Common.Local%>/topics/topic_detail.aspx?topicid=<%#DataBinder.Eval(Container.DataItem,"ID")%>"><%#DataBinder.Eval(Container.DataItem,"Title_Html")%></a>
	推荐 <%#DataBinder.Eval(Container.DataItem,"JCount")%> (<%#Ideas.WI.Trans_Topic_Percent(DataBinder.Eval(Container.DataItem,"JCount"),DataBinder.Eval(Container.DataItem,"JParent"))%>%)
	回复 <%#DataBinder.Eval(Container.DataItem,"RCount")%> (<%#Ideas.WI.Trans_Topic_Percent(DataBinder.Eval(Container.DataItem,"RCount"),DataBinder.Eval(Container.DataItem,"RParent"))%>%)
	浏览 <%#DataBinder.Eval(Container.DataItem,"VCount")%> (<%#Ideas.WI.Trans_Topic_Percent(DataBinder.Eval(Container.DataItem,"VCount"),DataBinder.Eval(Container.DataItem,"VParent"))%>%)</div>
</ItemTemplate></asp:Repeater>
</body>
</html>
