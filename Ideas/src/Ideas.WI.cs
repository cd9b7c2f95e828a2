/*
 * Turns forum data into what ASP.NET pages show. Static helpers format row values such as avatars,
 * reply percentages, keyword highlights, tag links, relative dates, floor and page numbers, manage
 * links and attachment icons into HTML text. Instance methods run queries and bind the results to
 * Repeater, DataList or Literal controls. Several of them first look in the application-wide
 * HttpContext cache under a key and query only when the entry is missing, so one result serves
 * many requests until it expires. Every query goes through one database object per instance,
 * created on first use and released in Dispose. Topic listings append the read-permission
 * condition from Topic_SQL, which depends on the current user's login and grade.
 */
using System;
using System.Data;
using System.Text;
using System.Text.RegularExpressions;
using System.Web;
using System.Web.UI.WebControls;

namespace Ideas
{

    /// <summary>
    /// 网站常用 Web 操作
    /// </summary>
    public class WI
    {
        /// <summary>
        /// Database object shared by all instance methods. It stays null until the first method
        /// that needs a query creates it, so an instance that only reads cached entries never
        /// creates one.
        /// </summary>
        private OleDB od = null;

        /// <summary>
        /// 构造一个 WI 类的新实例
        /// </summary>
        public WI()
        {

        }

        /// <summary>
        /// 释放当前对象所占用的非托管资源
        /// </summary>
        public void Dispose()
        {
            // Does nothing when no method created the database object, as with an instance that
            // only read cached data.
            if (od != null) { od.Dispose(); }
        }

        /// <summary>
        /// 获取本地路径
        /// </summary>
        public static string AppLocal { get { return Common.Local; } }

        /// <summary>
        /// 获取当前请求的 Url 地址
        /// </summary>
        public static string CurrentUrl
        {
            // Every '&' in the absolute URL becomes '|', e.g. '/a.aspx?x=1&y=2' gives
            // '/a.aspx?x=1|y=2'. When Base.isNull treats the request URL as empty, the result is
            // an empty string.
            get { return !Base.isNull(HttpContext.Current.Request.Url) ? HttpContext.Current.Request.Url.AbsoluteUri.Replace("&", "|") : ""; }
        }

        /// <summary>
        /// 获取当前用户是否处在登录状态
        /// </summary>
        public static bool CurrentUser_isLogon { get { return Common.Logon; } }

        /// <summary>
        /// 获取当前用户的管理权限ID
        /// </summary>
        public static Int32 CurrentUser_PopemID { get { return Base.toInt(Common.GetSessionItem("PopemID", "0"), 0); } }

        /// <summary>
        /// 获取当前用户是否具备管理权限
        /// </summary>
        public static bool CurrentUser_hasManage { get { return CurrentUser_PopemID > 0; } }

        /// <summary>
        /// 输出网页标题
        /// </summary>
        /// <param name="Name">文本控件</param>
        /// <param name="Title">标题</param>
        public static void Output_Title(Literal Name, string Title)
        {
            // A null control is skipped, so a page without a title placeholder can still call
            // this.
            if (Name != null)
            {
                // Only the page title is HTML-encoded. The exeAppName configuration value is
                // appended right after it with no separator, e.g. 'Home' and ' - X' give
                // '<title>Home - X</title>'.
                Name.Text = @"<title>" + HttpUtility.HtmlEncode(Title) + Base.GetConfig("exeAppName") + "</title>";
            }
        }

        /// <summary>
        /// 输出数据到列表
        /// </summary>
        /// <param name="List">列表控件</param>
        /// <param name="D">数据表</param>
        public static void Output_Repeater(Repeater List, DataTable D)
        {
            if (List != null)
            {
                // Binds at once, so rows added to D later do not show until another DataBind.
                List.DataSource = D; List.DataBind();
            }
        }

        /// <summary>
        /// 输出数据到列表并计算分页
        /// </summary>
        /// <param name="List">列表控件</param>
        /// <param name="D">数据库表连接提取类</param>
        /// <param name="Stat">统计文本控件</param>
        /// <param name="Page">分页文本控件</param>
        public static void Output_Repeater(Repeater List, DataQuery D, Label Stat, Label Page)
        {
            // List, Stat and Page are each null-checked, but D is read in every branch, so a
            // DataQuery must always be passed.
            if (List != null)
            {
                List.DataSource = D.Records; List.DataBind();
            }

            if (Stat != null)
            {
                // Stat.Text is both the format template and the target: {0} is the record count,
                // {1} the page count and {2} the current page. For example, 'Total {0}, page {2}
                // of {1}' with 57, 6 and 2 becomes 'Total 57, page 2 of 6'. The placeholders are
                // gone after the call, so the template has to be set again before binding a second
                // time.
                Stat.Text = string.Format(Stat.Text, D.RecordCount, D.PageCount, D.PageID);
            }

            if (Page != null)
            {
                // The paging markup is exactly what OleDB._op returns for D.Pages; nothing is
                // added here.
                Page.Text = OleDB._op(D.Pages);
            }
        }

        /// <summary>
        /// 输出数据到列表并计算分页
        /// </summary>
        /// <param name="List">列表控件</param>
        /// <param name="D">数据库表连接提取类</param>
        /// <param name="Stat">统计文本控件</param>
        /// <param name="Page">分页文本控件</param>
        public static void Output_Repeater(DataList List, DataQuery D, Label Stat, Label Page)
        {
            // Same three steps as the Repeater overload, for a DataList control.
            if (List != null)
            {
                List.DataSource = D.Records; List.DataBind();
            }
            if (Stat != null)
            {
                Stat.Text = string.Format(Stat.Text, D.RecordCount, D.PageCount, D.PageID);
            }
            if (Page != null)
            {
                Page.Text = OleDB._op(D.Pages);
            }
        }

        /// <summary>
        /// 转换用户头贴
        /// </summary>
        /// <param name="Header">各种类型变量的对象</param>
        /// <param name="Sex">各种类型变量的对象</param>
        public static string Trans_User_Header(object Header, object Sex)
        {
            // When Base.isNull treats Header as empty, a default image is chosen by Sex, e.g. Sex
            // 1 gives Local + '/images/noheader_1.gif'. This needs one image per Sex value under
            // /images.
            if (Base.isNull(Header))
            {
                return Common.Local + @"/images/noheader_" + Sex + ".gif";
            }
            else
            {
                // Any other value is returned through ToString() as is, with no path prefix added.
                return Header.ToString();
            }
        }

        /// <summary>
        /// 转换主题百分比(跟帖)
        /// </summary>
        /// <param name="Count">各种类型变量的对象</param>
        /// <param name="Parent">各种类型变量的对象</param>
        public static string Trans_Topic_Percent(object Count, object Parent)
        {
            double C = Base.toDouble(Count, 0);
            double P = Base.toDouble(Parent, 0);
            // A Parent of zero or less returns '0', which also keeps the division below from
            // dividing by zero.
            if (P > 0)
            {
                // Percent rounded to two places, e.g. Count 1 and Parent 3 give 33.33. ToString()
                // follows the thread culture, so the decimal mark may not be '.'.
                double J = Math.Round(C / P * 100, 2);
                // Results over 100, e.g. Count 5 with Parent 4 (125), are capped at '100'.
                if (J > 100)
                { return "100"; }
                else
                { return J.ToString(); }
            }
            else
            { return "0"; }
        }

        /// <summary>
        /// 转换主题显示的内容所在的关键词
        /// </summary>
        /// <param name="Content">各种类型变量的对象</param>
        /// <param name="Key">各种类型变量的对象</param>
        public static string Trans_Topic_Key(object Content, object Key)
        {
            string K = Base.toString(Key, "");
            // Keywords are separated by '%', e.g. 'red%blue' gives 'red' and 'blue'. Empty pieces
            // from doubled, leading or trailing separators are skipped in the loop.
            string[] KList = K.Split(Convert.ToChar("%"));

            string V = Base.toString(Content, "");
            for (int L = 0; L < KList.Length; L++)
            {
                if (KList[L].Length == 0) continue;
                // The keyword is HTML-encoded before matching, so it finds the encoded form in the
                // content, e.g. "a<b" matches "a&lt;b". Matching is case-sensitive.
                string W = HttpUtility.HtmlEncode(KList[L]);
                // Every occurrence is wrapped in an orange bold font tag. Keywords are applied one
                // after another to the text already marked up by the earlier ones.
                V = V.Replace(W, "<font color=\"#ff6600\"><b>" + W + "</b></font>");
            }
            return V;
        }

        /// <summary>
        /// 转换主题显示的内容所在的关键词
        /// </summary>
        /// <param name="Content">各种类型变量的对象</param>
        /// <param name="Key">各种类型变量的对象</param>
        /// <param name="Length">内容长度</param>
        public static string Trans_Topic_Key(object Content, object Key, int Length)
        {
            string K = Base.toString(Key, "");
            string[] KList = K.Split(Convert.ToChar("%"));

            string V = Base.toString(Content, "");
            // Strips tags first, e.g. '<p>Hello</p>' becomes 'Hello'. This way the cut length
            // counts only visible text and no tag can be split by the cut.
            V = Regex.Replace(V, @"<[^<>]*>", "", RegexOptions.Multiline | RegexOptions.IgnoreCase);
            // Truncating comes before highlighting, so the added font markup does not count toward
            // Length. A keyword cut in half at the end stays unmarked.
            V = Base.GetSubString(V, Length);

            for (int L = 0; L < KList.Length; L++)
            {
                // Same highlighting as the two-argument overload, on the shortened text.
                if (KList[L].Length == 0) continue;
                string W = HttpUtility.HtmlEncode(KList[L]);
                V = V.Replace(W, "<font color=\"#ff6600\"><b>" + W + "</b></font>");
            }
            return V;
        }

        /// <summary>
        /// 转换主题显示的标签
        /// </summary>
        /// <param name="Tags">各种类型变量的对象</param>
        public static string Trans_Topic_Tags(Object Tags)
        {
            string Html = "";
            string Key = Base.toString(Tags, "");
            // Tags are separated by commas. An empty or null value still gives one empty element,
            // and so one link with empty text.
            string[] KList = Key.Split(Convert.ToChar(","));
            for (int i = 0; i < KList.Length; i++)
            {
                // The same HTML-encoded text is used as the tagname query value and as the link
                // text.
                string T = HttpUtility.HtmlEncode(KList[i]);
                // Only the first link lacks a leading comma, so 'a,b' gives two anchors joined by
                // ','.
                if (i == 0)
                { Html += "<a href=\"" + Common.Local + @"/Topics/Tag_Topics.aspx?tagname=" + T + "\" target=\"_blank\">" + T + "</a>"; }
                else
                { Html += @",<a href=""" + Common.Local + @"/Topics/Tag_Topics.aspx?tagname=" + T + "\" target=\"_blank\">" + T + "</a>"; }
            }
            return Html;
        }

        /// <summary>
        /// 转换主题摘要
        /// </summary>
        /// <param name="Content">各种类型变量的对象</param>
        /// <param name="Length">内容长度</param>
        public static string Trans_Topic_Summary(object Content, int Length)
        {
            string V = Base.toString(Content, "");
            // The same tag-stripping as Trans_Topic_Key, so Length applies to visible text only.
            V = Regex.Replace(V, @"<[^<>]*>", "", RegexOptions.Multiline | RegexOptions.IgnoreCase);
            return Base.GetSubString(V, Length);
        }

        /// <summary>
        /// 转换精华帖的日期
        /// </summary>
        /// <param name="Date">各种类型变量的对象</param>
        public static string Trans_Topic_Date(object Date)
        {
            // A value that cannot be read as a date falls back to now, which shows as the current
            // time.
            DateTime D = Base.toDateTime(Date, DateTime.Now);
            DateTime N = DateTime.Now;
            TimeSpan Span = N - D;
            // Span.Days counts whole 24-hour periods, e.g. a post 50 hours old shows '2 天前'.
            if (Span.Days > 0)
            {
                return "<font class=\"datetime\">" + Span.Days + "</font> 天前";
            }
            else
            {
                // Less than 24 hours old but on an earlier calendar day, e.g. 23:00 yesterday seen
                // at 08:00, shows as one day ago. Same-day and future dates show the time of day
                // in the culture's long time format.
                if (D.Date < N.Date)
                {
                    return "<font class=\"datetime\">1</font> 天前";
                }
                else
                { return "<font class=\"datetime\">" + D.ToLongTimeString() + "</font>"; }
            }
        }

        /// <summary>
        /// 转换所在的楼层
        /// </summary>
        /// <param name="Position">各种类型变量的对象</param>
        /// <param name="PageSize">每页的记录数</param>
        public static string Trans_Topic_Positin(object Position, int PageSize)
        {
            int N = Base.toInt(Position, 0);
            // pageid is read through Request.Params, which also covers form fields, cookies and
            // server variables, and defaults to 1.
            int C = Base.toInt(HttpContext.Current.Request.Params["pageid"], 1);
            // Floor number is the zero-based row position plus one plus the rows on earlier pages.
            // For example, position 4 on page 3 with PageSize 10 gives 4 + 1 + 20 = 25.
            return (N + 1 + (C - 1) * PageSize).ToString();
        }

        /// <summary>
        /// 转换主题所在的页号
        /// </summary>
        /// <param name="Position">各种类型变量的对象</param>
        /// <param name="PageSize">每页的记录数</param>
        public static string Trans_Topic_Page(object Position, int PageSize)
        {
            int N = Base.toInt(Position, 0);
            // The division is done in double, so a PageSize of 0 gives 'Infinity' or 'NaN' text
            // instead of an exception.
            double C = (double)N / (double)PageSize;
            // Rounds up: position 25 with size 10 gives 2.5, which becomes 3. Position 20 gives
            // exactly 2, and position 0 gives page 0.
            if (C > Math.Floor(C))
            {
                return (Math.Floor(C) + 1).ToString();
            }
            else
            {
                return Math.Floor(C).ToString();
            }
        }

        /// <summary>
        /// 转换主题管理链接
        /// </summary>
        /// <param name="UserID">各种类型变量的对象</param>
        /// <param name="ParentID">各种类型变量的对象</param>
        /// <param name="TopicID">各种类型变量的对象</param>
        public static string Trans_Topic_Manage(object UserID, object ParentID, object TopicID)
        {
            // Author IDs that cannot be read as numbers count as 0.
            int AuthorID = Base.toInt(UserID, 0);
            int Current = UserOD.Current_ID;
            // Read the same way as CurrentUser_PopemID.
            int Popem = Base.toInt(Common.GetSessionItem("PopemID", "0"), 0);
            string Path = Common.Local;
            // The author gets a complaint link and a delete link that calls the page script
            // do_topic_delete with ParentID and TopicID. Every result starts with ' | ' so it can
            // follow other links.
            if (Current == AuthorID)
            {
                return " | <a href='" + Path + "/topics/topic_action.aspx?Command=Complaint&TopicID=" + TopicID + "'>投诉</a> | <a href='javascript:do_topic_delete(" + ParentID + ", " + TopicID + ");'>删除</a>";
            }
            else
            {
                // Users with a PopemID above 0 who are not the author get a delete link to
                // topic_action.aspx instead of the script. Everyone else gets only the complaint
                // link.
                if (Popem > 0)
                {
                    return " | <a href='" + Path + "/topics/topic_action.aspx?Command=Complaint&TopicID=" + TopicID + "'>投诉</a> | <a href='" + Path + "/topics/topic_action.aspx?Command=Delete&TopicID=" + TopicID + "'>删除</a>";
                }
                else
                { return " | <a href='" + Path + "/topics/topic_action.aspx?Command=Complaint&TopicID=" + TopicID + "'>投诉</a>"; }
            }
        }

        /// <summary>
        /// 转换主题是否有附件
        /// </summary>
        /// <param name="ACount">各种类型变量的对象</param>
        public static string Trans_Topic_Affixs(object ACount)
        {
            int A = Base.toInt(ACount, 0);
            // Zero, negative or unreadable counts give an empty string, so no icon is shown.
            if (A > 0)
            {
                // The icon title shows ACount as passed in, not the parsed value A.
                return "<img src=\"" + Common.Local + "/images/icon_affix.gif\" title=\"此主题引用了" + ACount + "个文件\" align=\"absmiddle\">";
            }
            else
            { return ""; }
        }

        /// <summary>
        /// 显示帖子信息的合成条件
        /// </summary>
        /// <param name="Table">数据表名称</param>
        public string Topic_SQL(string Table)
        {
            string sSQL = "";
            // Logged-in users (Current_ID above 0) see topics in sorts with ReadPopem 0, in sorts
            // that DB_SORT_GRADE opens to their grade, or topics they wrote. Table is not used in
            // this branch.
            if (UserOD.Current_ID > 0)
            {
                int Current = UserOD.Current_Grade_ID;
                sSQL = " And (Exists(Select * From DB_SORT Where ReadPopem=0 And ID=DB_TOPIC.SortID) Or Exists(Select * From DB_SORT_GRADE Where GradeID=" + Current + " And SortID=DB_TOPIC.SortID) Or UserID=" + UserOD.Current_ID + " )  ";
            }
            else
            { sSQL = " And (" + Table + "JLogin=0 And Exists(Select * From DB_SORT Where ReadPopem=0 And ID=DB_TOPIC.SortID)) "; }
            // The fragment starts with ' And ', so it must follow an existing WHERE condition. For
            // visitors, Table is put directly before JLogin, so null gives plain 'JLogin'. The
            // text is also part of cache keys below, so it must be identical for users with the
            // same rights.
            return sSQL;
        }

        /// <summary>
        /// 输出推荐的专辑记录
        /// </summary>
        /// <param name="Length">记录条数</param>
        /// <param name="List">列表控件</param>
        public void Output_Guide_Special(int Length, Repeater List)
        {
            // Cache pattern shared by the Guide and Pick methods: a missing entry is filled from
            // the database, then read back for binding.
            if (Base.isNull(HttpContext.Current.Cache["Guide_Specials"]))
            {
                if (od == null) od = new OleDB();
                // Every row gets the value of Common.Local as a constant [Local] column. Length
                // only matters on the call that fills the entry, so later calls with a different
                // Length still get the cached row count.
                string sSQL = @"Select Top " + Length + " *, '" + Common.Local + "' as [Local] From DB_SPECIAL Where Vouch=1 Order By ID Desc";
                // Cache.Add keeps an existing entry rather than replacing it, so when two requests
                // both find it missing, the first table stored stays. The entry expires 24 hours
                // after it was added, with no sliding expiry.
                HttpContext.Current.Cache.Add("Guide_Specials", od.ExecuteTable(sSQL), null, DateTime.Now.AddHours(24), TimeSpan.Zero, System.Web.Caching.CacheItemPriority.Normal, null);
            }
            if (List != null)
            {
                DataTable D = (DataTable)HttpContext.Current.Cache["Guide_Specials"];
                List.DataSource = D;
                List.DataBind();
            }
        }

        /// <summary>
        /// 输出栏目记录
        /// </summary>
        /// <param name="List">列表控件</param>
        public void Output_Guide_Sort(Repeater List)
        {
            if (Base.isNull(HttpContext.Current.Cache["Guide_Sorts"]))
            {
                if (od == null) od = new OleDB();
                // Only top-level sorts (ParentID=0). TCount counts every DB_TOPIC row with that
                // SortID and has no ParentID filter, unlike the count in Output_Topic_Sort.
                string sSQL = @"Select *, '" + Common.Local + "' as [Local], (Select Count(*) From DB_TOPIC Where SortID=DB_SORT.ID) As TCount From DB_SORT Where ParentID=0 Order By ID";
                // Kept for 2 hours, so new topics can take that long to show in the counts.
                HttpContext.Current.Cache.Add("Guide_Sorts", od.ExecuteTable(sSQL), null, DateTime.Now.AddHours(2), TimeSpan.Zero, System.Web.Caching.CacheItemPriority.Normal, null);
            }
            if (List != null)
            {
                DataTable D = (DataTable)HttpContext.Current.Cache["Guide_Sorts"];
                List.DataSource = D;
                List.DataBind();
            }
        }

        /// <summary>
        /// 输出等级记录
        /// </summary>
        /// <param name="List">列表控件</param>
        public void Output_Guide_Grade(Repeater List)
        {
            if (Base.isNull(HttpContext.Current.Cache["Guide_Grades"]))
            {
                if (od == null) od = new OleDB();
                // Every grade, with UCount as the number of users in it; cached for 5 hours.
                string sSQL = @"Select *, '" + Common.Local + "' as [Local], (Select Count(*) From DB_USER Where GradeID=DB_GRADE.ID) As UCount From DB_GRADE Order By ID ";
                HttpContext.Current.Cache.Add("Guide_Grades", od.ExecuteTable(sSQL), null, DateTime.Now.AddHours(5), TimeSpan.Zero, System.Web.Caching.CacheItemPriority.Normal, null);
            }
            if (List != null)
            {
                DataTable D = (DataTable)HttpContext.Current.Cache["Guide_Grades"];
                List.DataSource = D;
                List.DataBind();
            }
        }

        /// <summary>
        /// 输出推荐的标签
        /// </summary>
        /// <param name="Length">记录条数</param>
        /// <param name="List">列表控件</param>
        public void Output_Guide_Tag(int Length, Repeater List)
        {
            if (Base.isNull(HttpContext.Current.Cache["Guide_Tags"]))
            {
                if (od == null) od = new OleDB();
                // Tags with Vouch above 0. The query has no Order By, so the order of the rows is
                // not set; cached for 12 hours.
                string sSQL = @"Select Top " + Length + @" *, '" + Common.Local + "' as [Local] From DB_TAG Where Vouch>0 ";
                HttpContext.Current.Cache.Add("Guide_Tags", od.ExecuteTable(sSQL), null, DateTime.Now.AddHours(12), TimeSpan.Zero, System.Web.Caching.CacheItemPriority.Normal, null);
            }
            if (List != null)
            {
                DataTable D = (DataTable)HttpContext.Current.Cache["Guide_Tags"];
                List.DataSource = D;
                List.DataBind();
            }
        }

        /// <summary>
        /// 输出统计
        /// </summary>
        /// <param name="Stat">统计文本</param>
        public void Output_Guide_Stat(Literal Stat)
        {
            if (Base.isNull(HttpContext.Current.Cache["Guide_Stat"]))
            {
                if (od == null) od = new OleDB();
                string sSQL = @"Select Top 1 * From DB_STAT ";
                // Stored as a single Record rather than a DataTable, which is why the read-back
                // below casts to Record.
                HttpContext.Current.Cache.Add("Guide_Stat", od.ExecuteRecord(sSQL), null, DateTime.Now.AddHours(2), TimeSpan.Zero, System.Web.Caching.CacheItemPriority.Normal, null);
            }
            if (Stat != null)
            {
                Record R = (Record)HttpContext.Current.Cache["Guide_Stat"];
                // Template placeholders: {0} TTCount, {1} TRCount, {2} TCount, {3} RCount, {4}
                // UCount, all from the one DB_STAT row.
                Stat.Text = string.Format(Stat.Text, R.GetInt("TTCount"), R.GetInt("TRCount"), R.GetInt("TCount"), R.GetInt("RCount"), R.GetInt("UCount"));
            }
        }

        /// <summary>
        /// 输出最近发表好帖的日期列表
        /// </summary>
        /// <param name="Length">记录条数</param>
        /// <param name="List">列表控件</param>
        public void Output_Pick_Topic_Days(int Length, Repeater List)
        {
            if (Base.isNull(HttpContext.Current.Cache["Output_Pick_Topic_Days"]))
            {
                if (od == null) od = new OleDB();
                // Counts topics per calendar day over the last 15 days, newest day first; Length
                // is not used. The cutoff is written with the culture's DateTime.ToString between
                // '#' marks, so the database must read that text as a date. The window only moves
                // when the 12-hour entry expires.
                string sSQL = @"Select DateValue(PDate) As [Date], Count(*) As TCount From DB_TOPIC Where (PDate>#" + DateTime.Now.AddDays(-15) + @"#) Group By DateValue(PDate) Order By DateValue(PDate) Desc ";
                HttpContext.Current.Cache.Add("Output_Pick_Topic_Days", od.ExecuteTable(sSQL), null, DateTime.Now.AddHours(12), TimeSpan.Zero, System.Web.Caching.CacheItemPriority.Normal, null);
            }
            if (List != null)
            {
                DataTable D = (DataTable)HttpContext.Current.Cache["Output_Pick_Topic_Days"];
                List.DataSource = D;
                List.DataBind();
            }
        }

        /// <summary>
        /// 输出最近热门的帖子记录
        /// </summary>
        /// <param name="Length">记录条数</param>
        /// <param name="List">列表控件</param>
        public void Output_Pick_Topic_Hots(int Length, Repeater List)
        {
            // The cached rows are built with Topic_SQL, so they are kept under a key of that
            // condition: each caller gets the rows its own condition allows, for two hours.
            string Key = "Pick_Topic_Hots" + this.Topic_SQL(null);
            // Topic_SQL is called again for the query below. Both calls read the same session
            // state, so the key matches the cached rows.
            if (Base.isNull(HttpContext.Current.Cache[Key]))
            {
                if (od == null) od = new OleDB();
                // Top-level topics ordered by JCount, then RCount, with higher IDs breaking ties.
                string sSQL = @"Select Top " + Length + @" ID, Title, Title_Html, JCount, RCount, VCount, ACount, PDate, RDate From DB_TOPIC Where (ParentID=0) " + this.Topic_SQL(null) + @" Order By JCount Desc, RCount Desc, ID Desc";
                HttpContext.Current.Cache.Add(Key, od.ExecuteTable(sSQL), null, DateTime.Now.AddHours(2), TimeSpan.Zero, System.Web.Caching.CacheItemPriority.Normal, null);
            }
            if (List != null)
            {
                DataTable D = (DataTable)HttpContext.Current.Cache[Key];
                List.DataSource = D;
                List.DataBind();
            }
        }

        /// <summary>
        /// 输出最新的帖子记录
        /// </summary>
        /// <param name="Length">记录条数</param>
        /// <param name="List">列表控件</param>
        public void Output_Pick_Topic_News(int Length, Repeater List)
        {
            // Keyed by the permission condition, as in Output_Pick_Topic_Hots, so visitors and
            // users of different grades get separate cached lists.
            string Key = "Pick_Topic_News" + this.Topic_SQL(null);
            if (Base.isNull(HttpContext.Current.Cache[Key]))
            {
                if (od == null) od = new OleDB();
                // Newest first by PDate, with ID breaking ties.
                string sSQL = @"Select Top " + Length + @" ID, Title, Title_Html, JCount, RCount, VCount, ACount, PDate, RDate From DB_TOPIC Where (ParentID=0) " + this.Topic_SQL(null) + @" Order By PDate Desc, ID Desc";
                HttpContext.Current.Cache.Add(Key, od.ExecuteTable(sSQL), null, DateTime.Now.AddHours(2), TimeSpan.Zero, System.Web.Caching.CacheItemPriority.Normal, null);
            }
            if (List != null)
            {
                DataTable D = (DataTable)HttpContext.Current.Cache[Key];
                List.DataSource = D;
                List.DataBind();
            }
        }

        /// <summary>
        /// 输出最新的用户记录
        /// </summary>
        /// <param name="Length">记录条数</param>
        /// <param name="List">列表控件</param>
        public void Output_Pick_User_News(int Length, Repeater List)
        {
            if (Base.isNull(HttpContext.Current.Cache["Pick_User_News"]))
            {
                if (od == null) od = new OleDB();
                // Ordered by First, then ID. The list is not filtered by Topic_SQL, so one cached
                // list serves everyone.
                string sSQL = @"Select Top " + Length + @" ID, Nick, Mood, Sex, Header From DB_USER Order By First Desc, ID Desc";
                HttpContext.Current.Cache.Add("Pick_User_News", od.ExecuteTable(sSQL), null, DateTime.Now.AddHours(2), TimeSpan.Zero, System.Web.Caching.CacheItemPriority.Normal, null);
            }
            if (List != null)
            {
                DataTable D = (DataTable)HttpContext.Current.Cache["Pick_User_News"];
                List.DataSource = D;
                List.DataBind();
            }
        }

        /// <summary>
        /// 输出专辑师资料
        /// </summary>
        /// <param name="UserID">用户ID</param>
        /// <param name="Detail">详细资料文本</param>
        public void Output_User_Person(int UserID, Literal Detail)
        {
            // Not cached: every call queries the database again.
            if (od == null) od = new OleDB();
            string sSQL = "Select Top 1 *, ";
            // TCount counts the user's top-level topics, RCount their replies (ParentID above 0),
            // and Grade is the name of their grade.
            sSQL += "(Select Count(*) From DB_TOPIC Where ParentID=0 And UserID=DB_USER.ID) As TCount, ";
            sSQL += "(Select Count(*) From DB_TOPIC Where ParentID>0 And UserID=DB_USER.ID) As RCount, ";
            sSQL += "(Select Name From DB_GRADE Where ID=DB_USER.GradeID) As Grade ";
            sSQL += "From DB_USER Where ID=" + UserID + " ";
            Record R = od.ExecuteRecord(sSQL);
            // The default passed for Header is built like Trans_User_Header's fallback, from the
            // Sex value.
            string Header = R.GetString("Header", Common.Local + @"/images/noheader_" + R.GetInt("Sex") + ".gif");
            // Sex 0 shows as 男士; any other value shows as 女士.
            string Sex = R.GetInt("Sex") == 0 ? "男士" : "女士";
            // Full years: one less while this year's birthday is still ahead.
            DateTime Birthday = R.GetDateTime("Birthday");
            // For example, born in June and viewed in March 24 calendar years later: 24 - 1 = 23,
            // because this year's birthday is still ahead.
            string Age = (DateTime.Now.Year - Birthday.Year - (Birthday.AddYears(DateTime.Now.Year - Birthday.Year) > DateTime.Now ? 1 : 0)).ToString();
            if (Detail != null)
            {
                // Template placeholders: {0} avatar, {1} Nick, {2} sex text, {3} age, {4} TCount,
                // {5} RCount, {6} grade name, {7} GradeID, {8} Last, {9} Mood, {10} ID.
                Detail.Text = string.Format(Detail.Text, Header, R.GetString("Nick"), Sex, Age, R.GetInt("TCount"), R.GetInt("RCount"), R.GetString("Grade"), R.GetInt("GradeID"), R.GetString("Last"), R.GetString("Mood"), R.GetInt("ID"));
            }
        }

        /// <summary>
        /// 输出专辑列表
        /// </summary>
        /// <param name="Length">记录条数</param>
        /// <param name="UserID">用户ID</param>
        /// <param name="List">列表控件</param>
        public void Output_User_Special(int Length, int UserID, Repeater List)
        {
            if (od == null) od = new OleDB();
            // The query text is built even when List is null, but it only runs when a control is
            // given.
            string sSQL = "Select Top " + Length + " * From DB_SPECIAL Where UserID=" + UserID + " Order By JCount Desc, RCount Desc, TCount Desc ";
            if (List != null)
            {
                List.DataSource = od.ExecuteTable(sSQL); List.DataBind();
            }
        }

        /// <summary>
        /// 输出相关帖子
        /// </summary>
        /// <param name="Length">记录条数</param>
        /// <param name="TopicID">主题ID</param>
        /// <param name="List">列表控件</param>
        public void Output_Topic_Same(int Length, int TopicID, Repeater List)
        {
            if (od == null) od = new OleDB();
            string sSQL = "Select Tags From DB_TOPIC Where ID=" + TopicID + "";
            // A missing topic or empty Tags gives an empty string.
            string Tags = Base.toString(od.ExecuteScalar(sSQL), "");
            sSQL = "Select Top " + Length + " ID, Title, Title_Html, JCount, RCount, VCount, ACount, PDate, RDate  From DB_TOPIC ";
            // Quotes are doubled and commas become '%' wildcards. So 'a,b' gives Title Like
            // '%a%b%', which matches titles containing every tag in that order. Empty tags give
            // '%%', which matches every title. The given topic itself is not excluded.
            sSQL += "Where ParentID=0 " + this.Topic_SQL(null) + " And Title Like '%" + Tags.Replace("'", "''").Replace(",", "%") + "%' ";
            sSQL += "Order By JCount Desc, VCount Desc ";
            if (List != null)
            {
                List.DataSource = od.ExecuteTable(sSQL); List.DataBind();
            }
        }

        /// <summary>
        /// 输出相同作者
        /// </summary>
        /// <param name="Length">记录条数</param>
        /// <param name="TopicID">主题ID</param>
        /// <param name="List">列表控件</param>
        public void Output_Topic_Author(int Length, int TopicID, Repeater List)
        {
            if (od == null) od = new OleDB();
            string sSQL = "Select UserID From DB_TOPIC Where ID=" + TopicID + "";
            // A missing topic gives UserID 0.
            int UserID = Base.toInt(od.ExecuteScalar(sSQL), 0);
            sSQL = "Select Top " + Length + " ID, Title, Title_Html, JCount, RCount, VCount, ACount, PDate, RDate  From DB_TOPIC ";
            // The given topic itself is not excluded, so it can appear in its own list.
            sSQL += "Where ParentID=0 " + this.Topic_SQL(null) + " And UserID=" + UserID + " ";
            sSQL += "Order By JCount Desc, VCount Desc ";
            if (List != null)
            {
                List.DataSource = od.ExecuteTable(sSQL); List.DataBind();
            }
        }

        /// <summary>
        /// 输出主题已归类的数量
        /// </summary>
        /// <param name="ParentID">父记录ID</param>
        /// <param name="List">列表控件</param>
        public void Output_Topic_Sort(int ParentID, Repeater List)
        {
            if (od == null) od = new OleDB();
            string sSQL = "Select *, ";
            // TCount counts only top-level topics (ParentID=0) in each child sort.
            sSQL += "(Select Count(*) From DB_TOPIC Where ParentID=0 And SortID=DB_SORT.ID) As TCount ";
            // Children of ParentID in ID order. Not cached, so the counts are current on each
            // call.
            sSQL += "From DB_SORT Where ParentID=" + ParentID + " Order By ID Asc ";
            if (List != null)
            {
                List.DataSource = od.ExecuteTable(sSQL); List.DataBind();
            }
        }

        /// <summary>
        /// 获取首页焦点内容
        /// </summary>
        public static string Default_Focus
        {
            // The path is Common.Local plus '/includes/default_focus.inc', read through
            // Photo.FileRead on every get with no caching here.
            get { return Photo.FileRead(Common.Local + "/includes/default_focus.inc"); }
        }

    }

}
