/*
 * Searches topics by keyword. The trimmed skey and the ordering are read from the request, and the
 * keyword is shown HTML-encoded in two labels and kept raw in a hidden field. The search summary
 * is bound into rTopics with dqStat and dqPage.
 */
namespace IdeaWall.topics
{
	using System;
	using System.Web;
	using System.Web.SessionState;
	using System.Web.UI;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using Ideas;

	public class search_topics : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.Repeater rTopics;
		protected System.Web.UI.HtmlControls.HtmlSelect orderby;
		protected System.Web.UI.WebControls.Label gSearch;
		protected System.Web.UI.WebControls.Label hSearch;
		protected System.Web.UI.WebControls.Label dqStat;
		protected System.Web.UI.WebControls.Label dqPage;
		protected System.Web.UI.WebControls.Repeater rUserNews;
		protected System.Web.UI.WebControls.Repeater rTopicHot;
		protected System.Web.UI.WebControls.Repeater rTopicNews;
		protected System.Web.UI.WebControls.Literal mTitle;
		protected System.Web.UI.HtmlControls.HtmlInputHidden skey;
	
		#region Web Form Designer generated code
		/// <summary>
		/// InitializeComponent is what attaches Page_Load to Load.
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
			// Trimming turns a keyword of only spaces into an empty keyword before it is shown or
			// searched, and makes " cat " and "cat" search alike.
			string xskey = Base.toString(Request.Params["skey"], "").Trim();
			string xorderby = Base.toString(Request.Params["orderby"], "RDate Desc");

			// 页面内容
			gSearch.Text = "搜索包含关键字“" + HttpUtility.HtmlEncode(xskey) + "”的主题";
			hSearch.Text = "搜索包含关键字“" + HttpUtility.HtmlEncode(xskey) + "”的主题";
			// 隐藏域
			skey.Value = xskey;
			// The hidden field keeps the raw keyword, while the labels above show the encoded
			// form.
			orderby.Value = xorderby;
			//
			WebOD wod = new WebOD();
			//
			try
			{
			// The try/finally disposes the WebOD even when the search call or the binding throws.
			WI.Output_Repeater(rTopics, wod.Topic_Search_Summary(xskey, xorderby, 12), dqStat, dqPage);
			//
			}
			finally
			{
			wod.Dispose();
			}
			//
			WI.Output_Title(mTitle, "搜索包含关键字“" + xskey + "”的主题 ");
		}
		
	}
}
