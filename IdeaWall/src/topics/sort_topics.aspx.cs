/*
 * Lists topics in one category. sortid and orderby come from the request and are echoed into a
 * hidden field and the select. The category record gives a path link and a name for the two
 * headings. The category's topic summary is bound into rTopics with dqStat and dqPage.
 */
namespace IdeaWall.topics
{
	using System;
	using System.Data;
	using System.Web;
	using System.Web.SessionState;
	using System.Web.UI;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using Ideas;

	public class sort_topics : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.Label gSort;
		protected System.Web.UI.WebControls.Label hSort;
		protected System.Web.UI.WebControls.Repeater rTopics;
		protected System.Web.UI.HtmlControls.HtmlInputHidden sortid;
		protected System.Web.UI.HtmlControls.HtmlSelect orderby;
		protected System.Web.UI.WebControls.Label dqStat;
		protected System.Web.UI.WebControls.Label dqPage;
		protected System.Web.UI.WebControls.Repeater rUserNews;
		protected System.Web.UI.WebControls.Repeater rTopicHot;
		protected System.Web.UI.WebControls.Repeater rTopicNews;
		protected System.Web.UI.WebControls.Literal mTitle;
		protected System.Web.UI.HtmlControls.HtmlInputText searchkey;
	
		#region Web Form Designer generated code
		/// <summary>
		/// Page_Load runs only because InitializeComponent subscribes it to Load.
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
			// 0 is the default given to toInt, and a 0 still goes on to Sort_Detail and
			// Topic_Sort_Summary.
			int xsortid = Base.toInt(Request.Params["sortid"], 0);
			string xorderby = Base.toString(Request.Params["orderby"], "RDate Desc");

			sortid.Value = xsortid.ToString();
			orderby.Value = xorderby;
			//
			WebOD wod = new WebOD();
			//
			Record rSort = wod.Sort_Detail(xsortid);
			//
			gSort.Text = wod.Sort_Path_Link(rSort.GetString("IDPath"), rSort.GetString("NamePath"));
			// gSort gets the link trail built from the IDPath and NamePath columns, while hSort
			// gets only the plain Name; both come from the one rSort lookup.
			hSort.Text = rSort.GetString("Name"); 
			//
			WI.Output_Repeater(rTopics, wod.Topic_Sort_Summary(xsortid, xorderby, 12), dqStat, dqPage);
			//
			wod.Dispose();
			//
			WI.Output_Title(mTitle, "分类“" + rSort.GetString("Name") + "”中的主题 ");
		}
		
	}
}
