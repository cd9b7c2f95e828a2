/*
 * Handles category commands posted from Configs/Sorts.aspx: add, modify, delete, and set read and
 * post grades. Categories sit under a ParentID, and each handler sends ParentID back so the list
 * reopens at the same level. Page_Load refuses sessions below PopemID 2, then dispatches on
 * Command. Each handler calls one SystemOD Sort_ method, stores the outcome with
 * Common.SetActionResult for the Status control, disposes the SystemOD and redirects.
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
	/// sort_action 的摘要说明。
	/// </summary>
	public class sort_action : System.Web.UI.Page
	{
		private void Page_Load(object sender, System.EventArgs e)
		{
			Response.Buffer = true;
			Response.ExpiresAbsolute = DateTime.Now - new TimeSpan(1, 0, 0);
			Response.Expires = 0;
			Response.CacheControl = "no-cache";

			int fPopem = Base.toInt(Common.GetSessionItem("PopemID", "0"), 0);
			// The same level-2 threshold as the grade and SQL pages.
			if( fPopem < 2 )	// 超级管理员权限
			{
				Common.SetActionResult("1", "对不起！您不具备修改配置的权限。");
				Response.Redirect("../Login.aspx");
				return;
			}

			switch( Request.Params["Command"] )
			{
				case "Entry_Sort":
					Entry_Sort();
					break;

				case "Modify_Sort":
					Modify_Sort();
					break;

				case "Delete_Sort":
					Delete_Sort();
					break;

				case "Modify_Sort_Popem":
					Modify_Sort_Popem();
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

		private void Entry_Sort()
		{
			int fEntryID = Base.toInt(Request.Params["EntryID"], -1);
			// A missing or non-numeric ParentID becomes 0.
			int fParentID = Base.toInt(Request.Params["ParentID"], 0);

			SystemOD fOD = new SystemOD();
			String wLocation;

			// Uniqueness is checked only among children of fParentID, so the same name may exist
			// under two different parents.
			if( fOD.Sort_Exists(fParentID, Request.Params["newname"]) )
			{
				Common.SetActionResult("1", "对不起！此分类名称已经存在。");
				wLocation = "../Configs/Sorts.aspx?entryid=" + fEntryID;
			}
			else if( fOD.Sort_Entry(Request.Params["newname"], Request.Params["newremark"], Request.Files["newicon"], fParentID) )
			{
				Common.SetActionResult("0", "恭喜您！创建新的分类成功。");

				// On success the list opens at the parent where the category was created; on
				// failure entryid is also kept.
				wLocation = "../Configs/Sorts.aspx?parentid=" + fParentID;
			}
			else
			{
				Common.SetActionResult("1", "对不起！创建新的分类失败。");
				wLocation = "../Configs/Sorts.aspx?entryid=" + fEntryID
							+ "&parentid=" + fParentID;
			}

			fOD.Dispose();

			Response.Redirect(wLocation);
		}

		private void Modify_Sort()
		{
			int EditID = Base.toInt(Request.Params["editid"], -1);

			int fTargetID = Base.toInt(Request.Params["tid"], 0);
			int fParentID = Base.toInt(Request.Params["ParentID"], 0);

			SystemOD fOD = new SystemOD();
			// The record is read so that keeping the current name passes the duplicate check
			// below.
			Record fRecord = fOD.Sort_Detail(fTargetID);

			String wLocation;

			// Example: category 12 named "News" is posted again as "News". Sort_Exists is true,
			// but the name matches the record, so Sort_Modify runs. The check uses the posted
			// ParentID, not the one stored in the record.
			if( !fOD.Sort_Exists(fParentID, Request.Params["newname"]) || (Request.Params["newname"] == fRecord.GetString("Name")) )
			{
				if( fOD.Sort_Modify(fTargetID, Request.Params["newname"], Request.Params["newremark"], Request.Files["newicon"], fParentID) )
				{
					Common.SetActionResult("0", "恭喜您！修改分类名称成功。");
					wLocation = "../Configs/Sorts.aspx?parentid=" + fParentID;
				}
				else
				{
					Common.SetActionResult("1", "对不起！修改分类名称失败。");
					wLocation = "../Configs/Sorts.aspx?editid=" + EditID
								+ "&parentid=" + fParentID;
				}
			}
			else
			{
				Common.SetActionResult("1", "对不起！此分类名称已经存在。");
				wLocation = "../Configs/Sorts.aspx?editid=" + EditID
							+ "&parentid=" + fParentID;
			}

			fOD.Dispose();

			Response.Redirect(wLocation);
		}

		private void Delete_Sort()
		{
			// SortID defaults to 0; ParentID only sets where the list reopens.
			int SortID = Base.toInt(Request.Params["SortID"], 0);
			int ParentID = Base.toInt(Request.Params["ParentID"], 0);

			SystemOD fOD = new SystemOD();
			String wLocation;

			if( fOD.Sort_Delete(SortID) )
			{
				Common.SetActionResult("0", "恭喜您！删除选中的分类成功。");

				// Query keys are matched case-insensitively, so "ParentID" here reaches the same
				// parameter as "parentid" in the other redirects.
				wLocation = "../Configs/Sorts.aspx?ParentID=" + ParentID;
			}
			else
			{
				Common.SetActionResult("1", "对不起！删除选中的分类失败。");
				wLocation = "../Configs/Sorts.aspx?ParentID=" + ParentID;
			}

			fOD.Dispose();

			Response.Redirect(wLocation);
		}

		private void Modify_Sort_Popem()
		{
			int fSortID = Base.toInt(Request.Params["tid"], 0);
			int fParentID = Base.toInt(Request.Params["ParentID"], 0);

			SystemOD fOD = new SystemOD();
			String wLocation;

			// ReadGrade and PostGrade are passed to Sort_Popem as the raw posted strings, with no
			// parsing here.
			if( fOD.Sort_Popem(fSortID, Request.Params["ReadGrade"], Request.Params["PostGrade"]) )
			{
				Common.SetActionResult("0", "恭喜您！修改分类权限成功。");
				
				wLocation = "../Configs/Sorts.aspx?ParentID=" + fParentID;
			}
			else
			{
				Common.SetActionResult("1", "对不起！修改分类权限失败。");
				wLocation = "../Configs/Sorts.aspx?ParentID=" + fParentID;
			}

			fOD.Dispose();

			Response.Redirect(wLocation);
		}
	}
}
