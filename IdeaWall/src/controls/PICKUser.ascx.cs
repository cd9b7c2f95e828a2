/*
 * Fills four repeaters in one pass: Page_Load creates a WI, passes it each repeater in turn with
 * the value 10, then disposes it.
 */
using System;
using IdeaWall;
using System.Data.OleDb ;
using Ideas ;

namespace IdeaWall.controls
{
  /// <summary>
  ///显示默认左侧列表
	/// </summary>
	public class PICKUser : System.Web.UI.UserControl
	{
    protected System.Web.UI.WebControls.Repeater rTopicHot;
    protected System.Web.UI.WebControls.Repeater rTopicNews;
    protected System.Web.UI.WebControls.Repeater rTopicDay;
    protected System.Web.UI.WebControls.Repeater rUserNews;

		private void Page_Load(object sender, System.EventArgs e)
		{
      WI dta = new WI();
      dta.Output_Pick_Topic_Days(10,rTopicDay);
      dta.Output_Pick_Topic_Hots(10,rTopicHot);
      dta.Output_Pick_Topic_News(10,rTopicNews);
      dta.Output_Pick_User_News(10,rUserNews);
      dta.Dispose();
    }

		#region Web 窗体设计器生成的代码
		/// <summary>
		/// OnInit must keep calling InitializeComponent, or Page_Load is never attached to Load and
		/// nothing in this class runs when the control loads.
		/// </summary>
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
