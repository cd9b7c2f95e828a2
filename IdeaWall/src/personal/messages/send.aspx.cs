/*
 * Prefills the compose-message form. Page_Load reads an optional recvsid and loads that user
 * through UserOD. It puts the nickname into both the visible recipient box and the hidden
 * RecvsNick, and the id into the hidden RecvsID. The subject is copied from the title query value.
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
	/// 发送新消息
	/// </summary>
	public class send : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.Literal				mTitle;
		protected System.Web.UI.WebControls.Label			my_nick;
		protected System.Web.UI.HtmlControls.HtmlInputText	recvs;
		protected System.Web.UI.HtmlControls.HtmlInputHidden	RecvsID;
		protected System.Web.UI.HtmlControls.HtmlInputHidden	RecvsNick;
		protected System.Web.UI.HtmlControls.HtmlInputText	title;
		private void Page_Load(object sender, System.EventArgs e)
		{
			// 页面信息传送
			int _recvsid		= Base.toInt(Request.Params["recvsid"], 0);
			my_nick.Text		= Server.HtmlEncode(Common.GetSessionItem("Nick"));

			// 页面信息输出
			UserOD	OD			= new UserOD();
			// The lookup also runs when recvsid is 0, so the recipient fields then take whatever
			// GetString returns for that record.
			Record user			= OD.User_Detail_By_ID(_recvsid);
			recvs.Value			= user.GetString("Nick");
			title.Value			= Request.Params["title"];
			// With no recipient id, RecvsID is left empty rather than "0", so the form carries no
			// preselected recipient.
			RecvsID.Value		= ( (_recvsid==0) ? "" : _recvsid.ToString() );
			RecvsNick.Value		= user.GetString("Nick");
			OD.Dispose();

			WI.Output_Title(mTitle, "发送新消息 ");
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
