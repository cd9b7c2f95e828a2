/*
 * Management header bar for logged-in managers. When SystemOD.Logon() is true it shows the
 * configured exeAppName. It shows the template and config links only for PopemID exactly 2.
 * Otherwise it sets an error status and redirects to login, carrying the current URL with '&'
 * encoded as '|'.
 */
namespace IdeaWall.manage.controls {
	using System;
	using System.Web;
	using System.Web.Security;
	using System.Web.UI;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;

	using Ideas;

	/// <summary>
	///	Header 的摘要说明。
	/// </summary>
	public class Header : System.Web.UI.UserControl {
		protected System.Web.UI.HtmlControls.HtmlAnchor ahome;
		protected System.Web.UI.HtmlControls.HtmlAnchor auser;
		protected System.Web.UI.HtmlControls.HtmlAnchor atopic;
		protected System.Web.UI.HtmlControls.HtmlAnchor atemplate;
		protected System.Web.UI.HtmlControls.HtmlAnchor aconfig;
		protected System.Web.UI.WebControls.Label lAppName;
		protected System.Web.UI.HtmlControls.HtmlAnchor aquit;

		private void Page_Load(object sender, System.EventArgs e) {
			if (SystemOD.Logon()) {
				// 应用程序名
				lAppName.Text = Base.GetConfig("exeAppName");

				// 权限设置
				int fPopem = Base.toInt(Common.GetSessionItem("PopemID", "0"), 0);
				// This is an exact match on 2, while the action pages admit 2 or above, so a
				// higher level passes those pages but does not see these links.
				if (fPopem == 2) {
					atemplate.Visible = true;
					aconfig.Visible = true;
				}
				else {
					atemplate.Visible = false;
					aconfig.Visible = false;
				}
			}
			else {
				Common.SetActionResult("1", "对不起！管理员尚未登录或离开太久。");

				// The same prevurl encoding as the config pages; Manager_Logon decodes it after
				// login.
				Response.Redirect(Common.Local + "/Manage/Login.aspx?prevurl=" + Request.RawUrl.Replace("&", "|"));
			}
		}

		#region Web 窗体设计器生成的代码
		override protected void OnInit(EventArgs e) {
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
		private void InitializeComponent() {    
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion
	}
}
