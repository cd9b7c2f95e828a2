/*
 * Code-behind for the configuration landing page, which only checks access. After turning off
 * caching, it reads PopemID from the session and redirects anyone below level 2 to the management
 * login, with an explanatory message and the current URL as prevurl.
 */
namespace IdeaWall.manage.configs {
	using System;
	using System.DirectoryServices;
	using System.Web;
	using System.Web.UI;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using System.Data.OleDb;
	using Ideas;
	
	/// <summary>
	///显示默认配置管理页
	/// </summary>
	public class _default : System.Web.UI.Page
	{
		private void Page_Load(object sender, System.EventArgs e)
		{
			/* === 输出不缓存 === */
			Response.Buffer = true;
			// These headers keep an admin page from being served out of a browser or proxy cache
			// after the session changes.
			Response.ExpiresAbsolute = DateTime.Now-new System.TimeSpan(1, 0, 0);
			Response.Expires=0;
			Response.CacheControl="no-cache";

			int popemID=Base.toInt(Common.GetSessionItem("PopemID","0"),0);
			// Level 2 is the minimum here; levels 0 and 1, and a session with no PopemID (read as
			// "0"), are all turned away.
			if (popemID<2){
				Common.SetActionResult("1","对不起！您不具备修改配置的权限。");
				Response.Redirect(Common.Local+"/Manage/Login.aspx?prevurl="+Request.RawUrl.Replace("&","|"));
			}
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
