/*
 * Handles admin actions on topics, tags, specials and files, chosen by the Command request
 * parameter. Page_Load checks SystemOD.Logon and hands off to one handler. Each handler reads its
 * own request fields, calls one SystemOD method, stores a result code and message through
 * Common.SetActionResult, then redirects back to the list page it came from. A handler builds its
 * own SystemOD and disposes it before redirecting, because Response.Redirect ends the request and
 * nothing after it runs. The code is "0" on success and "1" on failure; the redirect target is the
 * same either way, so only the stored result tells the two apart.
 */
using System;
using System.Web.UI;
using Ideas;

namespace IdeaWall.manage.services
{
	/// <summary>
	/// topic_action 的摘要说明。
	/// </summary>
	public class topic_action : Page
	{
		private void Page_Load(object sender ,EventArgs e)
		{
			// Buffering holds output back so the later Response.Redirect can still set headers.
			// The expiry an hour in the past, Expires of 0 and no-cache keep browsers and proxies
			// from reusing an old response.
			Response.Buffer = true ;
			Response.ExpiresAbsolute = DateTime.Now - new TimeSpan(0 ,1 ,0 ,0) ;
			Response.Expires = 0 ;
			Response.CacheControl = "no-cache" ;
			
			// Without a logon no handler runs: a "1" result is stored and the browser is sent to
			// the login page.
			if(SystemOD.Logon() == true)
			{
				// The switch matches the Command value exactly and case-sensitively; a missing
				// (null) or unknown value falls to default and goes back to the admin home page.
				switch(Request.Params["Command"])
				{
					case "Topic_Modify":
						Topic_Modify() ;
						break ;
					case "Topics_Delete":
						Topics_Delete() ;
						break ;
					case "Topic_Recycle":
						Topic_Recycle() ;
						break ;
					case "Topic_Uncomplaint":
						Topic_Uncomplaint() ;
						break ;
					case "Topic_Unrecycle":
						Topic_Unrecycle() ;
						break ;
					case "Topic_Remove":
						Topic_Remove() ;
						break ;
					case "Topic_Vouch_Tags":
						Topic_Vouch_Tags() ;
						break ;
					case "Topic_Unvouch_Tags":
						Topic_Unvouch_Tags() ;
						break ;
					case "Topic_Modify_Tags":
						Topic_Modify_Tags() ;
						break ;
					case "Topic_Tag_Sort":
						Topic_Tag_Sort() ;
						break ;
					case "Special_Vouch":
						Special_Vouch() ;
						break ;
					case "Special_Unvouch":
						Special_Unvouch() ;
						break ;
					case "Special_Delete":
						Special_Delete() ;
						break ;
					case "Files_Delete":
						Files_Delete() ;
						break ;
					default:
						Response.Redirect("../Default.aspx") ;
						break ;
				}
			}
			else
			{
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

		/// <summary>
		/// 修改主题属性
		/// </summary>
		private void Topic_Modify()
		{
			string ss ;
			// topicid and the new sort id tsortid go through Base.toInt with 0 as the fallback
			// argument. The tblod, tjlogin and tjvisit flags become 1 whenever Base.isNull is
			// false for the field, whatever its value.
			int topicid = Ideas.Base.toInt(Request.Params["topicid"] ,0) ;
			int blod = Ideas.Base.isNull(Request.Params["tblod"])? 0 : 1 ;
			int sortid = Ideas.Base.toInt(Request.Params["tsortid"] ,0) ;
			int jlogin = Ideas.Base.isNull(Request.Params["tjlogin"])? 0: 1 ;
			int jvisit = Ideas.Base.isNull(Request.Params["tjvisit"])? 0: 1 ;

			SystemOD sys = new SystemOD() ;
			// The t-prefixed fields carry the new topic values. gradeid, sortid, userid and pageid
			// are the list filter and page the admin came from and are only copied into the return
			// URL, so the plain sortid is not the new sort tsortid.
			if(sys.Topic_Modify(topicid ,Request.Params["ttitle"] ,blod ,Request.Params["tcolor"] ,sortid ,jlogin ,jvisit ,Request.Params["ttags"] ,Request.Params["tcontent"] ,Request.Params["tmini"]) == true)
			{
				Common.SetActionResult("0" ,"修改主题属性成功") ;
				ss = "../Topics/Default.aspx?gradeid=" + Request.Params["gradeid"] +"&sortid=" + Request.Params["sortid"] +"&userid=" + Request.Params["userid"] +"&pageid=" + Request.Params["pageid"];
			}
			else
			{
				Common.SetActionResult("1" ,"修改主题属性失败") ;
				ss = "../Topics/Default.aspx?gradeid=" + Request.Params["gradeid"] +"&sortid=" + Request.Params["sortid"] +"&userid=" + Request.Params["userid"] +"&pageid=" + Request.Params["pageid"];
			}
			sys.Dispose() ;

			Response.Redirect(ss) ;
		}
	
		private void Topics_Delete()
		{
			string redirect ;
			// Topic is passed to Topics_Delete as the raw string, unparsed, unlike the int topicid
			// the other topic handlers read; Topic_Remove reuses the same call for a single id.
			string topic = Request.Params["Topic"] ;

			SystemOD sys = new SystemOD() ;
			if(sys.Topics_Delete(topic) == true)
			{
				Common.SetActionResult("0" ,"恭喜您！彻底删除主题成功。") ;                
				redirect = "../topics/default.aspx?sortid=" + Request.Params["sortid"] + "&gradeid=" + Request.Params["gradeid"] + "&userid=" + Request.Params["userid"] + "&pageid=" + Request.Params["pageid"] ;
			}
			else
			{
				Common.SetActionResult("1" ,"对不起！彻底删除主题失败。") ;                        
				redirect = "../topics/default.aspx?sortid=" + Request.Params["sortid"] + "&gradeid=" + Request.Params["gradeid"] + "&userid=" + Request.Params["userid"] + "&pageid=" + Request.Params["pageid"] ;
			}
			sys.Dispose() ;

			Response.Redirect(redirect) ;
		}

		/// <summary>
		/// Puts a topic in the recycle bin and returns to complaint.aspx on the same pageid.
		/// </summary>
		private void Topic_Recycle()
		{
			string ss ;
			int topicid = Base.toInt(Request.Params["topicid"] ,0) ;
			
			SystemOD sys = new SystemOD() ;
			if(sys.Topic_Recycle(topicid) == true)
			{
				Common.SetActionResult("0" ,"恭喜您！把主题放入回收站成功。") ;                
				ss = "../topics/complaint.aspx?pageid=" + Request.Params["pageid"] ;
			}
			else
			{
				Common.SetActionResult("1" ,"对不起！把主题放入回收站失败。") ;                        
				ss = "../topics/complaint.aspx?pageid=" + Request.Params["pageid"] ;
				
			}
			sys.Dispose() ;

			Response.Redirect(ss) ;
			
		}

		/// <summary>
		/// Clears the report on topicid and returns to complaint.aspx on the same pageid.
		/// </summary>
		private void Topic_Uncomplaint()
		{
			string ss ;
			int topicid = Base.toInt(Request.Params["topicid"] ,0) ;
			
			SystemOD sys = new SystemOD() ;
			if(sys.Topic_Uncomplaint(topicid) == true)
			{
				Common.SetActionResult("0" ,"恭喜您！取消主题举报成功。") ;                
				ss = "../topics/complaint.aspx?pageid=" + Request.Params["pageid"] ;
			}
			else
			{
				Common.SetActionResult("1" ,"对不起！取消主题举报失败。") ;                        
				ss = "../topics/complaint.aspx?pageid=" + Request.Params["pageid"] ;
				
			}
			sys.Dispose() ;

			Response.Redirect(ss) ;
		}

		/// <summary>
		/// Restores a recycled topic and returns to recycle.aspx on the same pageid.
		/// </summary>
		private void Topic_Unrecycle()
		{
			string ss ;
			int topicid = Base.toInt(Request.Params["topicid"] ,0) ;
			
			SystemOD sys = new SystemOD() ;
			if(sys.Topic_Unrecycle(topicid) == true)
			{
				Common.SetActionResult("0" ,"恭喜您！还原回收站主题成功。") ;                
				ss = "../topics/recycle.aspx?pageid=" + Request.Params["pageid"] ;
			}
			else
			{
				Common.SetActionResult("1" ,"对不起！还原回收站主题失败。") ;                        
				ss = "../topics/recycle.aspx?pageid=" + Request.Params["pageid"] ;
				
			}
			sys.Dispose() ;

			Response.Redirect(ss) ;
		}

		/// <summary>
		/// Deletes one topic from the recycle list by turning the int topicid back into a string
		/// for Topics_Delete. When Base.toInt falls back, for example on "abc", the call receives
		/// "0".
		/// </summary>
		private void Topic_Remove()
		{
			string ss ;
			int topicid = Base.toInt(Request.Params["topicid"] ,0) ;
			
			SystemOD sys = new SystemOD() ;
			if(sys.Topics_Delete(topicid.ToString()) == true)
			{
				Common.SetActionResult("0" ,"恭喜您！彻底删除主题成功。") ;                
				ss = "../topics/recycle.aspx?pageid=" + Request.Params["pageid"] ;
			}
			else
			{
				Common.SetActionResult("1" ,"对不起！彻底删除主题失败。") ;                        
				ss = "../topics/recycle.aspx?pageid=" + Request.Params["pageid"] ;
				
			}
			sys.Dispose() ;

			Response.Redirect(ss) ;
		}

		private void Topic_Vouch_Tags()
		{
			string ss ;
			// Recommending reads the plural tags field, while unrecommending and style editing
			// read Tag. Request.Params key lookup ignores case, so Tag and tag name the same
			// field.
			string tags = Request.Params["tags"];

			SystemOD sys = new SystemOD() ;
			if(sys.Tag_Vouch(tags) == true)
			{
				Common.SetActionResult("0" ,"恭喜您！推荐标签成功。") ;                
				ss = "../topics/tags.aspx" ;
			}
			else
			{
				Common.SetActionResult("1" ,"对不起！推荐标签失败。") ;                        
				ss = "../topics/tags.aspx" ;
				
			}
			sys.Dispose() ;

			Response.Redirect(ss) ;
		}

		private void Topic_Unvouch_Tags()
		{
			string ss ;
			string tag = Request.Params["Tag"];

			SystemOD sys = new SystemOD() ;
			if(sys.Tag_Unvouch(tag) == true)
			{
				Common.SetActionResult("0" ,"恭喜您！取消推荐标签成功。") ;                
				ss = "../topics/tags.aspx" ;
			}
			else
			{
				Common.SetActionResult("1" ,"对不起！取消推荐标签失败。") ;                        
				ss = "../topics/tags.aspx" ;
				
			}
			sys.Dispose() ;
			
			Response.Redirect(ss) ;
		}

		private void Topic_Modify_Tags()
		{
			string ss ;
			string tag = Request.Params["Tag"];

			SystemOD sys = new SystemOD() ;
			// Here tblod is parsed as an integer with fallback 0 and passed through as is, not
			// turned into a 0/1 flag as in Topic_Modify; tcolor and tsize go on as raw strings.
			if(sys.Tag_Modify(tag ,Base.toInt(Request.Params["tblod"] ,0) ,Request.Params["tcolor"] ,Request.Params["tsize"]) == true)
			{
				Common.SetActionResult("0" ,"恭喜您！修改标签显示样式成功。") ;                
				ss = "../topics/tags.aspx" ;
			}
			else
			{
				Common.SetActionResult("1" ,"对不起！修改标签显示样式失败。") ;                        
				ss = "../topics/tags.aspx" ;
				
			}

			sys.Dispose() ;

			Response.Redirect(ss) ;

		}

		private void Topic_Tag_Sort()
		{
			string ss ;
			string newtags = Request.Params["newtags"] ;
			// sortid is the category whose tag list newtags replaces; both outcomes return to
			// sorts.aspx.
			int sortid = Base.toInt(Request.Params["sortid"] ,0) ;

			SystemOD sys = new SystemOD() ;
			if(sys.Tag_Sort_Modify(sortid ,newtags) == true)
			{
				Common.SetActionResult("0" ,"恭喜您！修改分类相关标签成功。") ;
				ss = "../topics/sorts.aspx" ;
			}
			else
			{
				Common.SetActionResult("1" ,"对不起！修改分类相关标签失败。") ;
				ss = "../topics/sorts.aspx" ;
			}
			sys.Dispose() ;

			Response.Redirect(ss) ;
		}

		private void Special_Vouch()
		{
			string ss ;
			int specialid = Base.toInt(Request.Params["specialid"] ,0) ;

			SystemOD sys = new SystemOD() ;
			if(sys.Special_Vouch(specialid) == true)
			{
				Common.SetActionResult("0" ,"恭喜您！锁定专辑成功。") ;                
				ss = "../topics/specials.aspx?pageid=" + Request.Params["pageid"] + "&userid=" + Request.Params["userid"] ;
			}
			else
			{
				Common.SetActionResult("1" ,"对不起！锁定专辑失败。") ;                        
				ss = "../topics/specials.aspx?pageid=" + Request.Params["pageid"] + "&userid=" + Request.Params["userid"] ;
				
			}
			sys.Dispose() ;

			Response.Redirect(ss) ;
		}

		private void Special_Unvouch()
		{
			string ss ;
			int specialid = Base.toInt(Request.Params["specialid"] ,0) ;

			SystemOD sys = new SystemOD() ;
			if(sys.Special_Unvouch(specialid) == true)
			{
				Common.SetActionResult("0" ,"恭喜您！取消锁定专辑成功。") ;                
				// Unlike locking and deleting, unlocking returns to vouch.aspx with no page or
				// user filter.
				ss = "../topics/vouch.aspx" ;
			}
			else
			{
				Common.SetActionResult("1" ,"对不起！取消锁定专辑失败。") ;                        
				ss = "../topics/vouch.aspx" ;
				
			}
			sys.Dispose() ;

			Response.Redirect(ss) ;
		}

		private void Special_Delete()
		{
			string ss ;
			// SpecialID here and specialid in the other special handlers reach the same field,
			// since Request.Params keys ignore case.
			int specialid = Ideas.Base.toInt(Request.Params["SpecialID"] ,0) ;

			SystemOD sys = new SystemOD() ;
			if(sys.Special_Delete(specialid) == true)
			{
				Common.SetActionResult("0" ,"恭喜您！删除专辑成功。") ;                
				ss = "../topics/specials.aspx?pageid=" + Request.Params["pageid"] + "&userid=" + Request.Params["userid"] ;
			}
			else
			{
				Common.SetActionResult("1" ,"对不起！删除专辑失败。") ;                        
				ss = "../topics/specials.aspx?pageid=" + Request.Params["pageid"] + "&userid=" + Request.Params["userid"] ;
				
			}
			sys.Dispose() ;

			Response.Redirect(ss) ;
		}

		private void Files_Delete()
		{
			string ss ;
			// File is passed on unparsed; the return URL keeps userid and pageid, so files.aspx
			// reopens on the same user filter and page.
			string file = Request.Params["File"];

			SystemOD sys = new SystemOD() ;
			if(sys.Files_Delete(file) == true)
			{
				Common.SetActionResult("0" ,"恭喜您！删除文件成功。") ;                
				ss = "../topics/files.aspx?userid=" + Request.Params["userid"] + "&pageid=" + Request.Params["pageid"] ;
			}
			else
			{
				Common.SetActionResult("1" ,"对不起！删除文件失败。") ;                        
				ss = "../topics/files.aspx?userid=" + Request.Params["userid"] + "&pageid=" + Request.Params["pageid"] ;
				
			}
			sys.Dispose() ;

			Response.Redirect(ss) ;

		}

	}
}
