<%@ Page Language="c#" AutoEventWireup="false" Inherits="IdeaWall.manage.configs.grades" %>
<%@ Register TagPrefix="uc" TagName="Header" Src="../controls/header.ascx" %>
<%@ Register TagPrefix="uc" TagName="Mate" Src="../controls/mate.ascx" %>
<%@ Register TagPrefix="uc" TagName="Status" Src="../controls/status.ascx" %>
<html>
<head><uc:Mate id="Mate" runat="server"></uc:Mate></head>
<body>
<uc:Header id="Header" runat="server"></uc:Header>
<uc:Status id="Status" runat="server"></uc:Status>
<h3>分组</h3>
<a href="grades.aspx?entryid=1">添加分组</a>
<asp:Panel id="p_entry" runat="server" Visible="false">
<form action="../services/grade_action.aspx" method="post" enctype="multipart/form-data">
	<input type="hidden" name="Command" value="Entry_Grade">
	<input type="hidden" name="EntryID" value="<%=EntryID%>">
	名称 <input type="text" name="newname">
	说明 <input type="text" name="newremark">
	图标 <input type="file" name="newicon">
	<input type="submit" value="添加">
</form>
</asp:Panel>
<asp:Panel id="p_change" runat="server" Visible="false">
<form action="../services/grade_action.aspx" method="post">
	<input type="hidden" name="Command" value="Change_Grade">
	<input type="hidden" id="sgradeid" runat="server">
	把“<asp:Label id="grade_name" runat="server"></asp:Label>”的全部会员转到
	<select id="tgradeid" runat="server"></select>
	<input type="submit" value="转移">
</form>
</asp:Panel>
<asp:DataList id="d_Grades" runat="server">
	<ItemTemplate>
		<%#Convert.ToString(DataBinder.Eval(Container.DataItem,"Icon"))!="" ? "<img src=\""+DataBinder.Eval(Container.DataItem,"Icon")+"\">" : ""%>
		<%#Server.HtmlEncode(Convert.ToString(DataBinder.Eval(Container.DataItem,"Name")))%>
		<%#Server.HtmlEncode(Convert.ToString(DataBinder.Eval(Container.DataItem,"Remark")))%>
		会员 <%#DataBinder.Eval(Container.DataItem,"UCount")%>
		<a href="grades.aspx?editid=<%#Container.ItemIndex%>">修改</a>
		<a href="grades.aspx?changeid=<%#DataBinder.Eval(Container.DataItem,"ID")%>">转移会员</a>
		<a href="../services/grade_action.aspx?Command=Delete_Grade&GradeID=<%#DataBinder.Eval(Container.DataItem,"ID")%>">删除</a>
	</ItemTemplate>
	<EditItemTemplate>
		<form action="../services/grade_action.aspx" method="post" enctype="multipart/form-data">
			<input type="hidden" name="Command" value="Modify_Grade">
			<input type="hidden" name="editid" value="<%#Container.ItemIndex%>">
			<input type="hidden" name="tid" value="<%#DataBinder.Eval(Container.DataItem,"ID")%>">
			名称 <input type="text" name="newname" value="<%#Server.HtmlEncode(Convert.ToString(DataBinder.Eval(Container.DataItem,"Name")))%>">
			说明 <input type="text" name="newremark" value="<%#Server.HtmlEncode(Convert.ToString(DataBinder.Eval(Container.DataItem,"Remark")))%>">
			图标 <input type="file" name="newicon">
			<input type="submit" value="保存"> <a href="grades.aspx">取消</a>
		</form>
	</EditItemTemplate>
</asp:DataList>
</body>
</html>
