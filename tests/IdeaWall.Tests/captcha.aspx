<%@ Page Language="c#" %><%-- Test only: copied into the tests' own web root, it tells the captcha that validate.aspx put in the session. --%><%= Session["ValidateCode"] %>
