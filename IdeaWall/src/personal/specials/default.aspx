<%@ Page Language="c#" AutoEventWireup="false" Inherits="IdeaWall.personal.specials._default" %>
<%@ Register TagPrefix="uc" TagName="UIHeader" Src="../../controls/uiheader.ascx" %>
<%@ Register TagPrefix="uc" TagName="UPPersonal" Src="../../controls/uppersonal.ascx" %>
<html>
<head><asp:Literal id="mTitle" runat="server"></asp:Literal></head>
<body>
<uc:UIHeader id="UIHeader" runat="server"></uc:UIHeader>
<uc:UPPersonal id="UPPersonal" runat="server"></uc:UPPersonal>
<h3><asp:Label id="my_nick" runat="server"></asp:Label></h3>
<h2>我的专辑</h2> <a href="create.aspx">创建新专辑</a>
<form action="default.aspx" method="get">
	<input type="text" id="searchkey" runat="server">
	<select id="orderby" runat="server">
		<option value="Date Desc">最新创建</option>
		<option value="Date Asc">最早创建</option>
		<option value="TCount Desc">主题最多</option>
	</select>
	<input type="submit" value="查询">
</form>
<asp:Repeater id="rSpecials" runat="server"><ItemTemplate>
	<div><a href="../../topics/special_detail.aspx?specialid=<%#DataBinder.Eval(Container.DataItem,"ID")%>"><%#Server.HtmlEncode(Convert.ToString(DataBinder.Eval(Container.DataItem,"Name")))%></a>
		主题 <%#DataBinder.Eval(Container.DataItem,"TCount")%> 回复 <%#DataBinder.Eval(Container.DataItem,"RCount")%> <%#DataBinder.Eval(Container.DataItem,"Date")%>
		<a href="modify.aspx?sid=<%#DataBinder.Eval(Container.DataItem,"ID")%>">修改</a>
		<a href="topics.aspx?specialid=<%#DataBinder.Eval(Container.DataItem,"ID")%>">主题</a>
		<a href="../../service/topics_action.aspx?Command=Special_Delete&amp;specialid=<%#DataBinder.Eval(Container.DataItem,"ID")%>">删除</a></div>
</ItemTemplate></asp:Repeater>
<asp:Label id="dqStat" runat="server">共 {0} 条，{1} 页，第 {2} 页</asp:Label> <asp:Label id="dqPage" runat="server"></asp:Label>
</body>
</html>
