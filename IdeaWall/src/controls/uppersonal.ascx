<%@ Control Language="c#" AutoEventWireup="false" Inherits="IdeaWall.controls.UPPersonal" %>
<div id="personal">
	<h3><asp:Literal id="hNick" runat="server"></asp:Literal></h3>
	<img id="pHeader" runat="server" alt="">
	<asp:HyperLink id="pBase" runat="server" NavigateUrl="~/personal/infos/base.aspx">修改资料</asp:HyperLink>
	<asp:HyperLink id="pRemove" runat="server" NavigateUrl="~/service/personal_action.aspx?Command=User_Header_Delete">删除头像</asp:HyperLink>
	<div>昵称 <asp:Literal id="pNick" runat="server"></asp:Literal>，<asp:Literal id="pSex" runat="server"></asp:Literal>，<asp:Literal id="pAge" runat="server"></asp:Literal> 岁</div>
	<div>分组 <asp:HyperLink id="pGradeTopics" runat="server"><asp:Literal id="pGrade" runat="server"></asp:Literal></asp:HyperLink>
		<asp:Image id="pIcon1" runat="server" Visible="false"></asp:Image><asp:Image id="pIcon2" runat="server" Visible="false"></asp:Image><asp:Image id="pIcon3" runat="server" Visible="false"></asp:Image><asp:Image id="pIcon4" runat="server" Visible="false"></asp:Image><asp:Image id="pIcon5" runat="server" Visible="false"></asp:Image></div>
	<div>权限 <asp:Literal id="pPopem" runat="server"></asp:Literal></div>
	<div>最后登录 <asp:Literal id="pLast" runat="server"></asp:Literal></div>
	<div>主题 <asp:Literal id="pTCount" runat="server"></asp:Literal>，回复 <asp:Literal id="pRCount" runat="server"></asp:Literal></div>
	<div>心情 <asp:Literal id="pMood" runat="server"></asp:Literal></div>
	<ul>
		<li><asp:HyperLink id="pTopics" runat="server" NavigateUrl="~/personal/default.aspx">我的话题</asp:HyperLink> <a href="<%=Ideas.Common.Local%>/personal/ireply.aspx">我的回复</a> <a href="<%=Ideas.Common.Local%>/personal/post.aspx">发表话题</a></li>
		<li><a href="<%=Ideas.Common.Local%>/personal/infos/safe.aspx">修改密码</a></li>
		<li><asp:HyperLink id="pMessages" runat="server" NavigateUrl="~/personal/messages/default.aspx">站内消息</asp:HyperLink></li>
		<li><asp:HyperLink id="pSpecials" runat="server" NavigateUrl="~/personal/specials/default.aspx">我的专辑</asp:HyperLink></li>
		<li><asp:HyperLink id="pFiles" runat="server" NavigateUrl="~/personal/files/default.aspx">我的文件</asp:HyperLink></li>
		<li><asp:HyperLink id="pInvites" runat="server" NavigateUrl="~/personal/invites/invite.aspx">邀请好友</asp:HyperLink></li>
	</ul>
</div>
