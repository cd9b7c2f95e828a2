<%@ Application Inherits="IdeaWall.Global" %>
