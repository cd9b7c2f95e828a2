/*
 * Lists the signed-in user's uploaded files. The orderby value (default "Date Desc") and the
 * searchkey value (default empty) are echoed back into the form. File_Summary gets them with the
 * current user's ID, and Output_Repeater fills rFiles and the stat and pager labels from the
 * result.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

namespace IdeaWall.personal.files
{
    public class _default : System.Web.UI.Page
    {
        protected Literal mTitle;
        protected Label my_nick;
        protected Label dqStat;
        protected Label dqPage;
        protected HtmlSelect orderby;
        protected Repeater r;
        protected Repeater rFiles;
        protected HtmlInputText searchkey;

        private void Page_Load(object sender, EventArgs e) {

            // 获取参数
            string orderBy = Ideas.Base.toString(Request.Params["orderby"], "Date Desc");
            // The key is trimmed, so surrounding spaces are neither sent to File_Summary nor shown
            // back in the box.
            string searchKey = Ideas.Base.toString(Request.Params["searchkey"], "").Trim();
            // The nick comes from session and is HTML-encoded before it goes into the label.
            my_nick.Text = Server.HtmlEncode(Ideas.Common.GetSessionItem("Nick"));
            searchkey.Value = searchKey;
            orderby.Value = orderBy;

            Ideas.UserOD user_od = new Ideas.UserOD();
            Ideas.DataQuery query;

            // 获取用户上传的文件
            query = user_od.File_Summary(searchKey, Ideas.UserOD.Current_ID, orderBy, 15);
            Ideas.WI.Output_Repeater(rFiles, query, dqStat, dqPage);
            // The UserOD is disposed only after Output_Repeater has rendered the query.
            user_od.Dispose();          

            Ideas.WI.Output_Title(mTitle, "我上传的文件 ");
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
