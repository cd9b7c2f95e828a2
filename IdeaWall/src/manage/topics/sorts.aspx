<%@ Page Language="c#" AutoEventWireup="false" Inherits="IdeaWall.manage.topics.sorts" %>
<%@ Register TagPrefix="uc" TagName="Header" Src="../controls/header.ascx" %>
<%@ Register TagPrefix="uc" TagName="Mate" Src="../controls/mate.ascx" %>
<%@ Register TagPrefix="uc" TagName="Status" Src="../controls/status.ascx" %>
<html>
<head><uc:Mate id="Mate" runat="server"></uc:Mate></head>
<body>
<uc:Header id="Header" runat="server"></uc:Header>
<uc:Status id="Status" runat="server"></uc:Status>
<h3>分类相关标签</h3>
<asp:DataList id="d_Sorts" runat="server">
	<ItemTemplate>
		<%#Server.HtmlEncode(Convert.ToString(DataBinder.Eval(Container.DataItem,"NamePath")))%>
		(<%#DataBinder.Eval(Container.DataItem,"TCount")%>)：
		<%#Server.HtmlEncode(Convert.ToString(DataBinder.Eval(Container.DataItem,"Tags")))%>
		<a href="sorts.aspx?EditID=<%#Container.ItemIndex%>">编辑</a>
	</ItemTemplate>
	<EditItemTemplate>
		<form action="../services/topic_action.aspx" method="post">
			<input type="hidden" name="Command" value="Topic_Tag_Sort">
			<input type="hidden" name="sortid" value="<%#DataBinder.Eval(Container.DataItem,"ID")%>">
			<%#Server.HtmlEncode(Convert.ToString(DataBinder.Eval(Container.DataItem,"NamePath")))%>：
			<input type="text" name="newtags" size="50" value="<%#Server.HtmlEncode(Convert.ToString(DataBinder.Eval(Container.DataItem,"Tags")))%>">
			<input type="submit" value="保存"> <a href="sorts.aspx">取消</a>
		</form>
	</EditItemTemplate>
</asp:DataList>
</body>
</html>
