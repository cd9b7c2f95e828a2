/*
 * Shows one special and its topics. The specialid and ordering are echoed into the hidden field
 * and the select. The special's record supplies the name for two labels and the title, and its
 * Content for hContent. The topics in the special are bound into rTopics without paging labels.
 */
namespace IdeaWall.topics
{
	using System;
	using System.Data;
	using System.Web;
	using System.Web.SessionState;
	using System.Web.UI;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using Ideas;

	public class special_detail : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.Label gSpecial;
		protected System.Web.UI.WebControls.Label hSpecial;
		protected System.Web.UI.WebControls.Label hContent;
		protected System.Web.UI.WebControls.Repeater rTopics;
		protected System.Web.UI.HtmlControls.HtmlInputHidden specialid;
		protected System.Web.UI.HtmlControls.HtmlSelect orderby;
		protected System.Web.UI.WebControls.Literal mTitle;
	
		#region Web Form Designer generated code
		/// <summary>
		/// InitializeComponent attaches Page_Load to Load.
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
			int xspecialid = Base.toInt(Request.Params["specialid"], 0);
			// Unlike the other topic lists, the default ordering here is "JCount Desc".
			string xorderby = Base.toString(Request.Params["orderby"], "JCount Desc");

			specialid.Value = xspecialid.ToString();
			orderby.Value = xorderby;
			//
			WebOD wod = new WebOD();
			//
			Record rSpecial = wod.Special_Detail(xspecialid);
			//
			gSpecial.Text = rSpecial.GetString("Name");
			hSpecial.Text = rSpecial.GetString("Name");
			// Content is assigned as stored, with no HTML encoding, so any markup it holds becomes
			// part of the page.
			hContent.Text = rSpecial.GetString("Content");
			//
			WI.Output_Repeater(rTopics, wod.Special_Topic_Summary(xspecialid, xorderby));	
			//
			wod.Dispose();
			// 标题
			WI.Output_Title(mTitle, rSpecial.GetString("Name"));
		}
		
	}
}
