/*
 * Builds the side lists for a sort page. Only the sub-sort list depends on sortid. The hot, new
 * and user lists take the value 10 and no sort ID, so they stay the same whichever sort is viewed.
 * All four calls share one WI, which is disposed at the end.
 */
namespace IdeaWall.controls {
	using System;
	using System.Data.OleDb;
	using Ideas;
	
	/// <summary>
	///显示分类页的左侧列表
	/// </summary>
	public class TOPICSort : System.Web.UI.UserControl
	{
		protected System.Web.UI.WebControls.Repeater rSubSorts;
		
		protected System.Web.UI.WebControls.Repeater rTopicHot;
		
		protected System.Web.UI.WebControls.Repeater rTopicNews;
		
		protected System.Web.UI.WebControls.Repeater rUserNews;
		
		private void Page_Load(object sender, System.EventArgs e)
		{
			// Lookups in Request.Params ignore case, so "sortid" also matches SortID or SORTID in
			// the URL.
			int sortID=Base.toInt(Request.Params["sortid"],0);
			WI dta = new WI();
			dta.Output_Topic_Sort(sortID,rSubSorts);
			dta.Output_Pick_Topic_Hots(10,rTopicHot);
			dta.Output_Pick_Topic_News(10,rTopicNews);			
			dta.Output_Pick_User_News(10,rUserNews);
			dta.Dispose();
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
