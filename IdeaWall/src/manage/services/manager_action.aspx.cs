/*
 * Handles manager login, logout, adding and deleting managers. Only Entry_Manager and
 * Delete_Manager need PopemID 2 or more; logon and logout are open to any session, since no level
 * exists before logging in. Logon first checks the code stored in the session as ValidateCode,
 * then the credentials through SystemOD.Manager_Logon. On success it follows gourl; on failure it
 * returns to the login page with an error status.
 */
using System;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

using Ideas;

namespace IdeaWall.manage.services
{
	/// <summary>
	/// manager_action 的摘要说明。
	/// </summary>
	public class manager_action : System.Web.UI.Page
	{

		private void Page_Load(object sender, System.EventArgs e)
		{
			Response.Buffer = true;
			Response.ExpiresAbsolute = DateTime.Now - new TimeSpan(1, 0, 0);
			Response.Expires = 0;
			Response.CacheControl = "no-cache";

			int fPopem = Base.toInt(Common.GetSessionItem("PopemID", "0"), 0);
			// The level check applies only to the two manager-editing commands; every other
			// Command falls through to the switch.
			if( fPopem < 2 && (Request.Params["Command"] == "Entry_Manager" || Request.Params["Command"] == "Delete_Manager") )	// 超级管理员权限
			{
				Common.SetActionResult("1", "对不起！您不具备修改配置的权限。");
				Response.Redirect("../Login.aspx");
				return;
			}

			switch( Request.Params["Command"] )
			{
				case "Manager_Logon":
					Manager_Logon();
					break;

				case "Manager_Logout":
					Manager_Logout();
					break;

				case "Entry_Manager":
					Entry_Manager();
					break;

				case "Delete_Manager":
					Delete_Manager();
					break;

				default:
					Response.Redirect("../Default.aspx");
					break;
			}
		}

		#region Web 窗体设计器生成的代码
		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
			//
			InitializeComponent();
			base.OnInit(e);
		}
		
		/// <summary>
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion

		private void Manager_Logon()
		{
			String wLocation;

			// Security Check
			if( Session["ValidateCode"] == null || Request.Params["validatecode"] != Session["ValidateCode"].ToString() )
			{
				Common.SetActionResult("1", "对不起！验证码输入有误。");

				wLocation = "../Login.aspx";
			}
			else
			{
				// The code is removed once it matches, before the password is checked, so each
				// code allows one credential attempt; a wrong code leaves it in place.
				Session.Remove("ValidateCode");

				SystemOD fOD = new SystemOD();

				if( fOD.Manager_Logon(Request.Params["username"], Request.Params["password"]) )
				{
					// gourl defaults to the management home; replacing '|' with '&' undoes the
					// encoding that Header and sqltool apply to prevurl.
					wLocation = Base.toString(Request.Params["gourl"], "../Default.aspx").Replace("|", "&");
				}
				else
				{
					Common.SetActionResult("1", "对不起！管理员登录失败。");
					wLocation = "../Login.aspx";
				}

				fOD.Dispose();
			}

			Response.Redirect(wLocation);
		}

		private void Manager_Logout()
		{
			// Clearing the whole session also drops PopemID, so later permission checks read it as
			// 0.
			Session.Clear();
			Response.Redirect("../Login.aspx");
		}

		private void Entry_Manager()
		{
			int fEntryID = Base.toInt(Request.Params["EntryID"], -1);

			SystemOD fOD = new SystemOD();
			String wLocation;

			// A manager is added only when Manager_Email_Exists finds the posted account;
			// otherwise the "account does not exist" error is set.
			if( fOD.Manager_Email_Exists(Request.Params["manusername"]) )
			{
				// A missing or non-numeric manuserpopem is passed as level 0.
				if( fOD.Manager_Entry(Request.Params["manusername"], Base.toInt(Request.Params["manuserpopem"], 0)) )
				{
					Common.SetActionResult("0", "恭喜您！添加新的管理员成功。");

					wLocation = "../Configs/Manager.aspx";
				}
				else
				{
					Common.SetActionResult("1", "对不起！添加新的管理员失败。");
					wLocation = "../Configs/Manager.aspx?entryid=" + fEntryID;
				}
			}
			else
			{
				Common.SetActionResult("1", "对不起！您输入的账号不存在。");
				wLocation = "../Configs/Manager.aspx?entryid=" + fEntryID;
			}

			fOD.Dispose();

			Response.Redirect(wLocation);
		}

		private void Delete_Manager()
		{
			int managerid = Base.toInt(Request.Params["ManagerID"], 0);

			SystemOD fOD = new SystemOD();
			String wLocation;

			// Both outcomes return to the manager list; only the status message differs.
			if( fOD.Manager_Delete(managerid) )
			{
				Common.SetActionResult("0", "恭喜您！删除选中的管理员成功。");

				wLocation = "../Configs/Manager.aspx";
			}
			else
			{
				Common.SetActionResult("1", "对不起！删除选中的管理员失败。");
				wLocation = "../Configs/Manager.aspx";
			}

			fOD.Dispose();

			Response.Redirect(wLocation);
		}
	}
}
