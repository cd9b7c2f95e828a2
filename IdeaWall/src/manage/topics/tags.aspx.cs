/*
 * Shows the recommended tags in the management area. Page_Load disables caching and records the
 * requested page number in a hidden field. It then fetches a tag summary from Ideas.SystemOD and
 * binds the records to the DataList. Finally it writes the count and paging markup and disposes
 * the SystemOD.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

namespace IdeaWall.manage.topics {
    public class tags : System.Web.UI.Page {
        protected HtmlInputHidden pageid;
        protected HtmlInputText searchkey;
        protected HtmlGenericControl lStat;
        protected DataList d_Tags;
        protected HtmlInputHidden tagid;
        protected HtmlGenericControl lPage;

        private void Page_Load(object sender, EventArgs e) {

            Response.Buffer = true;
            Response.ExpiresAbsolute = DateTime.Now - new System.TimeSpan(1, 0, 0);
            Response.Expires = 0;
            Response.CacheControl = "no-cache";

            // pageid defaults to 1 and is only echoed into the hidden field; Tag_Summary does not
            // receive it.
            pageid.Value = Ideas.Base.toInt(Request.Params["pageid"], 1).ToString();

            Ideas.SystemOD sys_od = new Ideas.SystemOD();

            // The argument 48 is fixed. Records feeds the list, while RecordCount and Pages feed
            // the two labels below.
            Ideas.DataQuery query = sys_od.Tag_Summary(48);  // 获得推荐标签            
            d_Tags.DataSource = query.Records;
            d_Tags.DataBind();

            lStat.InnerHtml = "共推荐 " + query.RecordCount + " 个标签";
            lPage.InnerHtml = Ideas.OleDB._op(query.Pages);

            sys_od.Dispose();
        }

        #region Web Form Designer generated code
        override protected void OnInit(EventArgs e) {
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
