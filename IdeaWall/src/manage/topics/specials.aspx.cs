/*
 * Lists specials for the management area, optionally restricted to one user and filtered by a
 * search key and sort order. Page_Load reads the query parameters and echoes them into the hidden
 * and form fields so the next request keeps the same filter. It then asks Ideas.SystemOD for a
 * summary query and binds that query's records to the DataList. The count and paging markup come
 * from the same query object, and the SystemOD instance is disposed in a finally block even when a
 * lookup throws.
 */
using System;
using System.Data;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

namespace IdeaWall.manage.topics {
    public class specials : System.Web.UI.Page {
        protected Label sNick;
        protected HtmlInputHidden userid;
        protected HtmlInputHidden specialid;
        protected HtmlInputHidden pageid;
        protected HtmlSelect orderby;
        protected HtmlInputText searchkey;
        protected HtmlGenericControl lStat;
        protected DataList d_Specials;
        protected HtmlGenericControl lPage;

        private void Page_Load(object sender, EventArgs e) {

            // Buffering, an absolute expiry one hour in the past and no-cache headers stop
            // browsers and proxies from showing a stale list after edits.
            Response.Buffer = true;
            Response.ExpiresAbsolute = DateTime.Now - new System.TimeSpan(1, 0, 0);
            Response.Expires = 0;
            Response.CacheControl = "no-cache";

            // 获取参数
            int userID = Ideas.Base.toInt(Request.Params["userid"], 0);
            // A missing search key becomes an empty string with surrounding spaces trimmed, and a
            // missing orderby becomes "Date Desc"; both are passed to Special_Summary unchanged.
            string searchKey = Ideas.Base.toString(Request.Params["searchkey"], "").Trim();
            string orderBy = Ideas.Base.toString(Request.Params["orderby"], "Date Desc");
            // A missing pageid falls back to 1, and that value only goes into the hidden field;
            // Special_Summary is never given a page number here.
            pageid.Value = Ideas.Base.toInt(Request.Params["pageid"], 1).ToString();
            searchkey.Value = searchKey;
            orderby.Value = orderBy;

            Ideas.SystemOD sys_od = new Ideas.SystemOD();
            try {

            // 获得专辑列表
            if (userID > 0) {
                Ideas.Record user = sys_od.User_Detail(userID);
                // The nickname is HTML-encoded because it is concatenated straight into the label
                // text.
                sNick.Text = "用户“" + Server.HtmlEncode(user.GetString("Nick")) + "”：";
                userid.Value = userID.ToString();
            }
            // The fixed 15 is passed together with the search key, user id and sort order; the
            // returned query supplies Records, RecordCount and Pages for the three outputs below.
            Ideas.DataQuery query = sys_od.Special_Summary(searchKey, userID, 15, orderBy);
            d_Specials.DataSource = query.Records;
            d_Specials.DataBind();

            lStat.InnerHtml = "共有 " + query.RecordCount + " 个专辑";
            lPage.InnerHtml = Ideas.OleDB._op(query.Pages);

            } finally {
            sys_od.Dispose();
            }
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
