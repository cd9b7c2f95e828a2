/*
 * Handles administrator user-management posts. Page_Load turns off caching, requires
 * SystemOD.Logon, and dispatches on the Command parameter to the invite, modify, regroup or delete
 * handler. Each handler opens its own SystemOD, calls the matching method, disposes it, and stores
 * an outcome code and message with Common.SetActionResult. It then redirects back to the user
 * list, so results are shown by the next page rather than written here. Codes used are 0 for
 * success, 1 for failure and 2 for a partly successful invitation batch.
 */
using System;
using System.Web.UI;
using Ideas;


namespace IdeaWall.manage.services
{
	public class user_action : Page
	{
		private void Page_Load(object sender ,EventArgs e)
		{
			Response.Buffer = true ;
			// An expiry one hour in the past, together with Expires 0 and no-cache, keeps browsers
			// from reusing a stored response from this endpoint.
			Response.ExpiresAbsolute = DateTime.Now - new TimeSpan(0 ,1 ,0 ,0) ;
			Response.Expires = 0 ;
			Response.CacheControl = "no-cache" ;
			if(SystemOD.Logon() == true)
			{
				switch(Request.Params["Command"])
				{
					case "User_Invite":
						User_Invite() ;
						break ;
					case "User_Modify":
						User_Modify() ;
						break ;
					case "User_Grade":
						User_Grade() ;
						break ;
					case "User_Delete":
						User_Delete() ;
						break ;
					default:
						// A missing or unknown Command sends the administrator back to the
						// management home page.
						Response.Redirect("../Default.aspx") ;
						break ;
				}
			}
			else
			{
				// The message is stored before redirecting so the login page can show it.
				Common.SetActionResult("1" ,"对不起！管理员尚未登录或离开太久。") ;                        
				Response.Redirect("../Login.aspx") ;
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
			this.Load += new System.EventHandler(this.Page_Load) ;
		}
		#endregion

		private void User_Invite()
		{
			int oksends = 0 ,nosends = 0 ;
			string redirect ,resultText ;
			// temail and content must be posted, since Replace is called on them directly.
			// Semicolons are turned into commas so both work as separators.
			string email = Request.Params["temail"].Replace(";" ,","); 
			string title = Request.Params["title"] ;
			// Carriage returns become <br> and each double space becomes a non-breaking space plus
			// a space, so typed layout survives in the HTML mail body.
			string content = Request.Params["content"].Replace("\r" ,"<br>").Replace("  " ,"&nbsp; ");

			string[] emails = email.Split(Convert.ToChar(",")) ;
			SystemOD sys = new SystemOD() ;
			resultText = "邀请函发送结果<br>" ;
			for(int i = 0 ;i < emails.Length ;i ++)
			{
				// Empty entries, such as the one left by a trailing comma in "a,b,", are skipped
				// without being counted.
				if(Ideas.Base.isNull(emails[i]) == false)
				{
					// An empty join code is reported as already registered and counted as not
					// sent. Otherwise the code is built into the registration link.
					string JoinCode = sys.User_Invite(emails[i].Trim()) ;
                    if (Ideas.Base.isNull(JoinCode))
					{
						resultText += emails[i] + " 已经注册！<br>" ;
						nosends ++ ;
					}
					else
					{
						string body = content + "<br> <br>点击下面的链接即可注册成为会员(如果链接无法点击，可以复制链接到地址栏，按回车即可开始注册)<br>" ;
						// The join page address with the email and code values is written twice,
						// once as the href and once as the visible link text.
						body += "<a href=\"" + Common.Domain + Common.Local + "/member/join.aspx?email=" + emails[i] + "&code=" + JoinCode + "\" target=\"_blank\">" + Common.Domain + Common.Local + "/member/join.aspx?email=" + emails[i] + "&code=" + JoinCode +"\r\n</a>" ; 
						if(SMTPMail.SendMail(emails[i].Trim() ,title ,body) == true)
						{
							resultText += emails[i] + " 发送成功！<br>" ;
							oksends ++ ;
						}
						else
						{
							resultText += emails[i] + " 发送失败！<br>" ;
							nosends ++ ;
						}
					}
				}
			}                    
			sys.Dispose() ;

			// Outcome: 0 when nothing failed, 1 when no mail was sent at all, 2 for a mix. For
			// example, 3 sent and 1 already registered gives 2. An address list with no usable
			// entries gives 0 with only the header line.
			if(nosends > 0)
			{
				if(oksends == 0)
					Common.SetActionResult("1" ,resultText) ;
				else
					Common.SetActionResult("2" ,resultText) ;
			}
			else
				Common.SetActionResult("0" ,resultText) ;

			redirect = "../Users/Default.aspx" ;
			Response.Redirect(redirect) ;
			
		}

		private void User_Modify()
		{
			string ss ;
			int uid = Ideas.Base.toInt(Request.Params["uid"] ,0) ;

			SystemOD sys = new SystemOD() ;
			// Every profile field is passed straight from the form. gradeid and popemid become 0
			// when missing or not integers, and the uploaded header file goes along unchanged.
			if(sys.User_Modify(uid, Request.Params["Email"], Request.Params["Password"], Request.Params["nick"], Request.Params["sex"], Request.Params["birthday"], Ideas.Base.toInt(Request.Params["gradeid"] ,0), Ideas.Base.toInt(Request.Params["popemid"] ,0), Request.Params["mood"], Request.Params["remark"], Request.Files["header"]) == true)
			{
				Common.SetActionResult("0" ,"修改用户信息成功") ;
				ss = "../Users/Default.aspx" ;
			}
			else
			{
				Common.SetActionResult("1" ,"修改用户信息失败") ;
				ss = "../Users/Default.aspx" ;
			}
			sys.Dispose() ;

			Response.Redirect(ss) ;
		}

		private void User_Grade()
		{
			string ss ;
			string User = Request.Params["User"] ;
			// pageID, defaulting to 1, is carried into the redirect so the administrator returns
			// to the same list page.
			int pageid = Ideas.Base.toInt(Request.Params["pageID"] ,1) ;
			int tgradeid = Ideas.Base.toInt(Request.Params["tgradeid"] ,0) ;

			SystemOD sys = new SystemOD() ;
			if(sys.User_Grade(User ,tgradeid) == true)
			{
				Common.SetActionResult("0" ,"修改用户分组成功") ;
				ss = "../Users/Default.aspx?pageid=" + pageid ;
			}
			else
			{
				Common.SetActionResult("1" ,"修改用户分组失败") ;
				ss = "../Users/Default.aspx?pageid=" + pageid ;
			}
			sys.Dispose() ;

			Response.Redirect(ss) ;
		}

		private void User_Delete()
		{
			string ss ;
			int pageid = Ideas.Base.toInt(Request.Params["pageID"] ,1) ;
			// userid becomes 0 when missing or not numeric. Whatever User_Delete returns for it
			// picks the message shown.
			int userid = Ideas.Base.toInt(Request.Params["userid"] ,0) ;

			SystemOD sys = new SystemOD() ;
			if(sys.User_Delete(userid) == true)
			{
				Common.SetActionResult("0" ,"恭喜您！删除注册会员成功。") ;                
				ss = "../Users/Default.aspx?pageid=" + pageid ;
			}
			else
			{
				Common.SetActionResult("1" ,"对不起！删除注册会员失败。") ;                        
				ss = "../Users/Default.aspx?pageid=" + pageid ;
				
			}
			sys.Dispose() ;

			Response.Redirect(ss) ;
			
		}
	}
}
