<%@ Page Language="c#" AutoEventWireup="false" Inherits="IdeaWall.personal.files.my_files_editor" %>
<%@ Register TagPrefix="uc" TagName="UPPersonal" Src="../../controls/uppersonal.ascx" %>
<html>
<head><asp:Literal id="mTitle" runat="server"></asp:Literal></head>
<body>
<uc:UPPersonal id="UPPersonal" runat="server" Visible="false"></uc:UPPersonal>
<a href="my_files_editor.aspx?type=image">图片</a> <a href="my_files_editor.aspx?type=media">媒体</a> <a href="my_files_editor.aspx?type=all">全部</a>
<asp:DataList id="rFiles" runat="server"><ItemTemplate>
	<a href="<%#DataBinder.Eval(Container.DataItem,"Normal")%>" target="_blank"><%#Ideas.Base.isNull(DataBinder.Eval(Container.DataItem,"Mini")) ? DataBinder.Eval(Container.DataItem,"Name") : "<img src=\"" + DataBinder.Eval(Container.DataItem,"Mini") + "\" alt=\"" + DataBinder.Eval(Container.DataItem,"Name") + "\">"%></a>
</ItemTemplate></asp:DataList>
<asp:Label id="dqStat" runat="server">共 {0} 个，{1} 页，第 {2} 页</asp:Label> <asp:Label id="dqPage" runat="server"></asp:Label>
</body>
</html>
