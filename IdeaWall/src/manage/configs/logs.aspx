<%@ Page Language="c#" AutoEventWireup="false" Inherits="IdeaWall.manage.configs.logs" %>
<%@ Register TagPrefix="uc" TagName="Header" Src="../controls/header.ascx" %>
<%@ Register TagPrefix="uc" TagName="Mate" Src="../controls/mate.ascx" %>
<%@ Register TagPrefix="uc" TagName="Status" Src="../controls/status.ascx" %>
<html>
<head><uc:Mate id="Mate" runat="server"></uc:Mate></head>
<body>
<uc:Header id="Header" runat="server"></uc:Header>
<uc:Status id="Status" runat="server"></uc:Status>
<h3>管理日志</h3>
<form action="logs.aspx" method="get">
	从 <input type="text" id="fdate" runat="server">
	到 <input type="text" id="tdate" runat="server">
	管理员 <input type="text" id="username" runat="server">
	<input type="submit" value="查询">
</form>
<div id="lStat" runat="server"></div>
<asp:DataList id="d_Logs" runat="server">
	<ItemTemplate>
		<%#DataBinder.Eval(Container.DataItem,"Date")%>
		<%#Server.HtmlEncode(Convert.ToString(DataBinder.Eval(Container.DataItem,"Email")))%>
		<%#Server.HtmlEncode(Convert.ToString(DataBinder.Eval(Container.DataItem,"Nick")))%>
		<%#DataBinder.Eval(Container.DataItem,"Ip")%>
		<%#Server.HtmlEncode(Convert.ToString(DataBinder.Eval(Container.DataItem,"Log")))%>
	</ItemTemplate>
</asp:DataList>
<div id="lPage" runat="server"></div>
</body>
</html>
