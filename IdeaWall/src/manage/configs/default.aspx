<%@ Page Language="c#" AutoEventWireup="false" Inherits="IdeaWall.manage.configs._default" %>
<%@ Register TagPrefix="uc" TagName="Header" Src="../controls/header.ascx" %>
<%@ Register TagPrefix="uc" TagName="Mate" Src="../controls/mate.ascx" %>
<%@ Register TagPrefix="uc" TagName="Status" Src="../controls/status.ascx" %>
<html>
<head><uc:Mate id="Mate" runat="server"></uc:Mate></head>
<body>
<uc:Header id="Header" runat="server"></uc:Header>
<uc:Status id="Status" runat="server"></uc:Status>
<h3>系统配置</h3>
<ul>
	<li><a href="manager.aspx">管理员</a></li>
	<li><a href="sorts.aspx">分类</a></li>
	<li><a href="grades.aspx">分组</a></li>
	<li><a href="logs.aspx">管理日志</a></li>
	<li><a href="sqltool.aspx">SQL 工具</a></li>
</ul>
</body>
</html>
