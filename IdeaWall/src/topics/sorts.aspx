<%@ Page Language="c#" AutoEventWireup="false" Inherits="IdeaWall.topics.sorts" %>
<%@ Register TagPrefix="uc" TagName="UIHeader" Src="../controls/uiheader.ascx" %>
<%@ Register TagPrefix="uc" TagName="PICKTopic" Src="../controls/picktopic.ascx" %>
<html>
<head><asp:Literal id="mTitle" runat="server"></asp:Literal></head>
<body>
<uc:UIHeader id="UIHeader" runat="server"></uc:UIHeader>
<div><a href="<%=Ideas.Common.Local%>/topics/sorts.aspx">分类</a><asp:Literal id="gSort" runat="server"></asp:Literal></div>
<asp:Repeater id="rSorts" runat="server"><ItemTemplate>
	<div><a href="<%=Ideas.Common.Local%>/topics/sort,<%#DataBinder.Eval(Container.DataItem,"ID")%>.aspx"><%#Server.HtmlEncode(Convert.ToString(DataBinder.Eval(Container.DataItem,"Name")))%></a> (<%#DataBinder.Eval(Container.DataItem,"TCount")%>)
	<a href="<%=Ideas.Common.Local%>/topics/sorts.aspx?parentid=<%#DataBinder.Eval(Container.DataItem,"ID")%>">子分类</a>
	<%#Server.HtmlEncode(Convert.ToString(DataBinder.Eval(Container.DataItem,"Remark")))%></div>
</ItemTemplate></asp:Repeater>
<asp:Repeater id="rTopicHot" runat="server"></asp:Repeater>
<asp:Repeater id="rTopicNews" runat="server"></asp:Repeater>
<asp:Repeater id="rUserNews" runat="server"></asp:Repeater>
<uc:PICKTopic id="PICKTopic" runat="server"></uc:PICKTopic>
</body>
</html>
