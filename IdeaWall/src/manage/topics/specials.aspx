<%@ Page Language="c#" AutoEventWireup="false" Inherits="IdeaWall.manage.topics.specials" %>
<%@ Register TagPrefix="uc" TagName="Header" Src="../controls/header.ascx" %>
<%@ Register TagPrefix="uc" TagName="Mate" Src="../controls/mate.ascx" %>
<%@ Register TagPrefix="uc" TagName="Status" Src="../controls/status.ascx" %>
<html>
<head><uc:Mate id="Mate" runat="server"></uc:Mate></head>
<body>
<uc:Header id="Header" runat="server"></uc:Header>
<uc:Status id="Status" runat="server"></uc:Status>
<h3>专辑管理</h3>
<form action="specials.aspx" method="get">
	<asp:Label id="sNick" runat="server"></asp:Label>
	<input type="hidden" id="userid" runat="server">
	<input type="hidden" id="specialid" runat="server">
	<input type="hidden" id="pageid" runat="server">
	名称 <input type="text" id="searchkey" runat="server">
	排序 <select id="orderby" runat="server">
		<option value="Date Desc">创建时间</option>
		<option value="TCount Desc">主题最多</option>
		<option value="VCount Desc">访问最多</option>
	</select>
	<input type="submit" value="查找">
</form>
<div id="lStat" runat="server"></div>
<asp:DataList id="d_Specials" runat="server">
	<ItemTemplate>
		<a href="../../topics/special_detail.aspx?specialid=<%#DataBinder.Eval(Container.DataItem,"ID")%>" target="_blank"><%#Server.HtmlEncode(Convert.ToString(DataBinder.Eval(Container.DataItem,"Name")))%></a>
		<a href="specials.aspx?userid=<%#DataBinder.Eval(Container.DataItem,"UserID")%>"><%#Server.HtmlEncode(Convert.ToString(DataBinder.Eval(Container.DataItem,"Nick")))%></a>
		主题 <%#DataBinder.Eval(Container.DataItem,"TCount")%> <%#DataBinder.Eval(Container.DataItem,"Date")%>
		<%#Convert.ToInt32(DataBinder.Eval(Container.DataItem,"Vouch"))==1 ? "已推荐" : "<a href=\"../services/topic_action.aspx?Command=Special_Vouch&specialid=" + DataBinder.Eval(Container.DataItem,"ID") + "&pageid=" + pageid.Value + "&userid=" + userid.Value + "\">推荐</a>"%>
		<a href="../services/topic_action.aspx?Command=Special_Delete&SpecialID=<%#DataBinder.Eval(Container.DataItem,"ID")%>&pageid=<%#pageid.Value%>&userid=<%#userid.Value%>">删除</a>
	</ItemTemplate>
</asp:DataList>
<div id="lPage" runat="server"></div>
</body>
</html>
