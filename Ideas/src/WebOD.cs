/*
 * Builds Access-style SQL text for a forum of topics, replies, sorts (categories), grades, tags,
 * users and specials, and runs it through one shared OleDB instance. Most topic queries append the
 * visibility fragment from Current_Topic_Sql, so the current user's login state and grade decide
 * which rows come back. Paged methods read the page number from the "pageid" request parameter and
 * pass a row query plus a matching count query to ExecuteDataSet, so both must filter the same
 * rows. Rows with ParentID=0 are topics, and rows whose ParentID holds a topic ID are its replies.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Data.OleDb;

namespace Ideas
{
    public class WebOD
    {
        /// <summary>
        /// Single connection wrapper created in the constructor and used by every query method, so
        /// one WebOD serves a sequence of calls until Dispose.
        /// </summary>
        OleDB od;
        public WebOD()
        {
            od = new OleDB();
        }

        /// <summary>
        /// Releases the shared od; the class does not declare IDisposable, so callers must invoke
        /// this explicitly after their last query.
        /// </summary>
        public void Dispose()
        {
            od.Dispose();
        }

        // 当前可视话题Sql权限语句
        public string Current_Topic_Sql(string Table)
        {
            // Returns a fragment that begins with " And", so it must follow an existing Where
            // condition, and it names DB_TOPIC directly, so it only fits queries over DB_TOPIC.
            string Result;
            // Logged-in branch: a topic is visible if its sort has ReadPopem=0, or its sort is
            // linked to the user's grade in DB_SORT_GRADE, or the user wrote it.
            if (UserOD.Current_ID > 0)
            {
                int GradeID = UserOD.Current_Grade_ID;
                Result = " And (Exists(Select * From DB_SORT Where ReadPopem=0 And ID=DB_TOPIC.SortID)"
                                    + " Or Exists(Select * From DB_SORT_GRADE Where GradeID=" + GradeID + " And SortID=DB_TOPIC.SortID)"
                                    + " Or UserID=" + UserOD.Current_ID + " )  ";
            }
            else Result = " And (" + Table + "JLogin=0 And Exists(Select * From DB_SORT Where ReadPopem=0 And ID=DB_TOPIC.SortID)) ";
            // Guest branch: Table is prefixed to JLogin; every caller here passes null, which C#
            // concatenation turns into an empty string, giving "JLogin=0".
            return Result;
        }

        // 推荐话题
        public DataTable Topic_Vouch(int Length)
        {
            // Returns at most Length top-level visible topics ranked by JCount, then RDate, then
            // ID, all descending, with sort name and author nick attached through correlated
            // subqueries.
            string Sql = "Select Top " + Length + " *, ";
            Sql += "(Select Name From DB_SORT Where ID=DB_TOPIC.SortID) As Sort, ";
            Sql += "(Select Nick From DB_USER Where ID=DB_TOPIC.UserID) As Nick ";
            Sql += "From DB_TOPIC ";
            Sql += "Where (ParentID=0) " + Current_Topic_Sql(null) + " ";
            Sql += "Order By JCount Desc, RDate Desc, ID Desc";
            return od.ExecuteTable(Sql);
        }

        // 话题是否存在管理权限
        public Boolean Topic_Action_Exists(int TopicID, int Action)
        {
            // Counts DB_TOPIC_MANAGE rows for this topic and action matching either the current
            // user ID or the request IP, so an earlier action from the same IP also counts even
            // under another account.
            string Sql = "Select Count(*) From DB_TOPIC_MANAGE"
                        + " Where TopicID=" + TopicID + " And [Action]=" + Action + " And (ManageID=" + UserOD.Current_ID + " Or Ip='" + OleDB._sf(Base.toString(Common.Ip, "")) + "')";
            return od.ExecuteExists(Sql);
        }

        // 话题记录集
        public Record Topic_Detail(int TopicID)
        {
            string Sql = "Select * From DB_TOPIC Where ID=" + TopicID + "";
            return od.ExecuteRecord(Sql);
        }

        // 话题访问
        public Record Topic_Visited(int TopicID)
        {
            // Increments the stored view counter first; the visit row is inserted only when the
            // update touched a row, so a missing TopicID logs no visit.
            string Sql = "Update DB_TOPIC Set [VCount]=[VCount]+1 Where ID=" + TopicID + "";
            if (od.ExecuteQuery(Sql) > 0)
            {
                Sql = "Insert Into DB_TOPIC_VISIT (TopicID, UserID, IP) Values(" + TopicID + ", " + UserOD.Current_ID + ", '" + OleDB._sf(Base.toString(Common.Ip, "")) + "')";
                od.ExecuteQuery(Sql);
            }
            // The returned record is read after the update, so its VCount already includes this
            // visit.
            Sql = "Select *, ";
            Sql += "(Select Nick From DB_USER Where ID=DB_TOPIC.UserID) As Nick, ";
            Sql += "(Select Name From DB_SORT Where ID=DB_TOPIC.SortID) As Sort ";
            Sql += "From DB_TOPIC Where ID=" + TopicID + "";
            return od.ExecuteRecord(Sql);
        }

        // 话题明细分页
        public DataQuery Topic_Detail(int TopicID, int PageSize)
        {
            string Sql, ICount;
            // Page number comes from the "pageid" request parameter, with 1 supplied as the
            // fallback argument.
            int pageID = Base.toInt(HttpContext.Current.Request.Params["pageid"], 1);
            // Count and row queries share the same ParentID filter so the paging totals match the
            // rows; replies are not passed through Current_Topic_Sql.
            ICount = "Select Count(*) From DB_TOPIC Where ParentID=" + TopicID + "";
            Sql = "Select *, ";
            Sql += "(Select Nick From DB_USER Where ID=DB_TOPIC.UserID) As Nick ";
            // Replies are listed oldest first by PDate.
            Sql += "From DB_TOPIC Where ParentID=" + TopicID + " Order By PDate Asc";
            return od.ExecuteDataSet(Sql, ICount, pageID, PageSize);
        }

        // 话题综合分页
        public DataQuery Topic_Summary(string Order, int PageSize)
        {
            string Sql, ICount;
            int pageID = Base.toInt(HttpContext.Current.Request.Params["pageid"], 1);
            ICount = "Select Count(*) From DB_TOPIC Where ParentID=0 " + Current_Topic_Sql(null) + " ";
            Sql = "Select *, ";
            Sql += "(Select Name From DB_SORT Where ID=DB_TOPIC.SortID) As Sort, ";
            Sql += "(Select Nick From DB_USER Where ID=DB_TOPIC.UserID) As Nick ";
            Sql += "From DB_TOPIC ";
            Sql += "Where ParentID=0 " + Current_Topic_Sql(null) + " ";
            // Order is inserted verbatim after Order By, so callers must pass a valid column list
            // such as "RDate Desc, ID Desc".
            Sql += "Order By " + Order + "";
            return od.ExecuteDataSet(Sql, ICount, pageID, PageSize);
        }

        // 话题日期分页
        public DataQuery Topic_Date_Summary(DateTime SDate, string Order, int PageSize)
        {
            string Sql, ICount;
            int pageID = Base.toInt(HttpContext.Current.Request.Params["pageid"], 1);
            // DateValue drops the time part of PDate so every topic posted on SDate's calendar day
            // matches; ToShortDateString follows the current thread culture, so the date text
            // inside the #...# literal depends on that setting.
            ICount = "Select Count(*) From DB_TOPIC Where ParentID=0 " + Current_Topic_Sql(null)
                                + " And DateValue(PDate)=#" + SDate.ToShortDateString() + "# ";
            Sql = "Select *, ";
            Sql += "(Select Name From DB_SORT Where ID=DB_TOPIC.SortID) As Sort, ";
            Sql += "(Select Nick From DB_USER Where ID=DB_TOPIC.UserID) As Nick ";
            Sql += "From DB_TOPIC ";
            Sql += "Where ParentID=0 " + Current_Topic_Sql(null)
                                + " And DateValue(PDate)=#" + SDate.ToShortDateString() + "# ";
            Sql += "Order By " + Order + "";
            return od.ExecuteDataSet(Sql, ICount, pageID, PageSize);
        }

        // 话题分类分页
        public DataQuery Topic_Sort_Summary(int SortID, string Order, int PageSize)
        {
            string Sql, ICount;
            int pageID = Base.toInt(HttpContext.Current.Request.Params["pageid"], 1);
            // Same visibility filter as the other summaries, narrowed to one SortID in both the
            // count and the row query.
            ICount = "Select Count(*) From DB_TOPIC Where ParentID=0 " + Current_Topic_Sql(null)
                                + " And SortID=" + SortID + " ";
            Sql = "Select *, ";
            Sql += "(Select Nick From DB_USER Where ID=DB_TOPIC.UserID) As Nick ";
            Sql += "From DB_TOPIC ";
            Sql += "Where ParentID=0 " + Current_Topic_Sql(null)
                                + " And SortID=" + SortID + " ";
            Sql += "Order By " + Order + "";
            return od.ExecuteDataSet(Sql, ICount, pageID, PageSize);
        }

        // 话题级别分页
        public DataQuery Topic_Grade_Summary(int GradeID, string Order, int PageSize)
        {
            string Sql, ICount;
            int pageID = Base.toInt(HttpContext.Current.Request.Params["pageid"], 1);
            // Filters to topics whose sort is linked to GradeID in DB_SORT_GRADE; this is on top
            // of, not instead of, the viewer's own visibility fragment.
            ICount = "Select Count(*) From DB_TOPIC Where ParentID=0 " + Current_Topic_Sql(null)
                                + " And Exists(Select * From DB_SORT_GRADE Where GradeID=" + GradeID + " And SortID=DB_TOPIC.SortID) ";
            Sql = "Select *, ";
            Sql += "(Select Name From DB_SORT Where ID=DB_TOPIC.SortID) As Sort, ";
            Sql += "(Select Nick From DB_USER Where ID=DB_TOPIC.UserID) As Nick ";
            Sql += "From DB_TOPIC ";
            Sql += "Where ParentID=0 " + Current_Topic_Sql(null)
                                + " And Exists(Select * From DB_SORT_GRADE Where GradeID=" + GradeID + " And SortID=DB_TOPIC.SortID) ";
            Sql += "Order By " + Order + "";
            return od.ExecuteDataSet(Sql, ICount, pageID, PageSize);
        }

        // 话题标签分页
        public DataQuery Topic_Tag_Summary(string TagName, string Order, int PageSize)
        {
            string Sql, ICount;
            int pageID = Base.toInt(HttpContext.Current.Request.Params["pageid"], 1);
            // Resolves the tag name to its ID first so the Exists subqueries below can compare
            // DB_TOPIC_TAG.TagID against a number.
            Sql = "Select ID From DB_TAG Where Name='" + OleDB._sf(TagName) + "'";
            int TagID = od.ExecuteInt(Sql);
            ICount = "Select Count(*) From DB_TOPIC Where ParentID=0 " + Current_Topic_Sql(null)
                                + " And Exists(Select * From DB_TOPIC_TAG Where TopicID=DB_TOPIC.ID And TagID=" + TagID + ") ";
            Sql = "Select *, ";
            Sql += "(Select Name From DB_SORT Where ID=DB_TOPIC.SortID) As Sort, ";
            Sql += "(Select Nick From DB_USER Where ID=DB_TOPIC.UserID) As Nick ";
            Sql += "From DB_TOPIC ";
            Sql += "Where ParentID=0 " + Current_Topic_Sql(null)
                                + " And Exists(Select * From DB_TOPIC_TAG Where TopicID=DB_TOPIC.ID And TagID=" + TagID + ") ";
            Sql += "Order By " + Order + "";
            return od.ExecuteDataSet(Sql, ICount, pageID, PageSize);
        }

        // 话题搜索分页
        public DataQuery Topic_Search_Summary(string Key, string Order, int PageSize)
        {
            string Sql, ICount;
            // Spaces become commas and then every comma becomes %, so a key like "red car" yields
            // the pattern '%red%car%', matching titles that contain "red" followed later by "car".
            string searchKey = OleDB._sf(Base.toString(Key, "")).Replace(" ", ",");
            int pageID = Base.toInt(HttpContext.Current.Request.Params["pageid"], 1);
            ICount = "Select Count(*) From DB_TOPIC Where ParentID=0 " + Current_Topic_Sql(null)
                                + " And Title Like '%" + searchKey.Replace(",", "%") + "%' ";
            // The processed pattern is also returned as a constant searchKey column on every row.
            Sql = "Select *, '" + searchKey.Replace(",", "%") + "' As searchKey, ";
            Sql += "(Select Name From DB_SORT Where ID=DB_TOPIC.SortID) As Sort, ";
            Sql += "(Select Nick From DB_USER Where ID=DB_TOPIC.UserID) As Nick ";
            Sql += "From DB_TOPIC ";
            Sql += "Where ParentID=0 " + Current_Topic_Sql(null)
                                + " And Title Like '%" + searchKey.Replace(",", "%") + "%' ";
            Sql += "Order By " + Order + "";
            return od.ExecuteDataSet(Sql, ICount, pageID, PageSize);
        }

        // 话题日期统计
        public Record Topic_Calendar(DateTime Date)
        {
            Record Result = new Record();
            string Sql;
            DataTable vTable;
            int i;
            // Groups top-level visible topics by day between Date and one month later; for Date of
            // 1 March the range ends before 1 April.
            Sql = "Select DateValue(PDate) As Today, Count(*) As TCount, Max(ID) As TopicID From DB_TOPIC Where (ParentID=0) And (PDate>#" + Date.ToShortDateString() + "#"
                                    + " And PDate<#" + Date.AddMonths(1).ToShortDateString() + "#) "
                                    + Current_Topic_Sql(null)
                                    + " Group By DateValue(PDate) ";
            vTable = od.ExecuteTable(Sql);
            // Result maps each day value to that day's topic count; the Max(ID) column is selected
            // but not copied into Result.
            for (i = 0; i < vTable.Rows.Count; i++) Result.Add(vTable.Rows[i]["Today"], vTable.Rows[i]["TCount"]);
            return Result;
        }
        #region // 专题管理

        // 专题明细
        public Record Special_Detail(int ID)
        {
            string Sql;
            // Aggregates count and RCount, JCount, VCount sums over all topics linked to the
            // special through DB_SPECIAL_TOPIC.
            Sql = "Select Count(*) As ITCount, Sum(RCount) As IRCount, Sum(JCount) As IJCount, Sum(VCount) As IVCount "
                                + "From DB_TOPIC Where Exists(Select * From DB_SPECIAL_TOPIC Where SpecialID=" + ID + " And TopicID=DB_TOPIC.ID) ";
            Record vTable = od.ExecuteRecord(Sql);
            // Writes the fresh totals back into DB_SPECIAL, so every call to this method also
            // refreshes the stored figures that Special_Topic_Summary later reads.
            Sql = "Update DB_SPECIAL Set TCount=" + vTable.GetInt("ITCount") + ", RCount=" + vTable.GetInt("IRCount") + ", "
                                + "JCount=" + vTable.GetInt("IJCount") + ", VCount=" + vTable.GetInt("IVCount")
                                + " Where ID=" + ID + "";
            od.ExecuteQuery(Sql);
            Sql = "Select * From DB_SPECIAL Where ID=" + ID + "";
            return od.ExecuteRecord(Sql);
        }

        // 专题分页
        public DataQuery Special_Summary(string Order, int PageSize)
        {
            string Sql, ICount;
            int pageID = Base.toInt(HttpContext.Current.Request.Params["pageid"], 1);
            // Only specials with Vouch=0 are counted and listed.
            ICount = "Select Count(*) From DB_SPECIAL Where Vouch=0 ";
            Sql = "Select *, ";
            Sql += "(Select Nick From DB_USER Where ID=DB_SPECIAL.UserID) As Nick ";
            Sql += "From DB_SPECIAL Where Vouch=0 Order By " + Order + "";
            return od.ExecuteDataSet(Sql, ICount, pageID, PageSize);
        }

        // 专题话题集
        public DataTable Special_Topic_Summary(int SpecialID, string Order)
        {
            string Sql;
            Sql = "Select * From DB_SPECIAL Where ID=" + SpecialID + " ";
            Record vTable = od.ExecuteRecord(Sql);
            // Copies the special's stored JCount, RCount and VCount into every topic row as
            // constant columns JParent, RParent and VParent; these are the values last saved by
            // Special_Detail, not live sums.
            Sql = "Select *, " + vTable.GetInt("JCount") + " As JParent, ";
            Sql += vTable.GetInt("RCount") + " As RParent, ";
            Sql += vTable.GetInt("VCount") + " As VParent ";
            // Only top-level topics linked to this special are returned, with no visibility
            // fragment applied.
            Sql += "From DB_TOPIC Where Exists(Select * From DB_SPECIAL_TOPIC Where TopicID=DB_TOPIC.ID And SpecialID=" + SpecialID + ") And ParentID=0 "
                                + "Order By " + Order + " ";
            return od.ExecuteTable(Sql);
        }
        #endregion

        // 用户记录集
        public Record User_Detail(int UserID)
        {
            string Sql = "Select *,";
            // Post counts the user's top-level topics and Reply counts rows with ParentID>0,
            // following the topic/reply split used throughout.
            Sql += "(Select Count(*) From DB_TOPIC Where ParentID=0 And UserID=DB_USER.ID) As Post, ";
            Sql += "(Select Count(*) From DB_TOPIC Where ParentID>0 And UserID=DB_USER.ID) As Reply, ";
            Sql += "(Select Name From DB_GRADE Where ID=DB_USER.GradeID) As Grade ";
            Sql += "From DB_USER Where ID=" + UserID + "";
            return od.ExecuteRecord(Sql);
        }

        // 用户分页
        public DataQuery User_Summary(int PageSize)
        {
            string Sql, ICount;
            int pageID = Base.toInt(HttpContext.Current.Request.Params["pageid"], 1);
            // Lists only users whose Member field is neither null nor empty, most recent Last
            // first, each with topic and reply counts.
            ICount = "Select Count(*) From DB_USER Where Member is not null And Member<>'' ";
            Sql = "Select *, ";
            Sql += "(Select Count(*) From DB_TOPIC Where ParentID=0 And UserID=DB_USER.ID) As TCount, ";
            Sql += "(Select Count(*) From DB_TOPIC Where ParentID>0 And UserID=DB_USER.ID) As RCount ";
            Sql += "From DB_USER Where Member is not null And Member<>'' Order By Last Desc, ID Desc ";
            return od.ExecuteDataSet(Sql, ICount, pageID, PageSize);
        }

        // 用户集
        public DataTable User_Summary(int GradeID, string Key)
        {
            // Nick is matched as a substring; GradeID of zero or less leaves the grade
            // unrestricted.
            string Sql = "Select * From DB_USER Where Nick Like '%" + OleDB._sf(Base.toString(Key, "")) + "%' ";
            if (GradeID > 0) Sql += " And GradeID=" + GradeID + " ";
            Sql += " Order By Last Desc";
            return od.ExecuteTable(Sql);
        }

        // 话题集
        public DataTable User_Topics_Summary(string Key, int SortID, int UserID, string Order)
        {
            string Sql;
            // When the session PopemID is zero or less, results are limited to UserID's own
            // topics; otherwise topics by all users are searched. SortID of zero or less skips the
            // sort filter.
            int PopemID = Base.toInt(Common.GetSessionItem("PopemID"), 0);
            Sql = "Select * From DB_TOPIC Where Title Like '%" + OleDB._sf(Base.toString(Key, "")) + "%' And ParentID=0 ";
            if (PopemID <= 0) Sql += " And UserID=" + UserID + " ";
            if (SortID > 0) Sql += " And SortID=" + SortID + " ";
            Sql += " Order By " + Order + "";
            return od.ExecuteTable(Sql);
        }

        // 用户话题分页
        public DataQuery User_Topics_Summary(int UserID, string Order, int PageSize)
        {
            string Sql, ICount;
            int pageID = Base.toInt(HttpContext.Current.Request.Params["pageid"], 1);
            ICount = "Select Count(*) From DB_TOPIC ";
            // Applies the viewer's visibility fragment, so another user's topics in sorts the
            // viewer cannot read are left out of both count and rows.
            ICount += "Where (UserID=" + UserID + ") And (ParentID=0) " + Current_Topic_Sql(null) + " ";
            Sql = "Select *, ";
            Sql += "(Select Name From DB_SORT Where ID=DB_TOPIC.SortID) As Sort ";
            Sql += "From DB_TOPIC ";
            Sql += "Where (UserID=" + UserID + ") And (ParentID=0) " + Current_Topic_Sql(null) + " ";
            Sql += "Order By " + Order + "";
            return od.ExecuteDataSet(Sql, ICount, pageID, PageSize);
        }

        // 话题分类阅读权限
        public bool Sort_Read_Popem(int TopicID, int GradeID)
        {
            // Same rule as the logged-in branch of Current_Topic_Sql but with an explicit GradeID
            // and no author exception; true only if the topic exists and its sort is open or
            // linked to that grade.
            string Sql = "Select Count(*) From DB_TOPIC Where ID=" + TopicID + " And "
                        + "(Exists(Select * From DB_SORT Where ReadPopem=0 And ID=DB_TOPIC.SortID)"
                        + " Or Exists(Select * From DB_SORT_GRADE Where GradeID=" + GradeID + " And SortID=DB_TOPIC.SortID) "
                        + ") ";
            return od.ExecuteExists(Sql);
        }

        // 话题分类
        // 话题分类记录集
        public Record Sort_Detail(int SortID)
        {
            string Sql;
            Sql = "Select * From DB_SORT Where ID=" + SortID + "";
            return od.ExecuteRecord(Sql);
        }

        // 话题分类链接集
        public string Sort_Path_Link(string IDPath, string NamePath)
        {
            // IDPath and NamePath are parallel '-'-separated lists; NamePath needs at least as
            // many segments as IDPath or the index into vName goes out of range.
            if (Base.isNull(IDPath)) return "";
            string path = "";
            string[] vID = IDPath.Split('-');
            string[] vName = NamePath.Split('-');
            for (int i = 0; i < vID.Length; i++)
            {
                // Empty segments are skipped, so "-3-7-" with names "-A-B-" gives two links, for
                // sorts 3 and 7, each preceded by the HTML-encoded arrow " -&gt; ".
                if (!Base.isNull(vID[i]))
                {
                    path += " -&gt; <a href='" + Common.Local + "/topics/sorts.aspx?parentid=" + vID[i] + "' class='second'>" + vName[i] + "</a>";
                }
            }
            return path;
        }

        // 话题分类级别
        public DataTable Sort_Grade(int SortID)
        {
            // Returns the grades linked to the sort in DB_SORT_GRADE, which are the grades that
            // Current_Topic_Sql and Sort_Read_Popem let read it.
            string Sql = "Select * From DB_GRADE Where Exists(Select * From DB_SORT_GRADE Where SortID=" + SortID + " And GradeID=DB_GRADE.ID) ";
            return od.ExecuteTable(Sql);
        }

        // 话题分类集合
        public DataTable Sort_Summary(int ParentID)
        {
            string Sql = "Select *, ";
            // TCount counts every DB_TOPIC row in the sort, replies included, since there is no
            // ParentID filter.
            Sql += "(Select Count(*) From DB_TOPIC Where SortID=DB_SORT.ID) As TCount ";
            Sql += "From DB_SORT Where ParentID=" + ParentID + " Order By ID Asc";
            return od.ExecuteTable(Sql);
        }

        /// <summary>
        /// Same as the overload above but over all sorts regardless of ParentID.
        /// </summary>
        public DataTable Sort_Summary()
        {
            string Sql = "Select *, ";
            Sql += "(Select Count(*) From DB_TOPIC Where SortID=DB_SORT.ID) As TCount ";
            Sql += "From DB_SORT Order By ID Asc";
            return od.ExecuteTable(Sql);
        }

        // 话题级别
        // 话题级别记录集
        public Record Grade_Detail(int GradeID)
        {
            string Sql;
            Sql = "Select * From DB_GRADE Where ID=" + GradeID + "";
            return od.ExecuteRecord(Sql);
        }

        // 话题级别集合
        public DataTable Grade_Summary()
        {
            string Sql = "Select *, ";
            // UCount is the number of users currently assigned to each grade.
            Sql += "(Select Count(*) From DB_USER Where GradeID=DB_GRADE.ID) As UCount ";
            Sql += "From DB_GRADE Order By ID ";
            return od.ExecuteTable(Sql);
        }

        // 话题标签
        // 话题标签记录集
        public Record Tag_Detail(string Name)
        {
            string Sql;
            Sql = "Select * From DB_TAG Where Name='" + OleDB._sf(Name) + "'";
            return od.ExecuteRecord(Sql);
        }

        // 话题标签集合
        public DataTable Tag_Summary()
        {
            // Groups DB_IDEA_TAG rows by tag and orders them by usage count ascending.
            string Sql = "Select TagID, TagName, Count(*) As ICount From DB_IDEA_TAG Group By TagID, TagName Order By Count(*)";
            return od.ExecuteTable(Sql);
        }

        // 热门标签集合
        public DataTable Tag_Hot_Summary(int Length)
        {
            // Keeps only tags with Vouch>0 and returns the Length most used, ranked by how many
            // DB_TOPIC_TAG rows reference each tag, ties broken by newest ID.
            string Sql = "Select Top " + Length + " *, ";
            Sql += "(Select Count(*) From DB_TOPIC_TAG Where TagID=DB_TAG.ID) As TCount ";
            Sql += "From DB_TAG ";
            Sql += "Where Vouch>0 ";
            Sql += "Order By (Select Count(*) From DB_TOPIC_TAG Where TagID=DB_TAG.ID) Desc, ID Desc";
            return od.ExecuteTable(Sql);
        }
    }
}
