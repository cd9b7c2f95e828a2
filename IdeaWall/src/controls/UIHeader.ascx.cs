/*
 * Renders the page header in one of two states, then shows any pending action result. When
 * Common.Logon is true, the member panel lPerson shows the HTML-encoded nickname, an inbox count
 * and a logout link. Otherwise the guest panel lMember shows login and join links. Both branches
 * carry the current URL along as prevurl. Afterwards, if Common.Action is set, the session values
 * Result and Message become a coloured status bar and Action is cleared.
 */
namespace IdeaWall.controls {
	using System;
	using System.Data.OleDb;
	using Ideas;
	
	/// <summary>
	///显示页头导航及登录状态
	/// </summary>
	public class UIHeader : System.Web.UI.UserControl
	{
		protected System.Web.UI.WebControls.Literal lStatus;
		
		protected System.Web.UI.WebControls.HyperLink hDefault;
		
		protected System.Web.UI.WebControls.HyperLink hTopics;
		
		protected System.Web.UI.WebControls.HyperLink hUsers;
		
		protected System.Web.UI.WebControls.HyperLink hPost;
		
		protected System.Web.UI.WebControls.HyperLink hManage;
		
		protected System.Web.UI.WebControls.Literal pNick;
		
		protected System.Web.UI.WebControls.HyperLink myTopics;
		
		protected System.Web.UI.WebControls.HyperLink myBase;
		
		protected System.Web.UI.WebControls.HyperLink myQuit;
		
		protected System.Web.UI.WebControls.Panel lPerson;
		
		protected System.Web.UI.WebControls.HyperLink mLogin;
		
		protected System.Web.UI.WebControls.HyperLink mJoin;
		
		protected System.Web.UI.WebControls.Panel lMember;
		
		protected System.Web.UI.WebControls.HyperLink sCalendar;
		
		protected System.Web.UI.WebControls.HyperLink sSorts;
		
		protected System.Web.UI.WebControls.HyperLink sGrades;

        protected System.Web.UI.WebControls.HyperLink myMessages ;
		
		protected System.Web.UI.WebControls.HyperLink sTags;
		
		private void Page_Load(object sender, System.EventArgs e)
		{
			if (Common.Logon){
				int popemID=Base.toInt(Common.GetSessionItem("PopemID"),0);
                int news = Base.toInt(Common.GetSession("News", true), 0);
				// Ampersands become pipes so the whole current URL fits in one prevurl value; left
				// as they are, the first & would end prevurl and the rest would turn into separate
				// parameters, e.g. list.aspx?a=1&b=2 is sent as list.aspx?a=1|b=2.
				string url=Request.RawUrl.Replace("&","|");
				
				lPerson.Visible=true;
				lMember.Visible=false;
				pNick.Text=Server.HtmlEncode(Common.GetSessionItem("Nick"));
				hManage.Visible=(popemID>0);
                // A count above zero is shown in red and bold; zero or any negative count shows as
                // plain text, e.g. 收件箱(0).
                myMessages.Text = news > 0 ? "<font color=#ff0000>收件箱<b>(" + news + ")</b></font>" : "收件箱(" + news + ")";
                myQuit.NavigateUrl = Common.Local+"/service/user_action.aspx?Command=User_Logout&prevurl="+url+"";
			}else{
				bool onlyInvite=Base.toBool(Base.GetConfig("onlyInvite"),false);
				string url=Request.RawUrl.Replace("&","|");
				
				lPerson.Visible=false;
				lMember.Visible=true;
				hManage.Visible=false;
				mLogin.NavigateUrl=Common.Local+"/member/login.aspx?prevurl="+url+"";
				// With onlyInvite true only the link text changes to 联系管理员; mJoin's NavigateUrl is
				// not set in this method.
				mJoin.Text=(onlyInvite)?"联系管理员":"注册";
			}
			if (Common.Action){
				lStatus.Visible=true;
				// Result "0" picks bar_success, "2" picks bar_warning, and anything else,
				// including the "1" passed as the third argument, picks bar_error.
				if (Common.GetSession("Result",false,"1")=="0"){
					lStatus.Text="<div class=\"bar_success\">"+Common.GetSession("Message",false,"")+"</div>";
                }
                else if (Common.GetSession("Result",false, "1") == "2") {
                    lStatus.Text = "<div class=\"bar_warning\">" + Common.GetSession("Message",false,"") + "</div>";
                }
				else{
					lStatus.Text="<div class=\"bar_error\">"+Common.GetSession("Message",false,"")+"</div>";
				}
				// Action is reset after the bar is written so later loads skip this block until
				// Action is set true again.
				Common.Action=false;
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
