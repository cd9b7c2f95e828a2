/*
 * Answers AJAX requests for small HTML fragments. Page_Load turns off caching, hides all four
 * output panels, then sends the Command parameter to one handler. That handler makes only its own
 * panel visible and fills it. Each handler reads its request parameters and gets data from a new
 * WebOD, which it disposes afterwards. It then either sets the public u_* fields for page
 * data-binding, writes InnerHtml, or binds a DataList. A missing or unknown Command leaves every
 * panel hidden, so the response is an essentially empty page.
 */
namespace IdeaWall.service
{
	using System;
	using System.Collections;
	using System.ComponentModel;
	using System.Data;
	using System.Drawing;
	using System.Web;
	using Ideas;
	using IdeaUpload;
	using System.Web.SessionState;
	using System.Web.UI;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
/// <summary>
/// Ajax_Action 的摘要说明。
/// </summary>
public class Ajax_Action : System.Web.UI.Page
{
	protected System.Web.UI.HtmlControls.HtmlGenericControl uCard;
	/// <summary>
	/// The markup's binding expressions read these fields, and only User_Card fills them, just
	/// before this.DataBind().
	/// </summary>
	public string u_ID, u_Nick, u_Sex, u_Age, u_Last, u_Grade, u_Popem, u_Post, u_Reply, u_Header, u_Mood;
	
	protected System.Web.UI.HtmlControls.HtmlGenericControl mRecvs;
	protected System.Web.UI.WebControls.DataList rUserlist, rTopiclist;
	protected System.Web.UI.HtmlControls.HtmlGenericControl sTopics;
	protected System.Web.UI.HtmlControls.HtmlGenericControl sGrade;
	
	private void Page_Load(object sender, System.EventArgs e)
	{
		// 在此处放置用户代码以初始化页面
		Response.Buffer=true;
		// An expiry one hour in the past, with Expires=0 and no-cache, makes the browser ask again
		// for every AJAX call instead of reusing an old fragment.
		Response.ExpiresAbsolute=DateTime.Now-new TimeSpan(1,0,0);
		Response.Expires=0;
		Response.CacheControl ="no-cache";
		
		// Every panel starts hidden, so only the panel revealed by the chosen handler is rendered.
		this.uCard.Visible=false;
		this.sGrade.Visible=false;
		this.mRecvs.Visible=false;
		this.sTopics.Visible=false;
		
		switch(Request.Params["Command"])
		{
			case "User_Card":
				this.User_Card();
				break;

			case "Sort_Grade_Info":
				this.Sort_Grade_Info();
				break;

			case "Message_Search_User":
				this.Message_Search_User();
				break;

			case "Special_Search_Topic":
				this.Special_Search_Topic();
				break;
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

	private void User_Card()
	{
		this.uCard.Visible=true;
		// A missing or non-numeric userid falls back to 0 through Base.toInt's default.
		int UserID=Base.toInt(Request.Params["userid"],0);
		
		Ideas.WebOD webOD = new WebOD();
		Ideas.Record rd=webOD.User_Detail(UserID);

		// The fallback avatar depends on the Sex value, so Sex 1 gives noheader_1.gif. It is used
		// only when the record has no Header.
		string Virtual_Path=(Ideas.Common.Local+"/images/noheader_"+rd.GetInt("Sex")+".gif");
		
		u_ID=rd.GetString("ID");
		u_Nick=rd.GetString("Nick","匿名");
		u_Sex=(rd.GetInt("Sex",0)==1?"女士":"男士");
		DateTime b=rd.GetDateTime("Birthday");
		// Age is the difference in years, minus one if this year's birthday is still ahead. For
		// example, someone born in June and checked in March, 24 calendar years later, gets 24 - 1
		// = 23.
		u_Age=(DateTime.Now.Year-b.Year-(b.AddYears(DateTime.Now.Year-b.Year)>DateTime.Now ? 1 : 0)).ToString();
		u_Last=rd.GetString("Last");
		u_Grade=rd.GetString("Grade");
		
		// Only PopemID 1 and 2 map to administrator labels; any other value, including a missing
		// one, maps to the ordinary-user label.
		switch(rd.GetInt("PopemID"))
		{
			case 1:
				u_Popem="普通管理员";
				break;
            
			case 2:
				u_Popem="系统管理员";
				break;

			default:
				u_Popem="普通用户";
				break;
		}

		u_Post=rd.GetString("Post");
		u_Reply=rd.GetString("Reply");
		u_Mood=rd.GetString("Mood");
        
		u_Header="<img src=\""+rd.GetString("Header",Virtual_Path)+"\">";
		

		webOD.Dispose();
		
		// Page-level DataBind evaluates the bindings that read the u_* fields, so it has to come
		// after every one of them is assigned.
		this.DataBind();
	}
	
	private void Sort_Grade_Info()
	{
		this.sGrade.Visible=true;
		int SortID=Base.toInt(Request.Params["sortid"],0);
		Ideas.WebOD webOD = new WebOD();
		DataTable dt=webOD.Sort_Grade(SortID);
		webOD.Dispose();

		// A SortID of 0, from an absent or invalid sortid, means no category is chosen, and the
		// user is shown a prompt.
		if(SortID>0)
		{
			if(dt.Rows.Count==0)
			{
				sGrade.InnerHtml="此分类中的主题所有用户都可阅读";
			}
			else
			{
				sGrade.InnerHtml="此分类中的主题仅可被“";
				// A comma follows each group name, including the last. Rows A and B therefore
				// produce "A,B," before the closing text.
				for(int i=0;i<dt.Rows.Count;i++)
				{
					sGrade.InnerHtml+=dt.Rows[i]["Name"]+",";
				}
				sGrade.InnerHtml+="”分组用户阅读";
			}
		}
		else
		{
			sGrade.InnerHtml="请选择主题所属的分类";
		}
	}
	
	private void Message_Search_User()
	{
		int GradeID=Base.toInt(Request.Params["gradeid"],0);
		string SearchKey=Base.toString(Request.Params["searchkey"],"").Trim();
		
		this.mRecvs.Visible=true;
		Ideas.WebOD webOD = new WebOD();
		DataTable dt=webOD.User_Summary(GradeID,SearchKey);
		// When there are no rows, a warning is written into the panel instead of binding
		// rUserlist.
		if(dt.Rows.Count>0)
		{
			this.rUserlist.DataSource=dt;
			this.rUserlist.DataBind();
		}
		else
		{
			this.mRecvs.InnerHtml="<div class='bar_warning'>没有符合条件的用户</div>";
		}
		
		webOD.Dispose();
	}
	
	private void Special_Search_Topic()
	{
		int SortID=Base.toInt(Request.Params["sortid"],0);
		string SearchKey=Base.toString(Request.Params["searchkey"],"").Trim();
		
		this.sTopics.Visible=true;
		Ideas.WebOD webOD = new WebOD();
		// Topics are filtered by search key, category and the current user's ID, and listed with
		// the newest PDate first.
		DataTable dt=webOD.User_Topics_Summary(SearchKey,SortID,UserOD.Current_ID,"PDate Desc");
		if(dt.Rows.Count>0)
		{
			this.rTopiclist.DataSource=dt;
			this.rTopiclist.DataBind();
		}
		else
		{
			this.sTopics.InnerHtml="<div class='bar_warning'>没有符合条件的主题</div>";
		}
		
		webOD.Dispose();
	}
}
}
