using System;
using System.Data;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

namespace IdeaWall.personal.files
{
    public class modify : System.Web.UI.Page
    {
        protected Literal mTitle;
        protected Label my_nick;
        protected HtmlInputHidden fileid;
        protected HtmlInputText filename;

        private void Page_Load(object sender, EventArgs e) {

            int fileID = Ideas.Base.toInt(Request.Params["fileid"], 0);
            my_nick.Text = Server.HtmlEncode(Ideas.Common.GetSessionItem("Nick"));
            fileid.Value = fileID.ToString();

            Ideas.UserOD user_od = new Ideas.UserOD();
            Ideas.Record f = user_od.File_Detail(fileID);
            filename.Value = f.GetString("Name");
            user_od.Dispose();

            Ideas.WI.Output_Title(mTitle, "修改文件名 ");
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
