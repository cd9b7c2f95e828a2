/*
 * Lists the topics the current user has replied to, filtered by an optional search key and ordered
 * by the orderby parameter, with "PDate Desc" as the default. Both values are written back into
 * the search box and the sort select, so the form shows the filter that produced the list.
 */
using System;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

using Ideas;

namespace IdeaWall.personal
{
	/// <summary>
	/// 我回复的主题
	/// </summary>
	public class ireply : System.Web.UI.Page
	{
		protected System.Web.UI.HtmlControls.HtmlInputText	searchkey;
		protected System.Web.UI.HtmlControls.HtmlSelect		orderby;
		protected System.Web.UI.WebControls.Repeater		rTopics;
		protected System.Web.UI.WebControls.Label			dqStat;
		protected System.Web.UI.WebControls.Label			dqPage;
		protected System.Web.UI.WebControls.Literal				mTitle;
		protected System.Web.UI.WebControls.Label			my_nick;
		private void Page_Load(object sender, System.EventArgs e)
		{
			// 获取查询的参数
			string _orderby		= Base.toString(Request.Params["orderby"], "PDate Desc");
			// Trim runs after the default is applied, so a key of only spaces becomes "" just like
			// a missing one.
			string _searchkey	= Base.toString(Request.Params["searchkey"], "").Trim();

			// 页面信息传送
			my_nick.Text		= Server.HtmlEncode(Common.GetSessionItem("Nick"));
			// These writes echo the request's values into the form controls for the next submit.
			searchkey.Value		= _searchkey;
			orderby.Value		= _orderby;
			
			// 页面信息输出
			UserOD	OD			= new UserOD();
			// The finally block disposes the UserOD instance even when Reply_Summary or the output
			// call throws.
			try
			{
			WI.Output_Repeater(	rTopics, 
				OD.Reply_Summary(_searchkey, UserOD.Current_ID, _orderby, 15),
				dqStat,
				dqPage);
			}
			finally
			{
			OD.Dispose();
			}


			WI.Output_Title(mTitle, "我回复的主题 ");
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
