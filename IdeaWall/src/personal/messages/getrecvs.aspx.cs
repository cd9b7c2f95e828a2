/*
 * Fills the gradeid select with the groups from Grade_Summary, showing Name and submitting ID, and
 * sets the title of the recipient picker.
 */
using System;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

using Ideas;

namespace IdeaWall.personal.messages
{
	/// <summary>
	/// 获取收件人
	/// </summary>
	public class getrecvs : System.Web.UI.Page
	{
		protected System.Web.UI.HtmlControls.HtmlSelect		gradeid;
		protected System.Web.UI.WebControls.Literal				mTitle;
		private void Page_Load(object sender, System.EventArgs e)
		{
			// 页面信息输出
			UserOD	OD			= new UserOD();
			gradeid.DataSource	= OD.Grade_Summary();
			gradeid.DataTextField	= "Name";
			gradeid.DataValueField	= "ID";
			gradeid.DataBind();
			// The prompt is inserted after DataBind, because binding rebuilds the item list. Its
			// empty value lets a posted form tell that no group was chosen.
			gradeid.Items.Insert(0, new ListItem(" -- 选择用户分组", ""));
			OD.Dispose();


			WI.Output_Title(mTitle, "选择收件人 ");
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
