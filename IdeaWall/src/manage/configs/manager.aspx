<%@ Page Language="c#" AutoEventWireup="false" Inherits="IdeaWall.manage.configs.manager" %>
<%@ Register TagPrefix="uc" TagName="Header" Src="../controls/header.ascx" %>
<%@ Register TagPrefix="uc" TagName="Mate" Src="../controls/mate.ascx" %>
<%@ Register TagPrefix="uc" TagName="Status" Src="../controls/status.ascx" %>
<html>
<head><uc:Mate id="Mate" runat="server"></uc:Mate></head>
<body>
<uc:Header id="Header" runat="server"></uc:Header>
<uc:Status id="Status" runat="server"></uc:Status>
<h3>管理员</h3>
<a href="manager.aspx?entryid=1">添加管理员</a>
<asp:Panel id="p_entry" runat="server" Visible="false">
<form action="../services/manager_action.aspx" method="post">
	<input type="hidden" name="Command" value="Entry_Manager">
	<input type="hidden" name="EntryID" value="<%=EntryID%>">
	账号（电子邮箱） <input type="text" name="manusername">
	权限 <select name="manuserpopem"><option value="1">管理员</option><option value="2">超级管理员</option></select>
	<input type="submit" value="添加">
</form>
</asp:Panel>
<asp:DataList id="d_Manager" runat="server">
	<ItemTemplate>
		<%#Server.HtmlEncode(Convert.ToString(DataBinder.Eval(Container.DataItem,"Email")))%>
		<%#Server.HtmlEncode(Convert.ToString(DataBinder.Eval(Container.DataItem,"Nick")))%>
		权限 <%#DataBinder.Eval(Container.DataItem,"PopemID")%>
		<a href="../services/manager_action.aspx?Command=Delete_Manager&ManagerID=<%#DataBinder.Eval(Container.DataItem,"ID")%>">删除</a>
	</ItemTemplate>
</asp:DataList>
</body>
</html>
