/*
 * Tests the member's personal area through the personal pages and the topics, personal and ajax
 * action services. It covers access control, posting and deleting topics, profile and password
 * changes, site messages, albums (specials) and file uploads. Each test creates its own members
 * with unique emails and checks both pages and rows through Site.Sql. At checks the redirect
 * target, Id reads one ID, and JpegSize parses the stored header picture to check its size.
 * PersonalInviteTests runs on an invite-only Site and decodes the sent mail to follow its join
 * link.
 */
using System;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Text.RegularExpressions;
using Xunit;

namespace IdeaWall.Tests
{
    [Collection("site")]
    public class PersonalTests
    {
        private readonly Site Site;
        public PersonalTests(Site site) { Site = site; }

        // a 1×1 PNG
        internal static readonly byte[] Png = Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAADUlEQVR42mP8z8BQDwAEhQGAhKmMIQAAAABJRU5ErkJggg==");

        /// <summary>
        /// Compares only the start of the redirect and ignores case, so a query string after the
        /// path does not matter.
        /// </summary>
        private static void At(string Path, Browser b) { Assert.StartsWith(Path, b.Location, StringComparison.OrdinalIgnoreCase); }

        /// <summary>
        /// Table and Where are pasted into the query as given, and the query must match exactly one
        /// row to yield a single ID.
        /// </summary>
        private string Id(string Table, string Where) { return Site.Sql("Select ID From " + Table + " Where " + Where); }

        [Fact]
        public void GuestsAreSentToLoginFromEveryPersonalPage()
        {
            string[] Pages = { "default", "ireply", "post", "infos/base", "infos/safe", "invites/invite", "invites/history",
                "messages/default", "messages/detail", "messages/send", "messages/getrecvs", "specials/default", "specials/create",
                "specials/modify", "specials/topics", "specials/gettopics", "files/upload", "files/my_frame", "files/default",
                "files/modify", "files/my_files_editor" };
            foreach (string p in Pages)
            {
                // A fresh Browser for each page, so no cookie carries over between pages.
                Browser b = Site.Browser();
                string Page = b.Get("/personal/" + p + ".aspx");
                // Each guest is redirected to the member login with prevurl, and the page says the
                // user is not logged in.
                At("/member/login.aspx?prevurl=", b);
                Assert.Contains("您尚未登录", Page);
            }
        }

        [Fact]
        public void PostTopicWithTagsThenListDeleteAndReplies()
        {
            // ClosedSortP needs PostPopem 1, and it must not appear in a new member's post form
            // while OpenSortP does.
            Site.Sql("Insert Into DB_SORT (Name, IDPath, NamePath) Values ('OpenSortP', '90', 'OpenSortP'); Insert Into DB_SORT (Name, IDPath, NamePath, PostPopem) Values ('ClosedSortP', '91', 'ClosedSortP', 1)");
            Browser a = Site.Member("post1@example.com", "abc123", "PostOne");
            string Form = a.Get("/personal/post.aspx");
            Assert.Contains(">OpenSortP<", Form);
            Assert.DoesNotContain("ClosedSortP", Form);

            string Sort = Id("DB_SORT", "Name='OpenSortP'");
            // The tags are comma-separated here. On success the browser lands on the member's
            // personal list, which already shows the topic.
            string Mine = a.Post("/service/topics_action.aspx", "Command", "Topic_Post", "title", "Posted topic P2", "content", "body", "sortid", Sort, "tags", "ptagone,ptagtwo");
            At("/personal/default.aspx", a);
            Assert.Contains("发表新的主题成功", Mine);
            Assert.Contains("Posted topic P2", Mine);
            Assert.Contains("Posted topic P2", a.Get("/topics/tag_topics.aspx?tagname=ptagtwo"));
            // An immediate second post by the same member is refused as too fast and creates no
            // row.
            Assert.Contains("发表主题的速度太快了", a.Post("/service/topics_action.aspx", "Command", "Topic_Post", "title", "Too fast P2", "content", "x"));
            Assert.Equal("0", Site.Sql("Select Count(*) From DB_TOPIC Where Title='Too fast P2'"));

            string Topic = Id("DB_TOPIC", "Title='Posted topic P2'");
            Browser b = Site.Member("reply1@example.com", "abc123", "ReplyOne");
            // The reply is stored as a DB_TOPIC row whose ParentID is the topic, which the counts
            // below rely on.
            b.Post("/service/topics_action.aspx", "Command", "Topic_Reply", "topicid", Topic, "content", "a reply");
            Assert.Contains("Posted topic P2", b.Get("/personal/ireply.aspx"));

            Assert.Contains("value=\"" + Topic + "\"", a.Get("/personal/default.aspx?searchkey=P2"));
            // The replier cannot delete the author's topic, so the topic and its reply still count
            // 2.
            Assert.Contains("彻底删除主题失败", b.Post("/service/topics_action.aspx", "Command", "Topics_Delete", "Topic", Topic));
            Assert.Equal("2", Site.Sql("Select Count(*) From DB_TOPIC Where ID=" + Topic + " Or ParentID=" + Topic));
            // The author's delete removes the topic and its replies together, and the returned
            // list no longer shows it.
            string After = a.Post("/service/topics_action.aspx", "Command", "Topics_Delete", "Topic", Topic);
            Assert.Contains("彻底删除主题成功", After);
            Assert.DoesNotContain("Posted topic P2", After);
            Assert.Equal("0", Site.Sql("Select Count(*) From DB_TOPIC Where ID=" + Topic + " Or ParentID=" + Topic));
        }

        // width and height of a baseline or progressive JPEG
        private static int[] JpegSize(byte[] b)
        {
            // Bytes FF D8 open every JPEG file.
            Assert.True(b[0] == 0xFF && b[1] == 0xD8, "not a JPEG");
            // The loop walks the marker segments from offset 2. Each segment is FF, a marker byte,
            // then a big-endian length that counts its own two bytes, so the next segment starts
            // at i + 2 + length; for example, length bytes 00 10 move i on by 18. Markers C0 to C2
            // hold the height at i+5..6 and the width at i+7..8, and the result is {width,
            // height}.
            for (int i = 2; i + 8 < b.Length; i += 2 + b[i + 2] * 256 + b[i + 3])
                if (b[i + 1] >= 0xC0 && b[i + 1] <= 0xC2) return new[] { b[i + 7] * 256 + b[i + 8], b[i + 5] * 256 + b[i + 6] };
            // Returns null when no C0–C2 segment turns up before the bytes run out, which makes
            // the caller's Equal check fail.
            return null;
        }

        [Fact]
        public void ProfileEditShowsNewNickAndHeaderPictureComesAndGoes()
        {
            Browser a = Site.Member("info1@example.com", "abc123", "InfoOne");
            Assert.Contains("value=\"InfoOne\"", a.Get("/personal/infos/base.aspx"));
            var Form = new MultipartFormDataContent();
            // The profile edit is sent as multipart because it carries a header picture as well as
            // the text fields.
            foreach (var f in new[] { ("Command", "Modify_Info"), ("nick", "InfoRenamed"), ("sex", "1"), ("birthday", "1988-07-09"), ("mood", "sunny") })
                Form.Add(new StringContent(f.Item2), f.Item1);
            // The uploaded PNG is not stored as it is: the check below reads the saved file as a
            // 96 by 96 JPEG.
            Form.Add(new ByteArrayContent(Png), "header", "me.png");
            string Page = a.Post("/service/personal_action.aspx", Form);
            Assert.Contains("修改个人信息成功", Page);
            Assert.Matches("UIHeader_lPerson\">\\s*InfoRenamed", Page);
            // sex 1 shows as 女士 (Ms.).
            Assert.Contains("女士", Page);
            Assert.Contains("sunny", Page);

            string Header = Site.Sql("Select Header From DB_USER Where Email='info1@example.com'");
            // The leading slash is trimmed because Path.Combine would otherwise treat the stored
            // path as rooted and drop Site.Root.
            string Pic = Path.Combine(Site.Root, Header.TrimStart('/'));
            Assert.Equal(new[] { 96, 96 }, JpegSize(File.ReadAllBytes(Pic)));
            Assert.Contains("src=\"" + Header + "\"", a.Get("/personal/infos/base.aspx"));

            // Deleting the header removes the file from disk and sets Header to NULL, which reads
            // back as None.
            Assert.Contains("删除用户头像图片成功", a.Get("/service/personal_action.aspx?Command=User_Header_Delete"));
            Assert.False(File.Exists(Pic));
            Assert.Equal("None", Site.Sql("Select Header From DB_USER Where Email='info1@example.com'"));

            // an apostrophe is kept; the birthday as the form shows it
            a.Post("/service/personal_action.aspx", "Command", "Modify_Info", "nick", "Info's", "sex", "0", "birthday", "07/10/1988", "mood", "it's rainy");
            // The date is read month first, so 07/10/1988 is stored as 1988-07-10. The mood keeps
            // its apostrophe too.
            Assert.Equal("Info's|1988-07-10|it's rainy", Site.Sql("Select Nick, date(Birthday), Mood From DB_USER Where Email='info1@example.com'"));
        }

        [Fact]
        public void NickAndMoodWithMarkupShowAsText()
        {
            // The nick is registered with raw markup, and the header must show it encoded.
            Browser a = Site.Member("info2@example.com", "abc123", "Info<b>Two");
            Assert.Matches("UIHeader_lPerson\">\\s*Info&lt;b&gt;Two", a.Get("/default.aspx"));
            // The same nick is posted again, now with markup in the mood. The base info page must
            // encode both, in the heading and in the summary line.
            a.Post("/service/personal_action.aspx", new MultipartFormDataContent { { new StringContent("Modify_Info"), "Command" }, { new StringContent("Info<b>Two"), "nick" }, { new StringContent("0"), "sex" }, { new StringContent("1988-07-09"), "birthday" }, { new StringContent("<i>sunny</i>"), "mood" } });
            string Page = a.Get("/personal/infos/base.aspx");
            Assert.Contains("<h3>Info&lt;b&gt;Two</h3>", Page);
            Assert.Contains("昵称 Info&lt;b&gt;Two，", Page);
            Assert.Contains("心情 &lt;i&gt;sunny&lt;/i&gt;", Page);
        }

        [Fact]
        public void PasswordChangeNeedsTheOldPassword()
        {
            Browser a = Site.Member("safe1@example.com", "abc123", "SafeOne");
            Assert.Contains("name=\"oldpass\"", a.Get("/personal/infos/safe.aspx"));
            // A wrong old password redirects back to the safe page with an error. The password
            // stays unchanged, as the next call still accepts abc123 as the old one.
            string Wrong = a.Post("/service/personal_action.aspx", "Command", "Modify_Safe", "oldpass", "nope", "password", "new456", "confirm", "new456");
            At("/personal/infos/safe.aspx", a);
            Assert.Contains("旧密码不正确", Wrong);
            Assert.Contains("修改密码安全信息成功", a.Post("/service/personal_action.aspx", "Command", "Modify_Safe", "oldpass", "abc123", "password", "new456", "confirm", "new456"));

            Browser b = Site.Browser();
            // In a fresh Browser, the old password is refused, and the new one logs on to the
            // personal home page.
            Assert.Contains("密码与此电子邮箱不匹配", b.Post("/service/user_action.aspx", "Command", "User_Logon", "email", "safe1@example.com", "password", "abc123"));
            b.Post("/service/user_action.aspx", "Command", "User_Logon", "email", "safe1@example.com", "password", "new456");
            At("/personal/default.aspx", b);
        }

        [Fact]
        public void MessageToAPickedMemberIsUnreadUntilReadThenDeleted()
        {
            Browser a = Site.Member("msga@example.com", "abc123", "MsgSender");
            Site.Member("msgb@example.com", "abc123", "MsgReceiver");
            // The recipient picker page calls the Message_Search_User ajax command.
            Assert.Contains("Message_Search_User", a.Get("/personal/messages/getrecvs.aspx"));
            string Picked = a.Get("/service/ajax_action.aspx?Command=Message_Search_User&gradeid=1&searchkey=MsgReceiver");
            // The search by nick within grade 1 returns pick checkboxes, and the regex takes the
            // value of the one titled MsgReceiver.
            string To = Regex.Match(Picked, "name=\"pick\" value=\"(\\d+)\" title=\"MsgReceiver\"").Groups[1].Value;
            Assert.Equal(Id("DB_USER", "Email='msgb@example.com'"), To);
            // RecvsID carries the picked member's ID.
            Assert.Contains("发送站内消息成功", a.Post("/service/personal_action.aspx", "Command", "Message_Send", "RecvsID", To, "title", "Hello B", "content", "Body of message"));

            Browser b = Site.Browser();
            b.Post("/service/user_action.aspx", "Command", "User_Logon", "email", "msgb@example.com", "password", "abc123");
            string Inbox = b.Get("/personal/messages/default.aspx");
            // The inbox shows a count of 1 and an unread mark. Opening the detail page drops the
            // count to 0.
            Assert.Contains("收件箱<b>(1)</b>", Inbox);
            Assert.Contains("[未读]", Inbox);
            string Message = Id("DB_USER_MESSAGE", "RecvID=" + To);
            string Detail = b.Get("/personal/messages/detail.aspx?messageid=" + Message);
            Assert.Contains("Body of message", Detail);
            Assert.Contains("收件箱(0)", Detail);
            // The reply link is taken from the detail page, and &amp; is decoded so the link can
            // be requested as a URL.
            string Reply = Regex.Match(Detail, "href=\"(send\\.aspx\\?[^\"]+)\"").Groups[1].Value.Replace("&amp;", "&");
            string Send = b.Get("/personal/messages/" + Reply);
            // The reply form is prefilled with the sender's nick and "Re:" in front of the title.
            Assert.Contains("value=\"MsgSender\"", Send);
            Assert.Contains("value=\"Re:Hello B\"", Send);
            Assert.Contains("[已读]", b.Get("/personal/messages/default.aspx"));

            // Deleting by message ID removes the message from the inbox.
            Assert.Contains("删除选中的站内消息成功", b.Post("/service/personal_action.aspx", "Command", "Messages_Delete", "Message", Message));
            Assert.DoesNotContain("Hello B", b.Get("/personal/messages/default.aspx"));
        }

        [Fact]
        public void SpecialCreateRenameAddPickedTopicsRemoveAndDelete()
        {
            Browser a = Site.Member("spec1@example.com", "abc123", "SpecOne");
            a.Post("/service/topics_action.aspx", "Command", "Topic_Post", "title", "SpecTopic A", "content", "x");
            // Topic A is backdated by an hour so that the same member can post B straight away
            // instead of being refused as too fast. The reply counts 3 and 4 let the album's
            // totals be checked.
            Site.Sql("Update DB_TOPIC Set PDate=datetime('now','localtime','-1 hour'), RCount=3 Where Title='SpecTopic A'");
            a.Post("/service/topics_action.aspx", "Command", "Topic_Post", "title", "SpecTopic B", "content", "x");
            Site.Sql("Update DB_TOPIC Set RCount=4 Where Title='SpecTopic B'");

            Assert.Contains("创建新专辑成功", a.Post("/service/topics_action.aspx", "Command", "Special_Create", "title", "AlbumOne", "content", "about"));
            string Special = Id("DB_SPECIAL", "Name='AlbumOne'");
            Assert.Contains("value=\"AlbumOne\"", a.Get("/personal/specials/modify.aspx?sid=" + Special));
            Assert.Contains("AlbumRenamed", a.Post("/service/topics_action.aspx", "Command", "Special_Modify", "sid", Special, "title", "AlbumRenamed", "content", "about"));

            Assert.Contains("Special_Search_Topic", a.Get("/personal/specials/gettopics.aspx"));
            string Found = a.Get("/service/ajax_action.aspx?Command=Special_Search_Topic&searchkey=SpecTopic");
            // Both topics match the search key, and their IDs are joined with commas for
            // Special_Topic_Entry.
            string[] Ids = Regex.Matches(Found, "name=\"pick\" value=\"(\\d+)\"").Select(m => m.Groups[1].Value).ToArray();
            Assert.Equal(2, Ids.Length);
            string Topics = a.Post("/service/topics_action.aspx", "Command", "Special_Topic_Entry", "specialid", Special, "topicsid", string.Join(",", Ids));
            Assert.Contains("为专辑添加主题成功", Topics);
            Assert.Contains("SpecTopic A", Topics);
            Assert.Contains("SpecTopic B", Topics);
            // TCount is 2, and RCount sums the reply counts: 3 + 4 = 7.
            Assert.Equal("2|7", Site.Sql("Select TCount, RCount From DB_SPECIAL Where ID=" + Special));
            // Adding a topic that is already in the album fails.
            Assert.Contains("为专辑添加主题失败", a.Post("/service/topics_action.aspx", "Command", "Special_Topic_Entry", "specialid", Special, "topicsid", Ids[0]));

            string B = Id("DB_TOPIC", "Title='SpecTopic B'");
            string Left = a.Post("/service/topics_action.aspx", "Command", "Special_Topics_Delete", "specialid", Special, "Topic", B);
            Assert.DoesNotContain("SpecTopic B", Left);
            // Removing B leaves one topic and A's 3 replies: 7 − 4 = 3.
            Assert.Equal("1|3", Site.Sql("Select TCount, RCount From DB_SPECIAL Where ID=" + Special));

            Browser x = Site.Member("spec2@example.com", "abc123", "SpecTwo");
            // Another member can neither rename, add to, remove from nor delete the album. The
            // name and topic count stay as they were.
            Assert.Contains("修改专辑信息失败", x.Post("/service/topics_action.aspx", "Command", "Special_Modify", "sid", Special, "title", "NotYours", "content", "x"));
            Assert.Contains("为专辑添加主题失败", x.Post("/service/topics_action.aspx", "Command", "Special_Topic_Entry", "specialid", Special, "topicsid", B));
            Assert.Contains("从专辑中删除主题失败", x.Post("/service/topics_action.aspx", "Command", "Special_Topics_Delete", "specialid", Special, "Topic", Ids[0] + "," + Ids[1]));
            Assert.Contains("删除专辑失败", x.Get("/service/topics_action.aspx?Command=Special_Delete&specialid=" + Special));
            Assert.Equal("AlbumRenamed|1", Site.Sql("Select Name, TCount From DB_SPECIAL Where ID=" + Special));

            string Listed = a.Get("/personal/specials/default.aspx");
            Assert.Contains("AlbumRenamed", Listed);
            // Deleting redirects to a list without the album, and its DB_SPECIAL_TOPIC links are
            // removed too.
            Assert.DoesNotContain("AlbumRenamed", a.Get("/service/topics_action.aspx?Command=Special_Delete&specialid=" + Special));
            Assert.Equal("0", Site.Sql("Select Count(*) From DB_SPECIAL_TOPIC Where SpecialID=" + Special));
        }

        [Fact]
        public void UploadedFilesAreListedRenamedPickedAndDeletedFromDisk()
        {
            Browser a = Site.Member("file1@example.com", "abc123", "FileOne");
            string User = Id("DB_USER", "Email='file1@example.com'");
            string Frame = a.Get("/personal/files/my_frame.aspx");
            // The upload frame carries the member's ID and calls parent.addFile().
            Assert.Contains("parent.addFile()", Frame);
            Assert.Contains("value=\"" + User + "\"", Frame);

            var Form = new MultipartFormDataContent();
            Form.Add(new StringContent("Upload_File"), "_Upload_Command");
            Form.Add(new StringContent(User), "_Upload_UserID");
            // Each file field N gets three parts, as the frame sends them: a text part named N,
            // the file itself under N, and N_name holding the original name.
            foreach (var f in new[] { ("file1", "pic.png", Png), ("file2", "notes.txt", Encoding.UTF8.GetBytes("some text")) })
            {
                Form.Add(new StringContent(f.Item1), f.Item1);
                Form.Add(new ByteArrayContent(f.Item3), f.Item1, f.Item2);
                Form.Add(new StringContent(f.Item2), f.Item1 + "_name");
            }
            // The page shows one success message per uploaded file.
            Assert.Equal(2, Regex.Matches(a.Post("/personal/files/my_frame.aspx", Form), "上传成功").Count);

            string List = a.Get("/personal/files/default.aspx");
            Assert.Contains(">pic.png<", List);
            Assert.Contains(">notes.txt<", List);
            // Normal and Mini of both rows are flattened into one list with the NULLs ("None")
            // dropped. The PNG has a normal file and a mini_ thumbnail, while the text file has
            // only a normal one, so three paths come back in ID order with the thumbnail second.
            string[] Disk = Site.Sql("Select Normal, Mini From DB_USER_FILE Where UserID=" + User + " Order By ID").Replace("\n", "|").Split('|').Where(s => s != "None").ToArray();
            Assert.Equal(3, Disk.Length);
            Assert.Contains("mini_", Disk[1]);
            foreach (string f in Disk) Assert.True(File.Exists(Path.Combine(Site.Root, f.TrimStart('/'))), f);

            string Text = Id("DB_USER_FILE", "Name='notes.txt' And UserID=" + User);
            Assert.Contains("value=\"notes.txt\"", a.Get("/personal/files/modify.aspx?fileid=" + Text));
            Assert.Contains(">renamed.txt<", a.Post("/service/topics_action.aspx", "Command", "File_Modify", "FileID", Text, "filename", "renamed.txt"));
            // The image picker lists the thumbnail but not the text file, while the "all" picker
            // lists the text file too.
            string Images = a.Get("/personal/files/my_files_editor.aspx?type=image");
            Assert.Contains(Disk[1], Images);
            Assert.DoesNotContain("renamed.txt", Images);
            Assert.Contains("renamed.txt", a.Get("/personal/files/my_files_editor.aspx?type=all"));

            // All of this member's file IDs, joined into a comma list as Files_Delete accepts
            // them.
            string Ids = Site.Sql("Select ID From DB_USER_FILE Where UserID=" + User).Replace("\n", ",");
            Browser x = Site.Member("file2@example.com", "abc123", "FileTwo");
            // Another member's rename and delete both fail. The names stay and every path is still
            // on disk.
            Assert.Contains("修改文件名失败", x.Post("/service/topics_action.aspx", "Command", "File_Modify", "FileID", Text, "filename", "notyours.txt"));
            Assert.Contains("删除选中的文件失败", x.Post("/service/topics_action.aspx", "Command", "Files_Delete", "File", Ids));
            Assert.Equal("pic.png|renamed.txt", Site.Sql("Select Name From DB_USER_FILE Where UserID=" + User + " Order By ID").Replace("\n", "|"));
            foreach (string f in Disk) Assert.True(File.Exists(Path.Combine(Site.Root, f.TrimStart('/'))), f);
            // The owner's delete removes every listed file from disk, thumbnail included.
            Assert.Contains("删除选中的文件成功", a.Post("/service/topics_action.aspx", "Command", "Files_Delete", "File", Ids));
            foreach (string f in Disk) Assert.False(File.Exists(Path.Combine(Site.Root, f.TrimStart('/'))), f);
        }

        [Fact]
        public void UploadedNameWithMarkupAndAFileWithoutExtensionAreNoPictures()
        {
            Browser a = Site.Member("file2@example.com", "abc123", "FileTwo");
            string User = Id("DB_USER", "Email='file2@example.com'");
            var Form = new MultipartFormDataContent { { new StringContent("Upload_File"), "_Upload_Command" }, { new StringContent(User), "_Upload_UserID" } };
            // Neither upload is an image: one text file has markup in its name, and the other has
            // no extension.
            foreach (var f in new[] { ("file1", "a<b>.txt"), ("file2", "README") })
            {
                Form.Add(new StringContent(f.Item1), f.Item1);
                Form.Add(new ByteArrayContent(Encoding.UTF8.GetBytes("some text")), f.Item1, f.Item2);
                Form.Add(new StringContent(f.Item2), f.Item1 + "_name");
            }
            string Page = a.Post("/personal/files/my_frame.aspx", Form);
            Assert.Equal(2, Regex.Matches(Page, "上传成功").Count);
            // The markup in the file name is HTML-encoded on the result page.
            Assert.Contains("a&lt;b&gt;.txt", Page);
            // Neither row gets a thumbnail, so Mini is NULL in both.
            Assert.Equal("None\nNone", Site.Sql("Select Mini From DB_USER_FILE Where UserID=" + User));
        }
    }

    public class PersonalInviteTests : IClassFixture<InviteOnlySite>
    {
        private readonly Site Site;
        public PersonalInviteTests(InviteOnlySite site) { Site = site; }

        // the body of the last mail to an address, as the SMTP sink printed it (lines as b'...'), decoded
        private string MailTo(string Address)
        {
            string Mails = Site.Mails;
            // Starts at the last mail to the address, so earlier mails to it are ignored, and cuts
            // off at END MESSAGE.
            string Mail = Mails.Substring(Mails.LastIndexOf("To: <" + Address + ">"));
            Mail = Mail.Substring(0, Mail.IndexOf("END MESSAGE"));
            // Keeps only lines printed as b'...' or b"...", taking the text between the quotes.
            string[] Lines = Regex.Matches(Mail, "^b['\"](.*)['\"]$", RegexOptions.Multiline).Select(m => m.Groups[1].Value).ToArray();
            // The headers run up to the first empty line, and the body is every line after it.
            string Head = string.Join("\n", Lines.TakeWhile(l => l != "")), Body = string.Join("\n", Lines.SkipWhile(l => l != "").Skip(1));
            // A base64 body is joined without line breaks and decoded as UTF-8.
            if (Head.Contains("Content-Transfer-Encoding: base64")) return Encoding.UTF8.GetString(Convert.FromBase64String(Body.Replace("\n", "")));
            // Soft line breaks (a trailing "=") are removed first, then each =XX hex pair becomes
            // the character with that code; for example, =3D gives "=".
            if (Head.Contains("quoted-printable")) return Regex.Replace(Body.Replace("=\n", ""), "=([0-9A-F]{2})", m => ((char)Convert.ToInt32(m.Groups[1].Value, 16)).ToString());
            return Body;
        }

        [Fact]
        public void InvitationMailsAJoinLinkThatRegistersAndReportsRegisteredAddresses()
        {
            // The inviter is seeded as an unused invitation, because in invite-only mode it can
            // only join with a code.
            Site.Sql("Insert Into DB_USER (Email, Code) Values ('host1@example.com', 'h0st')");
            Browser a = Site.Browser(); // an invited member joins with the code that the join form posts
            a.Post("/member/save.aspx?Result=Invite_Join", "Code", "h0st", "email", "host1@example.com", "password", "abc123", "nick", "HostOne", "sex", "0", "birthday", "1990-05-06");
            a.Post("/service/user_action.aspx", "Command", "User_Logon", "email", "host1@example.com", "password", "abc123");
            Assert.Contains("name=\"email\"", a.Get("/personal/invites/invite.aspx"));
            // Two addresses separated by "; ": the unknown one is invited, and the inviter's own
            // address is reported as registered.
            string Sent = a.Post("/service/personal_action.aspx", "Command", "Invite_Send", "email", "friend1@example.com; host1@example.com", "title", "Come along", "content", "Join me");
            Assert.Contains("friend1@example.com 发送成功", Sent);
            Assert.Contains("host1@example.com 已经注册", Sent);
            // The history lists the invitation as not yet joined (未加入).
            Assert.Contains("未加入", a.Get("/personal/invites/history.aspx"));

            // Only the path and query are taken from the link, dropping the scheme and host. The
            // code is 36 characters of hex digits and hyphens.
            string Link = Regex.Match(MailTo("friend1@example.com"), "https?://[^/]+(/member/join\\.aspx\\?email=friend1@example\\.com&code=[0-9a-f-]{36})").Groups[1].Value;
            Assert.NotEqual("", Link);
            Browser b = Site.Browser();
            // The code is everything after "code=", which ends the link.
            string Code = Link.Substring(Link.IndexOf("code=") + 5);
            // The join page fills its code field from the link.
            Assert.Contains("value=\"" + Code + "\"", b.Get(Link));
            Assert.Contains("新用户注册成功", b.Post("/member/save.aspx?Result=Invite_Join", "Code", Code, "email", "friend1@example.com", "nick", "FriendOne", "password", "abc123", "sex", "0", "birthday", "1992-03-04"));
            // After the friend joins, the inviter's history shows the invitation as joined with
            // the new nick.
            Assert.Contains("已加入：FriendOne", a.Get("/personal/invites/history.aspx"));
        }
    }
}
