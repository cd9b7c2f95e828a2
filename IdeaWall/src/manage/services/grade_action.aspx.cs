/*
 * Handles grade commands posted from configs/Grades.aspx: add, modify, delete, and move every user
 * from one grade to another. Page_Load refuses sessions below PopemID 2, then dispatches on
 * Command. Each handler creates a SystemOD, calls one of its Grade_ methods, and records the
 * outcome with Common.SetActionResult so the Status control can show it. It then disposes the
 * SystemOD and redirects back to the grade list; add and modify failures carry entryid or editid
 * in the URL.
 */
using System;
using System.Data;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

using Ideas;

namespace IdeaWall.manage.services
{
	/// <summary>
	/// grade_action 的摘要说明。
	/// </summary>
	public class grade_action : System.Web.UI.Page
	{

		private void Page_Load(object sender, System.EventArgs e)
		{
			Response.Buffer = true;
			Response.ExpiresAbsolute = DateTime.Now - new TimeSpan(1, 0, 0);
			Response.Expires = 0;
			Response.CacheControl = "no-cache";

			int fPopem = Base.toInt(Common.GetSessionItem("PopemID", "0"), 0);
			if( fPopem < 2 )	// 超级管理员权限
			{
				Common.SetActionResult("1", "对不起！您不具备修改配置的权限。");
				Response.Redirect("../Login.aspx");
				// Stops the dispatch below from running for a refused session.
				return;
			}

			switch( Request.Params["Command"] )
			{
				case "Entry_Grade":
					Entry_Grade();
					break;

				case "Modify_Grade":
					Modify_Grade();
					break;

				case "Delete_Grade":
					Delete_Grade();
					break;

				case "Change_Grade":
					Change_Grade();
					break;

				// A missing or unknown Command goes to the management home page.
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

		private void Entry_Grade()
		{
			int fPageID = Base.toInt(Request.Params["PageID"], 1);
			int fEntryID = Base.toInt(Request.Params["EntryID"], -1);

			SystemOD fOD = new SystemOD();
			String wLocation;

			// The name is checked before insertion, so a duplicate never reaches Grade_Entry;
			// Grade_Entry also receives the uploaded file posted as newicon.
			if( fOD.Grade_Exists(Request.Params["newname"]) )
			{
				Common.SetActionResult("1", "对不起！此分组名称已经存在。");
				wLocation = "../configs/Grades.aspx?entryid=" + fEntryID;
			}
			else if( fOD.Grade_Entry(Request.Params["newname"], Request.Params["newremark"], Request.Files["newicon"]) )
			{
				Common.SetActionResult("0", "恭喜您！添加新的分组成功。");

				wLocation = "../configs/Grades.aspx";
			}
			else
			{
				Common.SetActionResult("1", "对不起！添加新的分组失败。");
				wLocation = "../configs/Grades.aspx?entryid=" + fEntryID;
			}

			fOD.Dispose();

			Response.Redirect(wLocation);
		}

		private void Modify_Grade()
		{
			int fPageID = Base.toInt(Request.Params["PageID"], 1);
			int fEditID = Base.toInt(Request.Params["editid"], -1);

			int tID = Base.toInt(Request.Params["tid"], 0);
			SystemOD fOD = new SystemOD();
			// The current record is loaded first so that saving a grade under its own name is not
			// treated as a duplicate.
			Record fRecord = fOD.Grade_Detail(tID);

			String wLocation;

			// Example: grade 5 is named "VIP" and the form posts "VIP". Grade_Exists is true, but
			// the name equals the record's Name, so the update goes ahead; posting another grade's
			// name is refused.
			if( !fOD.Grade_Exists(Request.Params["newname"]) || (Request.Params["newname"] == fRecord.GetString("Name")) )
			{
				if( fOD.Grade_Modify(tID, Request.Params["newname"], Request.Params["newremark"], Request.Files["newicon"]) )
				{
					Common.SetActionResult("0", "恭喜您！修改分组信息成功。");
					wLocation = "../configs/Grades.aspx";
				}
				else
				{
					Common.SetActionResult("1", "对不起！修改分组信息失败。");
					wLocation = "../configs/Grades.aspx?editid=" + fEditID;
				}
			}
			else
			{
				Common.SetActionResult("1", "对不起！此分组名称已经存在。");
				wLocation = "../configs/Grades.aspx?editid=" + fEditID;
			}

			fOD.Dispose();

			Response.Redirect(wLocation);
		}

		private void Delete_Grade()
		{
			int GradeID = Base.toInt(Request.Params["GradeID"], 0);
			int fPageID = Base.toInt(Request.Params["PageID"], 1);

			SystemOD fOD = new SystemOD();
			String wLocation;

			// Both outcomes return to the same list; only the status message differs.
			if( fOD.Grade_Delete(GradeID) )
			{
				Common.SetActionResult("0", "恭喜您！删除选中分组成功。");
				wLocation = "../configs/Grades.aspx";
			}
			else
			{
				Common.SetActionResult("1", "对不起！删除选中分组失败。");
				wLocation = "../configs/Grades.aspx";
			}

			fOD.Dispose();

			Response.Redirect(wLocation);
		}

		private void Change_Grade()
		{
			// SGradeID is the grade whose users are moved and TGradeID receives them; each
			// defaults to 0 when absent or not numeric.
			int SGradeID = Base.toInt(Request.Params["SGradeID"], 0);
			int TGradeID = Base.toInt(Request.Params["TGradeID"], 0);

			SystemOD fOD = new SystemOD();
			String wLocation;

			if( fOD.Grade_Change(SGradeID, TGradeID) )
			{
				Common.SetActionResult("0", "恭喜您！转移分组全部用户成功。");
				wLocation = "../Configs/Grades.aspx";
			}
			else
			{
				Common.SetActionResult("1", "对不起！转移分组全部用户失败。");
				wLocation = "../Configs/Grades.aspx";
			}

			fOD.Dispose();

			Response.Redirect(wLocation);
		}
	}
}
