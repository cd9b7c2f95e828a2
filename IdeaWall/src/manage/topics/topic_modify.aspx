<%@ Page Language="c#" AutoEventWireup="false" Inherits="IdeaWall.manage.topics.topic_modify" %>
<%@ Register TagPrefix="uc" TagName="Header" Src="../controls/header.ascx" %>
<%@ Register TagPrefix="uc" TagName="Mate" Src="../controls/mate.ascx" %>
<%@ Register TagPrefix="uc" TagName="Status" Src="../controls/status.ascx" %>
<html>
<head><uc:Mate id="Mate" runat="server"></uc:Mate></head>
<body>
<uc:Header id="Header" runat="server"></uc:Header>
<uc:Status id="Status" runat="server"></uc:Status>
<h3>修改主题：<asp:Literal id="htitle" runat="server"></asp:Literal></h3>
<form action="../services/topic_action.aspx" method="post">
	<input type="hidden" name="Command" value="Topic_Modify">
	<input type="hidden" id="topicid" runat="server">
	<input type="hidden" id="sortid" runat="server">
	<input type="hidden" id="gradeid" runat="server">
	<input type="hidden" id="userid" runat="server">
	<input type="hidden" id="pageid" runat="server">
	<input type="hidden" id="affixid" runat="server">
	标题 <input type="text" id="ttitle" runat="server" size="60">
	<input type="checkbox" id="tblod" runat="server"> 加粗
	颜色 <select id="tcolor" runat="server">
		<option value="">默认</option>
		<option value="#FF0000">红</option>
		<option value="#008000">绿</option>
		<option value="#0000FF">蓝</option>
		<option value="#FF6600">橙</option>
		<option value="#800080">紫</option>
		<option value="#969696">灰</option>
	</select><br>
	分类 <select id="tsortid" runat="server"></select>
	<input type="checkbox" id="tjlogin" runat="server"> 登录后可读
	<input type="checkbox" id="tjvisit" runat="server"> 禁止回复<br>
	标签 <input type="text" id="ttags" runat="server" size="60"><br>
	缩略图 <input type="text" id="tmini" runat="server" size="60"><br>
	内容<br><textarea id="tcontent" runat="server" rows="16" cols="80"></textarea><br>
	<asp:Repeater id="tAffixs" runat="server">
		<ItemTemplate><%#Server.HtmlEncode(Convert.ToString(DataBinder.Eval(Container.DataItem,"Name")))%> </ItemTemplate>
	</asp:Repeater>
	<input type="submit" value="保存">
</form>
</body>
</html>
