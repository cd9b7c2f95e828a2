<%@ Page Language="c#" AutoEventWireup="false" Inherits="IdeaWall.service.User_Action" %>
