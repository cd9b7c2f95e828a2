<%@ Page Language="c#" AutoEventWireup="false" Inherits="IdeaWall._default" %>
<%@ Register TagPrefix="uc" TagName="UIHeader" Src="controls/uiheader.ascx" %>
<%@ Register TagPrefix="uc" TagName="UIGuide" Src="controls/uiguide.ascx" %>
<%@ Register TagPrefix="uc" TagName="PICKDefault" Src="controls/pickdefault.ascx" %>
<html>
<head><asp:Literal id="mTitle" runat="server"></asp:Literal></head>
<body>
<uc:UIHeader id="UIHeader" runat="server"></uc:UIHeader>
<div id="focus"><asp:Literal id="lFocus" runat="server"></asp:Literal></div>
<h3>推荐话题</h3>
<asp:Repeater id="rTopics" runat="server"><ItemTemplate>
	<div><a href="topics/topic_detail.aspx?topicid=<%#DataBinder.Eval(Container.DataItem,"ID")%>"><%#Server.HtmlEncode(Convert.ToString(DataBinder.Eval(Container.DataItem,"Title")))%></a></div>
</ItemTemplate></asp:Repeater>
<uc:UIGuide id="UIGuide" runat="server"></uc:UIGuide>
<uc:PICKDefault id="PICKDefault" runat="server"></uc:PICKDefault>
</body>
</html>
