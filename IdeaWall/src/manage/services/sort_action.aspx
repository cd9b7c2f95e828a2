<%@ Page Language="c#" AutoEventWireup="false" Inherits="IdeaWall.manage.services.sort_action" %>
