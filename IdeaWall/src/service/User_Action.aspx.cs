/*
 * Member-side service endpoint. Page_Load turns off caching and dispatches on Command.
 * Invite_Exists and User_Exists write a single 0 or 1 as the whole response body. User_Logon and
 * User_Logout change session state and redirect, passing the requested return address through
 * LocalUrl first.
 */
using System;
using System.Data;
using System.Web;
using System.Web.SessionState;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Ideas;

namespace IdeaWall.service
{
	public class User_Action : System.Web.UI.Page
	{
		private void Page_Load(object sender, System.EventArgs e)
		{
			Response.Buffer = true;
			Response.ExpiresAbsolute = DateTime.Now - new TimeSpan(1, 0, 0);
			Response.Expires = 0;
			Response.CacheControl = "no-cache";
			switch(Request.Params["Command"])
			{
				case "Invite_Exists" : Invite_Exists(); break;
				case "User_Exists" : User_Exists(); break;
				case "User_Logon" : User_Logon(); break;
				case "User_Logout" : User_Logout(); break;
				// Unknown commands reach Default, which writes nothing.
				default : Default(); break;
			}
		}

		#region Web 窗体设计器生成的代码
		override protected void OnInit(EventArgs e)
		{
			//
			// 必需的 ASP.NET Web 窗体设计器支持调用。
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
			this.Load += new EventHandler(this.Page_Load);
		}
		#endregion

		//
		// 邀请用户检查
		//
		private void Invite_Exists()
		{
			UserOD mo = new UserOD();
			// onlyInvite defaults to false when unset or not a boolean. In invite-only mode, 0
			// means the email and code pair validated. Otherwise 0 means the email is not
			// registered yet.
			if(Base.toBool(Base.GetConfig("onlyInvite"),false))
			{
				if(mo.User_Invite_Validate(Request.Params["email"],Request.Params["code"]))
					Response.Write("0");
				else
					Response.Write("1");
			}
			else
			{
				if(mo.User_Email_Exists(Request.Params["email"]))
					Response.Write("1");
				else
					Response.Write("0");
			}
			mo.Dispose();
		}
		//
		// 用户存在检查
		//
		private void User_Exists()
		{
			UserOD mo = new UserOD();
			// The meaning here is the reverse of Invite_Exists in open mode: 0 when the email
			// exists, 1 when it does not.
			if(mo.User_Email_Exists(Request.Params["email"]))
				Response.Write("0");
			else
				Response.Write("1");
			mo.Dispose();
		}
		//
		// 登录处理
		//
		private void User_Logon()
		{
			string strNavigateUrl;
			UserOD mo = new UserOD();
			Record rUser = mo.User_Detail_By_Email(Request.Params["email"]);
			// The email lookup comes first so an unknown address and a wrong password get
			// different messages.
			if(rUser.GetInt("ID") == 0)
			{
				Common.SetActionResult("1","对不起！您输入的电子邮箱不存在。");
				// On failure prevurl is forwarded unchanged so a retry can return to the same
				// place.
				strNavigateUrl = "../Member/Login.aspx?prevurl=" + Request.Params["prevurl"];
			}
			else if(mo.User_Logon(Request.Params["email"],Request.Params["password"]))
			{
				// Any non-empty remember value is passed as the remember flag for the ID and Email
				// session items.
				bool bRemember = !Base.isNull(Request.Params["remember"]);
				Common.SetSession("ID",rUser.GetString("ID"),bRemember);
				Common.SetSession("Email",rUser.GetString("Email"),bRemember);
				Common.SetSession("Detail",rUser);
				Common.SetSession("News",mo.Message_News(rUser.GetInt("ID")));
				// prevurl arrives with & written as |, so it is restored before LocalUrl checks
				// it. The personal home page is the default.
				strNavigateUrl = LocalUrl(Base.toString(Request.Params["prevurl"],"../Personal/Default.aspx").Replace("|","&"),"../Personal/Default.aspx");
			}
			else
			{
				Common.SetActionResult("1","对不起！您输入的密码与此电子邮箱不匹配。");
				strNavigateUrl = "../Member/Login.aspx?prevurl=" + Request.Params["prevurl"];
			}
			mo.Dispose();
			Response.Redirect(strNavigateUrl);
		}
		//
		// 退出处理
		//
		private void User_Logout()
		{
			Common.Clear(true);
			// Common.Clear(true) runs before the redirect, and the return address goes through the
			// same | handling and LocalUrl check as logon.
			Response.Redirect(LocalUrl(Base.toString(Request.Params["prevurl"],"../Default.aspx").Replace("|","&"),"../Default.aspx"));
		}
		//
		// 只允许站内地址作为返回地址
		//
		private static string LocalUrl(string strUrl, string strDefault)
		{
			// Backslashes are turned into slashes for the test only, so \\host is judged like
			// //host.
			string strTest = strUrl.Trim().Replace("\\","/");
			Uri uri;
			if(strTest.StartsWith("//") || (!strTest.StartsWith("/") && Uri.TryCreate(strTest, UriKind.Absolute, out uri)))
				return strDefault;
			// The original string is returned, not the trimmed test form.
			return strUrl;
		}
		//
		// 默认处理
		//
		private void Default()
		{
		}
	}
}
