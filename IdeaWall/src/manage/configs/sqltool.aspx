<%@ Page Language="c#" AutoEventWireup="false" Inherits="IdeaWall.manage.configs.sqltool" %>
<%@ Register TagPrefix="uc" TagName="Header" Src="../controls/header.ascx" %>
<%@ Register TagPrefix="uc" TagName="Mate" Src="../controls/mate.ascx" %>
<%@ Register TagPrefix="uc" TagName="Status" Src="../controls/status.ascx" %>
<html>
<head><uc:Mate id="Mate" runat="server"></uc:Mate></head>
<body>
<uc:Header id="Header" runat="server"></uc:Header>
<uc:Status id="Status" runat="server"></uc:Status>
<h3>SQL 工具</h3>
<form action="sqltool.aspx" method="post">
	<textarea id="tSQL" runat="server" rows="6" cols="80"></textarea><br>
	<button type="submit" name="Command" value="Sql_None">执行</button>
	<button type="submit" name="Command" value="Sql_Scalar">首行首列值</button>
	<button type="submit" name="Command" value="Sql_Query">查询结果</button>
</form>
<asp:DataGrid id="SQLResult" runat="server"></asp:DataGrid>
</body>
</html>
