/*
 * Shows one user's topics. userid and orderby are read from the request and echoed into the hidden
 * field and the select. The user's record supplies the nick for two literals and the title, and a
 * send-message link is built for that user. The user's topic summary is bound into rTopics with
 * dqStat and dqPage.
 */
namespace IdeaWall.users
{
	using System;
	using System.Data;
	using System.Web;
	using System.Web.SessionState;
	using System.Web.UI;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using Ideas;

	public class user_detail : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.Repeater rUserNews;
		protected System.Web.UI.WebControls.Repeater rTopicHot;
		protected System.Web.UI.WebControls.Repeater rTopicNews;
		protected System.Web.UI.WebControls.Repeater rUserOnline;
		protected System.Web.UI.WebControls.Label dqStat;
		protected System.Web.UI.WebControls.Label dqPage;
		protected System.Web.UI.WebControls.Repeater rTopics;
		protected System.Web.UI.HtmlControls.HtmlInputHidden userid;
		protected System.Web.UI.HtmlControls.HtmlSelect orderby;
		protected System.Web.UI.WebControls.Literal mTitle;
		protected System.Web.UI.WebControls.HyperLink hSend;
		protected System.Web.UI.WebControls.Literal gNick;
		protected System.Web.UI.WebControls.Literal tNick;
	
		#region Web Form Designer generated code
		/// <summary>
		/// Only InitializeComponent attaches Page_Load to Load.
		/// </summary>
		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: This call is required by the ASP.NET Web Form Designer.
			//
			InitializeComponent();
			base.OnInit(e);
		}
		
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion

		private void Page_Load(object sender, System.EventArgs e)
		{
			// 0 is the default given to toInt, and that value still reaches User_Detail, the send
			// link and User_Topics_Summary.
			int xuserid = Base.toInt(Request.Params["userid"], 0);
			string xorderby = Base.toString(Request.Params["orderby"], "RDate Desc");

			orderby.Value = xorderby;

			userid.Value = xuserid.ToString();
			//
			WebOD wod = new WebOD();
			//
			Record rUser = wod.User_Detail(xuserid);
			//
			gNick.Text = Server.HtmlEncode(rUser.GetString("Nick"));
			// Both literals get the HTML-encoded nick, while the title below uses the raw text.
			tNick.Text = Server.HtmlEncode(rUser.GetString("Nick"));
			// The link is Common.Local plus the send page path, with recvsid set to the requested
			// ID; for example, userid=25 ends the URL in send.aspx?recvsid=25.
			hSend.NavigateUrl = Common.Local + "/personal/messages/send.aspx?recvsid=" + xuserid;
			//
			WI.Output_Repeater(rTopics, wod.User_Topics_Summary(xuserid, xorderby, 12), dqStat, dqPage);
			//
			wod.Dispose();
			// 标题
			WI.Output_Title(mTitle, rUser.GetString("Nick") + " ");
		}
		
	}
}
