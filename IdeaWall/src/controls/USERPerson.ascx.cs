/*
 * Shows one user's profile and their list of specials. The userid request value is read as an int
 * and passed to Output_User_Person with the tDetail Literal, and to Output_User_Special with the
 * value 20 and the rSpecials repeater. One WI serves both calls and is disposed after them.
 */
namespace IdeaWall.controls {
	using System;
	using System.Data.OleDb;
	using Ideas;
	
	/// <summary>
	///显示用户资料及其专题列表
	/// </summary>
	public class USERPerson : System.Web.UI.UserControl
	{
		protected System.Web.UI.WebControls.Repeater rSpecials;
		
		protected System.Web.UI.WebControls.Literal tDetail;
		
		private void Page_Load(object sender, System.EventArgs e)
		{
			int userID=Base.toInt(Request.Params["userid"],0);
			WI dta = new WI();
			dta.Output_User_Person(userID,tDetail);
			dta.Output_User_Special(20,userID,rSpecials);
			dta.Dispose();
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
