<%@ Page Language="c#" AutoEventWireup="false" Inherits="IdeaWall.manage.users._default" %>
<%@ Register TagPrefix="uc" TagName="Header" Src="../controls/header.ascx" %>
<%@ Register TagPrefix="uc" TagName="Mate" Src="../controls/mate.ascx" %>
<%@ Register TagPrefix="uc" TagName="Status" Src="../controls/status.ascx" %>
<html>
<head><uc:Mate id="Mate" runat="server"></uc:Mate></head>
<body>
<uc:Header id="Header" runat="server"></uc:Header>
<uc:Status id="Status" runat="server"></uc:Status>
<h3>会员管理</h3>
<form action="default.aspx" method="get">
	邮箱或昵称 <input type="text" id="searchkey" runat="server">
	<input type="submit" value="查找">
</form>
<form action="../services/user_action.aspx" method="post">
	<input type="hidden" name="Command" value="User_Grade">
	<input type="hidden" name="pageid" value="<%=PageID%>">
	<div id="lStat" runat="server"></div>
	<asp:DataList id="d_Users" runat="server">
		<ItemTemplate>
			<input type="checkbox" name="User" value="<%#DataBinder.Eval(Container.DataItem,"ID")%>">
			<%#Server.HtmlEncode(Convert.ToString(DataBinder.Eval(Container.DataItem,"Email")))%>
			<a href="../../users/u,<%#DataBinder.Eval(Container.DataItem,"ID")%>.aspx" target="_blank"><%#Server.HtmlEncode(Convert.ToString(DataBinder.Eval(Container.DataItem,"Nick")))%></a>
			<%#DataBinder.Eval(Container.DataItem,"Grade")%>
			<%#Ideas.Base.isNull(DataBinder.Eval(Container.DataItem,"Member")) ? "(已邀请未注册)" : ""%>
			<%#DataBinder.Eval(Container.DataItem,"Last")%>
			<a href="../topics/default.aspx?userid=<%#DataBinder.Eval(Container.DataItem,"ID")%>">话题</a>
			<a href="../topics/files.aspx?userid=<%#DataBinder.Eval(Container.DataItem,"ID")%>">文件</a>
			<a href="../topics/specials.aspx?userid=<%#DataBinder.Eval(Container.DataItem,"ID")%>">专辑</a>
			<a href="modify.aspx?userid=<%#DataBinder.Eval(Container.DataItem,"ID")%>">修改</a>
			<a href="../services/user_action.aspx?Command=User_Delete&userid=<%#DataBinder.Eval(Container.DataItem,"ID")%>&pageid=<%#PageID%>">删除</a>
		</ItemTemplate>
	</asp:DataList>
	<div id="lPage" runat="server"></div>
	所选会员移到 <select id="tgradeid" runat="server"></select>
	<input type="submit" value="转移分组">
</form>
</body>
</html>
