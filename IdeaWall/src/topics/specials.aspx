<%@ Page Language="c#" AutoEventWireup="false" Inherits="IdeaWall.topics.specials" %>
<%@ Register TagPrefix="uc" TagName="UIHeader" Src="../controls/uiheader.ascx" %>
<html>
<head><asp:Literal id="mTitle" runat="server"></asp:Literal></head>
<body>
<uc:UIHeader id="UIHeader" runat="server"></uc:UIHeader>
<h3>专辑</h3>
<form action="<%=Ideas.Common.Local%>/topics/specials.aspx" method="get">
	排序
	<select id="orderby" runat="server" onchange="this.form.submit()">
		<option value="Date Desc">最新创建</option>
		<option value="TCount Desc">话题最多</option>
		<option value="JCount Desc">推荐最多</option>
		<option value="VCount Desc">浏览最多</option>
	</select>
</form>
<asp:Repeater id="rSpecials" runat="server"><ItemTemplate>
	<div><a href="<%=Ideas.Common.Local%>/topics/special_detail.aspx?specialid=<%#DataBinder.Eval(Container.DataItem,"ID")%>"><%#Server.HtmlEncode(Convert.ToString(DataBinder.Eval(Container.DataItem,"Name")))%></a>
	<a href="<%=Ideas.Common.Local%>/users/u,<%#DataBinder.Eval(Container.DataItem,"UserID")%>.aspx"><%#Server.HtmlEncode(Convert.ToString(DataBinder.Eval(Container.DataItem,"Nick")))%></a>
	话题 <%#DataBinder.Eval(Container.DataItem,"TCount")%> <%#DataBinder.Eval(Container.DataItem,"Date","{0:yyyy-MM-dd}")%></div>
</ItemTemplate></asp:Repeater>
<asp:Label id="dqStat" runat="server">共 {0} 个专辑，{1} 页，第 {2} 页</asp:Label>
<asp:Label id="dqPage" runat="server"></asp:Label>
</body>
</html>
