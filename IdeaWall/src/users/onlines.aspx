<%@ Page Language="c#" AutoEventWireup="false" Inherits="IdeaWall.users.onlines" %>
<%@ Register TagPrefix="uc" TagName="UIHeader" Src="../controls/uiheader.ascx" %>
<%@ Register TagPrefix="uc" TagName="PICKUser" Src="../controls/pickuser.ascx" %>
<html>
<head><asp:Literal id="mTitle" runat="server"></asp:Literal></head>
<body>
<uc:UIHeader id="UIHeader" runat="server"></uc:UIHeader>
<h3>会员</h3>
<asp:Repeater id="rUserOnline" runat="server"><ItemTemplate>
	<div><a href="<%=Ideas.Common.Local%>/users/u,<%#DataBinder.Eval(Container.DataItem,"ID")%>.aspx"><%#Server.HtmlEncode(Convert.ToString(DataBinder.Eval(Container.DataItem,"Nick")))%></a>
	话题 <%#DataBinder.Eval(Container.DataItem,"TCount")%> 回复 <%#DataBinder.Eval(Container.DataItem,"RCount")%>
	最近登录 <%#DataBinder.Eval(Container.DataItem,"Last","{0:yyyy-MM-dd HH:mm}")%></div>
</ItemTemplate></asp:Repeater>
<asp:Label id="dqStat" runat="server">共 {0} 位会员，{1} 页，第 {2} 页</asp:Label>
<asp:Label id="dqPage" runat="server"></asp:Label>
<asp:Repeater id="rTopicHot" runat="server"></asp:Repeater>
<asp:Repeater id="rTopicNews" runat="server"></asp:Repeater>
<asp:Repeater id="rUserNews" runat="server"></asp:Repeater>
<uc:PICKUser id="PICKUser" runat="server"></uc:PICKUser>
</body>
</html>
