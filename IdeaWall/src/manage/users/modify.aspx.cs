/*
 * Fills the user edit form for managers. Page_Load first turns away sessions whose PopemID is
 * below 2. It then reads the user record and the grade table through one SystemOD, disposes it,
 * and binds everything from those two results. The grade dropdown must be bound before its value
 * is set from the record, because preselection needs the items to exist.
 */
using System;
using System.Data;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

namespace IdeaWall.manage.users
{
    public class modify : System.Web.UI.Page
    {
        protected HtmlInputText email;
        protected HtmlInputText password;
        protected HtmlInputText nick;
        protected HtmlInputRadioButton sex0;
        protected HtmlInputRadioButton sex1;
        protected HtmlInputText birthday;
        protected HtmlSelect popemid;
        protected HtmlInputText mood;
        protected HtmlTextArea remark;
        protected Label lusernick;
        protected HtmlSelect gradeid;
        protected HtmlImage preview;
        protected HtmlInputFile header;
        protected HtmlInputHidden uid;

        public int UserID;

        private void Page_Load(object sender, System.EventArgs e) {
            Response.Buffer = true;
            Response.ExpiresAbsolute = System.DateTime.Now - new System.TimeSpan(1, 0, 0);
            Response.Expires = 0;
            Response.CacheControl = "no-cache";

            // 判断用户权限
            int popemID = Ideas.Base.toInt(Ideas.Common.GetSessionItem("PopemID", "0"), 0);
            // A missing PopemID in session reads as 0 and is refused. The current address is sent
            // as prevurl with & replaced by | so it stays a single query value.
            if (popemID < 2) {
                Ideas.Common.SetActionResult("1", "对不起！您不具备用户管理的权限。");
                Response.Redirect(Ideas.Common.Local + "/Manage/Login.aspx?prevurl=" + Request.RawUrl.Replace("&", "|"));
                return;
            }

            // 获取参数
            UserID = Ideas.Base.toInt(Request.Params["userid"], 0);

            Ideas.SystemOD sys_od = new Ideas.SystemOD();

            // 获得基本信息
            Ideas.Record detail = sys_od.User_Detail(UserID);
            // 获得用户分组信息
            DataTable tabGrade = sys_od.Grade_Summary();

            sys_od.Dispose();

            // 绑定数据
            gradeid.DataSource = tabGrade;
            gradeid.DataTextField = "Name";
            gradeid.DataValueField = "ID";
            gradeid.DataBind();
            // The placeholder is inserted after DataBind so it ends up at index 0 above the bound
            // grades, with an empty value.
            gradeid.Items.Insert(0, new ListItem("--选择用户所属的分组--", ""));

            uid.Value = UserID.ToString();
            lusernick.Text = Server.HtmlEncode(detail.GetString("Nick"));

            email.Value = detail.GetString("Email");
            nick.Value = detail.GetString("Nick");
            // A missing Sex counts as 0. Values other than 0 or 1 leave both radio buttons
            // unchecked.
            sex0.Checked = detail.GetInt("Sex", 0) == 0;
            sex1.Checked = detail.GetInt("Sex", 0) == 1;
            // The birthday is shown in the server culture's short date form.
            birthday.Value = detail.GetDateTime("Birthday").ToShortDateString();
            // Users without a stored header picture get the noheader image as the preview.
            preview.Src = detail.GetString("Header", "../../images/noheader.jpg");

            // Preselection works only when GradeID equals one of the bound ID values; PopemID
            // likewise has to match an option in the markup.
            gradeid.Value = detail.GetString("GradeID");
            popemid.Value = detail.GetString("PopemID");
            mood.Value = detail.GetString("Mood");
            remark.Value = detail.GetString("Remark");
        }

        #region Web Form Designer generated code
        override protected void OnInit(System.EventArgs e) {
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
