<%@ Page Language="c#" AutoEventWireup="false" Inherits="IdeaWall.manage._default" %>
<%@ Register TagPrefix="uc" TagName="Header" Src="controls/header.ascx" %>
<%@ Register TagPrefix="uc" TagName="Mate" Src="controls/mate.ascx" %>
<%@ Register TagPrefix="uc" TagName="Status" Src="controls/status.ascx" %>
<html>
<head><uc:Mate id="Mate" runat="server"></uc:Mate></head>
<body>
<uc:Header id="Header" runat="server"></uc:Header>
<uc:Status id="Status" runat="server"></uc:Status>
<h3>管理首页</h3>
</body>
</html>
