/*
 * Admin page for user grades. After the no-cache headers, the PopemID check sends anyone below
 * level 2 to the management login. Three request numbers then steer the view: EntryID opens the
 * new-grade panel, ChangeID opens a panel with a select of every other grade, and EditID puts one
 * row of the grade list into edit mode. A single SystemOD serves all lookups and is disposed
 * before the list is bound.
 */
namespace IdeaWall.manage.configs {
	using System;
	using System.DirectoryServices;
	using System.Data;
	using System.Web;
	using System.Web.UI;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using System.Data.OleDb;
	using Ideas;
	
	/// <summary>
	///显示用户等级管理页
	/// </summary>
	public class grades : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.Panel p_entry;
		
		public int EntryID;
		public int EditID;
		public int ChangeID;
		protected System.Web.UI.WebControls.Label grade_name;
		protected System.Web.UI.WebControls.Panel p_change;
		protected System.Web.UI.HtmlControls.HtmlInputHidden sgradeid;
		protected System.Web.UI.HtmlControls.HtmlSelect tgradeid;
		protected System.Web.UI.WebControls.DataList d_Grades;
		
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
			
			EditID=Base.toInt(Request.Params["EditID"],-1);
			EntryID=Base.toInt(Request.Params["EntryID"],-1);
			ChangeID=Base.toInt(Request.Params["ChangeID"],-1);
			SystemOD SD=new SystemOD();
			// Each panel is only switched on here; a missing or non-positive ID leaves it as the
			// markup declares.
			if (EntryID>0){
				p_entry.Visible=true;
			}
			if (ChangeID>0){
				Record Rd=SD.Grade_Detail(ChangeID);
				p_change.Visible=true;
				grade_name.Text=Rd.GetString("Name");
				sgradeid.Value=ChangeID.ToString();
				tgradeid.DataSource=SD.Grade_Other_Summary(ChangeID);
				tgradeid.DataTextField="Name";
				tgradeid.DataValueField="ID";
				tgradeid.DataBind();
				// The placeholder is inserted after DataBind, which rebuilds the item list; its
				// empty value means no target grade is selected until the admin picks one.
				tgradeid.Items.Insert(0,new ListItem("--请选择目标分组--",""));
			}
			
			DataTable DT=SD.Grade_Summary();
			SD.Dispose();
			d_Grades.DataSource=DT;
			// EditItemIndex is a zero-based row position in DT, not a grade ID; the -1 fallback
			// leaves every row in normal mode.
			d_Grades.EditItemIndex=EditID;
			d_Grades.DataBind();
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
