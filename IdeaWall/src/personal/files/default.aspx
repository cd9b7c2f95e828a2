<%@ Page Language="c#" AutoEventWireup="false" Inherits="IdeaWall.personal.files._default" %>
<%@ Register TagPrefix="uc" TagName="UIHeader" Src="../../controls/uiheader.ascx" %>
<%@ Register TagPrefix="uc" TagName="UPPersonal" Src="../../controls/uppersonal.ascx" %>
<html>
<head><asp:Literal id="mTitle" runat="server"></asp:Literal></head>
<body>
<uc:UIHeader id="UIHeader" runat="server"></uc:UIHeader>
<uc:UPPersonal id="UPPersonal" runat="server"></uc:UPPersonal>
<h3><asp:Label id="my_nick" runat="server"></asp:Label></h3>
<h2>我上传的文件</h2> <a href="upload.aspx">上传新文件</a> <a href="my_files_editor.aspx">文件选择</a>
<form action="default.aspx" method="get">
	<input type="text" id="searchkey" runat="server">
	<select id="orderby" runat="server">
		<option value="Date Desc">最新上传</option>
		<option value="Date Asc">最早上传</option>
		<option value="Name Asc">按文件名</option>
		<option value="Length Desc">按大小</option>
	</select>
	<input type="submit" value="查询">
</form>
<asp:Repeater id="r" runat="server"></asp:Repeater>
<form action="../../service/topics_action.aspx" method="post">
	<input type="hidden" name="Command" value="Files_Delete">
	<asp:Repeater id="rFiles" runat="server"><ItemTemplate>
	<div><input type="checkbox" name="File" value="<%#DataBinder.Eval(Container.DataItem,"ID")%>">
		<a href="<%#DataBinder.Eval(Container.DataItem,"Normal")%>"><%#Server.HtmlEncode(Convert.ToString(DataBinder.Eval(Container.DataItem,"Name")))%></a>
		<%#Ideas.Base.isNull(DataBinder.Eval(Container.DataItem,"Mini")) ? "" : "<img src=\"" + DataBinder.Eval(Container.DataItem,"Mini") + "\" alt=\"\">"%>
		<%#DataBinder.Eval(Container.DataItem,"Extension")%> <%#Ideas.Base.toSize(DataBinder.Eval(Container.DataItem,"Length"))%> <%#DataBinder.Eval(Container.DataItem,"Date")%>
		<a href="modify.aspx?fileid=<%#DataBinder.Eval(Container.DataItem,"ID")%>">改名</a></div>
	</ItemTemplate></asp:Repeater>
	<input type="submit" value="删除选中的文件">
</form>
<asp:Label id="dqStat" runat="server">共 {0} 个，{1} 页，第 {2} 页</asp:Label> <asp:Label id="dqPage" runat="server"></asp:Label>
</body>
</html>
