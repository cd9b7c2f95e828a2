<%@ Page Language="c#" AutoEventWireup="false" Inherits="IdeaWall.personal._default" %>
<%@ Register TagPrefix="uc" TagName="UIHeader" Src="../controls/uiheader.ascx" %>
<%@ Register TagPrefix="uc" TagName="UPPersonal" Src="../controls/uppersonal.ascx" %>
<html>
<head><asp:Literal id="mTitle" runat="server"></asp:Literal></head>
<body>
<uc:UIHeader id="UIHeader" runat="server"></uc:UIHeader>
<uc:UPPersonal id="UPPersonal" runat="server"></uc:UPPersonal>
<h3><asp:Label id="my_nick" runat="server"></asp:Label></h3>
<h2>我发表的主题</h2> <a href="ireply.aspx">我回复的主题</a> <a href="post.aspx">发表新主题</a>
<form action="default.aspx" method="get">
	<input type="text" id="searchkey" runat="server">
	<select id="orderby" runat="server">
		<option value="PDate Desc">最新发表</option>
		<option value="PDate Asc">最早发表</option>
		<option value="RDate Desc">最新回复</option>
		<option value="RCount Desc">回复最多</option>
		<option value="VCount Desc">浏览最多</option>
	</select>
	<input type="submit" value="查询">
</form>
<form action="../service/topics_action.aspx" method="post">
	<input type="hidden" name="Command" value="Topics_Delete">
	<asp:Repeater id="rTopics" runat="server"><ItemTemplate>
	<div><input type="checkbox" name="Topic" value="<%#DataBinder.Eval(Container.DataItem,"ID")%>">
		<a href="../topics/topic_detail.aspx?topicid=<%#DataBinder.Eval(Container.DataItem,"ID")%>"><%#Server.HtmlEncode(Convert.ToString(DataBinder.Eval(Container.DataItem,"Title")))%></a>
		回复 <%#DataBinder.Eval(Container.DataItem,"RCount")%> 浏览 <%#DataBinder.Eval(Container.DataItem,"VCount")%> <%#DataBinder.Eval(Container.DataItem,"PDate")%></div>
	</ItemTemplate></asp:Repeater>
	<input type="submit" value="删除选中的主题">
</form>
<asp:Label id="dqStat" runat="server">共 {0} 条，{1} 页，第 {2} 页</asp:Label> <asp:Label id="dqPage" runat="server"></asp:Label>
</body>
</html>
