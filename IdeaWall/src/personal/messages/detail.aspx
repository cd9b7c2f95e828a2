<%@ Page Language="c#" AutoEventWireup="false" Inherits="IdeaWall.personal.messages.detail" %>
<%@ Register TagPrefix="uc" TagName="UIHeader" Src="../../controls/uiheader.ascx" %>
<%@ Register TagPrefix="uc" TagName="UPPersonal" Src="../../controls/uppersonal.ascx" %>
<html>
<head><asp:Literal id="mTitle" runat="server"></asp:Literal></head>
<body>
<uc:UIHeader id="UIHeader" runat="server"></uc:UIHeader>
<uc:UPPersonal id="UPPersonal" runat="server"></uc:UPPersonal>
<h3><asp:Label id="my_nick" runat="server"></asp:Label></h3>
<h2><asp:Literal id="dTitle" runat="server"></asp:Literal></h2>
<div>发件人 <asp:Literal id="dSend" runat="server"></asp:Literal></div>
<div><asp:Literal id="dContent" runat="server"></asp:Literal></div>
<input type="hidden" id="MessageID" runat="server"><input type="hidden" id="RecvID" runat="server"><input type="hidden" id="Title" runat="server">
<a href="send.aspx?recvsid=<%=RecvID.Value%>&amp;title=<%=Server.UrlEncode("Re:" + Title.Value)%>">回复</a> <a href="default.aspx">返回收件箱</a>
</body>
</html>
