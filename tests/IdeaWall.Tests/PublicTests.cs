/*
 * Drives the site's public topic pages end to end through Browser sessions against the shared
 * Site, checking the rendered HTML and seeding or reading the database directly with Site.Sql.
 * Sort inserts a category row and fills its ID and name paths. NewMember joins and logs in a fresh
 * account. Post and Reply each act as a new member, so the per-member posting interval never
 * blocks them. Every name and title carries the random suffix from U, so tests sharing one
 * database find their own rows by exact match and never collide.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text.RegularExpressions;
using Xunit;

namespace IdeaWall.Tests
{
    // The public pages (jobs P2-P17): topics are posted by members through Topic_Post; a member
    // may post (topic or reply) once per postTimespan, so each post comes from a new member.
    [Collection("site")]
    public class PublicTests
    {
        /// <summary>
        /// Shared by every test in the "site" collection: one server and one database for all of
        /// them.
        /// </summary>
        private readonly Site Site;
        public PublicTests(Site site) { Site = site; }

        /// <summary>
        /// Gives the first 8 hex digits of a new GUID, such as "3f9a0c1e". That is enough that
        /// lookups by name or title return only the calling test's row.
        /// </summary>
        private static string U() { return Guid.NewGuid().ToString("N").Substring(0, 8); }

        // A sort under Parent (0: top), as the admin's Entry_Sort paths it; ReadPopem 1 with the
        // grades that may read it.
        private int Sort(string Name, int Parent = 0, int ReadPopem = 0, int ReadGrade = 0)
        {
            // The Update runs after the Insert so the new ID exists when the paths are built. Each
            // path is the parent's path plus "-" and the sort's own value. Parent 0 matches no
            // row, so ifnull gives '': a top-level sort with ID 5 gets "-5", and a child 9 under
            // it gets "-5-9". Sql sends this as one script of two statements.
            Site.Sql("Insert Into DB_SORT (Name, ParentID, ReadPopem) Values ('" + Name + "', " + Parent + ", " + ReadPopem + ");"
                + "Update DB_SORT Set IDPath=ifnull((Select IDPath From DB_SORT Where ID=" + Parent + "),'')||'-'||ID,"
                + " NamePath=ifnull((Select NamePath From DB_SORT Where ID=" + Parent + "),'')||'-'||Name Where Name='" + Name + "'");
            // Sql returns text, so this expects exactly one row with one field; the unique name
            // guarantees that.
            int Id = int.Parse(Site.Sql("Select ID From DB_SORT Where Name='" + Name + "'"));
            // Links the grade to the sort with Action 0 only when a grade is given; with the
            // default 0 no row is added.
            if (ReadGrade > 0) Site.Sql("Insert Into DB_SORT_GRADE (GradeID, SortID, Action) Values (" + ReadGrade + ", " + Id + ", 0)");
            return Id;
        }

        private Browser NewMember(out int Id)
        {
            string u = U();
            // Email and nick share the suffix, so the ID lookup below matches exactly this
            // account.
            Browser b = Site.Member("pub" + u + "@example.com", "abc123", "nick" + u);
            Id = int.Parse(Site.Sql("Select ID From DB_USER Where Email='pub" + u + "@example.com'"));
            return b;
        }

        // A new member posts a topic; gives the member and the topic's ID.
        private Browser Post(string Title, int SortId, out int TopicId, params string[] More)
        {
            // The poster is always a fresh member, so the posting interval of an earlier post
            // never refuses this one.
            Browser b = NewMember(out _);
            // Names and values alternate, as Browser.Post pairs them. More appends further pairs
            // such as "tags" or "jlogin", "1".
            var f = new List<string> { "Command", "Topic_Post", "title", Title, "content", "正文" + Title, "sortid", SortId.ToString() };
            f.AddRange(More);
            b.Post("/service/topics_action.aspx", f.ToArray());
            // Found by its unique title. int.Parse throws if the post was refused and no row
            // exists.
            TopicId = int.Parse(Site.Sql("Select ID From DB_TOPIC Where Title='" + Title + "'"));
            return b;
        }

        private Browser Reply(int TopicId, string Content, out int ReplyId, string QuiteId = "")
        {
            // An empty QuiteId posts a reply without a quote.
            Browser b = NewMember(out int Me);
            b.Post("/service/topics_action.aspx", "Command", "Topic_Reply", "topicid", TopicId.ToString(), "quiteid", QuiteId, "content", Content);
            // Max(ID) restricted to this member and this topic picks the reply just posted.
            ReplyId = int.Parse(Site.Sql("Select Max(ID) From DB_TOPIC Where ParentID=" + TopicId + " And UserID=" + Me));
            return b;
        }

        [Fact]
        public void AllTopicsCalendarCountAndDayShowANewTopic()
        {
            string Title = "全部" + U();
            Post(Title, Sort("开放" + U()), out _);
            Browser g = Site.Browser();
            // Newest first, so the topic just posted is on the first page.
            Assert.Contains(Title, g.Get("/topics/default.aspx?orderby=PDate+Desc"));
            // a title with markup shows as text in the list and on the topic
            string Marked = "<i>标记" + U() + "</i>";
            Post(Marked, Sort("标记类" + U()), out int M);
            string List = g.Get("/topics/default.aspx?orderby=PDate+Desc"), Detail = g.Get("/topics/topic_detail.aspx?topicid=" + M);
            // The title must appear HTML-encoded, and the raw markup must not appear at all.
            Assert.Contains(System.Net.WebUtility.HtmlEncode(Marked), List);
            Assert.DoesNotContain(Marked, List);
            Assert.Contains("<span id=\"hTitle\"> " + System.Net.WebUtility.HtmlEncode(Marked) + "</span>", Detail);

            // The invariant culture keeps the month/day/year form with slashes on any machine
            // locale, matching the calendar's date links.
            string Today = DateTime.Now.ToString("MM/dd/yyyy", CultureInfo.InvariantCulture);
            // Captures the topic count shown beside today's link in the calendar.
            Match m = Regex.Match(g.Get("/topics/calendar.aspx"), "href=\"date," + Regex.Escape(Today) + "\\.aspx\"> <font>\\d+ 日</font> <br> 主题\\((\\d+)\\)");
            Assert.True(m.Success);
            // The expected count covers today's top-level topics that are not login-only and sit
            // in sorts open to everyone (ReadPopem 0), since a guest views the calendar. Both
            // sides are compared as text. date('now','localtime') matches the local day of
            // DateTime.Now.
            Assert.Equal(Site.Sql("Select Count(*) From DB_TOPIC Where ParentID=0 And JLogin=0 And date(PDate)=date('now','localtime')"
                + " And SortID In (Select ID From DB_SORT Where ReadPopem=0)"), m.Groups[1].Value);
            Assert.Contains(Title, g.Get("/topics/date," + Today + ".aspx?orderby=PDate+Desc"));
            // An out-of-range month of 13 must still render the current year's heading.
            Assert.Contains("<b>" + DateTime.Now.Year + " 年</b>", g.Get("/topics/calendar.aspx?l_month=13"));
        }

        [Fact]
        public void SortTreeLinksPathAndCountsAndASortListsItsTopicsAndSubSorts()
        {
            string Parent = "父类" + U(), Child = "子类" + U(), Title = "分类话题" + U();
            int P = Sort(Parent), C = Sort(Child, P);
            Post(Title, C, out _);
            Browser g = Site.Browser();
            // The parent shows (0) although its child holds a topic, so each count covers only a
            // sort's own topics.
            Assert.Contains("sort," + P + ".aspx\">" + Parent + "</a> (0)", g.Get("/topics/sorts.aspx"));
            string Sub = g.Get("/topics/sorts.aspx?parentid=" + P);
            // On the sub-sort page the parent appears as a breadcrumb link with class 'second'.
            Assert.Contains("sorts.aspx?parentid=" + P + "' class='second'>" + Parent + "</a>", Sub);
            Assert.Contains("sort," + C + ".aspx\">" + Child + "</a> (1)", Sub);
            string Topics = g.Get("/topics/sort," + C + ".aspx");
            Assert.Contains(Title, Topics);
            Assert.Contains("“<span id=\"hSort\">" + Child + "</span>”", Topics);
            Assert.Contains("sort," + C + ".aspx\">" + Child + "</a> (1)", g.Get("/topics/sort," + P + ".aspx"));
        }

        [Fact]
        public void ASortForOneGradeIsHiddenFromGuestsAndShownByGrade()
        {
            string Name = "会员区" + U(), Title = "内部" + U();
            // A top-level sort with ReadPopem 1, readable by grade 1.
            int S = Sort(Name, 0, 1, 1);
            Post(Title, S, out int T);
            Browser g = Site.Browser();
            Assert.DoesNotContain(Title, g.Get("/topics/default.aspx?orderby=PDate+Desc"));
            // The topic is hidden from guests in the grade 1 listing as well as the main list.
            Assert.DoesNotContain(Title, g.Get("/topics/grade,1.aspx?orderby=PDate+Desc"));
            Assert.Contains("没有阅读此主题的权限", g.Get("/topics/topic_detail.aspx?topicid=" + T));
            // The guest ends at the sort's page; Location holds the path the redirects ended on.
            Assert.StartsWith("/topics/sort," + S + ".aspx", g.Location, StringComparison.OrdinalIgnoreCase);

            // A freshly joined member is in grade 1, shown below under its grade name, so the
            // topic appears.
            Browser b = NewMember(out _);
            string Grade = b.Get("/topics/grade,1.aspx?orderby=PDate+Desc");
            Assert.Contains(Title, Grade);
            Assert.Contains("分组“<span id=\"hGrade\">普通会员</span>”", Grade);
            Assert.Contains("正文" + Title, b.Get("/topics/topic_detail.aspx?topicid=" + T));
            Assert.Contains("仅可被“普通会员,”分组用户阅读", g.Get("/service/ajax_action.aspx?Command=Sort_Grade_Info&sortid=" + S));
        }

        [Fact]
        public void RecommendedTagsListCountsAndLeadToTheirTopics()
        {
            string Tag = "标签" + U(), Title = "带标签" + U();
            // The tags field is space-separated, so this topic gets two tags.
            Post(Title, Sort("标签类" + U()), out _, "tags", Tag + " 其他" + U());
            // Marks the tag as recommended and fills Name_Html straight in the database, since the
            // tags page is expected to list it only after this.
            Site.Sql("Update DB_TAG Set Vouch=1, Name_Html=Name Where Name='" + Tag + "'");
            Browser g = Site.Browser();
            // The link carries the escaped name in lower case, so percent escapes such as %E6
            // appear as %e6.
            Assert.Contains("tagname=" + Uri.EscapeDataString(Tag).ToLower() + "\">" + Tag + "</a> (1)", g.Get("/topics/tags.aspx"));
            Assert.Contains(Title, g.Get("/topics/tag_topics.aspx?tagname=" + Uri.EscapeDataString(Tag)));
        }

        [Fact]
        public void SearchFromTheHeaderHighlightsTheKeyword()
        {
            string Key = "kw" + U(), Title = "找我 " + Key + " 吧";
            Post(Title, Sort("搜索类" + U()), out _);
            Browser g = Site.Browser();
            Assert.Contains("/topics/search_topics.aspx\" method=\"get\"", g.Get("/topics/default.aspx"));
            string Found = g.Get("/topics/search_topics.aspx?skey=" + Key);
            // The key alone is wrapped in the highlight markup; the surrounding words stay plain.
            Assert.Contains("找我 <font color=\"#ff6600\"><b>" + Key + "</b></font> 吧", Found);
            // The key is unique, so exactly one topic matches.
            Assert.Contains("共 1 个主题", Found);
        }

        [Fact]
        public void SpecialsListAndDetailShowTheTopicsShare()
        {
            string Name = "专辑" + U(), Title = "入辑" + U();
            // The author of the topic also creates the special and adds that topic to it.
            Browser b = Post(Title, Sort("专辑类" + U()), out int T);
            b.Post("/service/topics_action.aspx", "Command", "Special_Create", "title", Name, "content", "说明" + Name);
            string S = Site.Sql("Select ID From DB_SPECIAL Where Name='" + Name + "'");
            b.Post("/service/topics_action.aspx", "Command", "Special_Topic_Entry", "specialid", S, "topicsid", T.ToString());
            Browser g = Site.Browser();
            Assert.Contains("special_detail.aspx?specialid=" + S + "\">" + Name + "</a>", g.Get("/topics/specials.aspx"));
            // One guest visit before opening the special makes the share read 1 visit, 100%.
            g.Get("/topics/topic_detail.aspx?topicid=" + T);
            string Detail = g.Get("/topics/special_detail.aspx?specialid=" + S);
            Assert.Contains("说明" + Name, Detail);
            Assert.Contains(Title + "</a>", Detail);
            Assert.Contains("浏览 1 (100%)", Detail);
        }

        [Fact]
        public void TopicDetailCountsVisitsAndSendsGuestsBackFromLoginOnlyAndMissingTopics()
        {
            string Title = "详情" + U(), Tag = "详标" + U();
            int S = Sort("详情类" + U());
            Post(Title, S, out int T, "tags", Tag);
            // "jlogin" 1 makes the topic readable only after login.
            Post("仅登录" + U(), S, out int J, "jlogin", "1");
            Browser g = Site.Browser();
            g.Get("/topics/topic_detail.aspx?topicid=" + T);
            // The second visit, so the counter must read 2.
            string Page = g.Get("/topics/topic_detail.aspx?topicid=" + T);
            Assert.Contains("浏览 <span id=\"dVisit\">2</span>", Page);
            Assert.Contains("tagname=" + Tag + "\" target=\"_blank\">" + Tag + "</a>", Page);
            Assert.Contains("回复主题之前，请先", Page);

            Assert.Contains("此主题必须登录后才可浏览", g.Get("/topics/topic_detail.aspx?topicid=" + J));
            Assert.StartsWith("/topics/sort," + S + ".aspx", g.Location, StringComparison.OrdinalIgnoreCase);
            // 999999 is expected to match no topic, so the guest is sent to the main list.
            Assert.Contains("未找到此主题", g.Get("/topics/topic_detail.aspx?topicid=999999"));
            Assert.StartsWith("/topics/default.aspx", g.Location, StringComparison.OrdinalIgnoreCase);
            // Any logged-in member may read the login-only topic.
            Assert.Contains("正文", NewMember(out _).Get("/topics/topic_detail.aspx?topicid=" + J));
        }

        [Fact]
        public void ReplyQuoteTooFastAndNoReplyToJVisitTopics()
        {
            int S = Sort("回复类" + U());
            Post("求回复" + U(), S, out int T);
            string First = "首条" + U(), Quote = "引用" + U();
            Browser b = NewMember(out _);
            string Form = b.Get("/topics/topic_detail.aspx?topicid=" + T);
            Assert.Contains("value=\"Topic_Reply\"", Form);
            Assert.Contains("id=\"topicid\" type=\"hidden\" value=\"" + T + "\"", Form);
            Assert.Contains("回复主题成功", b.Post("/service/topics_action.aspx", "Command", "Topic_Reply", "topicid", T.ToString(), "quiteid", "", "content", First));
            // The same member replies again at once and is refused by the posting interval; the
            // content is never saved.
            Assert.Contains("速度太快", b.Post("/service/topics_action.aspx", "Command", "Topic_Reply", "topicid", T.ToString(), "content", "再来"));
            string R = Site.Sql("Select ID From DB_TOPIC Where Content='" + First + "'");

            // A second member quotes the first reply by its ID.
            Browser q = Reply(T, Quote, out _, R);
            string Page = q.Get("/topics/topic_detail.aspx?topicid=" + T);
            Assert.Contains("<div class=\"quite\">" + First + "</div>&nbsp; <br>" + Quote, Page);
            // The count covers both replies so far.
            Assert.Contains("我要回复(2)", Page);
            // The onclick attribute must be stripped while the bold tag stays.
            Reply(T, "<b onclick=\"show()\">加粗</b>", out _);
            Assert.Contains("<b>加粗</b>", q.Get("/topics/topic_detail.aspx?topicid=" + T));

            // "jvisit" 1 forbids replies, so the page shows a notice and no reply form.
            Browser v = Post("禁回" + U(), S, out int V, "jvisit", "1");
            string NoReply = v.Get("/topics/topic_detail.aspx?topicid=" + V);
            Assert.Contains("此主题禁止回复", NoReply);
            Assert.DoesNotContain("name=\"content\"", NoReply);
        }

        [Fact]
        public void RecommendOnceADayNeverByTheAuthorOrAGuest()
        {
            Browser Author = Post("推荐" + U(), Sort("推荐类" + U()), out int T);
            // Returns the trimmed result code of a recommend attempt. Traced below: the author
            // gets 3, a member's first attempt 0, the same member again 2, and a guest 4.
            string Jugde(Browser x) { return x.Post("/service/topics_action.aspx", "Command", "Topic_Jugde", "topicid", T.ToString()).Trim(); }
            Assert.Equal("3", Jugde(Author));
            Browser b = NewMember(out _);
            Assert.Equal("0", Jugde(b));
            Assert.Equal("2", Jugde(b));
            Assert.Equal("4", Jugde(Site.Browser()));
            // Only the one successful attempt is counted.
            Assert.Contains("我要推荐(1)", b.Get("/topics/topic_detail.aspx?topicid=" + T));
        }

        [Fact]
        public void AuthorOrManagerDeletesOnceAndAMemberComplainsOnce()
        {
            int S = Sort("删除类" + U());
            Post("删帖" + U(), S, out int T);
            Browser r = Reply(T, "待删" + U(), out int R);
            // The reply's author sees a delete link for that reply, built from the topic and reply
            // IDs.
            Assert.Contains("javascript:do_topic_delete(" + T + ", " + R + ")", r.Get("/topics/topic_detail.aspx?topicid=" + T));
            Assert.Contains("value=\"Topic_Delete\"", r.Get("/topics/topic_action.aspx?Command=Delete&TopicID=" + R));
            // Deleting replaces the reply's content with a marker naming the author as deleter.
            string Done = r.Post("/service/topics_action.aspx", "Command", "Topic_Delete", "topicid", R.ToString(), "remark", "写错了");
            Assert.Contains("删除回复成功", Done);
            Assert.Contains("===== 此回复已被[作者]删除 =====", Done);
            // A second delete of the same reply is refused.
            Assert.Contains("多次删除", r.Post("/service/topics_action.aspx", "Command", "Topic_Delete", "topicid", R.ToString(), "remark", "again"));

            Browser c = NewMember(out int Cid);
            Assert.Contains("没有权限", c.Get("/topics/topic_action.aspx?Command=Delete&TopicID=" + T));
            Assert.Contains("没有权限", c.Post("/service/topics_action.aspx", "Command", "Topic_Delete", "topicid", T.ToString(), "remark", "不是我的"));
            // The refused delete left the topic's content without a deletion marker.
            Assert.DoesNotContain("=====", Site.Sql("Select Content From DB_TOPIC Where ID=" + T));
            Assert.Contains("value=\"Topic_Complaint\"", c.Get("/topics/topic_action.aspx?Command=Complaint&TopicID=" + T));
            Assert.Contains("举报主题成功", c.Post("/service/topics_action.aspx", "Command", "Topic_Complaint", "topicid", T.ToString(), "remark", "广告"));
            // The same member cannot complain about the same topic twice.
            Assert.Contains("多次举报", c.Post("/service/topics_action.aspx", "Command", "Topic_Complaint", "topicid", T.ToString(), "remark", "广告"));
            Assert.Contains("请先登录再举报", Site.Browser().Get("/topics/topic_action.aspx?Command=Complaint&TopicID=" + T));

            // Gives the member PopemID 1 and logs in again; after that the member may delete
            // another member's topic, and the marker names the manager.
            Site.Sql("Update DB_USER Set PopemID=1 Where ID=" + Cid);
            c.Post("/service/user_action.aspx", "Command", "User_Logon", "email", Site.Sql("Select Email From DB_USER Where ID=" + Cid), "password", "abc123");
            Assert.Contains("value=\"Topic_Delete\"", c.Get("/topics/topic_action.aspx?Command=Delete&TopicID=" + T));
            Assert.Contains("此主题已被[管理员]删除", c.Post("/service/topics_action.aspx", "Command", "Topic_Delete", "topicid", T.ToString(), "remark", "违规"));
        }

        [Fact]
        public void MembersListAndAMemberPageWithCardAndPickers()
        {
            string Title = "会员话题" + U();
            Browser b = Post(Title, Sort("会员类" + U()), out int T);
            string Me = Site.Sql("Select UserID From DB_TOPIC Where ID=" + T), Nick = Site.Sql("Select Nick From DB_USER Where ID=" + Me);
            Browser g = Site.Browser();
            // The poster appears in the public members list, linked to their page.
            Assert.Contains("u," + Me + ".aspx\">" + Nick + "</a>", g.Get("/users/onlines.aspx"));
            string Page = g.Get("/users/u," + Me + ".aspx");
            Assert.Contains("昵称：" + Nick, Page);
            Assert.Contains(Title, Page);
            Assert.Contains("href=\"/personal/messages/send.aspx?recvsid=" + Me + "\"", Page);

            string Card = g.Get("/service/ajax_action.aspx?Command=User_Card&userid=" + Me);
            Assert.Contains(Nick + "</a>", Card);
            Assert.Contains("分组：普通会员", Card);
            Assert.Contains("value=\"" + Me + "\" title=\"" + Nick + "\"", g.Get("/service/ajax_action.aspx?Command=Message_Search_User&searchkey=" + Nick));
            // The author's topic search finds the topic, while the same search by a guest below
            // finds nothing.
            Assert.Contains("value=\"" + T + "\" title=\"" + Title + "\"", b.Get("/service/ajax_action.aspx?Command=Special_Search_Topic&searchkey=" + Title));
            Assert.Contains("没有符合条件的主题", g.Get("/service/ajax_action.aspx?Command=Special_Search_Topic&searchkey=" + Title));
        }
    }
}
