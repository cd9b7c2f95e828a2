namespace IdeaWall
{
	using System;
	using System.Web;
	using System.Web.SessionState;
	using System.Web.UI;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using Ideas;

	public class _default : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.Repeater rUserNews;
		protected System.Web.UI.WebControls.Repeater rTopicHot;
		protected System.Web.UI.WebControls.Repeater rTopicNews;
		protected System.Web.UI.WebControls.Repeater rTopics;
		protected System.Web.UI.WebControls.Literal lFocus;
		protected System.Web.UI.WebControls.Literal mTitle;
	
		#region Web Form Designer generated code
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
			WebOD wod = new WebOD();
			// 社区焦点
			if (lFocus != null)
				lFocus.Text = WI.Default_Focus;
			// 主题
			WI.Output_Repeater(rTopics, wod.Topic_Vouch(12));
			//
			wod.Dispose();
			// 标题
			WI.Output_Title(mTitle, "首页 ");
		}
		
	}
}
