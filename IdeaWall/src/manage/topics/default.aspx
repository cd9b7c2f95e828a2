<%@ Page Language="c#" AutoEventWireup="false" Inherits="IdeaWall.manage.topics._default" %>
<%@ Register TagPrefix="uc" TagName="Header" Src="../controls/header.ascx" %>
<%@ Register TagPrefix="uc" TagName="Mate" Src="../controls/mate.ascx" %>
<%@ Register TagPrefix="uc" TagName="Status" Src="../controls/status.ascx" %>
<html>
<head><uc:Mate id="Mate" runat="server"></uc:Mate></head>
<body>
<uc:Header id="Header" runat="server"></uc:Header>
<uc:Status id="Status" runat="server"></uc:Status>
<h3>话题管理</h3>
<form action="default.aspx" method="get">
	<asp:Label id="lguide" runat="server"></asp:Label>
	<asp:Label id="sNick" runat="server"></asp:Label><asp:Label id="sSort" runat="server"></asp:Label><asp:Label id="sGrade" runat="server"></asp:Label>
	<input type="hidden" id="sortid" runat="server">
	<input type="hidden" id="gradeid" runat="server">
	<input type="hidden" id="userid" runat="server">
	<input type="hidden" id="topicid" runat="server">
	<input type="hidden" id="pageid" runat="server">
	标题 <input type="text" id="searchkey" runat="server">
	排序 <select id="orderby" runat="server">
		<option value="RDate Desc">最后回复</option>
		<option value="PDate Desc">发表时间</option>
		<option value="VCount Desc">访问最多</option>
		<option value="RCount Desc">回复最多</option>
		<option value="JCount Desc">推荐最多</option>
	</select>
	<input type="submit" value="查找">
	<div id="lStat" runat="server"></div>
	<asp:DataList id="d_Topics" runat="server">
		<ItemTemplate>
			<input type="checkbox" name="Topic" value="<%#DataBinder.Eval(Container.DataItem,"ID")%>">
			<a href="../../topics/topic_detail.aspx?topicid=<%#DataBinder.Eval(Container.DataItem,"ID")%>" target="_blank"><%#DataBinder.Eval(Container.DataItem,"Title_Html")%></a>
			<a href="default.aspx?userid=<%#DataBinder.Eval(Container.DataItem,"UserID")%>"><%#Server.HtmlEncode(Convert.ToString(DataBinder.Eval(Container.DataItem,"Nick")))%></a>
			<a href="default.aspx?sortid=<%#DataBinder.Eval(Container.DataItem,"SortID")%>">同分类</a>
			<%#DataBinder.Eval(Container.DataItem,"PDate")%>
			回复 <%#DataBinder.Eval(Container.DataItem,"RCount")%> 访问 <%#DataBinder.Eval(Container.DataItem,"VCount")%>
			<a href="topic_modify.aspx?topicid=<%#DataBinder.Eval(Container.DataItem,"ID")%>&sortid=<%#Ideas.Base.toInt(Request.Params["sortid"],0)%>&gradeid=<%#Ideas.Base.toInt(Request.Params["gradeid"],0)%>&userid=<%#Ideas.Base.toInt(Request.Params["userid"],0)%>&pageid=<%#pageid.Value%>">修改</a>
		</ItemTemplate>
	</asp:DataList>
	<div id="lPage" runat="server"></div>
	<button type="submit" name="Command" value="Topics_Delete" formaction="../services/topic_action.aspx" formmethod="post">删除所选主题</button>
</form>
</body>
</html>
