<%@ Page Language="c#" AutoEventWireup="false" Inherits="IdeaWall.personal.messages._default" %>
<%@ Register TagPrefix="uc" TagName="UIHeader" Src="../../controls/uiheader.ascx" %>
<%@ Register TagPrefix="uc" TagName="UPPersonal" Src="../../controls/uppersonal.ascx" %>
<html>
<head><asp:Literal id="mTitle" runat="server"></asp:Literal></head>
<body>
<uc:UIHeader id="UIHeader" runat="server"></uc:UIHeader>
<uc:UPPersonal id="UPPersonal" runat="server"></uc:UPPersonal>
<h3><asp:Label id="my_nick" runat="server"></asp:Label></h3>
<h2>我收到的站内消息</h2> <a href="send.aspx">发送新消息</a>
<form action="default.aspx" method="get">
	<input type="text" id="searchkey" runat="server"> <input type="submit" value="查询">
</form>
<form action="../../service/personal_action.aspx" method="post">
	<input type="hidden" name="Command" value="Messages_Delete">
	<asp:Repeater id="rMessages" runat="server"><ItemTemplate>
	<div><input type="checkbox" name="Message" value="<%#DataBinder.Eval(Container.DataItem,"ID")%>">
		<%#Ideas.Base.toInt(DataBinder.Eval(Container.DataItem,"IsRead"),0) == 0 ? "<b>[未读]</b>" : "[已读]"%>
		<a href="detail.aspx?messageid=<%#DataBinder.Eval(Container.DataItem,"ID")%>"><%#Server.HtmlEncode(Convert.ToString(DataBinder.Eval(Container.DataItem,"Title")))%></a>
		<%#DataBinder.Eval(Container.DataItem,"Send")%> <%#DataBinder.Eval(Container.DataItem,"PDate")%></div>
	</ItemTemplate></asp:Repeater>
	<input type="submit" value="删除选中的消息">
</form>
<asp:Label id="dqStat" runat="server">共 {0} 条，{1} 页，第 {2} 页</asp:Label> <asp:Label id="dqPage" runat="server"></asp:Label>
</body>
</html>
