<%@ Page Language="c#" AutoEventWireup="false" Inherits="IdeaWall.manage.validate" %>
