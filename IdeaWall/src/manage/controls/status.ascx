<%@ Control Language="c#" AutoEventWireup="false" Inherits="IdeaWall.manage.controls.Status" %>
<div id="StatusBars" runat="server"></div>
