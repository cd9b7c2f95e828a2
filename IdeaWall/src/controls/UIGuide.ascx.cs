/*
 * Fills the navigation block from one WI. The specials call gets the value 8 and the tags call 24.
 * The sort and grade calls take only their repeater, and the statistics go to the rStat Literal
 * rather than to a repeater. The calls run in the written order, and the WI is disposed after the
 * last one.
 */
namespace IdeaWall.controls {
	using System;
	using System.Data.OleDb;
	using Ideas;
	
	/// <summary>
	///显示导航页
	/// </summary>
	public class UIGuide : System.Web.UI.UserControl
	{
		protected System.Web.UI.WebControls.Repeater rSpecials;
		
		protected System.Web.UI.WebControls.Repeater rSorts;
		
		protected System.Web.UI.WebControls.Repeater rTags;
		
		protected System.Web.UI.WebControls.Repeater rGrades;
		
		protected System.Web.UI.WebControls.Literal rStat;
		
		private void Page_Load(object sender, System.EventArgs e)
		{
			WI dta = new WI();
			dta.Output_Guide_Special(8,rSpecials);
			dta.Output_Guide_Sort(rSorts);
			dta.Output_Guide_Grade(rGrades);
			dta.Output_Guide_Tag(24,rTags);
			dta.Output_Guide_Stat(rStat);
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
