/*
 * Admin query page for management logs, open only to PopemID 2 and above. The date range defaults
 * to today through tomorrow. The manager is resolved from either a managerid or a username
 * parameter, and one page of matching logs is fetched through SystemOD. The result fills the list,
 * a record-count line and lPage, and the chosen dates and manager are written back into the filter
 * inputs.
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
	///显示管理日志查询页
	/// </summary>
	public class logs : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.DataList d_Logs;
		protected System.Web.UI.HtmlControls.HtmlInputText username;
		protected System.Web.UI.HtmlControls.HtmlInputText fdate;
		protected System.Web.UI.HtmlControls.HtmlInputText tdate;
		protected System.Web.UI.HtmlControls.HtmlGenericControl lStat;

		protected System.Web.UI.HtmlControls.HtmlGenericControl lPage;

		public string sdate;
		public string edate;
		public string fromDate;
		public string toDate;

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

			DateTime today=DateTime.Now;
			DateTime tomorrow=DateTime.Now.AddDays(1);
			string defaultFrom="";
			string defaultTo="";
			
			// Month and day are zero-padded by hand, so month 3 day 7 gives -03-07; tomorrow comes
			// from AddDays(1), so the last day of a month or year rolls into the next one.
			defaultFrom=today.Year+"-"+((today.Month<10)?"0"+today.Month:today.Month.ToString())+"-"+((today.Day<10)?"0"+today.Day:today.Day.ToString());
			defaultTo=tomorrow.Year+"-"+((tomorrow.Month<10)?"0"+tomorrow.Month:tomorrow.Month.ToString())+"-"+((tomorrow.Day<10)?"0"+tomorrow.Day:tomorrow.Day.ToString());			
			fromDate=Base.toString(Request.Params["fdate"],defaultFrom);
			toDate=Base.toString(Request.Params["tdate"],defaultTo);
			// Writing the values back keeps the form showing the range that was actually queried.
			fdate.Value=fromDate;
			tdate.Value=toDate;
			int pageid=Base.toInt(Request.Params["PageID"],1);
			
			SystemOD SD=new SystemOD();
			int managerid=Base.toInt(Request.Params["managerid"],0);
			// A positive managerid takes priority and its Email fills the username box; otherwise
			// the username parameter is looked up and that record's ID becomes the manager filter.
			if (managerid>0){
				Record MR=SD.Manager_Detail(managerid);
				username.Value=MR.GetString("Email");
			}else{
				Record MR=SD.Manager_Detail(Request.Params["username"]);
				managerid=MR.GetInt("ID");
				username.Value=Request.Params["username"];
			}

			DataQuery DQ=SD.Manage_Logs(fromDate,toDate,managerid,pageid);
			SD.Dispose();
			d_Logs.DataSource=DQ.Records;
			d_Logs.DataBind();
			lStat.InnerHtml="查询到"+DQ.RecordCount+"条记录";
			// Whatever string _op returns for DQ.Pages becomes lPage's inner HTML.
			lPage.InnerHtml=Ideas.OleDB._op(DQ.Pages);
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
