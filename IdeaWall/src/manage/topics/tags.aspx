<%@ Page Language="c#" AutoEventWireup="false" Inherits="IdeaWall.manage.topics.tags" %>
<%@ Register TagPrefix="uc" TagName="Header" Src="../controls/header.ascx" %>
<%@ Register TagPrefix="uc" TagName="Mate" Src="../controls/mate.ascx" %>
<%@ Register TagPrefix="uc" TagName="Status" Src="../controls/status.ascx" %>
<html>
<head><uc:Mate id="Mate" runat="server"></uc:Mate></head>
<body>
<uc:Header id="Header" runat="server"></uc:Header>
<uc:Status id="Status" runat="server"></uc:Status>
<h3>推荐标签</h3>
<form action="../services/topic_action.aspx" method="post">
	<input type="hidden" name="Command" value="Topic_Vouch_Tags">
	<input type="text" id="searchkey" runat="server" visible="false">
	推荐标签（空格或逗号分隔） <input type="text" name="tags" size="40">
	<input type="submit" value="推荐">
</form>
<form action="../services/topic_action.aspx" method="post">
	<input type="hidden" id="pageid" runat="server">
	<input type="hidden" id="tagid" runat="server">
	<div id="lStat" runat="server"></div>
	<asp:DataList id="d_Tags" runat="server" RepeatColumns="4">
		<ItemTemplate>
			<input type="checkbox" name="Tag" value="<%#DataBinder.Eval(Container.DataItem,"ID")%>">
			<a href="../../topics/tag_topics.aspx?tagname=<%#Server.UrlEncode(DataBinder.Eval(Container.DataItem,"Name").ToString())%>" target="_blank"><%#DataBinder.Eval(Container.DataItem,"Name_Html")%></a>
			(<%#DataBinder.Eval(Container.DataItem,"TCount")%>)
		</ItemTemplate>
	</asp:DataList>
	<div id="lPage" runat="server"></div>
	所选标签：
	<button type="submit" name="Command" value="Topic_Unvouch_Tags">取消推荐</button>
	<input type="checkbox" name="tblod" value="1"> 加粗
	颜色 <select name="tcolor">
		<option value="">默认</option>
		<option value="#FF0000">红</option>
		<option value="#008000">绿</option>
		<option value="#0000FF">蓝</option>
		<option value="#FF6600">橙</option>
	</select>
	大小 <select name="tsize">
		<option value="">默认</option>
		<option value="12px">12px</option>
		<option value="14px">14px</option>
		<option value="16px">16px</option>
		<option value="18px">18px</option>
	</select>
	<button type="submit" name="Command" value="Topic_Modify_Tags">设置样式</button>
</form>
</body>
</html>
