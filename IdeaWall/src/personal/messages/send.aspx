<%@ Page Language="c#" AutoEventWireup="false" Inherits="IdeaWall.personal.messages.send" %>
<%@ Register TagPrefix="uc" TagName="UIHeader" Src="../../controls/uiheader.ascx" %>
<%@ Register TagPrefix="uc" TagName="UPPersonal" Src="../../controls/uppersonal.ascx" %>
<html>
<head><asp:Literal id="mTitle" runat="server"></asp:Literal></head>
<body>
<uc:UIHeader id="UIHeader" runat="server"></uc:UIHeader>
<uc:UPPersonal id="UPPersonal" runat="server"></uc:UPPersonal>
<h3><asp:Label id="my_nick" runat="server"></asp:Label></h3>
<h2>发送新消息</h2> <a href="default.aspx">收件箱</a>
<form action="../../service/personal_action.aspx" method="post">
	<input type="hidden" name="Command" value="Message_Send">
	收件人 <input type="text" id="recvs" runat="server" readonly="readonly"> <a href="javascript:void(0)" onclick="window.open('getrecvs.aspx', 'getrecvs', 'width=500,height=400'); return false;">选择收件人</a>
	<input type="hidden" id="RecvsID" runat="server"><input type="hidden" id="RecvsNick" runat="server"><br>
	标题 <input type="text" id="title" runat="server"><br>
	内容<br><textarea name="content" rows="8" cols="60"></textarea><br>
	<input type="submit" value="发送">
</form>
</body>
</html>
