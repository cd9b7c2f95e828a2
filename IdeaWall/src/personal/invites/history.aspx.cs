/*
 * Shows the invitations the current user has sent. It passes the current user ID and 15 to
 * User_Invite_Summary, hands the result with dqStat and dqPage to WI.Output_Repeater for rHistory,
 * and shows the session nickname.
 */
using System;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

using Ideas;

namespace IdeaWall.personal.invites
{
	/// <summary>
	/// 邀请函历史
	/// </summary>
	public class history : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.Label			my_nick;
		protected System.Web.UI.WebControls.Label			dqStat;
		protected System.Web.UI.WebControls.Label			dqPage;
		protected System.Web.UI.WebControls.Literal				mTitle;
		protected System.Web.UI.WebControls.Repeater		rHistory;
		private void Page_Load(object sender, System.EventArgs e)
		{
			// 页面信息传送
			my_nick.Text		= Server.HtmlEncode(Common.GetSessionItem("Nick"));
			
			// 页面信息输出
			UserOD	OD			= new UserOD();
			WI.Output_Repeater(	rHistory,
				OD.User_Invite_Summary(UserOD.Current_ID, 15),
				dqStat,
				dqPage);
			// Disposal comes after the summary has been handed on, because the list is fetched
			// through this instance.
			OD.Dispose();


			WI.Output_Title(mTitle, "邀请函发送历史 ");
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
