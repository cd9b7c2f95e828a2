/*
 * Rewrites friendly page addresses before the request is handled. The path is lowercased and
 * tested against four patterns in order. The first match replaces the file name with the real list
 * or detail page and turns the captured value into a query parameter. Then the request is
 * rewritten in place.
 */
using System;
using System.Web;
using System.Text.RegularExpressions;

namespace IdeaWall
{
	/// <summary>
	/// 请求开始时：声明 utf-8 编码，路径转为小写，并转换 u,N / sort,N / grade,N / date,日期 地址
	/// </summary>
	public class Global : System.Web.HttpApplication
	{
		protected void Application_BeginRequest(object sender, EventArgs e)
		{
			Response.Charset = "utf-8";
			// Matching runs on the lowercased path, so the patterns only need lowercase text. The
			// lowercased form is also what gets passed to RewritePath.
			string Path		= Request.Path.ToLower();
			string Query	= Request.QueryString.ToString();
			string Param	= null;
			Match m;

			if ((m = Regex.Match(Path, @"^(.*/users/)u,(\d+)\.aspx$")).Success)
			{
				Path = m.Groups[1].Value + "user_detail.aspx"; Param = "userid=" + m.Groups[2].Value;
			}
			else if ((m = Regex.Match(Path, @"^(.*/topics/)sort,(\d+)\.aspx$")).Success)
			{
				Path = m.Groups[1].Value + "sort_topics.aspx"; Param = "sortid=" + m.Groups[2].Value;
			}
			else if ((m = Regex.Match(Path, @"^(.*/topics/)grade,(\d+)\.aspx$")).Success)
			{
				Path = m.Groups[1].Value + "grade_topics.aspx"; Param = "gradeid=" + m.Groups[2].Value;
			}
			else if ((m = Regex.Match(Path, @"^(.*/topics/)date,(.+)\.aspx$")).Success)
			{
				// The date part may be any text, so it is URL-encoded before going into the query,
				// unlike the numeric ids above.
				Path = m.Groups[1].Value + "date_topics.aspx"; Param = "sdate=" + HttpUtility.UrlEncode(m.Groups[2].Value);
			}

			// The captured parameter is placed first, so an existing query a=1 with u,7.aspx
			// becomes userid=7&a=1.
			if (Param != null)
				Query = Query == "" ? Param : Param + "&" + Query;
			// The request is rewritten when a pattern matched or when the original path had
			// uppercase letters. A path that is already lowercase and matches nothing is left
			// untouched.
			if (Path != Request.Path || Param != null)
				Context.RewritePath(Path, "", Query);
		}
	}
}
