<%@ Page Language="c#" AutoEventWireup="false" Inherits="IdeaWall.manage.topics.vouch" %>
<%@ Register TagPrefix="uc" TagName="Header" Src="../controls/header.ascx" %>
<%@ Register TagPrefix="uc" TagName="Mate" Src="../controls/mate.ascx" %>
<%@ Register TagPrefix="uc" TagName="Status" Src="../controls/status.ascx" %>
<html>
<head><uc:Mate id="Mate" runat="server"></uc:Mate></head>
<body>
<uc:Header id="Header" runat="server"></uc:Header>
<uc:Status id="Status" runat="server"></uc:Status>
<h3>推荐的专辑</h3>
<form action="vouch.aspx" method="get">
	<input type="hidden" id="userid" runat="server">
	<input type="hidden" id="specialid" runat="server">
	<input type="hidden" id="pageid" runat="server">
	排序 <select id="orderby" runat="server">
		<option value="Date Desc">创建时间</option>
		<option value="TCount Desc">主题最多</option>
		<option value="VCount Desc">访问最多</option>
	</select>
	<input type="submit" value="排序">
</form>
<asp:DataList id="d_Specials" runat="server">
	<ItemTemplate>
		<a href="../../topics/special_detail.aspx?specialid=<%#DataBinder.Eval(Container.DataItem,"ID")%>" target="_blank"><%#Server.HtmlEncode(Convert.ToString(DataBinder.Eval(Container.DataItem,"Name")))%></a>
		<%#Server.HtmlEncode(Convert.ToString(DataBinder.Eval(Container.DataItem,"Nick")))%>
		主题 <%#DataBinder.Eval(Container.DataItem,"TCount")%> <%#DataBinder.Eval(Container.DataItem,"Date")%>
		<a href="../services/topic_action.aspx?Command=Special_Unvouch&specialid=<%#DataBinder.Eval(Container.DataItem,"ID")%>">取消推荐</a>
	</ItemTemplate>
</asp:DataList>
</body>
</html>
