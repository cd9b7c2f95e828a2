<%@ Control Language="c#" AutoEventWireup="false" Inherits="IdeaWall.manage.controls.Header" %>
<div id="manage_header">
	<asp:Label id="lAppName" runat="server"></asp:Label> 管理
	<a id="ahome" runat="server" href="~/manage/default.aspx">管理首页</a>
	<a id="atopic" runat="server" href="~/manage/topics/default.aspx">话题</a>
	<a href="<%=Ideas.Common.Local%>/manage/topics/complaint.aspx">举报</a>
	<a href="<%=Ideas.Common.Local%>/manage/topics/recycle.aspx">回收站</a>
	<a href="<%=Ideas.Common.Local%>/manage/topics/tags.aspx">标签</a>
	<a href="<%=Ideas.Common.Local%>/manage/topics/sorts.aspx">分类标签</a>
	<a href="<%=Ideas.Common.Local%>/manage/topics/specials.aspx">专辑</a>
	<a href="<%=Ideas.Common.Local%>/manage/topics/vouch.aspx">推荐专辑</a>
	<a href="<%=Ideas.Common.Local%>/manage/topics/files.aspx">文件</a>
	<a id="auser" runat="server" href="~/manage/users/default.aspx">会员</a>
	<a href="<%=Ideas.Common.Local%>/manage/users/invite.aspx">邀请</a>
	<a id="atemplate" runat="server" href="~/manage/template/default.aspx">模板</a>
	<a id="aconfig" runat="server" href="~/manage/configs/default.aspx">配置</a>
	<a id="aquit" runat="server" href="~/manage/services/manager_action.aspx?Command=Manager_Logout">退出</a>
</div>
