/*
 * Prefills an invitation form for users with a PopemID of 2 or more; anyone else goes to the admin
 * login with this URL as prevurl. The title and the message name the signed-in user's Nick from
 * session and the exeAppName setting. The email box is left for the user to fill.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

namespace IdeaWall.manage.users
{
	public class invite : System.Web.UI.Page
	{
		protected HtmlTextArea temail;
		protected HtmlInputText title;
		protected HtmlTextArea content;

		private void Page_Load(object sender, EventArgs e) {
			
            Response.Buffer = true;
            Response.ExpiresAbsolute = DateTime.Now - new System.TimeSpan(1, 0, 0);
            Response.Expires = 0;
            Response.CacheControl = "no-cache";

            // 判断用户权限
            int popemID = Ideas.Base.toInt(Ideas.Common.GetSessionItem("PopemID", "0"), 0);
            if (popemID < 2) {
                Ideas.Common.SetActionResult("1", "对不起！您不具备用户管理的权限。");
                Response.Redirect(Ideas.Common.Local + "/Manage/Login.aspx?prevurl=" + Request.RawUrl.Replace("&", "|"));
                return;
            }

            title.Value = "您的朋友[" + Ideas.Common.GetSessionItem("Nick") + "]邀请您加入" + Ideas.Base.GetConfig("exeAppName");
            // The \r\n ends the greeting so the invitation sentence, indented four spaces, starts
            // on its own line in the text area.
            content.Value = "您好！\r\n";
            content.Value += "    您的朋友[" + Ideas.Common.GetSessionItem("Nick") + "]邀请您加入" + Ideas.Base.GetConfig("exeAppName");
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
