/*
 * Shows the registration form and gates it on invitations when the onlyInvite setting is on.
 * Page_Load reads the email and code, asks Ideas.UserOD whether that invitation exists and is
 * still valid, and in invitation-only mode redirects to save.aspx with an error result if either
 * check fails. Otherwise it pre-fills the email, the code and a suggested nickname, then sets the
 * title.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

namespace IdeaWall.member
{
	public class join : System.Web.UI.Page
	{
		protected HtmlInputHidden Code;
		protected HtmlInputText nick;
		protected HtmlInputText birthday;
		protected Label lRegister;
		protected Literal mTitle;
		protected HtmlInputText email;

		private void Page_Load(object sender, EventArgs e) {

            Response.Buffer = true;
            Response.ExpiresAbsolute = DateTime.Now - new System.TimeSpan(1, 0, 0);
            Response.Expires = 0;
            Response.CacheControl = "no-cache";

            // 获取待注册的电子邮箱和邀请码
            string email = Request.Params["email"];
            string code = Request.Params["code"];

            Ideas.UserOD user_od = new Ideas.UserOD();
            // Both invitation checks run even in open mode, but their results matter only when
            // OnlyInvite is true.
            bool invite_exists = user_od.User_Invite_Exists(email, code);
            bool invite_validate = user_od.User_Invite_Validate(email, code);
            // 判断是否与开放注册
            bool OnlyInvite = Ideas.Base.toBool(Ideas.Base.GetConfig("onlyInvite"), false);
            user_od.Dispose();

            // 必需获得邀请参数并在库中有相应的邀请记录，且该邀请码尚未被使用，方可注册
            if ((!invite_exists) && OnlyInvite) {
                // Existence is tested before validity, so an unknown invitation reports
                // Invite_Null rather than Invite_Validate.
                Response.Redirect("save.aspx?Result=Invite_Null");
                return;
            } else if ((!invite_validate) && OnlyInvite) {
                Response.Redirect("save.aspx?Result=Invite_Validate");
                return;
            }

            // In invitation mode the email input is made read-only, which keeps the form on the
            // invited address.
            if (OnlyInvite) this.email.Attributes.Add("Readonly", "true");
            this.email.Value = Request.Params["email"];
            this.Code.Value = Request.Params["code"];
            nick.Value = user_od.User_Email_To_Nick(Request.Params["email"]);

            Ideas.WI.Output_Title(mTitle, "新用户注册 ");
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
