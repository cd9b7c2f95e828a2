<%@ Page Language="c#" AutoEventWireup="false" Inherits="IdeaWall.manage.topics.files" %>
<%@ Register TagPrefix="uc" TagName="Header" Src="../controls/header.ascx" %>
<%@ Register TagPrefix="uc" TagName="Mate" Src="../controls/mate.ascx" %>
<%@ Register TagPrefix="uc" TagName="Status" Src="../controls/status.ascx" %>
<html>
<head><uc:Mate id="Mate" runat="server"></uc:Mate></head>
<body>
<uc:Header id="Header" runat="server"></uc:Header>
<uc:Status id="Status" runat="server"></uc:Status>
<h3>会员文件</h3>
<form action="files.aspx" method="get">
	<asp:Label id="sNick" runat="server"></asp:Label>
	<input type="hidden" id="userid" runat="server">
	<input type="hidden" id="fileid" runat="server">
	<input type="hidden" id="pageid" runat="server">
	文件名 <input type="text" id="searchkey" runat="server">
	排序 <select id="orderby" runat="server">
		<option value="Date Desc">上传时间</option>
		<option value="Length Desc">文件大小</option>
		<option value="Name">文件名</option>
	</select>
	<input type="submit" value="查找">
	<div id="lStat" runat="server"></div>
	<asp:DataList id="d_Files" runat="server">
		<ItemTemplate>
			<input type="checkbox" name="File" value="<%#DataBinder.Eval(Container.DataItem,"ID")%>">
			<a href="<%#DataBinder.Eval(Container.DataItem,"Normal")%>" target="_blank"><%#Server.HtmlEncode(Convert.ToString(DataBinder.Eval(Container.DataItem,"Name")))%></a>
			<a href="files.aspx?userid=<%#DataBinder.Eval(Container.DataItem,"UserID")%>"><%#Server.HtmlEncode(Convert.ToString(DataBinder.Eval(Container.DataItem,"Nick")))%></a>
			<%#DataBinder.Eval(Container.DataItem,"Length")%> 字节 <%#DataBinder.Eval(Container.DataItem,"Date")%>
		</ItemTemplate>
	</asp:DataList>
	<div id="lPage" runat="server"></div>
	<button type="submit" name="Command" value="Files_Delete" formaction="../services/topic_action.aspx" formmethod="post">删除所选文件</button>
</form>
</body>
</html>
