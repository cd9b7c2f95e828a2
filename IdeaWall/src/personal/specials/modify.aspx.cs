/*
 * Prefills the album edit form. Page_Load takes sid from the request, stores it in a hidden field,
 * and loads that album through UserOD to fill the title and content boxes. It then disposes the
 * UserOD and sets the page title.
 */
using System;
using System.Data;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

using Ideas;

namespace IdeaWall.personal.specials
{
	/// <summary>
	/// 修改专辑信息
	/// </summary>
	public class modify : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.Literal				mTitle;
		protected System.Web.UI.WebControls.Label			my_nick;
		protected System.Web.UI.HtmlControls.HtmlInputText	title;
		protected System.Web.UI.HtmlControls.HtmlInputHidden	sid;
		protected System.Web.UI.HtmlControls.HtmlTextArea	content;
		private void Page_Load(object sender, System.EventArgs e)
		{
			// 页面信息传送
			int _sid			= Base.toInt(Request.Params["sid"], 0);
			my_nick.Text		= Server.HtmlEncode(Common.GetSessionItem("Nick"));
			sid.Value			= _sid.ToString();
			
			// 页面信息输出
			UserOD	OD			= new UserOD();
			// Name and Content fill the form as returned by GetString.
			Record special		= OD.Special_Detail(_sid);
			title.Value			= special.GetString("Name");
			content.Value		= special.GetString("Content");
			OD.Dispose();

			WI.Output_Title(mTitle, "修改专辑信息 ");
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
