/*
 * Lets a session whose PopemID is 2 or more run the SQL text posted as tSQL, in one of three modes
 * picked by Command. The modes are: execute it and report the affected row count, read the first
 * column of the first row, or bind the returned records to the SQLResult grid. After each
 * successful run, the same OleDB object writes a row to DB_Manage_Log naming the manager, the
 * client IP and the statement. Any exception is shown as a browser alert. Sessions below level 2
 * get an error status and are redirected to the login page, which receives the current URL.
 */
using System;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

using Ideas;

namespace IdeaWall.manage.configs
{
	/// <summary>
	/// sqltool 的摘要说明。
	/// </summary>
	public class sqltool : System.Web.UI.Page
	{
		/// <summary>
		/// Bound only in the Sql_Query mode; in the other modes and on failure it is never given a
		/// data source.
		/// </summary>
		protected System.Web.UI.WebControls.DataGrid SQLResult;
		/// <summary>
		/// Refilled from the posted tSQL on every load, so the statement stays in the box after it
		/// runs.
		/// </summary>
		protected System.Web.UI.HtmlControls.HtmlTextArea tSQL;

		private void Page_Load(object sender, System.EventArgs e)
		{
			Response.Buffer = true;
			// ExpiresAbsolute is set one hour in the past and Expires to 0, so browsers treat the
			// page as already expired and refetch it.
			Response.ExpiresAbsolute = DateTime.Now - new TimeSpan(1, 0, 0);
			Response.Expires = 0;
			Response.CacheControl = "no-cache";

			// Both calls are given 0 as the fallback, so a session without PopemID counts as level
			// 0 and is refused below.
			int fPopem = Base.toInt(Common.GetSessionItem("PopemID", "0"), 0);
			if( fPopem < 2 )	// 超级管理员权限
			{
				Common.SetActionResult("1", "对不起！您不具备修改配置的权限。");

				// Each '&' is swapped for '|' so the whole current query string travels inside the
				// single prevurl parameter; Manager_Logon turns '|' back into '&'.
				Response.Redirect(Common.Local+"/Manage/Login.aspx?prevurl=" + Request.RawUrl.Replace("&", "|"));
			}
			else
			{
				// One object serves both the posted statement and the log insert, and every case,
				// including default, disposes it.
				OleDB fDB = new OleDB();

				tSQL.Value = Request.Params["tSQL"];

				switch( Request.Params["Command"] )
				{
					case "Sql_None":	// 执行 SQL 脚本
						try
						{
							// ExecuteQuery's return value is reported as the affected row count.
							int fAffect = fDB.ExecuteQuery(Request.Params["tSQL"]);

							int fManage = SystemOD.CurrentManageID();
							// The log row is built only after the statement has run; only the
							// statement text goes through OleDB._sf before it is placed inside the
							// quoted literal.
							String fSQL = "Insert Into DB_Manage_Log(ManagerID, Ip, Log) Values("
								+ fManage
								+ ", '" + Common.Ip
								+ "', '执行 T-SQL 语句[" + OleDB._sf(Request.Params["tSQL"])
								+ "]，返回受影响行数')";
							// If this insert throws, the catch reports a failure even though the
							// posted statement has already run.
							fDB.ExecuteResult(fSQL);

							Response.Write("<script language=javascript> \n");
							Response.Write("window.alert('执行 T-SQL 语句成功，被影响行数为：" + fAffect + "行。'); \n");
							Response.Write("</script> \n");
						}
						catch(Exception f)
						{
							// Concatenating InnerException with "" yields an empty tail when there
							// is no inner exception.
							String wError = "执行 T-SQL 语句失败，原因如下" + "\n    错误信息："
								+ f.Message + "\n    错误来源："
								+ f.Source + "\n    错误函数："
								+ f.TargetSite + "\n    错误实例："
								+ f.InnerException + "";

							Response.Write("<script language=javascript> \n");
							// Single quotes are changed to a full-width quote mark, then the whole
							// message is escaped for the JavaScript string literal.
							Response.Write("window.alert('" + HttpUtility.JavaScriptStringEncode(wError.Replace("'", "＂")) + "'); \n");
							Response.Write("</script> \n");
						}
						finally
						{
							fDB.Dispose();
						}
						break;
					case "Sql_Scalar":	// SQL 首行首列值
						try
						{
							// The value is read before logging; "fScalar + """ later turns a null
							// result into an empty string in the alert.
							Object fScalar = fDB.ExecuteScalar(Request.Params["tSQL"]);

							int fManage = SystemOD.CurrentManageID();
							String fSQL = "Insert Into DB_Manage_Log(ManagerID, Ip, Log) Values("
								+ fManage
								+ ", '" + Common.Ip
								+ "', '执行 T-SQL 语句[" + OleDB._sf(Request.Params["tSQL"])
								+ "]，返回首行首列值')";
							fDB.ExecuteResult(fSQL);

							Response.Write("<script language=javascript> \n");
							Response.Write("window.alert('执行 T-SQL 语句成功，返回首行首列值为：" + HttpUtility.JavaScriptStringEncode(fScalar + "") + "。'); \n");
							Response.Write("</script>");
						}
						catch(Exception f)
						{
							String wError = "执行 T-SQL 语句失败，原因如下" + "\n    错误信息："
								+ f.Message + "\n    错误来源："
								+ f.Source + "\n    错误函数："
								+ f.TargetSite + "\n    错误实例："
								+ f.InnerException + "";

							Response.Write("<script language=javascript> \n");
							Response.Write("window.alert('" + HttpUtility.JavaScriptStringEncode(wError.Replace("'", "＂")) + "'); \n");
							Response.Write("</script> \n");
						}
						finally
						{
							fDB.Dispose();
						}
						break;
					case "Sql_Query":	// 输出 SQL 脚本的结果
						try
						{
							// The data set is fetched before the log insert, and the grid is bound
							// only after the insert succeeds.
							DataQuery fQuery = fDB.ExecuteDataSet(Request.Params["tSQL"]);
							
							int fManage = SystemOD.CurrentManageID();
							String fSQL = "Insert Into DB_Manage_Log(ManagerID, Ip, Log) Values("
								+ fManage
								+ ", '" + Common.Ip
								+ "', '执行 T-SQL 语句[" + OleDB._sf(Request.Params["tSQL"])
								+ "]，显示数据集')";
							fDB.ExecuteResult(fSQL);

							SQLResult.DataSource = fQuery.Records;
							SQLResult.DataBind();
						}
						catch(Exception f)
						{
							String wError = "执行 T-SQL 语句失败，原因如下" + "\n    错误信息："
								+ f.Message + "\n    错误来源："
								+ f.Source + "\n    错误函数："
								+ f.TargetSite + "\n    错误实例："
								+ f.InnerException + "";

							Response.Write("<script language=javascript> \n");
							Response.Write("window.alert('" + HttpUtility.JavaScriptStringEncode(wError.Replace("'", "＂")) + "'); \n");
							Response.Write("</script> \n");
						}
						finally
						{
							fDB.Dispose();
						}
						break;
					// A missing or unknown Command, as on the first visit, runs nothing and only
					// releases the database object.
					default:
						fDB.Dispose();
						break;
				}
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
	}
}
