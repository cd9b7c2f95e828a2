/*
 * Shows one internal message, chosen by the messageid parameter and read through Message_Read.
 * Title, sender and content go to the display literals. Hidden fields keep the message ID, the
 * title and the sender's ID, stored as RecvID, so whatever the form posts is addressed back to the
 * original sender.
 */
using System;
using System.Data;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

using Ideas;

namespace IdeaWall.personal.messages
{
	/// <summary>
	/// 查看站内消息的详情
	/// </summary>
	public class detail : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.Literal				mTitle;
		protected System.Web.UI.WebControls.Label			my_nick;
		protected System.Web.UI.WebControls.Literal				dTitle;
		protected System.Web.UI.WebControls.Literal				dSend;
		protected System.Web.UI.HtmlControls.HtmlInputHidden	RecvID;
		protected System.Web.UI.HtmlControls.HtmlInputHidden	Title;
		protected System.Web.UI.HtmlControls.HtmlInputHidden	MessageID;
		protected System.Web.UI.WebControls.Literal				dContent;
		private void Page_Load(object sender, System.EventArgs e)
		{
			// 页面信息传送
			int _messageid		= Base.toInt(Request.Params["messageid"], 0);
			my_nick.Text		= Server.HtmlEncode(Common.GetSessionItem("Nick"));

			// 页面信息输出
			UserOD	OD			= new UserOD();
			Record message		= OD.Message_Read(_messageid);
			MessageID.Value		= _messageid.ToString();
			// Sender and receiver swap here: the message's SendID becomes the form's RecvID.
			RecvID.Value		= message.GetString("SendID");
			Title.Value			= message.GetString("Title");
			// The visible title is HTML-encoded, while the hidden Title field holds the plain
			// text.
			dTitle.Text			= Server.HtmlEncode(message.GetString("Title"));
			dSend.Text			= message.GetString("Send");
			dContent.Text		= message.GetString("Content");
			OD.Dispose();

			// The page title is built from the message title read before disposal, plus a trailing
			// space.
			WI.Output_Title(mTitle, message.GetString("Title") + " ");
		}

		#region Web 窗体设计器生成的代码
		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
			//
			InitializeComponent();
			base.OnInit(e);
		}
		
		/// <summary>
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion
	}
}
