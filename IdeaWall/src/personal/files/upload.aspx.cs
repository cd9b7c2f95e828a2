/*
 * Only sets the page title on load; my_frame's result script links back to upload.aspx for further
 * uploads.
 */
using System;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

using Ideas;

namespace IdeaWall.personal.files
{
	/// <summary>
	/// 个人文件夹上传文件
	/// </summary>
	public class upload : System.Web.UI.Page
	{
		protected System.Web.UI.HtmlControls.HtmlForm			Form1;
		protected System.Web.UI.HtmlControls.HtmlInputButton	bok;
		protected System.Web.UI.WebControls.Literal				mTitle;
		private void Page_Load(object sender, System.EventArgs e)
		{
			WI.Output_Title(mTitle, "上传新文件 ");
		}

		#region Web 窗体设计器生成的代码
		/// <summary>
		/// Page_Load is attached during Init, which runs before Load, so the handler is in place
		/// when Load is raised.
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
