<%@ Control Language="c#" AutoEventWireup="false" Inherits="IdeaWall.manage.controls.Mate" %>
<title><%=AppName%> 管理</title>
