<%@ Page Language="c#" AutoEventWireup="false" Inherits="IdeaWall.manage.services.grade_action" %>
