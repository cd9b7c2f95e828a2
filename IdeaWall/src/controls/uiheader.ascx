<%@ Control Language="c#" AutoEventWireup="false" Inherits="IdeaWall.controls.UIHeader" %>
<div id="header">
	<asp:HyperLink id="hDefault" runat="server" NavigateUrl="~/default.aspx">首页</asp:HyperLink>
	<asp:HyperLink id="hTopics" runat="server" NavigateUrl="~/topics/default.aspx">话题</asp:HyperLink>
	<asp:HyperLink id="sCalendar" runat="server" NavigateUrl="~/topics/calendar.aspx">日历</asp:HyperLink>
	<asp:HyperLink id="sSorts" runat="server" NavigateUrl="~/topics/sorts.aspx">分类</asp:HyperLink>
	<asp:HyperLink id="sGrades" runat="server" NavigateUrl="~/users/onlines.aspx">会员</asp:HyperLink>
	<asp:HyperLink id="sTags" runat="server" NavigateUrl="~/topics/tags.aspx">标签</asp:HyperLink>
	<asp:HyperLink id="hUsers" runat="server" NavigateUrl="~/topics/specials.aspx">专辑</asp:HyperLink>
	<asp:HyperLink id="hPost" runat="server" NavigateUrl="~/personal/post.aspx">发表话题</asp:HyperLink>
	<asp:HyperLink id="hManage" runat="server" NavigateUrl="~/manage/default.aspx">管理</asp:HyperLink>
	<form action="<%=Ideas.Common.Local%>/topics/search_topics.aspx" method="get" style="display:inline">
		<input type="text" name="skey"> <input type="submit" value="搜索">
	</form>
	<asp:Panel id="lPerson" runat="server">
		<asp:Literal id="pNick" runat="server"></asp:Literal>
		<asp:HyperLink id="myTopics" runat="server" NavigateUrl="~/personal/default.aspx">我的话题</asp:HyperLink>
		<asp:HyperLink id="myBase" runat="server" NavigateUrl="~/personal/infos/base.aspx">个人资料</asp:HyperLink>
		<asp:HyperLink id="myMessages" runat="server" NavigateUrl="~/personal/messages/default.aspx">收件箱</asp:HyperLink>
		<asp:HyperLink id="myQuit" runat="server">退出</asp:HyperLink>
	</asp:Panel>
	<asp:Panel id="lMember" runat="server">
		<asp:HyperLink id="mLogin" runat="server">登录</asp:HyperLink>
		<asp:HyperLink id="mJoin" runat="server" NavigateUrl="~/member/join.aspx">注册</asp:HyperLink>
	</asp:Panel>
	<asp:Literal id="lStatus" runat="server" Visible="false"></asp:Literal>
</div>
