/*
 * Prepares the form for a complaint or a deletion on one topic. It loads the topic, fills the
 * headings, title and hidden fields, and decides through isReturn whether the user may go on. When
 * isReturn stays true, the message is stored with Common.SetActionResult and the user is
 * redirected to the topic's detail page; otherwise the form renders.
 */
namespace IdeaWall.topics
{
	using System;
	using System.Data;
	using System.Web;
	using System.Web.SessionState;
	using System.Web.UI;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using Ideas;

	public class topic_action : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.Repeater rUserNews;
		protected System.Web.UI.WebControls.Repeater rTopicHot;
		protected System.Web.UI.WebControls.Repeater rTopicNews;
		protected System.Web.UI.WebControls.Label gAction;
		protected System.Web.UI.HtmlControls.HtmlInputHidden topicid;
		protected System.Web.UI.WebControls.Label tTitle;
		protected System.Web.UI.HtmlControls.HtmlInputHidden Command;
		protected System.Web.UI.WebControls.Literal mTitle;
		protected System.Web.UI.WebControls.Label hAction;
	
		#region Web Form Designer generated code
		/// <summary>
		/// Page_Load is wired to Load only by InitializeComponent.
		/// </summary>
		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: This call is required by the ASP.NET Web Form Designer.
			//
			InitializeComponent();
			base.OnInit(e);
		}
		
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion

		private void Page_Load(object sender, System.EventArgs e)
		{
			// 初始化对象
			WebOD wod = new WebOD();
			// 有否操作权限
			bool isReturn = true;
			// 返回消息
			string Message = "";
			// 当前用户
			int currUserID = UserOD.Current_ID;
			// PopemID is read from the session with "0" as default; any value above 0 lets a user
			// delete topics written by others.
			int popemID = Base.toInt(Common.GetSessionItem("PopemID", "0"), 0);

			//
			int vTopicID = Base.toInt(Request.Params["TopicID"], 0);
			//
			Record rTopic = wod.Topic_Detail(vTopicID);

			//	============================================================
			//	主题举报
			//	============================================================
			if (Request.Params["Command"] == "Complaint")
			{
				hAction.Text = "主题举报";
				gAction.Text = "主题举报";
				// 隐藏域
				Command.Value = "Topic_Complaint";
				topicid.Value = vTopicID.ToString();
				// 主题标题
				tTitle.Text = Server.HtmlEncode(rTopic.GetString("Title"));

				// Reporting goes ahead only when three things hold: a logged-in user (ID above 0),
				// a loaded topic (ID above 0), and no recorded 删除 action on it. Each failing level
				// sets its own message and leaves isReturn true.
				if (currUserID > 0)
					if (rTopic.GetInt("ID") > 0)
						if (wod.Topic_Action_Exists(rTopic.GetInt("ID"), (int)Ideas.Enum.Topic_Action.删除))
						{
							isReturn = true;
							Message = "对不起，此主题已被放入回收站，无法执行举报操作。";
						}
						else isReturn = false;
					else
					{
						isReturn = true;
						Message = "对不起，此主题不存在或已被删除，无法执行此操作。";
					}
				else
				{
					isReturn = true;
					Message = "对不起，请先登录再举报主题。";
				}
				
				// 页面标题
				WI.Output_Title(mTitle, "主题举报 ");
			}
			//	============================================================
			//	删除主题
			//	============================================================
			else if(Request.Params["Command"] == "Delete")
			{
				hAction.Text = "删除主题";
				gAction.Text = "删除主题";
				// 隐藏域
				Command.Value = "Topic_Delete";
				topicid.Value = vTopicID.ToString();
				// 主题标题
				tTitle.Text = Server.HtmlEncode(rTopic.GetString("Title"));

				// 是否管理或主题作者
				if (rTopic.GetInt("ID") > 0)
					if (currUserID != rTopic.GetInt("UserID") && popemID <= 0)
					{
						// Reached when the user is neither the author nor has PopemID above 0. For
						// example, user 8 with PopemID 0 on a topic by user 5 lands here, while
						// user 5, or any user with PopemID 1, goes on to the form.
						isReturn = true;
						Message = "对不起，您没有权限执行此操作。";
					}
					else isReturn = false;
				else
				{
					isReturn = true;
					Message = "对不起，此主题不存在或已被删除，无法执行此操作。";
				}

				// 页面标题
				WI.Output_Title(mTitle, "删除主题 ");
			}
			//	============================================================
			//	未定义的操作
			//	============================================================
			else
			{
				// Any other Command, including none, ends in the redirect. That redirect targets
				// the topic's ParentID, or TopicID itself when ParentID is 0; for example, reply
				// 42 with ParentID 7 returns to topic=7.
				Message = "未知操作符号，无法继续。";
				isReturn = true;
				// 页面标题
				WI.Output_Title(mTitle, "未知操作 ");
			}
			// 释放对象
			wod.Dispose();
			// 返回上一页
			if (isReturn)
			{
				// 父级ID
				int pTopicID = rTopic.GetInt("ParentID") == 0 ? vTopicID : rTopic.GetInt("ParentID"); ;
				//设置参数
				Common.SetActionResult("1", Message);
				//跳转页面
				Response.Redirect("../topics/topic_detail.aspx?topicid=" + pTopicID);
			}
		}
		
	}
}
