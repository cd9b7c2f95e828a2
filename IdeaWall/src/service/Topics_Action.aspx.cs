/*
 * Runs the topic, reply, special and file actions posted to this page. Page_Load reads the Command
 * request parameter and calls one private handler. Each handler checks UserOD.Current_ID, opens a
 * UserOD instance, makes one data call, records an outcome code ("0" success, "1" failure) with
 * Common.SetActionResult and redirects to a result page. Topic_Jugde is the exception: it writes a
 * bare numeric code as the response body and does not redirect. Every handler disposes its UserOD
 * before calling Response.Redirect, because that call ends the response and no code after it runs.
 */
using System;
using System.Data;
using System.Web;
using System.Web.SessionState;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.IO;
using Ideas;

namespace IdeaWall.service
{
	/// <summary>
	/// A page with no markup of its own: it only dispatches actions and redirects, and every
	/// handler sends its result in the response or the redirect.
	/// </summary>
	public class Topics_Action : System.Web.UI.Page
	{
		/// <summary>
		/// Runs on every request through the Load handler wired in InitializeComponent; a missing
		/// or unknown Command matches no case, so the response is empty.
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e)
		{
			// Buffering keeps output unsent, so a handler can still set headers and redirect after
			// the cache settings below.
			Response.Buffer = true;
			// An absolute expiry one hour in the past, together with Expires = 0 and no-cache,
			// stops browsers and proxies from reusing an action response, so a repeated request
			// reaches the server again.
			Response.ExpiresAbsolute = DateTime.Now - new TimeSpan(1, 0, 0);
			Response.Expires = 0;
			Response.CacheControl = "no-cache";
			// Request.Params looks up the query string, form, cookies and server variables, so
			// Command can come from a GET link or a POST form; matching is case-sensitive.
			switch(Request.Params["Command"])
			{
				case "Topic_Post" : Topic_Post(); break;
				case "Topic_Reply" : Topic_Reply(); break;
				case "Topic_Jugde" : Topic_Jugde(); break;
				case "Topics_Delete" : Topics_Delete(); break;
				case "Topic_Delete" : Topic_Delete(); break;
				case "Topic_Complaint" : Topic_Complaint(); break;
				case "Special_Create" : Special_Create(); break;
				case "Special_Modify" : Special_Modify(); break;
				case "Special_Delete" : Special_Delete(); break;
				case "Special_Topic_Entry" : Special_Topic_Entry(); break;
				case "Special_Topics_Delete" : Special_Topics_Delete(); break;
				case "File_Modify" : File_Modify(); break;
				case "Files_Delete" : Files_Delete(); break;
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
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion

		//
		// 发表新的主题
		//
		private void Topic_Post()
		{
			// A Current_ID of 0 or less is treated as not logged in; such requests get a login
			// message and go back to the topic list.
			if(UserOD.Current_ID > 0)
			{
				string strNavigateUrl;
				int iMe = UserOD.Current_ID;
				UserOD mo = new UserOD();
				// Topic_Just_Exists blocks the post when it returns true, and the "posting too
				// fast" message is shown; Topic_Entry is then never called.
				if(mo.Topic_Just_Exists(UserOD.Current_ID))
				{
					Common.SetActionResult("1","对不起！您发表主题的速度太快了，请稍等片刻再继续。");
					strNavigateUrl = "../Personal/Default.aspx";
				}
				else if(mo.Topic_Entry(UserOD.Current_ID,
					Request.Params["title"],
					Request.Params["content"],
					!Base.isNull(Request.Params["ishtml"]),
					Base.toInt(Request.Params["sortid"],0),
					Base.toInt(Request.Params["acount"],0),
					Request.Params["miniurl"],
					Base.isNull(Request.Params["jlogin"])?0:1,
					Base.isNull(Request.Params["jvisit"])?0:1,
					Request.Params["tags"]
				))
				{
					// All three outcomes redirect to the same personal page; only the action
					// result code and message differ.
					Common.SetActionResult("0","恭喜您！发表新的主题成功。");
					strNavigateUrl = "../Personal/Default.aspx";
				}
				else
				{
					Common.SetActionResult("1","对不起！发表新的主题失败。");
					strNavigateUrl = "../Personal/Default.aspx";
				}
				mo.Dispose();
				Response.Redirect(strNavigateUrl);
			}
			else
			{
				Common.SetActionResult("1","对不起！您还没有登录不能执行此操作，请先登录。");
				Response.Redirect("../topics/default.aspx");
			}
		}
		//
		// 回复主题
		//
		private void Topic_Reply()
		{
			if(UserOD.Current_ID > 0)
			{
				string strNavigateUrl;
				int iMe = UserOD.Current_ID;
				// Missing or non-numeric topicid and quiteid become 0; a quiteid of 0 means a
				// plain reply with no quote.
				int iTopic = Base.toInt(Request.Params["topicid"],0);
				int iQuote = Base.toInt(Request.Params["quiteid"],0);
				UserOD mo = new UserOD();
				// Replies share the same Topic_Just_Exists throttle as new topics, and a throttled
				// reply returns to the topic without a PageID.
				if(mo.Topic_Just_Exists(UserOD.Current_ID))
				{
					Common.SetActionResult("1","对不起！您发表回复的速度太快了，请稍等片刻再继续。");
					strNavigateUrl = "../Topics/Topic_Detail.aspx?TopicID=" + iTopic;
				}
				else
				{
					Record rTopic = mo.Topic_Detail(iTopic);
					// The value from WI.Trans_Topic_Page is run through Base.toInt with a fallback
					// of 1, and anything 0 or below is then raised to 1. For example, a result of
					// 0 or of unparsable text both yield PageID=1.
					int iPage = Base.toInt(WI.Trans_Topic_Page(rTopic.GetInt("RCount"),12),1);
					if(iPage <= 0) iPage = 1;
					if(iQuote > 0)
					{
						// The quoted post is loaded separately. Its Content is wrapped in a div
						// with class "quite", then "&nbsp; <br>" and the new content follow. The
						// stored reply therefore starts with the quoted text.
						Record rQuote = mo.Topic_Detail(iQuote);
						if(mo.Topic_Reply(
								iMe,
								iTopic,
								"Re:" + rTopic.GetString("Title"),
								"<div class=\"quite\">" + rQuote.GetString("Content") + "</div>&nbsp; <br>" + Request.Params["content"],
								!Base.isNull(Request.Params["ishtml"])
						))
						{
							Common.SetActionResult("0","恭喜您！引用回复主题成功。");
							// Only a successful reply adds PageID to the redirect; a failure goes
							// back to the topic's first view.
							strNavigateUrl = "../Topics/Topic_Detail.aspx?TopicID=" + iTopic + "&PageID=" + iPage;
						}
						else
						{
							Common.SetActionResult("1","对不起！引用回复主题失败。");
							strNavigateUrl = "../Topics/Topic_Detail.aspx?TopicID=" + iTopic;
						}
					}
					else
					{
						if(mo.Topic_Reply(
							iMe,
							iTopic,
							"Re:" + rTopic.GetString("Title"),
							Request.Params["content"],
							!Base.isNull(Request.Params["ishtml"])
						))
						{
							Common.SetActionResult("0","恭喜您！回复主题成功。");
							strNavigateUrl = "../Topics/Topic_Detail.aspx?TopicID=" + iTopic + "&PageID=" + iPage;
						}
						else
						{
							Common.SetActionResult("1","对不起！回复主题失败。");
							strNavigateUrl = "../Topics/Topic_Detail.aspx?TopicID=" + iTopic;
						}
					}
				}
				mo.Dispose();
				Response.Redirect(strNavigateUrl);
			}
			else
			{
				Common.SetActionResult("1","对不起！您还没有登录不能执行此操作，请先登录。");
				Response.Redirect("../topics/default.aspx");
			}
		}
		//
		// 新锐评定
		//
		private void Topic_Jugde()
		{
			// The outcome goes back as plain text for a caller to read: 0 judged, 1 data error, 2
			// already judged by this user, 3 the caller wrote the topic, 4 guest. No action result
			// is set here.
			int iMe = UserOD.Current_ID;
			int iTopic = Base.toInt(Request.Params["topicid"],0);
			UserOD mo = new UserOD();
			Record rTopic = mo.Topic_Detail(iTopic);
			if(iMe > 0)
			{
				// The author check runs before the duplicate check, so an author always gets 3
				// even if a judge record exists.
				if(rTopic.GetInt("UserID")==iMe)
				{
					//作者不能锐评自己的主题
					Response.Write("3");
				}
				else if(mo.Topic_Judge_Exists(rTopic.GetInt("ID"),UserOD.Current_ID))
				{
					//你已经锐评过此主题，不要重复
					Response.Write("2");
				}
				else if(mo.Topic_Judge(rTopic.GetInt("ID"),UserOD.Current_ID,Common.GetSessionItem("Nick")))
				{
					//锐评成功
					Response.Write("0");
				}
				else
				{
					//锐评过程出错
					Response.Write("1");
				}
			}
			else
			{
				//游客禁止锐评主题
				Response.Write("4");
			}
			// Dispose runs on every path here because there is no redirect to end the request
			// early.
			mo.Dispose();
		}
		//
		// 彻底删除主题
		//
		private void Topics_Delete()
		{
			if(UserOD.Current_ID > 0)
			{
				string strNavigateUrl;
				// The raw "Topic" value goes to UserOD.Topics_Delete unparsed, together with the
				// current user id.
				string strTopic = Request.Params["Topic"];
				int iMe = UserOD.Current_ID;
				UserOD mo = new UserOD();
				if(mo.Topics_Delete(strTopic,iMe))
				{
					Common.SetActionResult("0","恭喜您！彻底删除主题成功。");
					strNavigateUrl = "../Personal/Default.aspx";
				}
				else
				{
					Common.SetActionResult("1","对不起！彻底删除主题失败。");
					strNavigateUrl = "../Personal/Default.aspx";
				}
				mo.Dispose();
				Response.Redirect(strNavigateUrl);
			}
			else
			{
				Common.SetActionResult("1","对不起！您还没有登录不能执行此操作，请先登录。");
				Response.Redirect("../topics/default.aspx");
			}
		}
		//
		// 删除主题
		//
		private void Topic_Delete()
		{
			if(UserOD.Current_ID > 0)
			{
				string strNavigateUrl;
				// A missing TopicID becomes 0; the record's ID is checked below rather than this
				// value.
				int iTopic = Base.toInt(Request.Params["TopicID"],0);
				int iMe = UserOD.Current_ID;
				UserOD mo = new UserOD();
				Record rTopic = mo.Topic_Detail(iTopic);
				// The redirect target is the thread's top-level topic. For a top-level topic
				// (ParentID 0) that is the topic itself; for reply 57 with ParentID 12 the page
				// returns to topicid=12.
				int iParentTopicID = rTopic.GetInt("ParentID") == 0 ? iTopic : rTopic.GetInt("ParentID");
				if(rTopic.GetInt("ID") > 0)
				{
					// The repeat check passes the topic id and the delete action only, not the
					// current user. After any earlier delete action on this topic, no one can
					// delete it again.
					if(mo.Topic_Action_Exists(iTopic,(int)Ideas.Enum.Topic_Action.删除))
					{
						Common.SetActionResult("1","对不起！您不能对同一主题执行多次删除操作。");
						strNavigateUrl = "../Topics/Topic_Detail.aspx?topicid=" + iParentTopicID;
					}
					else if(iMe != rTopic.GetInt("UserID") && Base.toInt(Common.GetSessionItem("PopemID", "0"), 0) <= 0)
					{
						Common.SetActionResult("1","对不起！您没有权限执行此操作。");
						strNavigateUrl = "../Topics/Topic_Detail.aspx?topicid=" + iParentTopicID;
					}
					else 
					{
						string strTopicAuthor = iMe == rTopic.GetInt("UserID") ? "作者" : "管理员";
						string strTopicAction = rTopic.GetInt("ParentID") == 0 ? "主题" : "回复";
						// The deletion notice is passed as grey HTML that names who deleted it
						// (author or administrator) and whether it was a topic or a reply, along
						// with the optional remark.
						if(mo.Topic_Delete(iTopic,"<font color=\"#969696\"> ===== 此" + strTopicAction + "已被[" + strTopicAuthor + "]删除 ===== </font>",Request.Params["remark"]))
						{
							Common.SetActionResult("0","恭喜您！删除" + strTopicAction + "成功。");
							strNavigateUrl = "../Topics/Topic_Detail.aspx?topicid=" + iParentTopicID;
						}
						else
						{
							Common.SetActionResult("1","对不起！删除" + strTopicAction + "失败。");
							strNavigateUrl = "../Topics/Topic_Detail.aspx?topicid=" + iParentTopicID;
						}
					}
				}
				else
				{
					Common.SetActionResult("1","对不起！删除主题失败，所选主题不存在或已删除。");
					strNavigateUrl = "../Topics/Topic_Detail.aspx?topicid=" + iParentTopicID;
				}
				mo.Dispose();
				Response.Redirect(strNavigateUrl);
			}
			else
			{
				Common.SetActionResult("1","对不起！您还没有登录不能执行此操作，请先登录。");
				Response.Redirect("../topics/default.aspx");
			}
		}
		//
		// 举报不良主题
		//
		private void Topic_Complaint()
		{
			if(UserOD.Current_ID > 0)
			{
				string strNavigateUrl;
				int iTopic = Base.toInt(Request.Params["TopicID"],0);
				int iMe = UserOD.Current_ID;
				UserOD mo = new UserOD();
				Record rTopic = mo.Topic_Detail(iTopic);
				// The same thread-root rule as in Topic_Delete, so a complaint about a reply
				// returns to its parent topic.
				int iParentTopicID = rTopic.GetInt("ParentID") == 0 ? iTopic : rTopic.GetInt("ParentID");
				if(rTopic.GetInt("ID") > 0)
				{
					// Like delete, the repeat check is keyed on topic and action without the user
					// id, so only the first complaint on a topic gets through.
					if(mo.Topic_Action_Exists(iTopic,(int)Ideas.Enum.Topic_Action.举报))
					{
						Common.SetActionResult("1","对不起！您不能对同一主题执行多次举报操作。");
						strNavigateUrl = "../Topics/Topic_Detail.aspx?topicid=" + iParentTopicID;
					}
					else 
					{
						string strTopicAction = rTopic.GetInt("ParentID") == 0 ? "主题" : "主题回复";
						if(mo.Topic_Complaint(iTopic,Request.Params["remark"]))
						{
							Common.SetActionResult("0","恭喜您！举报" + strTopicAction + "成功。");
							strNavigateUrl = "../Topics/Topic_Detail.aspx?topicid=" + iParentTopicID;
						}
						else
						{
							Common.SetActionResult("1","对不起！举报" + strTopicAction + "失败。");
							strNavigateUrl = "../Topics/Topic_Detail.aspx?topicid=" + iParentTopicID;
						}
					}
				}
				else
				{
					Common.SetActionResult("1","对不起！举报主题失败，所选主题不存在或已删除。");
					strNavigateUrl = "../Topics/Topic_Detail.aspx?topicid=" + iParentTopicID;
				}
				mo.Dispose();
				Response.Redirect(strNavigateUrl);
			}
			else
			{
				Common.SetActionResult("1","对不起！您还没有登录不能执行此操作，请先登录。");
				Response.Redirect("../topics/default.aspx");
			}
		}
		//
		// 创建专辑
		//
		private void Special_Create()
		{
			if(UserOD.Current_ID > 0)
			{
				string strNavigateUrl;
				UserOD mo = new UserOD();
				int iMe = UserOD.Current_ID;
				// Title and content go through unchecked; the outcome only changes the message, as
				// both paths redirect to the specials list.
				if(mo.Special_Create(Request.Params["title"],Request.Params["content"],iMe))
				{
					strNavigateUrl = "../Personal/specials/Default.aspx";
					Common.SetActionResult("0","创建新专辑成功");
				}
				else
				{
					strNavigateUrl = "../Personal/specials/Default.aspx";
					Common.SetActionResult("1","创建新专辑失败");
				}
				mo.Dispose();
				Response.Redirect(strNavigateUrl);
			}
			else
			{
				Common.SetActionResult("1","对不起！您还没有登录不能执行此操作，请先登录。");
				Response.Redirect("../personal/default.aspx");
			}
		}
		//
		// 修改专辑
		//
		private void Special_Modify()
		{
			if(UserOD.Current_ID > 0)
			{
				string strNavigateUrl;
				int iSpecialID = Base.toInt(Request.Params["sid"],0);
				int iMe = UserOD.Current_ID;
				UserOD mo = new UserOD();
				// The && short-circuits, so Special_Modify runs only when the special's UserID
				// equals the current user. A non-owner and a failed update get the same failure
				// message.
				if(mo.Special_Detail(iSpecialID).GetInt("UserID") == iMe && mo.Special_Modify(iSpecialID,Request.Params["title"],Request.Params["content"]))
				{
					Common.SetActionResult("0","恭喜您！修改专辑信息成功。");
					strNavigateUrl = "../Personal/specials/Default.aspx";
				}
				else
				{
					Common.SetActionResult("1","对不起！修改专辑信息失败。");
					strNavigateUrl = "../Personal/specials/Default.aspx";
				}
				mo.Dispose();
				Response.Redirect(strNavigateUrl);
			}
			else
			{
				Common.SetActionResult("1","对不起！您还没有登录不能执行此操作，请先登录。");
				Response.Redirect("../personal/default.aspx");
			}
		}
		//
		// 删除专辑
		//
		private void Special_Delete()
		{
			if(UserOD.Current_ID > 0)
			{
				string strNavigateUrl;
				int iSpecialID = Base.toInt(Request.Params["specialid"],0);
				int iMe = UserOD.Current_ID;
				UserOD mo = new UserOD();
				// The same owner check comes before Special_Delete, so a user can only delete
				// their own specials.
				if(mo.Special_Detail(iSpecialID).GetInt("UserID") == iMe && mo.Special_Delete(iSpecialID))
				{
					Common.SetActionResult("0","恭喜您！删除专辑成功。");
					strNavigateUrl = "../Personal/specials/default.aspx";
				}
				else
				{
					Common.SetActionResult("1","对不起！删除专辑失败。");
					strNavigateUrl = "../Personal/specials/default.aspx";
				}
				mo.Dispose();
				Response.Redirect(strNavigateUrl);
			}
			else
			{
				Common.SetActionResult("1","对不起！您还没有登录不能执行此操作，请先登录。");
				Response.Redirect("../personal/default.aspx");
			}
		}
		//
		// 为专辑添加主题
		//
		private void Special_Topic_Entry()
		{
			if(UserOD.Current_ID > 0)
			{
				string strNavigateUrl;
				int iSpecialID = Base.toInt(Request.Params["specialid"],0);
				int iMe = UserOD.Current_ID;
				UserOD mo = new UserOD();
				// The owner check comes first. The raw topicsid value is passed on as is, and both
				// outcomes return to that special's topic list.
				if(mo.Special_Detail(iSpecialID).GetInt("UserID") == iMe && mo.Special_Topic_Entry(iSpecialID,Request.Params["topicsid"]))
				{
					Common.SetActionResult("0","恭喜您！为专辑添加主题成功。");
					strNavigateUrl = "../Personal/specials/topics.aspx?specialid=" + iSpecialID;
				}
				else
				{
					Common.SetActionResult("1","对不起！为专辑添加主题失败。");
					strNavigateUrl = "../Personal/specials/topics.aspx?specialid=" + iSpecialID;
				}
				mo.Dispose();
				Response.Redirect(strNavigateUrl);
			}
			else
			{
				Common.SetActionResult("1","对不起！您还没有登录不能执行此操作，请先登录。");
				Response.Redirect("../personal/default.aspx");
			}
		}
		//
		// 从专辑中删除主题
		//
		private void Special_Topics_Delete()
		{
			if(UserOD.Current_ID > 0)
			{
				string strNavigateUrl;
				int iSpecialID = Base.toInt(Request.Params["specialid"],0);
				int iMe = UserOD.Current_ID;
				UserOD mo = new UserOD();
				// The same owner check comes before removal. Note this reads the "Topic"
				// parameter, the same name that Topics_Delete uses for its list.
				if(mo.Special_Detail(iSpecialID).GetInt("UserID") == iMe && mo.Special_Topics_Delete(iSpecialID,Request.Params["Topic"]))
				{
					Common.SetActionResult("0","恭喜您！从专辑中删除主题成功。");
					strNavigateUrl = "../Personal/specials/topics.aspx?specialid=" + iSpecialID;
				}
				else
				{
					Common.SetActionResult("1","对不起！从专辑中删除主题失败。");
					strNavigateUrl = "../Personal/specials/topics.aspx?specialid=" + iSpecialID;
				}
				mo.Dispose();
				Response.Redirect(strNavigateUrl);
			}
			else
			{
				Common.SetActionResult("1","对不起！您还没有登录不能执行此操作，请先登录。");
				Response.Redirect("../personal/default.aspx");
			}
		}
		//
		// 修改文件名
		//
		private void File_Modify()
		{
			if(UserOD.Current_ID > 0)
			{
				string strNavigateUrl;
				int iFileID = Base.toInt(Request.Params["FileID"],0);
				int iMe = UserOD.Current_ID;
				UserOD mo = new UserOD();
				// The file's UserID must match the current user before File_Modify runs; an
				// unknown FileID fails the same way a non-owner does.
				if(mo.File_Detail(iFileID).GetInt("UserID") == iMe && mo.File_Modify(iFileID,Request.Params["filename"]))
				{
					Common.SetActionResult("0","恭喜您！修改文件名成功。");
					strNavigateUrl = "../Personal/files/default.aspx";
				}
				else
				{
					Common.SetActionResult("1","对不起！修改文件名失败。");
					strNavigateUrl = "../Personal/files/default.aspx";
				}
				mo.Dispose();
				Response.Redirect(strNavigateUrl);
			}
			else
			{
				Common.SetActionResult("1","对不起！您还没有登录不能执行此操作，请先登录。");
				Response.Redirect("../personal/default.aspx");
			}
		}
		//
		//	删除选中的文件
		//
		private void Files_Delete()
		{
			if(UserOD.Current_ID > 0)
			{
				string strNavigateUrl;
				// Unlike File_Modify, there is no owner lookup here. The raw "File" value and the
				// current user id both go to UserOD.Files_Delete.
				string strFile = Request.Params["File"];
				int iMe = UserOD.Current_ID;
				UserOD mo = new UserOD();
				if(mo.Files_Delete(strFile,iMe))
				{
					Common.SetActionResult("0","恭喜您！删除选中的文件成功。");
					strNavigateUrl = "../Personal/files/default.aspx";
				}
				else
				{
					Common.SetActionResult("1","对不起！删除选中的文件失败。");
					strNavigateUrl = "../Personal/files/default.aspx";
				}
				mo.Dispose();
				Response.Redirect(strNavigateUrl);
			}
			else
			{
				// Guests on file and special actions go to the personal home page, while guests on
				// topic actions go to the topic list.
				Common.SetActionResult("1","对不起！您还没有登录不能执行此操作，请先登录。");
				Response.Redirect("../personal/default.aspx");
			}
		}
	}
}
