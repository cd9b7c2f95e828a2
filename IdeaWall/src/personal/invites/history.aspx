<%@ Page Language="c#" AutoEventWireup="false" Inherits="IdeaWall.personal.invites.history" %>
<%@ Register TagPrefix="uc" TagName="UIHeader" Src="../../controls/uiheader.ascx" %>
<%@ Register TagPrefix="uc" TagName="UPPersonal" Src="../../controls/uppersonal.ascx" %>
<html>
<head><asp:Literal id="mTitle" runat="server"></asp:Literal></head>
<body>
<uc:UIHeader id="UIHeader" runat="server"></uc:UIHeader>
<uc:UPPersonal id="UPPersonal" runat="server"></uc:UPPersonal>
<h3><asp:Label id="my_nick" runat="server"></asp:Label></h3>
<h2>邀请函发送历史</h2> <a href="invite.aspx">邀请好友</a>
<asp:Repeater id="rHistory" runat="server"><ItemTemplate>
	<div><%#Server.HtmlEncode(Convert.ToString(DataBinder.Eval(Container.DataItem,"Email")))%> <%#DataBinder.Eval(Container.DataItem,"First")%>
		<%#Ideas.Base.isNull(DataBinder.Eval(Container.DataItem,"Member")) ? "未加入" : "已加入：" + DataBinder.Eval(Container.DataItem,"Nick")%></div>
</ItemTemplate></asp:Repeater>
<asp:Label id="dqStat" runat="server">共 {0} 条，{1} 页，第 {2} 页</asp:Label> <asp:Label id="dqPage" runat="server"></asp:Label>
</body>
</html>
