<%@ Page Language="c#" AutoEventWireup="false" Inherits="IdeaWall.manage.services.manager_action" %>
