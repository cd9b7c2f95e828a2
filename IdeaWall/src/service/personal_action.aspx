<%@ Page Language="c#" AutoEventWireup="false" Inherits="IdeaWall.service.Personal_Action" %>
