/*
 * Lists recycled topics for admins. Page_Load turns off caching and keeps the requested page
 * number in a hidden field. It then binds the records from SystemOD.Topic_Recycle_Summary(15) to
 * d_Topics and fills the count and the OleDB._op pager.
 */
using System;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Ideas;

namespace IdeaWall.manage.topics
{
	/// <summary>
	/// recycle 的摘要说明。
	/// </summary>
	public class recycle : Page
	{
		protected DataList d_Topics ;
		protected HtmlInputHidden topicid ;
		protected HtmlInputHidden pageid ;
		protected HtmlGenericControl lStat;
		protected HtmlGenericControl lPage;

		private void Page_Load(object sender, EventArgs e)
		{
			Response.Buffer = true ;
			Response.ExpiresAbsolute = DateTime.Now - new TimeSpan(0 ,1 ,0 ,0) ;
			Response.Expires = 0 ;
			Response.CacheControl = "no-cache" ;
			// pageid falls back to 1. The hidden field lets the Topic_Unrecycle and Topic_Remove
			// handlers in topic_action, which redirect to recycle.aspx with pageid, bring the
			// admin back to this page.
			pageid.Value = Base.toInt(Request.Params["pageid"] ,1).ToString() ;
			SystemOD sys = new SystemOD();
			DataQuery dq = sys.Topic_Recycle_Summary(15) ;
			d_Topics.DataSource = dq.Records ;
			d_Topics.DataBind() ;

			lStat.InnerHtml = "共有 " + dq.RecordCount + " 个主题" ;
			lPage.InnerHtml = OleDB._op(dq.Pages) ;

			sys.Dispose() ;
			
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
