/*
 * Shows the category list for admins, optionally with one row in edit mode. Page_Load reads EditID
 * and binds SystemOD.Sort_Summary, after FormatSorts has rewritten each NamePath, to d_Sorts.
 */
using System;
using System.Data;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Ideas;


namespace IdeaWall.manage.topics
{

	/// <summary>
	/// sorts 的摘要说明。
	/// </summary>
	public class sorts : Page
	{
		protected DataList d_Sorts ;
		public int EditID = 0 ;

		private void Page_Load(object sender, EventArgs e)
		{
			Response.Buffer = true ;
			Response.ExpiresAbsolute = DateTime.Now - new TimeSpan(0 ,1 ,0 ,0) ;
			Response.Expires = 0 ;
			Response.CacheControl = "no-cache" ;
			int pid = Base.toInt(Request.Params["parentid"] ,0) ;
			// The fallback of -1 becomes EditItemIndex, and a DataList with EditItemIndex -1 puts
			// no row into edit mode.
			EditID = Base.toInt(Request.Params["EditID"] ,-1) ;

			SystemOD sys = new SystemOD();
			d_Sorts.DataSource = FormatSorts(sys.Sort_Summary());
			d_Sorts.EditItemIndex = EditID ;
			d_Sorts.DataBind() ;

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

		/// <summary>
		/// Rewrites the given table in place, replacing every "-" in NamePath with " -&gt; ", so
		/// "A-B-C" becomes "A -&gt; B -&gt; C". When Base.toString returns its fallback, NamePath
		/// is written back as an empty string.
		/// </summary>
		private DataTable FormatSorts(DataTable dtSorts)
		{
			DataTable dt = dtSorts;
			for(int i = 0 ;i < dt.Rows.Count ;i ++)
			{
				string path = Base.toString(dt.Rows[i]["NamePath"] ,"") ;
				dt.Rows[i]["NamePath"] = path.Replace("-" ," -> ") ;
			}
			dtSorts.Dispose() ;
			return dt ;
		}
	}
}
