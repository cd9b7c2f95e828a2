/*
 * Shows one topic with its replies and enforces who may read it. Topic_Visited loads the topic and
 * Sort_Detail its category, filling headings, author and category links, date, content, tags,
 * counters and manage links before the replies bind into rReplys. The reply area follows the
 * JVisit flag and login state; the login link carries RawUrl with & turned into | so it stays one
 * prevurl value. Three checks then run in order: topic found, login when JLogin is 1, and read
 * permission for the user's grade.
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

	public class topic_detail : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.Label gSort;
		protected System.Web.UI.WebControls.Label gTitle;
		protected System.Web.UI.WebControls.Label dAuthor;
		protected System.Web.UI.WebControls.Label dPDate;
		protected System.Web.UI.WebControls.Label dSort;
		protected System.Web.UI.WebControls.Label dContent;
		protected System.Web.UI.WebControls.Label dTags;
		protected System.Web.UI.WebControls.Label dVisit;
		protected System.Web.UI.WebControls.Label dJugde;
		protected System.Web.UI.WebControls.Repeater rReplys;
		protected System.Web.UI.WebControls.Label dGrade;
		protected System.Web.UI.HtmlControls.HtmlInputHidden topicid;
		protected System.Web.UI.HtmlControls.HtmlInputFile affix;
		protected System.Web.UI.WebControls.Label dReply;
		protected System.Web.UI.HtmlControls.HtmlGenericControl pReply;
		protected System.Web.UI.HtmlControls.HtmlInputHidden title;
		protected System.Web.UI.HtmlControls.HtmlInputHidden quiteid;
		protected System.Web.UI.WebControls.Repeater rAffixs;
		protected System.Web.UI.WebControls.Label dManage;
		protected System.Web.UI.WebControls.Label dqStat;
		protected System.Web.UI.WebControls.Label dqPage;
		protected System.Web.UI.WebControls.Repeater rUserNews;
		protected System.Web.UI.WebControls.Repeater rTopicHot;
		protected System.Web.UI.WebControls.Repeater rTopicNews;
		protected System.Web.UI.WebControls.Literal mTitle;
		protected System.Web.UI.WebControls.Label hTitle;
	
		#region Web Form Designer generated code
		/// <summary>
		/// Page_Load is attached to Load only by InitializeComponent.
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
			// 当前用户
			int currUserID = UserOD.Current_ID;

			// 0 is the default given to toInt, and any value of 0 or less is turned away by the
			// not-found check further down.
			int vTopicID = Base.toInt(Request.Params["TopicID"], 0);
			//
			WebOD wod = new WebOD();
			// 主题
			Record rTopic = wod.Topic_Visited(vTopicID);

			// 分类
			Record rSort = wod.Sort_Detail(rTopic.GetInt("SortID"));

			// 页面内容
			gSort.Text = wod.Sort_Path_Link(rSort.GetString("IDPath"), rSort.GetString("NamePath"));
			gTitle.Text = Server.HtmlEncode(rTopic.GetString("Title"));
			// The attachment icon is prefixed only when ACount is not 0. Title_Html is inserted as
			// stored, while gTitle above uses the encoded Title.
			hTitle.Text = (rTopic.GetInt("ACount") == 0 ? "" : "<img src=\"../images/icon_affix.gif\" align=\"absmiddle\">") + " " + rTopic.GetString("Title_Html");
			dAuthor.Text = "<a id=\"ulink_111\" href=\"../users/u," + rTopic.GetString("UserID") + ".aspx\" target=\"_blank\" onmouseover=\"show_user_card(111, " + rTopic.GetString("UserID") + ", '..');\" onmouseout=\"hide_user_card(111, " + rTopic.GetString("UserID") + ");\">" + Server.HtmlEncode(rTopic.GetString("Nick")) + "</a>";
			dSort.Text = "<a href=\"../topics/sort," + rTopic.GetString("SortID") + ".aspx\" target=\"_blank\">" + rTopic.GetString("Sort") + "</a>";
			dPDate.Text = WI.Trans_Topic_Date(rTopic.GetDateTime("PDate"));
			dContent.Text = rTopic.GetString("Content");
			dTags.Text = WI.Trans_Topic_Tags(rTopic.GetString("Tags"));
			dVisit.Text = rTopic.GetString("VCount");
			dReply.Text = "<a href=\"#reply\">我要回复(" + rTopic.GetString("RCount") + ")</a>";
			dJugde.Text = "<a href=\"javascript:do_topic_jugde(" + vTopicID + ");\">我要推荐(" + rTopic.GetString("JCount") + ")</a>";
			dManage.Text = WI.Trans_Topic_Manage(rTopic.GetInt("UserID"), rTopic.GetInt("ParentID"), vTopicID);
			// 主题回复
			WI.Output_Repeater(rReplys, wod.Topic_Detail(vTopicID, 12), dqStat, dqPage);
			// 回复表单。

			if (rTopic.GetInt("JVisit") == 1)
				pReply.InnerHtml = "<div class=\"bar_warning\"> 此主题禁止回复！</div>";
			else if (currUserID > 0)
				topicid.Value = vTopicID.ToString();
			else
				pReply.InnerHtml = "<div class=\"bar_warning\"> 回复主题之前，请先<a href=\"../member/login.aspx?prevurl=" + Request.RawUrl.Replace("&", "|") + "\">登录</a> </div>";

			// 主题分级
			int vGradeID = UserOD.Current_Grade_ID;
			// 查看级别
			int vJLogin = rTopic.GetInt("JLogin");
			// 不存在此主题
			if (vTopicID <= 0 || rTopic.GetInt("ID") <= 0)
			{
				// Reached when TopicID is 0 or less, or when the loaded record has no positive ID.
				Common.SetActionResult("1", "对不起！未找到此主题，或者主题已被删除。");
				// Dispose is called before each redirect because Response.Redirect ends the
				// request by default, so the Dispose near the end is not reached on these paths.
				wod.Dispose();
				Response.Redirect("../Topics/Default.aspx");
			}
			// 未登录禁止进入
			if (vJLogin == 1 && currUserID <= 0)
			{
				// Reached only when JLogin is 1 and no user is logged in; the redirect goes to the
				// topic's category page.
				Common.SetActionResult("1", "对不起！此主题必须登录后才可浏览，您还没有登录。");
				wod.Dispose();
				Response.Redirect("../Topics/Sort," + rTopic.GetInt("SortID") + ".aspx");
			}
			// 检测权限
			if (!wod.Sort_Read_Popem(vTopicID, vGradeID))
			{
				// Sort_Read_Popem gets the topic ID and the current user's grade ID; a false
				// result sends the user to the category page.
				Common.SetActionResult("1", "对不起！您没有阅读此主题的权限。");
				wod.Dispose();
				Response.Redirect("../Topics/Sort," + rTopic.GetInt("SortID") + ".aspx");
			}
			
			// Reached only when none of the three checks redirected.
			wod.Dispose();
			// 标题
			WI.Output_Title(mTitle, rTopic.GetString("Title") + " ");
		}
		
	}
}
