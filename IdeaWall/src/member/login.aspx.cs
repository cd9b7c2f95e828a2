/*
 * Prepares the member login page. It keeps the return address in the hidden prevurl field,
 * defaulting to ../personal/default.aspx when none is given. It also chooses the registration hint
 * by the onlyInvite setting, either an administrator contact message or a link to join.aspx, and
 * sets the page title.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

namespace IdeaWall.member
{
	public class login : System.Web.UI.Page
	{
		protected Label lRegister;
		protected Literal mTitle;
		protected HtmlInputHidden prevurl;

		private void Page_Load(object sender, EventArgs e) {
			// 记住返回地址
			prevurl.Value = Ideas.Base.toString(Request.Params["prevurl"], "../personal/default.aspx");

			// 判断是否与开放注册
			if (Ideas.Base.toBool(Ideas.Base.GetConfig("onlyInvite"), false))
				lRegister.Text = "还不是会员？ 请与 <a>管理员</a> 联系";
			else
				lRegister.Text = "还不是会员？ 请 <a href=\"join.aspx\">点击这里</a> 注册";

			Ideas.WI.Output_Title(mTitle, "用户登录 ");
		}

		#region Web Form Designer generated code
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
		private void InitializeComponent() {    
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion
	}
}
