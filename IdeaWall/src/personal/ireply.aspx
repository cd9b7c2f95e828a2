<%@ Page Language="c#" AutoEventWireup="false" Inherits="IdeaWall.personal.ireply" %>
<%@ Register TagPrefix="uc" TagName="UIHeader" Src="../controls/uiheader.ascx" %>
<%@ Register TagPrefix="uc" TagName="UPPersonal" Src="../controls/uppersonal.ascx" %>
<html>
<head><asp:Literal id="mTitle" runat="server"></asp:Literal></head>
<body>
<uc:UIHeader id="UIHeader" runat="server"></uc:UIHeader>
<uc:UPPersonal id="UPPersonal" runat="server"></uc:UPPersonal>
<h3><asp:Label id="my_nick" runat="server"></asp:Label></h3>
<h2>我回复的主题</h2> <a href="default.aspx">我发表的主题</a>
<form action="ireply.aspx" method="get">
	<input type="text" id="searchkey" runat="server">
	<select id="orderby" runat="server">
		<option value="PDate Desc">最新发表</option>
		<option value="PDate Asc">最早发表</option>
		<option value="RDate Desc">最新回复</option>
		<option value="RCount Desc">回复最多</option>
	</select>
	<input type="submit" value="查询">
</form>
<asp:Repeater id="rTopics" runat="server"><ItemTemplate>
	<div><a href="../topics/topic_detail.aspx?topicid=<%#DataBinder.Eval(Container.DataItem,"ID")%>"><%#Server.HtmlEncode(Convert.ToString(DataBinder.Eval(Container.DataItem,"Title")))%></a>
		我的回复 <%#DataBinder.Eval(Container.DataItem,"IRCount")%> 回复 <%#DataBinder.Eval(Container.DataItem,"RCount")%> <%#DataBinder.Eval(Container.DataItem,"RDate")%></div>
</ItemTemplate></asp:Repeater>
<asp:Label id="dqStat" runat="server">共 {0} 条，{1} 页，第 {2} 页</asp:Label> <asp:Label id="dqPage" runat="server"></asp:Label>
</body>
</html>
