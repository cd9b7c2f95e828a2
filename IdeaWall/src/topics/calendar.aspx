<%@ Page Language="c#" AutoEventWireup="false" Inherits="IdeaWall.topics.calendar" %>
<%@ Register TagPrefix="uc" TagName="UIHeader" Src="../controls/uiheader.ascx" %>
<%@ Register TagPrefix="uc" TagName="PICKTopic" Src="../controls/picktopic.ascx" %>
<html>
<head><asp:Literal id="mTitle" runat="server"></asp:Literal></head>
<body>
<uc:UIHeader id="UIHeader" runat="server"></uc:UIHeader>
<h3>话题日历</h3>
<div id="pCalendar" runat="server"></div>
<asp:Repeater id="rTopicHot" runat="server"></asp:Repeater>
<asp:Repeater id="rTopicNews" runat="server"></asp:Repeater>
<asp:Repeater id="rUserNews" runat="server"></asp:Repeater>
<uc:PICKTopic id="PICKTopic" runat="server"></uc:PICKTopic>
</body>
</html>
