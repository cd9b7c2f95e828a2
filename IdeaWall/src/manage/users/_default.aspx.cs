/*
 * Shows the member list to users with a PopemID of 2 or more; anyone else is sent to the admin
 * login instead. It reads the optional searchkey and PageID, asks one SystemOD for a page of users
 * and for the grade table, and disposes it. It then binds the grade drop-down and the user
 * DataList and writes the member count and pager text.
 */
using System;
using System.Data;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

namespace IdeaWall.manage.users
{
	public class _default : System.Web.UI.Page
	{
		protected DataList d_Users;
		protected HtmlInputText searchkey;
		protected HtmlGenericControl lStat;
		protected HtmlGenericControl lPage;
		protected HtmlSelect tgradeid;

		public int PageID;

		private void Page_Load(object sender, EventArgs e) {
            Response.Buffer = true;
            Response.ExpiresAbsolute = DateTime.Now - new System.TimeSpan(1, 0, 0);
            Response.Expires = 0;
            Response.CacheControl = "no-cache";

            // 判断用户权限
            int popemID = Ideas.Base.toInt(Ideas.Common.GetSessionItem("PopemID", "0"), 0);
            // A missing PopemID falls back to "0" and fails here. Each & in the return URL becomes
            // | so the whole URL travels as the single prevurl value.
            if (popemID < 2) {
                Ideas.Common.SetActionResult("1", "对不起！您不具备用户管理的权限。");
                Response.Redirect(Ideas.Common.Local + "/Manage/Login.aspx?prevurl=" + Request.RawUrl.Replace("&", "|"));
                return;
            }

            // 获取参数
            string prm_searchkey = Request.Params["searchkey"];
            searchkey.Value = prm_searchkey;
            // With no usable PageID the first page, 1, is asked for.
            PageID = Ideas.Base.toInt(Request.Params["PageID"], 1);

            Ideas.SystemOD sys_od = new Ideas.SystemOD();

            // 获取会员列表
            Ideas.DataQuery query = sys_od.User_Summary(prm_searchkey, PageID);
            // 获得用户分组信息
            DataTable tabGrade = sys_od.Grade_Summary();

            // Both results are fetched before Dispose, so only the returned DataQuery and
            // DataTable are used below.
            sys_od.Dispose();

            // 绑定数据
            tgradeid.DataSource = tabGrade;
            tgradeid.DataTextField = "Name";
            tgradeid.DataValueField = "ID";
            tgradeid.DataBind();
            // The blank-valued prompt is inserted after DataBind, because binding refills the item
            // list and would drop it.
            tgradeid.Items.Insert(0, new ListItem("--选择目标分组--", ""));

            d_Users.DataSource = query.Records;
            d_Users.DataBind();

            // 指示信息
            lStat.InnerHtml = "共有 " + query.RecordCount + " 个注册会员";
            
            lPage.InnerHtml = Ideas.OleDB._op(query.Pages);		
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
