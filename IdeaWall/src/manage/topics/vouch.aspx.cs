/*
 * Lists recommended specials for the management area. Page_Load disables caching and echoes the
 * sort order and page number into form fields so the next request keeps them. It then binds
 * whatever Special_Vouch_Summary returns for that order to the DataList and disposes the SystemOD.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

namespace IdeaWall.manage.topics {
    public class vouch : System.Web.UI.Page {
        protected DataList d_Specials;
        protected HtmlInputHidden userid;
        protected HtmlInputHidden specialid;
        protected HtmlInputHidden pageid;
        protected HtmlSelect orderby;

        private void Page_Load(object sender, EventArgs e) {

            Response.Buffer = true;
            Response.ExpiresAbsolute = DateTime.Now - new System.TimeSpan(1, 0, 0);
            Response.Expires = 0;
            Response.CacheControl = "no-cache";

            // 获取参数
            string orderBy = Ideas.Base.toString(Request.Params["orderby"], "Date Desc");
            // pageid defaults to 1 and only reaches the hidden field. The summary call takes just
            // the sort order, which defaults to "Date Desc", so no page number is passed here.
            pageid.Value = Ideas.Base.toInt(Request.Params["pageid"], 1).ToString();
            orderby.Value = orderBy;

            Ideas.SystemOD sys_od = new Ideas.SystemOD();

            // 获得专辑列表
            d_Specials.DataSource = sys_od.Special_Vouch_Summary(orderBy);
            d_Specials.DataBind();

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
