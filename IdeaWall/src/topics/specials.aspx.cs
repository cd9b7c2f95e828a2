/*
 * Lists all specials. The orderby value, defaulting to "Date Desc", is echoed into the select and
 * passed with 12 to Special_Summary. The result is bound into rSpecials with dqStat and dqPage,
 * then the WebOD is disposed and the title set.
 */
namespace IdeaWall.topics
{
	using System;
	using System.Web;
	using System.Web.SessionState;
	using System.Web.UI;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using Ideas;

	public class specials : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.Literal mTitle;
		protected System.Web.UI.WebControls.Repeater rSpecials;
		protected System.Web.UI.WebControls.Label dqStat;
		protected System.Web.UI.WebControls.Label dqPage;
		protected System.Web.UI.HtmlControls.HtmlSelect orderby;
	
		#region Web Form Designer generated code
		/// <summary>
		/// Page_Load is attached to Load only through InitializeComponent.
		/// </summary>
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
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion

		private void Page_Load(object sender, System.EventArgs e)
		{
			string xorderby = Base.toString(Request.Params["orderby"], "Date Desc");
			
			// The select is set to the ordering in effect, so the dropdown matches the order of
			// the list shown.
			orderby.Value = xorderby;
			//
			WebOD wod = new WebOD();
			//
			WI.Output_Repeater(rSpecials, wod.Special_Summary(xorderby, 12), dqStat, dqPage);
			//
			wod.Dispose();
			//
			WI.Output_Title(mTitle, "专辑浏览 ");
		}
		
	}
}
