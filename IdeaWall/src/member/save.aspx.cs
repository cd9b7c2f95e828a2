/*
 * Shows the outcome of registration by switching on the Result parameter. The two invitation error
 * results only fill the error panel. Invite_Join performs the actual sign-up through Ideas.UserOD:
 * it checks for a duplicate email in open mode, or checks invitation validity in invitation-only
 * mode, and then calls User_Join with the posted fields. Any other Result value, including none,
 * leaves both panels untouched and only sets the title.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

namespace IdeaWall.member
{
	public class save : System.Web.UI.Page
	{
		protected Label l_success;
		protected Panel p_success;
		protected Label l_error;
		protected Label l_tip;
		protected Literal mTitle;
		protected Panel p_error;

		private void Page_Load(object sender, EventArgs e) {

            // join.aspx redirects here with Invite_Null or Invite_Validate, and this page
            // redirects to itself with one of them when the invitation check fails at join time.
            switch (Request.Params["Result"]) {
                case "Invite_Validate":
                    l_error.Text = "对不起！您使用的邀请函已经被使用。";
                    l_tip.Text = "您可以与 <font style='color:#0063DC'>service@invite.example</font> 联系，获取新的邀请函。";
                    p_error.Visible = true;
                    break;
                case "Invite_Null":
                    l_error.Text = "对不起！您使用的邀请函无效。";
                    l_tip.Text = "您可以与 <font style='color:#0063DC'>service@invite.example</font> 联系，获取新的邀请函。";
                    p_error.Visible = true;
                    break;
                case "Invite_Join":

                    // 判断是否与开放注册
                    bool OnlyInvite = Ideas.Base.toBool(Ideas.Base.GetConfig("onlyInvite"), false);

                    Ideas.UserOD user_od = new Ideas.UserOD();
                    // The duplicate email check runs only in open mode; invitation mode goes
                    // straight to the invitation check.
                    if ((!OnlyInvite) && user_od.User_Email_Exists(Request.Params["email"])) {
                        l_error.Text = "对不起！新用户注册失败，您使用的电子信箱已被注册。";
                        p_error.Visible = true;
                    } else if (OnlyInvite && !user_od.User_Invite_Validate(Request.Params["email"], Request.Params["code"])) {
                        // Existence decides the redirect target: a known but used invitation gives
                        // Invite_Validate, and an unknown one gives Invite_Null.
                        bool invite_exists = user_od.User_Invite_Exists(Request.Params["email"], Request.Params["code"]);
                        // Disposed before redirecting because Response.Redirect ends the response,
                        // so the Dispose after the if chain would not run on this path.
                        user_od.Dispose();
                        Response.Redirect("save.aspx?Result=" + (invite_exists ? "Invite_Validate" : "Invite_Null"));
                    } else if (user_od.User_Join(Request.Params["email"], Request.Params["password"], Request.Params["nick"], Ideas.Base.toInt(Request.Params["sex"], 0), Request.Params["birthday"])) {
                        // The email and nickname are HTML-encoded because they are inserted into
                        // the label's markup.
                        l_success.Text = "恭喜您！新用户注册成功，您的用户名为：<font color='#000000'>" + HttpUtility.HtmlEncode(Request.Params["email"]) + "</font> 昵称为：<font color='#000000'>" + HttpUtility.HtmlEncode(Request.Params["nick"]) + "</font>";
                        p_success.Visible = true;
                    } else {
                        l_error.Text = "对不起！新用户注册失败，发生未知错误。";
                        p_error.Visible = true;
                    }
                    user_od.Dispose();
                    break;
            }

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
