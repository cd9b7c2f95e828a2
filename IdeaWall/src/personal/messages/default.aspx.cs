/*
 * Lists the messages of the current member. Page_Load reads a trimmed search key and echoes it
 * back into the search box. It passes UserOD.Message_Summary for UserOD.Current_ID at 15 per page
 * to WI.Output_Repeater with the rMessages repeater and the dqStat and dqPage labels. It disposes
 * the UserOD afterwards and then sets the page title.
 */
using System;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

using Ideas;

namespace IdeaWall.personal.messages
{
	/// <summary>
	/// 站内消息箱
	/// </summary>
	public class _default : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.Literal				mTitle;
		protected System.Web.UI.WebControls.Label			my_nick;
		protected System.Web.UI.WebControls.Label			dqStat;
		protected System.Web.UI.WebControls.Label			dqPage;
		protected System.Web.UI.WebControls.Repeater		rMessages;
		protected System.Web.UI.HtmlControls.HtmlInputText	searchkey;
		private void Page_Load(object sender, System.EventArgs e)
		{
			// 页面信息传送
			string _searchkey	= Base.toString(Request.Params["searchkey"], "").Trim();
			// The session nickname is HTML-encoded before display.
			my_nick.Text		= Server.HtmlEncode(Common.GetSessionItem("Nick"));
			searchkey.Value		= _searchkey;
			
			// 页面信息输出
			UserOD	OD			= new UserOD();
			WI.Output_Repeater(	rMessages,
								OD.Message_Summary(_searchkey, UserOD.Current_ID, 15),
								dqStat,
								dqPage);
			OD.Dispose();

			WI.Output_Title(mTitle, "我收到的站内消息 ");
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
