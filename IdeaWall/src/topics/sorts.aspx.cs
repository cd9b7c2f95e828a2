/*
 * Lists the subcategories under one parent. The parentid request value, default 0, selects the
 * parent record, whose IDPath and NamePath build the link trail in gSort. Sort_Summary for that
 * parent is then bound into rSorts, with no paging labels.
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

	public class sorts : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.Repeater rUserNews;
		protected System.Web.UI.WebControls.Repeater rTopicHot;
		protected System.Web.UI.WebControls.Repeater rSorts;
		protected System.Web.UI.WebControls.Literal mTitle;
		protected System.Web.UI.WebControls.Literal gSort; 
		protected System.Web.UI.WebControls.Repeater rTopicNews;
	
		#region Web Form Designer generated code
		/// <summary>
		/// Page_Load depends on this InitializeComponent call to be attached to Load.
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
			int xparentid = Base.toInt(Request.Params["parentid"], 0);

			//
			WebOD wod = new WebOD();
			//
			Record rSort = wod.Sort_Detail(xparentid);
			// Sort_Path_Link is a WebOD call, so it has to run before wod.Dispose below.
			gSort.Text = wod.Sort_Path_Link(rSort.GetString("IDPath"), rSort.GetString("NamePath"));
			//
			WI.Output_Repeater(rSorts, wod.Sort_Summary(xparentid));
			//
			wod.Dispose();
			//
			WI.Output_Title(mTitle, "分类浏览 ");
		}
		
	}
}
