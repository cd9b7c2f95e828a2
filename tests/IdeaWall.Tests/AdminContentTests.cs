/*
 * Runs the admin back office end to end over HTTP. Each test seeds rows with Site.Sql or posts as
 * a fresh member, then acts through an admin Browser on the topic and user action services. It
 * checks both the rendered page and the database rows. Post is the shared setup path: it creates a
 * throwaway member, submits a topic through the public action and reads the new ID back by its
 * title. The class takes its Site from the "site" collection, and xUnit runs that collection's
 * classes one at a time, so rows left by one test are visible to the next. That is why every
 * seeded name carries its own prefix such as A7 or A12.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using Xunit;

namespace IdeaWall.Tests
{
    // Administration of topics, complaints, tags, specials, files and members (jobs A7–A11).
    [Collection("site")]
    public class AdminContentTests
    {
        /// <summary>
        /// The site under test. Its database persists across tests, so lookups must use names that
        /// no other test creates.
        /// </summary>
        private readonly Site Site;
        public AdminContentTests(Site site) { Site = site; }

        /// <summary>
        /// Admin action endpoints. A command goes either in the query string or as a posted Command
        /// field, and these tests use both forms.
        /// </summary>
        private const string Topics = "/manage/services/topic_action.aspx", Users = "/manage/services/user_action.aspx";

        // A member's post to the public action, whatever page it then goes to.
        private static void Send(Browser b, params string[] Fields)
        {
            // Fields must alternate name and value. An odd count throws IndexOutOfRangeException
            // when the loop reads the missing last value.
            var Pairs = new List<KeyValuePair<string, string>>();
            for (int i = 0; i < Fields.Length; i += 2) Pairs.Add(new KeyValuePair<string, string>(Fields[i], Fields[i + 1]));
            // Wait blocks until the response arrives, and the response is then thrown away, so
            // callers see the outcome only through the database or a later page.
            b.Client.PostAsync("/service/topics_action.aspx", new FormUrlEncodedContent(Pairs)).Wait();
        }

        // A new member posts a topic; its ID.
        private string Post(string Title, string Tags = "", string SortID = "0")
        {
            // The random 12-hex-character local part makes every call use a new member, so two
            // topics posted here never come from the same author.
            Send(Site.Member(Guid.NewGuid().ToString("N").Substring(0, 12) + "@example.com"),
                "Command", "Topic_Post", "title", Title, "content", "Body of " + Title, "sortid", SortID, "tags", Tags);
            // The lookup is by title, so each title given to Post must be unique in DB_TOPIC or
            // the result holds several rows.
            return Site.Sql("Select ID From DB_TOPIC Where Title='" + Title + "'");
        }

        [Fact]
        public void TopicsAreFoundEditedAndDeleted()
        {
            // The sort is seeded straight into the table, and its NamePath "-A7Sort" is what the
            // search header later quotes back.
            Site.Sql("Insert Into DB_SORT (Name, IDPath, NamePath) Values ('A7Sort', '', '-A7Sort')");
            string Sort = Site.Sql("Select ID From DB_SORT Where Name='A7Sort'");
            string Id = Post("A7Topic", "a7old", Sort);
            Browser a = Site.Admin();

            // The search key is only part of the title, and the sort filter is applied at the same
            // time, so both filters must match for the count of 1.
            string Found = a.Get("/manage/topics/default.aspx?searchkey=A7Top&sortid=" + Sort);
            Assert.Contains("共有 1 个主题", Found);
            Assert.Contains("“-A7Sort”分类", Found);
            // The chosen sort is kept in a hidden sortid field on the result page.
            Assert.Contains("id=\"sortid\" type=\"hidden\" value=\"" + Sort + "\"", Found);
            // Appending 9 to the ID gives a sort with no topics, for example 12 becomes 129, so
            // the same key must count 0.
            Assert.Contains("共有 0 个主题", a.Get("/manage/topics/default.aspx?searchkey=A7Top&sortid=" + Sort + "9"));
            Assert.Contains("value=\"A7Topic\"", a.Get("/manage/topics/topic_modify.aspx?topicid=" + Id));

            // Topic_Modify posts the list's context (sortid, gradeid, userid, pageid) along with
            // the t-prefixed new values. The tblod value "on" is a checkbox value, and the tags
            // are separated by a space.
            string Saved = a.Post(Topics, "Command", "Topic_Modify", "topicid", Id, "sortid", Sort, "gradeid", "", "userid", "", "pageid", "1",
                "ttitle", "A7Edited", "tblod", "on", "tcolor", "#FF0000", "tsortid", Sort, "ttags", "a7new a7two", "tmini", "", "tcontent", "Edited body");
            Assert.Contains("修改主题属性成功", Saved);
            Assert.Contains("<font style=\"color:#FF0000;\"><b>A7Edited</b></font>", Saved);
            // The expected value shows columns joined by "|". The tags are stored comma-separated,
            // the old tag a7old is gone, and the checkbox is stored as Blod 1.
            Assert.Equal("a7new,a7two|Edited body|1|#FF0000", Site.Sql("Select Tags, Content, Blod, Color From DB_TOPIC Where ID=" + Id));
            // DB_TOPIC_TAG is rebuilt with one row per new tag. The helper returns the rows
            // separated by newlines.
            Assert.Equal("a7new\na7two", Site.Sql("Select TagName From DB_TOPIC_TAG Where TopicID=" + Id + " Order By TagName"));

            // After deleting, the service redirects to the topic list with the same filter.
            // Location holds that redirect path.
            Assert.Contains("彻底删除主题成功", a.Post(Topics, "Command", "Topics_Delete", "Topic", Id, "sortid", Sort, "pageid", "1"));
            Assert.Equal("/manage/topics/default.aspx?sortid=" + Sort + "&gradeid=&userid=&pageid=1", a.Location);
            // Both the topic and all of its tag rows must be gone.
            Assert.Equal("0|0", Site.Sql("Select (Select Count(*) From DB_TOPIC Where ID=" + Id + "), (Select Count(*) From DB_TOPIC_TAG Where TopicID=" + Id + ")"));
        }

        [Fact]
        public void MarkupInANicknameOrTitleShowsAsText()
        {
            // The author is the throwaway member that Post created. The nick and title are then
            // overwritten with raw markup directly in the database, bypassing any input handling.
            string Id = Post("A7Markup"), User = Site.Sql("Select UserID From DB_TOPIC Where ID=" + Id);
            Site.Sql("Update DB_USER Set Nick='<b>A7Nick</b>' Where ID=" + User + "; Update DB_TOPIC Set Title='<b>A7Title</b>' Where ID=" + Id);
            Browser a = Site.Admin();
            // Every admin page that names the user or the title must HTML-encode it. The topic
            // list, file list and modify page are each checked on their own.
            Assert.Contains("用户“&lt;b&gt;A7Nick&lt;/b&gt;”", a.Get("/manage/topics/default.aspx?userid=" + User));
            Assert.Contains("用户“&lt;b&gt;A7Nick&lt;/b&gt;”", a.Get("/manage/topics/files.aspx?userid=" + User));
            Assert.Contains("修改主题：&lt;b&gt;A7Title&lt;/b&gt;", a.Get("/manage/topics/topic_modify.aspx?topicid=" + Id));
        }

        [Fact]
        public void ComplaintsAreRecycledOrDismissedAndTheBinRestoresOrRemoves()
        {
            string Id = Post("A8Topic");
            // A second member files the complaint, and its remark is what the complaint list must
            // show.
            Send(Site.Member("a8critic@example.com"), "Command", "Topic_Complaint", "TopicID", Id, "remark", "A8spam");
            Browser a = Site.Admin();
            string List = a.Get("/manage/topics/complaint.aspx");
            Assert.Contains("A8spam", List);
            Assert.Contains("Command=Topic_Recycle&topicid=" + Id, List);

            // Recycling does three things: it clears the complaint, replaces the topic's content
            // with a deletion notice, and shows the original body on the recycle bin page.
            Assert.Contains("把主题放入回收站成功", a.Get(Topics + "?Command=Topic_Recycle&topicid=" + Id + "&pageid=1"));
            Assert.DoesNotContain("A8spam", a.Get("/manage/topics/complaint.aspx"));
            Assert.Contains("此主题已被[管理员]删除", Site.Sql("Select Content From DB_TOPIC Where ID=" + Id));
            Assert.Contains("Body of A8Topic", a.Get("/manage/topics/recycle.aspx"));
            // Recycling a topic that is already in the bin fails.
            Assert.Contains("把主题放入回收站失败", a.Get(Topics + "?Command=Topic_Recycle&topicid=" + Id));

            Assert.Contains("还原回收站主题成功", a.Get(Topics + "?Command=Topic_Unrecycle&topicid=" + Id + "&pageid=1"));
            // Restoring brings back the original body and leaves no DB_TOPIC_MANAGE row for the
            // topic.
            Assert.Equal("Body of A8Topic|0", Site.Sql("Select Content, (Select Count(*) From DB_TOPIC_MANAGE Where TopicID=" + Id + ") From DB_TOPIC Where ID=" + Id));
            // restoring again finds no recycle record and leaves the topic as it is
            Assert.Contains("还原回收站主题失败", a.Get(Topics + "?Command=Topic_Unrecycle&topicid=" + Id + "&pageid=1"));
            Assert.Equal("Body of A8Topic", Site.Sql("Select Content From DB_TOPIC Where ID=" + Id));

            // a second complaint is dismissed: the topic stays as it was
            Send(Site.Member("a8critic2@example.com"), "Command", "Topic_Complaint", "TopicID", Id, "remark", "A8again");
            Assert.Contains("A8again", a.Get("/manage/topics/complaint.aspx"));
            // Dismissing the complaint removes only the complaint; the content check below shows
            // the topic is untouched.
            Assert.Contains("取消主题举报成功", a.Get(Topics + "?Command=Topic_Uncomplaint&topicid=" + Id));
            Assert.DoesNotContain("A8again", a.Get("/manage/topics/complaint.aspx"));
            Assert.Equal("Body of A8Topic", Site.Sql("Select Content From DB_TOPIC Where ID=" + Id));

            // The result of this recycle is not checked. It only puts the topic back in the bin so
            // that Topic_Remove has something to remove.
            a.Get(Topics + "?Command=Topic_Recycle&topicid=" + Id);
            // Topic_Remove deletes permanently from the bin and redirects to the bin page, leaving
            // neither the topic nor its DB_TOPIC_MANAGE row.
            Assert.Contains("彻底删除主题成功", a.Get(Topics + "?Command=Topic_Remove&topicid=" + Id + "&pageid=1"));
            Assert.Equal("/manage/topics/recycle.aspx?pageid=1", a.Location);
            Assert.Equal("0|0", Site.Sql("Select (Select Count(*) From DB_TOPIC Where ID=" + Id + "), (Select Count(*) From DB_TOPIC_MANAGE Where TopicID=" + Id + ")"));
        }

        [Fact]
        public void TagsAreRecommendedStyledWithdrawnAndSetOnASort()
        {
            // Tags given space-separated when posting create the DB_TAG rows that the lookups
            // below read by name.
            Post("A9Topic", "a9one a9two");
            Browser a = Site.Admin();
            // Recommending the tags makes them appear as links on the public tags page, which is
            // checked through a guest Browser.
            Assert.Contains("推荐标签成功", a.Post(Topics, "Command", "Topic_Vouch_Tags", "tags", "a9one a9two"));
            Assert.Contains("tagname=a9one", Site.Browser().Get("/topics/tags.aspx"));
            string One = Site.Sql("Select ID From DB_TAG Where Name='a9one'"), Two = Site.Sql("Select ID From DB_TAG Where Name='a9two'");

            // Topic_Modify_Tags styles one tag by ID. The public page renders bold, size and
            // colour, in that order, in one font style.
            a.Post(Topics, "Command", "Topic_Modify_Tags", "Tag", One, "tblod", "1", "tcolor", "#FF0000", "tsize", "14px");
            Assert.Contains("<font style=\"font-weight:bold;font-size:14px;color:#FF0000;\">a9one</font>", Site.Browser().Get("/topics/tags.aspx"));

            // Withdrawing a tag by its ID removes only that tag's link.
            Assert.Contains("取消推荐标签成功", a.Post(Topics, "Command", "Topic_Unvouch_Tags", "Tag", Two));
            string Public = Site.Browser().Get("/topics/tags.aspx");
            Assert.Contains("tagname=a9one", Public);
            Assert.DoesNotContain("tagname=a9two", Public);

            // a sort keeps only the tags that exist
            Site.Sql("Insert Into DB_SORT (Name, IDPath, NamePath) Values ('A9Sort', '', '-A9Sort')");
            string Sort = Site.Sql("Select ID From DB_SORT Where Name='A9Sort'");
            // a9none was never created, so it is dropped and only a9two is kept for the sort.
            Assert.Contains("修改分类相关标签成功", a.Post(Topics, "Command", "Topic_Tag_Sort", "sortid", Sort, "newtags", "a9two a9none"));
            Assert.Contains("a9two", a.Get("/manage/topics/sorts.aspx"));
            // The stored Tags value holds only the existing tag, with no separator left over.
            Assert.Equal("a9two", Site.Sql("Select Tags From DB_SORT Where ID=" + Sort));
        }

        [Fact]
        public void SpecialsAreRecommendedWithdrawnDeletedAndFilesDeleted()
        {
            // The album is seeded directly. Before it is recommended, it shows both in the admin
            // search and on the public specials page.
            Site.Sql("Insert Into DB_SPECIAL (UserID, Name) Values (0, 'A10Album')");
            string Id = Site.Sql("Select ID From DB_SPECIAL Where Name='A10Album'");
            Browser a = Site.Admin();
            Assert.Contains("A10Album", a.Get("/manage/topics/specials.aspx?searchkey=A10"));
            Assert.Contains("A10Album", Site.Browser().Get("/topics/specials.aspx"));

            // Recommending takes the album off the public specials page and lists it on the admin
            // recommendation page with a link to withdraw it.
            a.Get(Topics + "?Command=Special_Vouch&specialid=" + Id + "&pageid=1&userid=");
            Assert.DoesNotContain("A10Album", Site.Browser().Get("/topics/specials.aspx"));
            Assert.Contains("Command=Special_Unvouch&specialid=" + Id, a.Get("/manage/topics/vouch.aspx"));
            a.Get(Topics + "?Command=Special_Unvouch&specialid=" + Id);
            Assert.DoesNotContain("A10Album", a.Get("/manage/topics/vouch.aspx"));
            // Special_Delete removes the album row outright.
            Assert.Contains("删除专辑成功", a.Get(Topics + "?Command=Special_Delete&SpecialID=" + Id + "&pageid=1&userid="));
            Assert.Equal("0", Site.Sql("Select Count(*) From DB_SPECIAL Where ID=" + Id));

            // A real file is written under the site root so the test can show that Files_Delete
            // removes it from disk as well as its row. Normal holds the site-relative path.
            string Dir = Path.Combine(Site.Root, "uploads", "a10");
            Directory.CreateDirectory(Dir);
            File.WriteAllText(Path.Combine(Dir, "a10.txt"), "x");
            Site.Sql("Insert Into DB_USER_FILE (UserID, Name, Normal, Extension, Length) Values (0, 'a10.txt', '/uploads/a10/a10.txt', '.txt', 1)");
            string File1 = Site.Sql("Select ID From DB_USER_FILE Where Name='a10.txt'");
            // The file list puts the file's ID in a value attribute, which is what Files_Delete
            // receives as File.
            Assert.Contains("value=\"" + File1 + "\"", a.Get("/manage/topics/files.aspx?searchkey=a10"));
            Assert.Contains("删除文件成功", a.Post(Topics, "Command", "Files_Delete", "File", File1, "userid", "", "pageid", "1"));
            Assert.False(File.Exists(Path.Combine(Dir, "a10.txt")));
            Assert.Equal("0", Site.Sql("Select Count(*) From DB_USER_FILE Where ID=" + File1));
        }

        [Fact]
        public void MembersAreSearchedGradedEditedDeletedAndInvited()
        {
            Site.Member("a11one@example.com", "abc123", "A11One");
            Site.Member("a11two@example.com", "abc123", "A11Two");
            Site.Sql("Insert Into DB_GRADE (Name) Values ('A11Grade')");
            string Grade = Site.Sql("Select ID From DB_GRADE Where Name='A11Grade'");
            string One = Site.Sql("Select ID From DB_USER Where Email='a11one@example.com'"), Two = Site.Sql("Select ID From DB_USER Where Email='a11two@example.com'");
            Browser a = Site.Admin();

            string Found = a.Get("/manage/users/default.aspx?searchkey=A11Two");
            Assert.Contains("共有 1 个注册会员", Found);
            Assert.Contains("a11two@example.com", Found);
            // User_Grade takes a repeated User field, one per selected member, and sets every
            // listed member to the new grade. The response page names that grade.
            Assert.Contains("A11Grade", a.Post(Users, "Command", "User_Grade", "pageid", "1", "User", One, "User", Two, "tgradeid", Grade));
            // Two rows come back, one per member, and both hold the grade ID.
            Assert.Equal(Grade + "\n" + Grade, Site.Sql("Select GradeID From DB_USER Where ID In (" + One + "," + Two + ")"));

            Assert.Contains("value=\"a11one@example.com\"", a.Get("/manage/users/modify.aspx?userid=" + One));
            // User_Modify is sent as multipart because it carries a header upload. The birthday is
            // month first: 05/06/1992 reads back as 1992-05-06 00:00:00.
            var Form = new MultipartFormDataContent();
            foreach (var f in new Dictionary<string, string> { ["Command"] = "User_Modify", ["uid"] = One, ["email"] = "a11one@example.com", ["password"] = "new456",
                ["nick"] = "A11Renamed", ["sex"] = "1", ["birthday"] = "05/06/1992", ["gradeid"] = Grade, ["popemid"] = "0", ["mood"] = "A11Mood", ["remark"] = "A11Remark" })
                Form.Add(new StringContent(f.Value), f.Key);
            // The bytes go under the field header with a file name, so the service treats them as
            // an upload; the check below only needs the saved file to exist.
            Form.Add(new ByteArrayContent(Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAIAAACQd1PeAAAADElEQVR4nGP4z8AAAAMBAQDJ/pLvAAAAAElFTkSuQmCC")), "header", "a11.png");
            Assert.Contains("修改用户信息成功", a.Post(Users, Form));
            Assert.Equal("A11Renamed|1|1992-05-06 00:00:00|A11Mood|A11Remark", Site.Sql("Select Nick, Sex, Birthday, Mood, Remark From DB_USER Where ID=" + One));
            // The stored Header path is appended straight to Root to find the saved file.
            Assert.True(File.Exists(Site.Root + Site.Sql("Select Header From DB_USER Where ID=" + One)));
            Browser m = Site.Browser();
            // Logging on with the new password must not bounce back to a login page, which shows
            // the password was really changed.
            m.Post("/service/user_action.aspx", "Command", "User_Logon", "email", "a11one@example.com", "password", "new456");
            Assert.DoesNotContain("login.aspx", m.Location.ToLower());

            Assert.Contains("删除注册会员成功", a.Get(Users + "?Command=User_Delete&userid=" + Two + "&pageid=1"));
            Assert.Equal("0", Site.Sql("Select Count(*) From DB_USER Where ID=" + Two));

            // The addresses are separated by ";" and handled one at a time. An unknown address is
            // invited, and a registered one is reported instead of being mailed.
            string Sent = a.Post(Users, "Command", "User_Invite", "temail", "a11new@example.com;a11one@example.com", "title", "A11Invite", "content", "Come");
            Assert.Contains("a11new@example.com 发送成功", Sent);
            Assert.Contains("a11one@example.com 已经注册", Sent);
            // The invitation creates a DB_USER row holding its code, and the mailed join link must
            // carry that same code.
            string Code = Site.Sql("Select Code From DB_USER Where Email='a11new@example.com'");
            // The mail is quoted-printable, which writes "=" as =3D, so the equals signs are
            // restored before the link is matched.
            string Mails = Site.Mails.Replace("=3D", "=");
            Assert.Contains("/member/join.aspx?email=a11new@example.com&code=" + Code, Mails);
        }

        [Fact]
        public void ManagementNeedsAnAdministratorAndMembersNeedFullRights()
        {
            string Id = Post("A12Topic");
            Browser Guest = Site.Browser();
            // A guest posting an admin command is redirected to the admin login page.
            Guest.Post(Topics, "Command", "Topics_Delete", "Topic", Id);
            Assert.StartsWith("/manage/login.aspx", Guest.Location.ToLower());
            // A plain member posts a delete for the topic's author; the check below shows nothing
            // was removed.
            Site.Member("a12member@example.com").Post(Users, "Command", "User_Delete", "userid", Site.Sql("Select UserID From DB_TOPIC Where ID=" + Id));
            // The subquery counts the author's row, so "1|1" means both the topic and its author
            // still exist.
            Assert.Equal("1|1", Site.Sql("Select Count(*), (Select Count(*) From DB_USER Where ID=DB_TOPIC.UserID) From DB_TOPIC Where ID=" + Id));

            // an administrator of level 1 manages topics but not members
            Site.Member("a12admin@example.com");
            Site.Sql("Update DB_USER Set PopemID=1 Where Email='a12admin@example.com'");
            // Site.Admin with credentials signs in as this member instead of the default
            // administrator.
            Browser a = Site.Admin("a12admin@example.com", "abc123");
            Assert.Contains("A12Topic", a.Get("/manage/topics/default.aspx?searchkey=A12"));
            string Refused = a.Get("/manage/users/default.aspx");
            // Asking for the members page redirects to the admin login, and the page says the
            // member lacks user-management rights.
            Assert.StartsWith("/manage/login.aspx", a.Location.ToLower());
            Assert.Contains("不具备用户管理的权限", Refused);
        }
    }
}
