<%@ Page Language="c#" AutoEventWireup="false" Inherits="IdeaWall.manage.services.topic_action" %>
