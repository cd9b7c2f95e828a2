/*
 * Fills the management topic edit form from the stored topic. Page_Load copies the list navigation
 * parameters into hidden fields so they survive the form post. It then loads the topic record
 * through Ideas.SystemOD and maps each column onto its input control. The sort dropdown is bound
 * from Sort_Summary after FormatSorts rewrites the path text, and the SystemOD is disposed in
 * finally.
 */
using System;
using System.Data;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

namespace IdeaWall.manage.topics {
    public class topic_modify : System.Web.UI.Page {
        protected HtmlInputHidden sortid;
        protected HtmlInputHidden gradeid;
        protected HtmlInputHidden userid;
        protected HtmlInputHidden topicid;
        protected HtmlInputHidden pageid;
        protected HtmlSelect tcolor;
        protected HtmlSelect tsortid;
        protected HtmlInputCheckBox tjlogin;
        protected HtmlInputCheckBox tjvisit;
        protected HtmlInputText ttags;
        protected Literal htitle;
        protected HtmlInputText ttitle;
        protected HtmlInputCheckBox tblod;
        protected HtmlInputHidden affixid;
        protected HtmlTextArea tcontent;
        protected HtmlInputText tmini;
        protected Repeater tAffixs;

        private void Page_Load(object sender, EventArgs e) {

            Response.Buffer = true;
            Response.ExpiresAbsolute = DateTime.Now - new System.TimeSpan(1, 0, 0);
            Response.Expires = 0;
            Response.CacheControl = "no-cache";

            // topicid is parsed to an int, defaulting to 0, for the lookup, while the raw unparsed
            // string is what gets echoed into the hidden topicid field below.
            int topicID = Ideas.Base.toInt(Request.Params["topicid"], 0);
            sortid.Value = Request.Params["sortid"];
            gradeid.Value = Request.Params["gradeid"];
            userid.Value = Request.Params["userid"];
            pageid.Value = Request.Params["pageid"];
            topicid.Value = Request.Params["topicid"];

            Ideas.SystemOD sys_od = new Ideas.SystemOD();
            try {

            Ideas.Record detail = sys_od.Topic_Detail(topicID);
            // The heading is HTML-encoded because a Literal writes its text raw, whereas the title
            // input's Value receives the unencoded title.
            htitle.Text = HttpUtility.HtmlEncode(detail.GetString("Title"));
            ttitle.Value = detail.GetString("Title");
            // Flag columns are stored as integers: only 1 checks a box, and a missing value
            // defaults to 0, which leaves it unchecked.
            tblod.Checked = detail.GetInt("Blod", 0) == 1;
            tcolor.Value = detail.GetString("Color");
            tjlogin.Checked = detail.GetInt("JLogin", 0) == 1;
            tjvisit.Checked = detail.GetInt("JVisit", 0) == 1;
            ttags.Value = detail.GetString("Tags");
            tmini.Value = detail.GetString("Mini");
            tcontent.Value = detail.GetString("Content");

            tsortid.DataSource = FormatSorts(sys_od.Sort_Summary());
            tsortid.DataTextField = "NamePath";
            tsortid.DataValueField = "ID";
            tsortid.DataBind();
            // The placeholder, whose value is empty, is inserted after DataBind because binding
            // rebuilds the item list.
            tsortid.Items.Insert(0, new ListItem("--选择主题分类--", ""));
            // Selects the topic's current sort; an empty SortID matches the placeholder.
            tsortid.Value = detail.GetString("SortID");

            } finally {
            sys_od.Dispose();
            }
        }

        /// <summary>
        /// Rewrites each row's NamePath in place on the table it is given. For example, "A-B-C"
        /// becomes "A --&gt; B --&gt; C", and a value that toString cannot read becomes "".
        /// </summary>
        private DataTable FormatSorts(DataTable dtSorts) {
            DataTable sortTable = dtSorts;
            for (int i = 0; i < sortTable.Rows.Count; i++) {
                string val = Ideas.Base.toString(sortTable.Rows[i]["NamePath"], "");
                sortTable.Rows[i]["NamePath"] = val.Replace("-", " --> ");
            }
            dtSorts.Dispose();
            return sortTable;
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
