/*
 * Prepares the new-topic form. It fills the sortid select with the sorts from Sort_Summary for the
 * current user's grade. Before binding, FormatSorts rewrites each NamePath into an arrow-separated
 * path. A leading prompt item with an empty value comes first.
 */
using System;
using System.Data;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

using Ideas;

namespace IdeaWall.personal
{
	/// <summary>
	/// 发表新主题
	/// </summary>
	public class post : System.Web.UI.Page
	{
		protected System.Web.UI.HtmlControls.HtmlInputText	title;
		protected System.Web.UI.HtmlControls.HtmlInputText	tags;
		protected System.Web.UI.WebControls.Label			my_nick;
		protected System.Web.UI.WebControls.Literal			mTitle;
		protected System.Web.UI.WebControls.Repeater		rGrades;
		protected System.Web.UI.HtmlControls.HtmlSelect		sortid;
		private void Page_Load(object sender, System.EventArgs e)
		{
			// 页面信息传送
			my_nick.Text		= Server.HtmlEncode(Common.GetSessionItem("Nick"));
			UserOD OD			= new UserOD();

			// 页面信息输出
			Record me			= OD.User_Detail_By_ID(UserOD.Current_ID);

			// FormatSorts has to run before DataBind so that the select shows the rewritten
			// NamePath text.
			sortid.DataSource	= FormatSorts(OD.Sort_Summary(UserOD.Current_Grade_ID));
			sortid.DataTextField	= "NamePath";
			sortid.DataValueField	= "ID";
			sortid.DataBind();
			// The prompt is inserted after binding, which would otherwise replace it; an empty
			// value marks "no sort chosen".
			sortid.Items.Insert(0, new ListItem(" -- 选择主题分类", ""));
			OD.Dispose();

			WI.Output_Title(mTitle, "发表新主题 ");
		}

		/// <summary>
		/// 格式化sort, 替换成: 父目录 -> 子目录
		/// </summary>
		private System.Data.DataTable FormatSorts(System.Data.DataTable dtSorts)
		{
			// dt and dtSorts are the same object, so rows are edited in place and the returned
			// table is the argument itself.
			System.Data.DataTable dt = dtSorts;
			
			for (int i = 0; i < dt.Rows.Count; i++)
			{
				object	org = dt.Rows[i]["NamePath"];
				// The value is read through Base.toString with "" as the fallback before Replace
				// runs.
				string	def	= Base.toString(org, "");
				// Every hyphen becomes an arrow, so "A-B-C" becomes "A --> B --> C"; a hyphen
				// inside a single name is rewritten as well.
				dt.Rows[i]["NamePath"]	= def.Replace("-", " --> ");
			}

			// dtSorts is the same instance as dt, so this call acts on the table that is returned
			// and bound.
			dtSorts.Dispose();

			return dt;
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
