/*
 * Shows a month calendar of topic counts. Page_Load builds the first day of the requested l_year
 * and l_month, defaulting to the current month. It asks WebOD.Topic_Calendar for a record keyed by
 * date and places MakeCalendar's HTML into pCalendar. MakeCalendar rereads the same request values
 * and builds previous and next links for month and year, a weekday header, and a grid of
 * seven-cell rows. Days with topics link to date,X.aspx, which Global turns into the date topic
 * list.
 */
using System;
using System.Web;
using System.Web.SessionState;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Ideas;

namespace IdeaWall.topics
{
	public class calendar : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.Repeater rUserNews;
		protected System.Web.UI.WebControls.Repeater rTopicHot;
		protected System.Web.UI.WebControls.Repeater rTopicNews;
		protected System.Web.UI.WebControls.Literal mTitle;
		protected System.Web.UI.HtmlControls.HtmlGenericControl pCalendar;

		private void Page_Load(object sender, System.EventArgs e)
		{

			WebOD wod = new WebOD();
			// Any combination that does not parse falls back to now. For example, l_month=13
			// produces a month-13 string, parsing throws, and the current date is used.
			DateTime dt = Base.toDateTime(Base.toInt(Request.Params["l_year"],DateTime.Now.Year) + "-" + Base.toInt(Request.Params["l_month"],DateTime.Now.Month) + "-1",DateTime.Now);
			Record rCalendar = wod.Topic_Calendar(dt);
			pCalendar.InnerHtml = MakeCalendar(rCalendar);
			wod.Dispose();
			WI.Output_Title(mTitle,"主题日历 ");
		}

		#region Web 窗体设计器生成的代码
		override protected void OnInit(EventArgs e)
		{
			//
			// 必需的 ASP.NET Web 窗体设计器支持调用。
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
			this.Load += new EventHandler(this.Page_Load);
		}
		#endregion

		public string MakeCalendar(Record rCalendar)
		{
			// Index 0 is a placeholder so both arrays are indexed by month number 1 to 12.
			string[] monthNames = { "","一月","二月","三月","四月","五月","六月","七月","八月","九月","十月","十一月","十二月"};
			int[] daysInMonth = { 0,31,28,31,30,31,30,31,31,30,31,30,31 };
			DateTime dt = DateTime.Now;
			int iToDay = dt.Day;
			int iToMonth = dt.Month;
			int iToYear = dt.Year;
			int iMonth = Base.toInt(Request.Params["l_month"],dt.Month);
			int iDay = Base.toInt(Request.Params["l_day"],dt.Day);
			int iYear = Base.toInt(Request.Params["l_year"],dt.Year);
			// An out-of-range month is reset here, but the navigation values below reread the raw
			// parameter.
			if (iMonth < 1 || iMonth > 12) iMonth = dt.Month;
			// Gregorian leap rule: a year divisible by 4 gets 29 February days unless it is
			// divisible by 100 and not by 400.
			if((iYear%4==0 && iYear%100!=0)||iYear%400==0) daysInMonth[2] = 29;
			int j = 0 ;

			// j counts the blank cells before day 1, with Sunday as the first column. A month
			// starting on a Wednesday gets 3 blanks.
			switch(DateTime.Parse(iYear + "-" + iMonth + "-1").DayOfWeek.ToString())
			{
				case "Monday" : j = 1 ; break;
				case "Tuesday" : j = 2 ; break;
				case "Wednesday" : j = 3 ; break;
				case "Thursday" : j = 4 ; break;
				case "Friday" : j = 5 ; break;
				case "Saturday" : j = 6 ; break;
				case "Sunday" : j = 0 ; break;
			}
			// The navigation wraps across years: month 12 goes forward to month 1 of the next
			// year, and month 1 goes back to 12 of the previous year.
			int iNextMonth = Base.toInt(Request.Params["l_month"],DateTime.Now.Month) + 1;
			int iNextYear = Base.toInt(Request.Params["l_year"],DateTime.Now.Year);
			if (iNextMonth > 12)	
			{
				iNextMonth = 1;
				iNextYear++;
			}
			int iPrevMonth = Base.toInt(Request.Params["l_month"],DateTime.Now.Month) - 1;
			int iPrevYear = Base.toInt(Request.Params["l_year"],DateTime.Now.Year);
			if (iPrevMonth < 1)		
			{
				iPrevMonth = 12;
				iPrevYear--;
			}
			string returnString = " <table width=\"100%\" border=\"0\" cellspacing=\"0\" cellpadding=\"0\" class=\"select\"> ";
			returnString += "\t<tr>";
			returnString += "\t\t<td> 在这里选择要查看的月份或年份 ";
			returnString += "\t\t<a href=\"calendar.aspx?l_year=" + iPrevYear + "&l_month=" + iPrevMonth +"\"> ＜</a> <b>" + monthNames[iMonth] + "</b>";
			returnString += "\t\t<a href=\"calendar.aspx?l_year=" + iNextYear + "&l_month=" + iNextMonth +"\"> ＞</a> &nbsp; ";
			returnString += "\t\t<a href=\"calendar.aspx?l_year=" + (iYear-1) + "&l_month=" + iMonth +"\"> ＜</a> <b>" + iYear + " 年</b>";
			returnString += "\t\t<a href=\"calendar.aspx?l_year=" + (iYear+1) + "&l_month=" + iMonth +"\"> ＞</a> ";
			returnString += "\t</tr>";
			returnString += "</table>";
			returnString += "<table width=\"100%\" border=\"0\" cellspacing=\"0\" cellpadding=\"0\" class=\"weeks\">";
			returnString += "\t<tr>";
			returnString += "\t\t<td class=\"week\">周期日</td>";
			returnString += "\t\t<td class=\"day\">星期一</td>";
			returnString += "\t\t<td class=\"day\">星期二</td>";
			returnString += "\t\t<td class=\"day\">星期三</td>";
			returnString += "\t\t<td class=\"day\">星期四</td>";
			returnString += "\t\t<td class=\"day\">星期五</td>";
			returnString += "\t\t<td class=\"week\">星期六</td>";
			returnString += "\t</tr>";
			returnString += "</table>";
			returnString += "<table width=\"100%\" border=\"0\" cellspacing=\"0\" cellpadding=\"0\" class=\"box\">";
			returnString += "\t<tr>";
			for(int i=0;i<j;i++) returnString += "\t<td class=\"back\"> &nbsp; </td>";
			// k is advanced inside the inner loop, so the outer loop only closes rows. j is reset
			// to 0 after the first row so later rows fill all seven cells. Cells past the last day
			// are padded as blanks.
			for(int k=1;k<=daysInMonth[iMonth];)
			{
				for(int i=j;i<7;i++)
				{
					if(k<=daysInMonth[iMonth])
					{
						string t_class="back";
						DateTime Date = Base.toDateTime(iYear + "-" + iMonth + "-" + k,DateTime.Now);
						if(k==iToDay&&iYear==iToYear&&iMonth==iToMonth)	t_class="today";
						// rCalendar is indexed by each day's DateTime. A missing or non-numeric
						// count reads as 0, and that day is shown without a link.
						int iCount = Base.toInt(rCalendar[Date],0);
						if(iCount == 0)
						{
							returnString += "\t<td class=\"" + t_class + "\"> <font>" + k + " 日</font> <br> &nbsp; </td>";
						}
						else
						{
							// Days with topics switch to the day class unless they are today,
							// which keeps its own style.
							if(t_class!="today")t_class="day";
							// The link text uses the server's short date format, which Global then
							// URL-encodes into sdate.
							returnString += "\t<td class=\"" + t_class + "\"><a href=\"date," + Date.ToShortDateString() + ".aspx\"> <font>" + k + " 日</font> <br> 主题(" + iCount + ") </a></td>";
						}
					}
					else returnString += "\t<td class=\"back\"> &nbsp; </td>";
					k=k+1;
				}
				returnString += "\t</tr>";
				j=0;
			}
			returnString += "</table>";
			return returnString;
		}
	}
}
