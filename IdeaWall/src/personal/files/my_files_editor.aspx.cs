/*
 * Lists the current user's files, filtered by the "type" query value, and hands that list with the
 * dqStat and dqPage labels to WI.Output_Repeater before setting the page title.
 */
using System;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

using Ideas;

namespace IdeaWall.personal.files
{
	/// <summary>
	/// 管理我的文件列表
	/// </summary>
	public class my_files_editor : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.Literal		mTitle;
		protected System.Web.UI.WebControls.DataList	rFiles;
		protected System.Web.UI.WebControls.Label		dqStat;
		protected System.Web.UI.WebControls.Label		dqPage;

		/// <summary>
		/// Both are set on every load from the query string. PageID round-trips through an integer,
		/// so a non-numeric pageid comes out as a number, with 1 passed as the fallback.
		/// </summary>
		public string Type;
		public string PageID;
		#region 网页载入事件处理

		private void Page_Load(object sender, System.EventArgs e)
		{
			PageID	= Base.toInt(Request.Params["pageid"], 1).ToString();
			Type	= Base.toString(Request.Params["type"], "all");

			UserOD	OD			= new UserOD();
			// Ten is passed to File_Summary together with the user ID and the type filter.
			WI.Output_Repeater(	rFiles, 
				OD.File_Summary(Type, UserOD.Current_ID, 10), 
				dqStat, 
				dqPage);
			OD.Dispose();

			WI.Output_Title(mTitle, "我的文件夹 ");
		}

		#endregion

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
