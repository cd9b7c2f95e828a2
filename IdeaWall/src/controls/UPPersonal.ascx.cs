/*
 * Shows the signed-in user's profile panel and sends guests to the login page. The response is
 * first marked as not cacheable. When Common.Logon is true, the Record from Common.GetCurrentUser
 * fills the literals, the grade link and the header image, and text the user typed, such as Nick
 * and Mood, goes through HtmlEncode. When the user is not logged in, a result message is stored
 * and the request is redirected to login with a prevurl.
 */
namespace IdeaWall.controls {
	using System;
	using System.Data;
	using System.Data.OleDb;
	using Ideas;
	
	/// <summary>
	///显示个人信息
	/// </summary>
	public class UPPersonal : System.Web.UI.UserControl
	{
		protected System.Web.UI.WebControls.Literal hNick;
		
		protected System.Web.UI.WebControls.HyperLink pRemove;
		
		protected System.Web.UI.WebControls.HyperLink pTopics;
		
		protected System.Web.UI.WebControls.HyperLink pBase;
		
		protected System.Web.UI.WebControls.Literal pNick;
		
		protected System.Web.UI.WebControls.Literal pSex;
		
		protected System.Web.UI.WebControls.Literal pAge;
		
		protected System.Web.UI.WebControls.Literal pGrade;
		
		protected System.Web.UI.WebControls.HyperLink pGradeTopics;
		
		protected System.Web.UI.WebControls.Literal pPopem;
		
		protected System.Web.UI.WebControls.Literal pLast;
		
		protected System.Web.UI.WebControls.Literal pTCount;
		
		protected System.Web.UI.WebControls.Literal pMood;
		
		protected System.Web.UI.HtmlControls.HtmlImage pHeader;
		
		protected System.Web.UI.WebControls.Image pIcon1;
		
		protected System.Web.UI.WebControls.Image pIcon2;
		
		protected System.Web.UI.WebControls.Image pIcon3;
		
		protected System.Web.UI.WebControls.Image pIcon4;
		
		protected System.Web.UI.WebControls.Image pIcon5;
		
		protected System.Web.UI.WebControls.HyperLink pFiles;

		protected System.Web.UI.WebControls.HyperLink pInvites;

        protected System.Web.UI.WebControls.HyperLink pMessages ;

		protected System.Web.UI.WebControls.HyperLink pSpecials;
		
		protected System.Web.UI.WebControls.Literal pRCount;

        private void Page_Load(object sender, System.EventArgs e)
        {
            // Buffering, an expiry one hour in the past, Expires 0 and no-cache together keep
            // browsers and proxies from reusing an earlier copy of this per-user panel.
            Response.Buffer = true;

            Response.ExpiresAbsolute = DateTime.Now - new TimeSpan(1, 0, 0);
            Response.Expires = 0;
            Response.CacheControl = "no-cache";

            if (Common.Logon)
            {
                Record r = Common.GetCurrentUser();
                int popemID = r.GetInt("PopemID");
                // Fallback header image chosen by the Sex number, e.g. Sex 1 gives noheader_1.gif
                // under Common.Local/images; it is passed as the second argument when Header is
                // read below.
                string hd = Common.Local + "/images/noheader_" + r.GetInt("Sex") + ".gif";

                hNick.Text = Server.HtmlEncode(r.GetString("Nick"));

                pNick.Text = Server.HtmlEncode(r.GetString("Nick"));
                pSex.Text = r.GetInt("Sex") == 0 ? "男士" : "女士";
                // Age in full years: one less while this year's birthday is still ahead.
                DateTime b = r.GetDateTime("Birthday");
                // Example: born in month 9 and viewed in month 6 thirty-four years later gives 34
                // minus 1, because the shifted birthday is still ahead, so 33; AddYears moves a 29
                // February birthday to 28 February in non-leap years.
                pAge.Text = (DateTime.Now.Year - b.Year - (b.AddYears(DateTime.Now.Year - b.Year) > DateTime.Now ? 1 : 0)).ToString();
                pGrade.Text = r.GetString("Grade");
                pGradeTopics.NavigateUrl = "~/Topics/Grade," + r.GetInt("GradeID") + ".aspx";
                // PopemID 0 shows 普通用户, 1 shows 普通管理员, and any other value shows 系统管理员.
                pPopem.Text = popemID == 0 ? "普通用户" : popemID == 1 ? "普通管理员" : "系统管理员";
                pLast.Text = r.GetString("Last");
                pMood.Text = Server.HtmlEncode(r.GetString("Mood"));
                pTCount.Text = r.GetString("TCount");
                pRCount.Text = r.GetString("RCount");
                pHeader.Src = r.GetString("Header", hd);
            }
            else
            {
                Common.SetActionResult("1", "对不起！您尚未登录或离开太久，请先登录。");
                // An incoming prevurl is URL-encoded and passed on, so the login page receives the
                // earlier target rather than this page; without one, the current URL is used with
                // & turned into |.
                string url = Base.isNull(Request.Params["prevurl"]) ? Request.RawUrl.Replace("&", "|") : Server.UrlEncode(Request.Params["prevurl"]);
                Response.Redirect(Common.Local + "/Member/Login.aspx?prevurl=" + url);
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
