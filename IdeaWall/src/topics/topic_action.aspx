<%@ Page Language="c#" AutoEventWireup="false" Inherits="IdeaWall.topics.topic_action" %>
<%@ Register TagPrefix="uc" TagName="UIHeader" Src="../controls/uiheader.ascx" %>
<%@ Register TagPrefix="uc" TagName="PICKTopic" Src="../controls/picktopic.ascx" %>
<html>
<head><asp:Literal id="mTitle" runat="server"></asp:Literal></head>
<body>
<uc:UIHeader id="UIHeader" runat="server"></uc:UIHeader>
<div><a href="default.aspx">话题</a> -&gt; <asp:Label id="gAction" runat="server"></asp:Label></div>
<h3><asp:Label id="hAction" runat="server"></asp:Label></h3>
<form action="../service/topics_action.aspx" method="post">
	<input type="hidden" id="Command" runat="server">
	<input type="hidden" id="topicid" runat="server">
	主题：<asp:Label id="tTitle" runat="server"></asp:Label><br>
	理由<br>
	<textarea name="remark" rows="5" cols="60"></textarea><br>
	<input type="submit" value="提交">
</form>
<asp:Repeater id="rTopicHot" runat="server"></asp:Repeater>
<asp:Repeater id="rTopicNews" runat="server"></asp:Repeater>
<asp:Repeater id="rUserNews" runat="server"></asp:Repeater>
<uc:PICKTopic id="PICKTopic" runat="server"></uc:PICKTopic>
</body>
</html>
