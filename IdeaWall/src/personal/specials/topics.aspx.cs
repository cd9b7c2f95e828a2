/*
 * Lists the topics in one special, chosen by the specialid parameter and ordered by orderby, which
 * defaults to "PDate Desc". It loads the special's record for its name and shows that name
 * shortened by Base.GetSubString with 24 in tTitle. It keeps the special ID in a hidden field and
 * hands Special_Topic_Summary's result to WI.Output_Repeater. Unlike the other list pages, it
 * passes no stat or page labels.
 */
using System;
using System.Data;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;


using Ideas;

namespace IdeaWall.personal.specials
{
	/// <summary>
	/// 专辑主题列表
	/// </summary>
	public class topics : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.Literal				mTitle;
		protected System.Web.UI.WebControls.Label			my_nick;
		protected System.Web.UI.WebControls.Literal				tTitle;
		protected System.Web.UI.WebControls.Repeater		rTopics;
		protected System.Web.UI.WebControls.Label			dqStat;
		protected System.Web.UI.HtmlControls.HtmlInputHidden	specialid;
		protected System.Web.UI.HtmlControls.HtmlInputHidden	topicsid;
		protected System.Web.UI.HtmlControls.HtmlSelect		orderby;
		private void Page_Load(object sender, System.EventArgs e)
		{
			// 页面信息传送
			int _specialid		= Base.toInt(Request.Params["specialid"], 0);
			// The order string is passed to Special_Topic_Summary as given and echoed into the
			// orderby select.
			string _orderby		= Base.toString(Request.Params["orderby"], "PDate Desc");
			my_nick.Text		= Server.HtmlEncode(Common.GetSessionItem("Nick"));
			orderby.Value		= _orderby;

			// 页面信息输出
			UserOD	OD			= new UserOD();
			Record special		= OD.Special_Detail(_specialid);
			specialid.Value		= _specialid.ToString();
			// The shortened name goes into tTitle, while the full name is used in the page title
			// below.
			tTitle.Text			= Base.GetSubString(special.GetString("Name"), 24);
			WI.Output_Repeater(	rTopics, OD.Special_Topic_Summary(_specialid, _orderby) );
			OD.Dispose();

			// The special's full name, wrapped in Chinese quotation marks, forms the page title.
			WI.Output_Title(mTitle, "专辑“" + special.GetString("Name") + "”主题列表 ");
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
