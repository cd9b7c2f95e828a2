/*
 * Lists files for admins, optionally for one user. Page_Load reads userid, searchkey, orderby and
 * pageid and echoes them into the form fields so the next request keeps them. It then binds
 * SystemOD.File_Summary to d_Files and fills the count and pager. The try/finally disposes
 * SystemOD even when a lookup throws.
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
	/// files 的摘要说明。
	/// </summary>
	public class files : Page
	{
		protected Label sNick ;
		protected DataList d_Files ;
		protected HtmlInputHidden userid ;
		protected HtmlInputHidden fileid ;
		protected HtmlInputHidden pageid ;
		protected HtmlSelect orderby;
		protected HtmlInputText searchkey ;
		protected HtmlGenericControl lStat ;
		protected HtmlGenericControl lPage ;

		private void Page_Load(object sender, EventArgs e)
		{
			Response.Buffer = true ;
			Response.ExpiresAbsolute = DateTime.Now - new TimeSpan(0 ,1 ,0 ,0) ;
			Response.Expires = 0 ;
			Response.CacheControl = "no-cache" ;
			int uid = Base.toInt(Request.Params["userid"] ,0) ;

			string skey = Base.toString(Request.Params["searchkey"] ,"").Trim() ;
			// A missing orderby becomes "Date Desc"; searchkey is trimmed, so a search of only
			// spaces becomes empty.
			string torder = Base.toString(Request.Params["orderby"],"Date Desc") ;
			pageid.Value = Base.toInt(Request.Params["pageid"] ,1).ToString() ;
			searchkey.Value = skey ;
			orderby.Value = torder ;

			SystemOD sys = new SystemOD();
			try
			{

			// A userid of 0 or less, including the fallback, means no user filter. The nick header
			// and userid hidden field are set only for a positive id, and the nick is HTML-encoded
			// before it goes into the label.
			if(uid > 0)
			{
				Record r = sys.User_Detail(uid) ;
				userid.Value = uid.ToString() ;
				sNick.Text = "用户“" + Server.HtmlEncode(r.GetString("Nick")) + "”：" ;
			}

			DataQuery dq = sys.File_Summary(skey ,uid ,15 , torder);
			d_Files.DataSource = dq.Records ;
			d_Files.DataBind() ;
			
			lStat.InnerHtml = "共有 " + dq.RecordCount + " 个文件" ;
			lPage.InnerHtml = OleDB._op(dq.Pages) ;
			
			}
			finally
			{
			sys.Dispose() ;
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
