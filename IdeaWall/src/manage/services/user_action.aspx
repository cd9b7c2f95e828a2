<%@ Page Language="c#" AutoEventWireup="false" Inherits="IdeaWall.manage.services.user_action" %>
