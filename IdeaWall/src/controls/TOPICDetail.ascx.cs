/*
 * Loads the side lists for a single topic. The TopicID request value is read as an int, and one WI
 * then serves three calls before it is disposed. Two of those calls take that ID and the value 10.
 * The third, for rUserNews, takes no ID.
 */
namespace IdeaWall.controls {
	using System;
	using System.Data.OleDb;
	using Ideas;
	
	/// <summary>
	///显示点子明细的左侧列表
	/// </summary>
	public class TOPICDetail : System.Web.UI.UserControl
	{
		protected System.Web.UI.WebControls.Repeater rSameTopic;
		
		protected System.Web.UI.WebControls.Repeater rUserTopic;
		
		protected System.Web.UI.WebControls.Repeater rUserNews;
		
		private void Page_Load(object sender, System.EventArgs e)
		{
			// Request.Params searches the query string, form, cookies and server variables
			// together, so TopicID may come from any of them; Base.toInt receives 0 as its second
			// argument.
			int topicID=Base.toInt(Request.Params["TopicID"],0);
			WI dta = new WI();
			dta.Output_Topic_Same(10,topicID,rSameTopic);
			dta.Output_Topic_Author(10,topicID,rUserTopic);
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
