<%@ Page Language="c#" AutoEventWireup="false" Inherits="IdeaWall.member.join" %>
<%@ Register TagPrefix="uc" TagName="UIHeader" Src="../controls/uiheader.ascx" %>
<html>
<head><asp:Literal id="mTitle" runat="server"></asp:Literal></head>
<body>
<uc:UIHeader id="UIHeader" runat="server"></uc:UIHeader>
<form action="save.aspx?Result=Invite_Join" method="post" onsubmit="return check_join(this);">
	<input type="hidden" id="Code" runat="server">
	电子邮箱 <input type="text" id="email" runat="server"><br>
	昵称 <input type="text" id="nick" runat="server"><br>
	密码 <input type="password" name="password"><br>
	性别 <input type="radio" name="sex" value="0" checked> 男 <input type="radio" name="sex" value="1"> 女<br>
	生日 <input type="text" id="birthday" runat="server"><br>
	<input type="submit" value="注册">
</form>
<asp:Label id="lRegister" runat="server"></asp:Label>
<script>
function check_join(f) {
	var x = new XMLHttpRequest();
	x.open("GET", "../service/user_action.aspx?Command=Invite_Exists&email=" + encodeURIComponent(f.email.value) + "&code=" + encodeURIComponent(f.Code.value), false);
	x.send(null);
	if (x.responseText != "0") { alert("此电子邮箱不可用。"); return false; }
	return true;
}
</script>
</body>
</html>
