<%@ Page Language="c#" AutoEventWireup="false" Inherits="IdeaWall.topics.tags" %>
<%@ Register TagPrefix="uc" TagName="UIHeader" Src="../controls/uiheader.ascx" %>
<%@ Register TagPrefix="uc" TagName="PICKTopic" Src="../controls/picktopic.ascx" %>
<html>
<head><asp:Literal id="mTitle" runat="server"></asp:Literal></head>
<body>
<uc:UIHeader id="UIHeader" runat="server"></uc:UIHeader>
<h3>热门标签</h3>
<asp:Repeater id="rTags" runat="server"><ItemTemplate>
	<a href="<%=Ideas.Common.Local%>/topics/tag_topics.aspx?tagname=<%#Server.UrlEncode(DataBinder.Eval(Container.DataItem,"Name").ToString())%>"><%#DataBinder.Eval(Container.DataItem,"Name_Html")%></a> (<%#DataBinder.Eval(Container.DataItem,"TCount")%>)
</ItemTemplate></asp:Repeater>
<asp:Repeater id="rTopicHot" runat="server"></asp:Repeater>
<asp:Repeater id="rTopicNews" runat="server"></asp:Repeater>
<asp:Repeater id="rUserNews" runat="server"></asp:Repeater>
<uc:PICKTopic id="PICKTopic" runat="server"></uc:PICKTopic>
</body>
</html>
