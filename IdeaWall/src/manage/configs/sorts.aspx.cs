/*
 * Admin page for the sort tree, shown one level at a time. parentid picks the level, with 0 as the
 * top. For that level the page builds a create link and a breadcrumb, lists its sorts with an
 * optional row in edit mode, and can open panels for adding a sort (EntryID) and for one sort's
 * read and post grades (GradeID). One SystemOD serves every lookup and is disposed after the list
 * is bound.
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
	///显示分类管理页
	/// </summary>
	public class sorts : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.DataList d_Sorts;

		protected System.Web.UI.WebControls.Panel p_entry;

		protected System.Web.UI.HtmlControls.HtmlSelect tsortid;

		protected System.Web.UI.WebControls.Label sort_name;

		protected System.Web.UI.HtmlControls.HtmlInputHidden ssortid;
		
		public int EditID;
		public int EntryID;
		public int SortGradeID;
		public int SortParentID;
		protected System.Web.UI.WebControls.Literal sortPath;
		protected System.Web.UI.HtmlControls.HtmlInputHidden parentid;
		protected System.Web.UI.WebControls.HyperLink sortEntry;
		protected System.Web.UI.WebControls.Repeater rReadGrades;
		protected System.Web.UI.WebControls.Repeater rPostGrades;
		protected System.Web.UI.WebControls.Panel p_grade;
		protected System.Web.UI.WebControls.Literal sortReadName;
		protected System.Web.UI.WebControls.Literal sortPostName;
		protected System.Web.UI.HtmlControls.HtmlInputHidden tid;
		protected System.Web.UI.HtmlControls.HtmlSelect newpopem;
		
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
			SortParentID=Base.toInt(Request.Params["parentid"],0);
			SortGradeID=Base.toInt(Request.Params["GradeID"],-1);
			SystemOD SD=new SystemOD();
			// The parent record is fetched even at the top level, but only the else branch reads
			// from SR.
			Record SR=SD.Sort_Detail(SortParentID);
			parentid.Value=SortParentID.ToString();
			if (SortParentID==0){
				// Both branches build the same entry URL with the current parentid; only the link
				// text and the breadcrumb differ.
				sortEntry.NavigateUrl="sorts.aspx?entryid=1&parentid="+SortParentID;
				sortEntry.Text="创建顶级分类";
				sortPath.Text="&gt;&gt; <a href='sorts.aspx?parentid=0'>顶级分类</a>";
			}else{
				sortEntry.NavigateUrl="sorts.aspx?entryid=1&parentid="+SortParentID;
				sortEntry.Text="创建"+SR.GetString("Name")+"的子分类";
				// Below the top level, the breadcrumb is the fixed top-level link followed by what
				// Sort_Path_Link builds from the record's IDPath and NamePath.
				sortPath.Text="&gt;&gt; <a href='sorts.aspx?parentid=0'>顶级分类</a>"+SD.Sort_Path_Link(SR.GetString("IDPath"),SR.GetString("NamePath"));
			}
			if (SortGradeID>0){
				// GradeID names the sort whose grades are shown, independently of parentid; its
				// Name fills both the read and the post heading.
				Record SG=SD.Sort_Detail(SortGradeID);
				p_grade.Visible=true;
				tid.Value=SortGradeID.ToString();
				sortReadName.Text=SG.GetString("Name");
				sortPostName.Text=SG.GetString("Name");
				rReadGrades.DataSource=SD.Sort_Read_Grade(SortGradeID);
				rReadGrades.DataBind();
				rPostGrades.DataSource=SD.Sort_Post_Grade(SortGradeID);
				rPostGrades.DataBind();
			}
			DataTable DT=SD.Sort_Summary(SortParentID);
			if (EntryID>0){
				p_entry.Visible=true;
			}
			d_Sorts.DataSource=DT;
			// EditID is a zero-based row index into DT for the current level, so the same number
			// edits a different sort under another parent; -1 edits none.
			d_Sorts.EditItemIndex=EditID;
			d_Sorts.DataBind();
			SD.Dispose();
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
