<%@ Page Language="c#" AutoEventWireup="false" Inherits="IdeaWall.service.Ajax_Action" %>
<div id="uCard" runat="server">
	<%# u_Header %><br>
	<a href="<%=Ideas.Common.Local%>/users/u,<%# u_ID %>.aspx"><%# Server.HtmlEncode(u_Nick) %></a> <%# u_Sex %> <%# u_Age %> 岁<br>
	分组：<%# u_Grade %>，<%# u_Popem %><br>
	话题 <%# u_Post %>，回复 <%# u_Reply %><br>
	最近登录：<%# u_Last %><br>
	心情：<%# Server.HtmlEncode(u_Mood) %>
</div>
<div id="sGrade" runat="server"></div>
<div id="mRecvs" runat="server">
	<asp:DataList id="rUserlist" runat="server" RepeatLayout="Flow"><ItemTemplate>
		<label><input type="checkbox" name="pick" value="<%#DataBinder.Eval(Container.DataItem,"ID")%>" title="<%#Server.HtmlEncode(Convert.ToString(DataBinder.Eval(Container.DataItem,"Nick")))%>"> <%#Server.HtmlEncode(Convert.ToString(DataBinder.Eval(Container.DataItem,"Nick")))%></label>
	</ItemTemplate></asp:DataList>
</div>
<div id="sTopics" runat="server">
	<asp:DataList id="rTopiclist" runat="server" RepeatLayout="Flow"><ItemTemplate>
		<label><input type="checkbox" name="pick" value="<%#DataBinder.Eval(Container.DataItem,"ID")%>" title="<%#Server.HtmlEncode(Convert.ToString(DataBinder.Eval(Container.DataItem,"Title")))%>"> <%#Server.HtmlEncode(Convert.ToString(DataBinder.Eval(Container.DataItem,"Title")))%></label>
	</ItemTemplate></asp:DataList>
</div>
