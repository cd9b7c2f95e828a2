/*
 * Password recovery. Page_Load looks up the account by the posted email through UserOD. If one
 * exists, it decrypts the stored password, removes trailing NUL characters and mails it to the
 * address on record. It then shows the success or the error panel, and fills the page title in
 * both cases.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

namespace IdeaWall.member
{
    public class send : System.Web.UI.Page
    {
        protected Label l_success;
        protected Panel p_success;
        protected Label l_error;
        protected Literal mTitle;
        protected Panel p_error;

        private void Page_Load(object sender, EventArgs e) {

            // 判断用户帐号是否存在
            Ideas.UserOD user_od = new Ideas.UserOD();
            Ideas.Record user = user_od.User_Detail_By_Email(Request.Params["email"]);

            // An ID of 0 means no account was found for that email.
            if (user.GetInt("ID") > 0) {
                // TrimEnd drops the '\0' characters left at the end of the decrypted text.
                string password = new Ideas.Encrypt().DecryptString(user.GetString("Password")).TrimEnd('\0');
                Ideas.SMTPMail.SendMail(user.GetString("Email"), "找回丢失的密码", "您的密码为：" + HttpUtility.HtmlEncode(password));
                // The posted email is HTML-encoded before being echoed on the page.
                l_success.Text = "恭喜您！找回丢失的密码成功，您的密码已经发送至您注册时填写的电子邮箱帐号：" + HttpUtility.HtmlEncode(Request.Params["email"]) + "，请及时查收。";
                p_success.Visible = true;
            } else {
                l_error.Text = "对不起！您输入的电子邮箱帐号不存在。";
                p_error.Visible = true;
            }
            user_od.Dispose();

            Ideas.WI.Output_Title(mTitle, "找回丢失的密码 ");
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
