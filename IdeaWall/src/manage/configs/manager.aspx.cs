/*
 * Admin page listing managers, restricted to PopemID 2 and above like the other config pages. It
 * disables caching, checks the level, reads EntryID and loads the manager summary through one
 * SystemOD. It then disposes the SystemOD and binds DQ.Records to d_Manager.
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
	///显示管理员管理页
	/// </summary>
	public class manager : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.DataList d_Manager;
		
		protected System.Web.UI.WebControls.Panel p_entry;
		
		public int EntryID;
		
		private void Page_Load(object sender, System.EventArgs e)
		{
			/* === 输出不缓存 === */
			Response.Buffer = true;
			Response.ExpiresAbsolute = DateTime.Now-new System.TimeSpan(1, 0, 0);
			Response.Expires=0;
			Response.CacheControl="no-cache";

			int popemID=Base.toInt(Common.GetSessionItem("PopemID","0"),0);
			if (popemID<2){
				Common.SetActionResult("1","对不起！您不具备修改配置的权限。");
				Response.Redirect(Common.Local+"/Manage/Login.aspx?prevurl="+Request.RawUrl.Replace("&","|"));
				return;
			}
			
			// EntryID of 0 or below, including the -1 given as the fallback, keeps p_entry hidden.
			EntryID=Base.toInt(Request.Params["EntryID"],-1);
			SystemOD SD=new SystemOD();
			DataQuery DQ=SD.Manager_Summary();
			if (EntryID>0){
				p_entry.Visible=true;
			}
			SD.Dispose();
			d_Manager.DataSource=DQ.Records;
			d_Manager.DataBind();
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
