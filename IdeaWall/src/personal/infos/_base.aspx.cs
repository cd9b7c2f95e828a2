/*
 * Fills the basic-profile form for the signed-in user. It shows the HTML-encoded session nickname,
 * then loads the user's record by Current_ID and copies nickname, sex, birthday, grade, mood and
 * avatar into the inputs. The avatar falls back to a sex-specific default image when the record
 * has no Header value.
 */
using System;
using System.Data;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

using Ideas;

namespace IdeaWall.personal.infos
{
	/// <summary>
	/// 基本信息修改
	/// </summary>
	public class _base : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.Label			my_nick;
		protected System.Web.UI.HtmlControls.HtmlInputText	nick;
		protected System.Web.UI.HtmlControls.HtmlInputRadioButton	sex0;
		protected System.Web.UI.HtmlControls.HtmlInputRadioButton	sex1;
		protected System.Web.UI.HtmlControls.HtmlInputText	birthday;
		protected System.Web.UI.WebControls.Label			lGradeName;
		protected System.Web.UI.HtmlControls.HtmlImage preview;
		protected System.Web.UI.HtmlControls.HtmlInputFile header;
		protected System.Web.UI.WebControls.Literal				mTitle;
		protected System.Web.UI.HtmlControls.HtmlInputText	mood;
		private void Page_Load(object sender, System.EventArgs e)
		{
			// 页面信息传送
			my_nick.Text		= Server.HtmlEncode(Common.GetSessionItem("Nick"));
			
			// 页面信息输出
			UserOD UserOD		= new UserOD();
			// The local variable named UserOD shares its type's name, and C# still resolves
			// UserOD.Current_ID to the static member of the type.
			Record user			= UserOD.User_Detail_By_ID(UserOD.Current_ID);

			// Sex 1, for example, gives ../../images/noheader_1.gif, a path two folders above this
			// page.
			string _noheader	= "../../images/noheader_"+user.GetInt("Sex")+".gif";
			nick.Value			= user.GetString("Nick");
			// Only 0 and 1 check a radio button; any other Sex value leaves both unchecked.
			sex0.Checked		= (user.GetInt("Sex") == 0);
			sex1.Checked		= (user.GetInt("Sex") == 1);
			// ToShortDateString formats with the server's current culture, so the text shown
			// depends on that setting.
			birthday.Value		= user.GetDateTime("Birthday").ToShortDateString();
			lGradeName.Text		= user.GetString("Grade");
			mood.Value			= user.GetString("Mood");
			preview.Src			= user.GetString("Header", _noheader);

			// 释放资源
			UserOD.Dispose();


			WI.Output_Title(mTitle, "修改基本信息 ");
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
