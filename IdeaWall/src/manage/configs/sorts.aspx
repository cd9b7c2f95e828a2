<%@ Page Language="c#" AutoEventWireup="false" Inherits="IdeaWall.manage.configs.sorts" %>
<%@ Register TagPrefix="uc" TagName="Header" Src="../controls/header.ascx" %>
<%@ Register TagPrefix="uc" TagName="Mate" Src="../controls/mate.ascx" %>
<%@ Register TagPrefix="uc" TagName="Status" Src="../controls/status.ascx" %>
<html>
<head><uc:Mate id="Mate" runat="server"></uc:Mate></head>
<body>
<uc:Header id="Header" runat="server"></uc:Header>
<uc:Status id="Status" runat="server"></uc:Status>
<h3>分类</h3>
<asp:Literal id="sortPath" runat="server"></asp:Literal>
<asp:HyperLink id="sortEntry" runat="server"></asp:HyperLink>
<asp:Panel id="p_entry" runat="server" Visible="false">
<form action="../services/sort_action.aspx" method="post" enctype="multipart/form-data">
	<input type="hidden" name="Command" value="Entry_Sort">
	<input type="hidden" name="EntryID" value="<%=EntryID%>">
	<input type="hidden" id="parentid" runat="server">
	名称 <input type="text" name="newname">
	说明 <input type="text" name="newremark">
	图标 <input type="file" name="newicon">
	<input type="submit" value="创建">
</form>
</asp:Panel>
<asp:DataList id="d_Sorts" runat="server">
	<ItemTemplate>
		<%#Convert.ToString(DataBinder.Eval(Container.DataItem,"Icon"))!="" ? "<img src=\""+DataBinder.Eval(Container.DataItem,"Icon")+"\">" : ""%>
		<a href="sorts.aspx?parentid=<%#DataBinder.Eval(Container.DataItem,"ID")%>"><%#Server.HtmlEncode(Convert.ToString(DataBinder.Eval(Container.DataItem,"Name")))%></a>
		<%#Server.HtmlEncode(Convert.ToString(DataBinder.Eval(Container.DataItem,"Remark")))%>
		话题 <%#DataBinder.Eval(Container.DataItem,"TCount")%>
		<a href="sorts.aspx?editid=<%#Container.ItemIndex%>&parentid=<%=SortParentID%>">修改</a>
		<a href="sorts.aspx?gradeid=<%#DataBinder.Eval(Container.DataItem,"ID")%>&parentid=<%=SortParentID%>">权限</a>
		<a href="../services/sort_action.aspx?Command=Delete_Sort&SortID=<%#DataBinder.Eval(Container.DataItem,"ID")%>&ParentID=<%=SortParentID%>">删除</a>
	</ItemTemplate>
	<EditItemTemplate>
		<form action="../services/sort_action.aspx" method="post" enctype="multipart/form-data">
			<input type="hidden" name="Command" value="Modify_Sort">
			<input type="hidden" name="editid" value="<%#Container.ItemIndex%>">
			<input type="hidden" name="tid" value="<%#DataBinder.Eval(Container.DataItem,"ID")%>">
			<input type="hidden" name="ParentID" value="<%=SortParentID%>">
			名称 <input type="text" name="newname" value="<%#Server.HtmlEncode(Convert.ToString(DataBinder.Eval(Container.DataItem,"Name")))%>">
			说明 <input type="text" name="newremark" value="<%#Server.HtmlEncode(Convert.ToString(DataBinder.Eval(Container.DataItem,"Remark")))%>">
			图标 <input type="file" name="newicon">
			<input type="submit" value="保存"> <a href="sorts.aspx?parentid=<%=SortParentID%>">取消</a>
		</form>
	</EditItemTemplate>
</asp:DataList>
<asp:Panel id="p_grade" runat="server" Visible="false">
<form action="../services/sort_action.aspx" method="post">
	<input type="hidden" name="Command" value="Modify_Sort_Popem">
	<input type="hidden" id="tid" runat="server">
	<input type="hidden" name="ParentID" value="<%=SortParentID%>">
	可以阅读“<asp:Literal id="sortReadName" runat="server"></asp:Literal>”的分组：
	<asp:Repeater id="rReadGrades" runat="server"><ItemTemplate>
		<input type="checkbox" name="ReadGrade" value="<%#DataBinder.Eval(Container.DataItem,"ID")%>"<%#Convert.ToInt32(DataBinder.Eval(Container.DataItem,"Checked"))>0 ? " checked" : ""%>><%#Server.HtmlEncode(Convert.ToString(DataBinder.Eval(Container.DataItem,"Name")))%>
	</ItemTemplate></asp:Repeater><br>
	可以在“<asp:Literal id="sortPostName" runat="server"></asp:Literal>”发表的分组：
	<asp:Repeater id="rPostGrades" runat="server"><ItemTemplate>
		<input type="checkbox" name="PostGrade" value="<%#DataBinder.Eval(Container.DataItem,"ID")%>"<%#Convert.ToInt32(DataBinder.Eval(Container.DataItem,"Checked"))>0 ? " checked" : ""%>><%#Server.HtmlEncode(Convert.ToString(DataBinder.Eval(Container.DataItem,"Name")))%>
	</ItemTemplate></asp:Repeater><br>
	<input type="submit" value="保存权限">
</form>
</asp:Panel>
<asp:Label id="sort_name" runat="server" Visible="false"></asp:Label>
<input type="hidden" id="ssortid" runat="server" visible="false">
<select id="tsortid" runat="server" visible="false"></select>
<select id="newpopem" runat="server" visible="false"></select>
</body>
</html>
