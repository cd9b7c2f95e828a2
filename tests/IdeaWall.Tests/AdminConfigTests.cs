/*
 * Drives the admin area over HTTP through a shared site fixture. Browser exposes the target of the
 * last redirect as Location. Site.Admin and Site.Member create accounts or log them in and hand
 * back a browser, and Site.Sql reads or writes the database directly, joining several returned
 * columns with '|'. Each test checks both the text an action answers with and the rows it leaves
 * behind. Because the whole collection shares one database, every test uses its own names. Each
 * logon first requests validate.aspx and then reads the current code back as text from
 * captcha.aspx.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Text.RegularExpressions;
using Xunit;

namespace IdeaWall.Tests
{
    // Admin login (A1), admin home, template and configuration pages (A2), managers (A3), sorts
    // (A4), grades (A5), logs and the SQL tool (A6).
    [Collection("site")]
    public class AdminConfigTests
    {
        /// <summary>
        /// Action endpoints that receive a Command field naming the operation, either posted as a
        /// form or given in the query string.
        /// </summary>
        private const string Manager = "/manage/services/manager_action.aspx", Sorts = "/manage/services/sort_action.aspx", Grades = "/manage/services/grade_action.aspx";
        private const StringComparison NoCase = StringComparison.OrdinalIgnoreCase;
        private readonly Site Site;
        public AdminConfigTests(Site site) { Site = site; }

        [Fact]
        public void AdminLogonNeedsTheCaptchaOnceAndThePasswordAndLogsOut()
        {
            Browser b = Site.Browser();
            b.Get("/manage/configs/sqltool.aspx");
            // Unauthenticated requests for admin pages redirect to the login page with the
            // requested page in prevurl.
            Assert.StartsWith("/manage/login.aspx?prevurl=", b.Location, NoCase);
            b.Get("/manage/default.aspx");
            Assert.StartsWith("/manage/login.aspx?prevurl=", b.Location, NoCase);
            // the captcha draws on its whole alphabet, the last character ('0') too
            string Codes = "";
            // Collecting 150 codes makes it very unlikely that a character goes undrawn just by
            // chance.
            for (int i = 0; i < 150; i++) { b.Get("/manage/validate.aspx"); Codes += b.Get("/manage/captcha.aspx").Trim(); }
            Assert.Contains("0", Codes);

            b.Get("/manage/validate.aspx");
            string Code = b.Get("/manage/captcha.aspx").Trim();
            // The captcha is checked before the password: even the right password fails with the
            // captcha message when the code has an extra character.
            Assert.Contains("验证码输入有误", b.Post(Manager, "Command", "Manager_Logon", "username", "superuser@portal.example", "password", "<ADMIN_PASSWORD>", "validatecode", Code + "1"));
            // With a valid code and the wrong password, the answer is the login-failed message,
            // not the captcha one.
            Assert.Contains("管理员登录失败", b.Post(Manager, "Command", "Manager_Logon", "username", "superuser@portal.example", "password", "wrong", "validatecode", Code));
            // the code is spent by that attempt
            Assert.Contains("验证码输入有误", b.Post(Manager, "Command", "Manager_Logon", "username", "superuser@portal.example", "password", "<ADMIN_PASSWORD>", "validatecode", Code));

            // Logs in on the same browser, so the session built above carries on and the logon
            // redirects to the admin home.
            Site.Admin(b: b);
            Assert.Equal("/manage/default.aspx", b.Location, ignoreCase: true);
            string Home = b.Get("/manage/default.aspx");
            Assert.Contains("管理首页", Home);
            // Header_aconfig marks the configuration menu, which full administrators see and a
            // granted manager does not.
            Assert.Contains("Header_aconfig", Home);
            Assert.Contains("模板管理", b.Get("/manage/template/default.aspx"));
            Assert.Contains("sqltool.aspx", b.Get("/manage/configs/default.aspx"));

            // Logging out redirects to login and ends the session, so the admin home redirects
            // again afterwards.
            b.Get("/manage/services/manager_action.aspx?Command=Manager_Logout");
            Assert.StartsWith("/manage/login.aspx", b.Location, NoCase);
            b.Get("/manage/default.aspx");
            Assert.StartsWith("/manage/login.aspx?prevurl=", b.Location, NoCase);
        }

        [Fact]
        public void AGuestSentToTheAdminLoginLandsOnTheConfigurationPageAfterLogon()
        {
            Browser b = Site.Browser();
            string Login = b.Get("/manage/configs/grades.aspx");
            // The login page carries the originally requested page in a hidden gourl field. The
            // value is HTML-decoded before it is posted back, and the logon then returns there
            // instead of the home page.
            string Gourl = WebUtility.HtmlDecode(Regex.Match(Login, "id=\"gourl\"[^>]*value=\"([^\"]*)\"").Groups[1].Value);
            b.Get("/manage/validate.aspx");
            string Code = b.Get("/manage/captcha.aspx").Trim();
            b.Post(Manager, "Command", "Manager_Logon", "username", "superuser@portal.example", "password", "<ADMIN_PASSWORD>", "validatecode", Code, "gourl", Gourl);
            Assert.Equal("/manage/configs/grades.aspx", b.Location, ignoreCase: true);
        }

        [Fact]
        public void GrantedMemberManagesWithoutConfigurationUntilRevoked()
        {
            Site.Member("mgr1@example.com", "abc123", "MgrOne");
            Browser a = Site.Admin();
            // Granting rights to an account that does not exist is refused with its own message.
            Assert.Contains("您输入的账号不存在", a.Post(Manager, "Command", "Entry_Manager", "EntryID", "1", "manusername", "nobody-mgr@example.com", "manuserpopem", "1"));
            // Grants permission level 1 to an existing member, and the answer lists the new
            // manager.
            string List = a.Post(Manager, "Command", "Entry_Manager", "EntryID", "1", "manusername", "mgr1@example.com", "manuserpopem", "1");
            Assert.Contains("添加新的管理员成功", List);
            Assert.Contains("mgr1@example.com", List);

            // The granted member can now reach the admin home but not configuration pages, which
            // send it back to login.
            Browser m = Site.Admin("mgr1@example.com", "abc123");
            Assert.Equal("/manage/default.aspx", m.Location, ignoreCase: true);
            Assert.DoesNotContain("Header_aconfig", m.Get("/manage/default.aspx"));
            m.Get("/manage/configs/manager.aspx");
            Assert.StartsWith("/manage/login.aspx", m.Location, NoCase);

            string Id = Site.Sql("Select ID From DB_USER Where Email='mgr1@example.com'");
            // Managers are deleted by user ID. After removal, the account's admin logon lands on
            // the login page again.
            Assert.Contains("删除选中的管理员成功", a.Get(Manager + "?Command=Delete_Manager&ManagerID=" + Id));
            Assert.DoesNotContain("mgr1@example.com", a.Get("/manage/configs/manager.aspx"));
            Assert.StartsWith("/manage/login.aspx", Site.Admin("mgr1@example.com", "abc123").Location, NoCase);
        }

        [Fact]
        public void GuestsAndMembersCannotChangeGradesSortsOrManagers()
        {
            // Seeds a grade and a manager with PopemID 1 directly in the database, so the
            // forbidden actions below have real targets.
            Site.Sql("Insert Into DB_GRADE (Name) Values ('KeptGrade')");
            string Grade = Site.Sql("Select ID From DB_GRADE Where Name='KeptGrade'");
            Site.Member("keptmgr@example.com");
            Site.Sql("Update DB_USER Set PopemID=1 Where Email='keptmgr@example.com'");
            string Mgr = Site.Sql("Select ID From DB_USER Where Email='keptmgr@example.com'");
            // Checked once as a guest and once as a logged-in member without admin rights.
            foreach (Browser b in new[] { Site.Browser(), Site.Member("notmgr@example.com") })
            {
                b.Get(Grades + "?Command=Delete_Grade&GradeID=" + Grade);
                Assert.StartsWith("/manage/login.aspx", b.Location, NoCase);
                b.Post(Sorts, "Command", "Entry_Sort", "EntryID", "1", "parentid", "0", "newname", "GuestSort", "newremark", "r");
                Assert.StartsWith("/manage/login.aspx", b.Location, NoCase);
                b.Get(Manager + "?Command=Delete_Manager&ManagerID=" + Mgr);
                // Granting rights answers with a permission message instead of a redirect.
                Assert.Contains("不具备修改配置的权限", b.Post(Manager, "Command", "Entry_Manager", "EntryID", "1", "manusername", "notmgr@example.com", "manuserpopem", "2"));
            }
            // The grade still exists (1), no GuestSort was created (0), the manager keeps PopemID
            // 1 and the plain member keeps PopemID 0.
            Assert.Equal("1|0|1|0", Site.Sql("Select (Select Count(*) From DB_GRADE Where ID=" + Grade + "), (Select Count(*) From DB_SORT Where Name='GuestSort'), "
                + "(Select PopemID From DB_USER Where ID=" + Mgr + "), (Select PopemID From DB_USER Where Email='notmgr@example.com')"));
        }

        [Fact]
        public void SortTreeCreatesRenamesRestrictsAndDeletesWithSubSortsOnly()
        {
            Browser a = Site.Admin();
            Assert.Contains("创建新的分类成功", a.Post(Sorts, "Command", "Entry_Sort", "EntryID", "1", "parentid", "0", "newname", "SortTopA", "newremark", "r"));
            // A second top-level sort with the same name is refused.
            Assert.Contains("此分类名称已经存在", a.Post(Sorts, "Command", "Entry_Sort", "EntryID", "1", "parentid", "0", "newname", "SortTopA", "newremark", "r"));
            string Top = Site.Sql("Select ID From DB_SORT Where Name='SortTopA'");
            a.Post(Sorts, "Command", "Entry_Sort", "EntryID", "1", "parentid", Top, "newname", "SortSubA", "newremark", "r");
            string Sub = Site.Sql("Select ID From DB_SORT Where Name='SortSubA'");
            // Paths list every ancestor and the sort itself, each preceded by "-". With Top 4 and
            // Sub 7, IDPath is "-4-7" and NamePath is "-SortTopA-SortSubA".
            Assert.Equal("-" + Top + "-" + Sub + "|-SortTopA-SortSubA", Site.Sql("Select IDPath, NamePath From DB_SORT Where ID=" + Sub));
            string Page = a.Get("/manage/configs/sorts.aspx?parentid=" + Top);
            Assert.Contains("parentid=" + Top + "'>SortTopA</a>", Page);
            Assert.Contains("SortSubA", Page);

            // Renaming goes through a multipart form so that an icon file named i.png can be sent
            // with it as newicon.
            var Form = new MultipartFormDataContent { { new StringContent("Modify_Sort"), "Command" }, { new StringContent(Top), "tid" }, { new StringContent("0"), "ParentID" },
                { new StringContent("SortTopB"), "newname" }, { new StringContent("r2"), "newremark" },
                { new ByteArrayContent(Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAADUlEQVR42mP8z8BQDwAEhQGAhKmMIQAAAABJRU5ErkJggg==")), "newicon", "i.png" } };
            Assert.Contains("修改分类名称成功", a.Post(Sorts, Form));
            string Icon = Site.Sql("Select Icon From DB_SORT Where ID=" + Top);
            // Icon holds a site-relative path, so the file is looked up under Site.Root.
            Assert.True(File.Exists(Site.Root + Icon));
            Assert.Contains("<img src=\"" + Icon + "\">", a.Get("/manage/configs/sorts.aspx"));

            // reading restricted to grade 1: guests no longer find its topic
            Site.Sql("Insert Into DB_TOPIC (SortID, Title, Title_Html, Content, Mini) Values (" + Top + ", 'SortTopicQ', 'SortTopicQ', 'c', 'c')");
            string Topic = "topicid=" + Site.Sql("Select ID From DB_TOPIC Where Title='SortTopicQ'") + "\"";
            // Counts how many times a guest finds the topic before reading is restricted to grade
            // 1.
            int Seen = Regex.Matches(Site.Browser().Get("/topics/search_topics.aspx?skey=SortTopicQ"), Topic).Count;
            Assert.Contains("type=\"checkbox\" name=\"ReadGrade\" value=\"1\">", a.Get("/manage/configs/sorts.aspx?gradeid=" + Top));
            // Saving the ReadGrade checkbox restricts the sort, and the next page load shows the
            // box as checked.
            Assert.Contains("修改分类权限成功", a.Post(Sorts, "Command", "Modify_Sort_Popem", "tid", Top, "ParentID", "0", "ReadGrade", "1"));
            Assert.Contains("name=\"ReadGrade\" value=\"1\" checked>", a.Get("/manage/configs/sorts.aspx?gradeid=" + Top));
            // A guest must now find the topic at least once less than before.
            Assert.InRange(Regex.Matches(Site.Browser().Get("/topics/search_topics.aspx?skey=SortTopicQ"), Topic).Count, 0, Seen - 1);

            // a sort whose path only begins with the same digits is no sub-sort
            Site.Sql("Insert Into DB_SORT (Name, IDPath, NamePath) Values ('SortOtherA', '-" + Top + "9', '-SortOtherA')");
            // Deleting removes sorts whose IDPath continues "-Top-". With Top 5, SortOtherA's path
            // "-59" begins with "-5" but is kept, while SortTopB and SortSubA go.
            Assert.Contains("删除选中的分类成功", a.Get(Sorts + "?Command=Delete_Sort&SortID=" + Top + "&ParentID=0"));
            Assert.Equal("SortOtherA", Site.Sql("Select Name From DB_SORT Where Name In ('SortTopB', 'SortSubA', 'SortOtherA')"));
            // The sort's icon file is deleted along with it.
            Assert.False(File.Exists(Site.Root + Icon));
        }

        [Fact]
        public void AMovedAndRenamedSortTakesItsSubSortsAlong()
        {
            Browser a = Site.Admin();
            a.Post(Sorts, "Command", "Entry_Sort", "EntryID", "1", "parentid", "0", "newname", "MoveA", "newremark", "r");
            string A = Site.Sql("Select ID From DB_SORT Where Name='MoveA'");
            a.Post(Sorts, "Command", "Entry_Sort", "EntryID", "1", "parentid", A, "newname", "MoveB", "newremark", "r");
            string B = Site.Sql("Select ID From DB_SORT Where Name='MoveB'");
            a.Post(Sorts, "Command", "Entry_Sort", "EntryID", "1", "parentid", B, "newname", "MoveC", "newremark", "r");
            a.Post(Sorts, "Command", "Entry_Sort", "EntryID", "1", "parentid", "0", "newname", "MoveD", "newremark", "r");
            string C = Site.Sql("Select ID From DB_SORT Where Name='MoveC'"), D = Site.Sql("Select ID From DB_SORT Where Name='MoveD'");

            // Moves A under D and renames it. C, two levels below A, must get both its IDPath and
            // NamePath rewritten.
            Assert.Contains("修改分类名称成功", a.Post(Sorts, "Command", "Modify_Sort", "tid", A, "ParentID", D, "newname", "MoveA2", "newremark", "r"));
            // For example, with D 9, A 6, B 7 and C 8, C's IDPath becomes "-9-6-7-8".
            Assert.Equal("-" + D + "-" + A + "-" + B + "-" + C + "|-MoveD-MoveA2-MoveB-MoveC", Site.Sql("Select IDPath, NamePath From DB_SORT Where ID=" + C));
            // Deleting A under D removes B and C too, leaving only MoveD among the Move sorts.
            Assert.Contains("删除选中的分类成功", a.Get(Sorts + "?Command=Delete_Sort&SortID=" + A + "&ParentID=" + D));
            Assert.Equal("MoveD", Site.Sql("Select Name From DB_SORT Where Name Like 'Move%'"));
        }

        [Fact]
        public void AnApostropheInSortNamesIsKeptInTheirPathsAndTheLog()
        {
            Browser a = Site.Admin();
            a.Post(Sorts, "Command", "Entry_Sort", "EntryID", "1", "parentid", "0", "newname", "Tom's sorts", "newremark", "r");
            // The SQL literal doubles the apostrophe to find the stored name, which keeps a single
            // one.
            string Top = Site.Sql("Select ID From DB_SORT Where Name='Tom''s sorts'");
            Assert.Contains("创建新的分类成功", a.Post(Sorts, "Command", "Entry_Sort", "EntryID", "1", "parentid", Top, "newname", "Tom's kid", "newremark", "r"));
            string Sub = Site.Sql("Select ID From DB_SORT Where Name='Tom''s kid'");
            Assert.Equal("-Tom's sorts-Tom's kid", Site.Sql("Select NamePath From DB_SORT Where ID=" + Sub));
            Assert.Contains("修改分类名称成功", a.Post(Sorts, "Command", "Modify_Sort", "tid", Sub, "ParentID", Top, "newname", "Ann's kid", "newremark", "r2"));
            Assert.Equal("Ann's kid|-Tom's sorts-Ann's kid", Site.Sql("Select Name, NamePath From DB_SORT Where ID=" + Sub));
            // The manage log records the new name with its apostrophe intact.
            Assert.Equal("修改分类名称“Ann's kid”", Site.Sql("Select Log From DB_MANAGE_LOG Where Log Like '%Ann%'"));
        }

        [Fact]
        public void GradesAreCreatedRenamedEmptiedIntoAnotherAndDeleted()
        {
            Browser a = Site.Admin();
            Assert.Contains("添加新的分组成功", a.Post(Grades, "Command", "Entry_Grade", "EntryID", "1", "newname", "GradeOne", "newremark", "r"));
            Assert.Contains("此分组名称已经存在", a.Post(Grades, "Command", "Entry_Grade", "EntryID", "1", "newname", "GradeOne", "newremark", "r"));
            a.Post(Grades, "Command", "Entry_Grade", "EntryID", "1", "newname", "GradeTwo", "newremark", "r");
            string One = Site.Sql("Select ID From DB_GRADE Where Name='GradeOne'"), Two = Site.Sql("Select ID From DB_GRADE Where Name='GradeTwo'");
            // Renaming a grade to a name another grade already has is refused, just like creating
            // one.
            Assert.Contains("此分组名称已经存在", a.Post(Grades, "Command", "Modify_Grade", "editid", "0", "tid", One, "newname", "GradeTwo", "newremark", "r"));
            Assert.Contains("GradeRenamed", a.Post(Grades, "Command", "Modify_Grade", "editid", "0", "tid", One, "newname", "GradeRenamed", "newremark", "r2"));

            Site.Member("grade1@example.com");
            Site.Sql("Update DB_USER Set GradeID=" + One + " Where Email='grade1@example.com'");
            // The move page for grade One offers other grades, such as GradeTwo, as targets.
            Assert.Contains("<option value=\"" + Two + "\">GradeTwo</option>", a.Get("/manage/configs/grades.aspx?changeid=" + One));
            // Change_Grade moves every user from sgradeid to tgradeid, which is what lets the
            // emptied grade be deleted next.
            Assert.Contains("转移分组全部用户成功", a.Post(Grades, "Command", "Change_Grade", "sgradeid", One, "tgradeid", Two));
            Assert.Equal(Two, Site.Sql("Select GradeID From DB_USER Where Email='grade1@example.com'"));

            Assert.Contains("删除选中分组成功", a.Get(Grades + "?Command=Delete_Grade&GradeID=" + One));
            Assert.DoesNotContain("GradeRenamed", a.Get("/manage/configs/grades.aspx"));
        }

        [Fact]
        public void LogsListTodayByAdminAndTheSqlToolRunsQueriesAndShowsErrors()
        {
            Browser a = Site.Admin();
            a.Post(Grades, "Command", "Entry_Grade", "EntryID", "1", "newname", "LogGradeX", "newremark", "r");
            Site.Member("log1@example.com");
            // PopemID 2 lets this member act in the admin area, so its logs can be filtered apart
            // from the main admin's.
            Site.Sql("Update DB_USER Set PopemID=2 Where Email='log1@example.com'");
            Site.Admin("log1@example.com", "abc123").Post(Grades, "Command", "Entry_Grade", "EntryID", "1", "newname", "LogGradeY", "newremark", "r");
            string Logs = a.Get("/manage/configs/logs.aspx");
            Assert.Contains("添加新分组“LogGradeX”", Logs);
            Assert.Contains("添加新分组“LogGradeY”", Logs);
            // Filtering by username keeps only that manager's entries.
            Logs = a.Get("/manage/configs/logs.aspx?username=log1@example.com");
            Assert.Contains("添加新分组“LogGradeY”", Logs);
            Assert.DoesNotContain("LogGradeX", Logs);
            // A date range with no activity reports zero records.
            Assert.Contains("查询到0条记录", a.Get("/manage/configs/logs.aspx?fdate=2000-01-01&tdate=2000-01-02"));

            const string Tool = "/manage/configs/sqltool.aspx";
            // Sql_Query renders the rows as table cells, Sql_Scalar reports the first cell of the
            // first row, and Sql_None reports the affected row count.
            Assert.Contains("<td>LogGradeX</td>", a.Post(Tool, "Command", "Sql_Query", "tSQL", "Select Top 1 Name From DB_GRADE Where Name='LogGradeX'"));
            Assert.Contains("返回首行首列值为：1。", a.Post(Tool, "Command", "Sql_Scalar", "tSQL", "Select Count(*) From DB_GRADE Where Name='LogGradeX'"));
            Assert.Contains("被影响行数为：1行", a.Post(Tool, "Command", "Sql_None", "tSQL", "Update DB_GRADE Set Remark='tool' Where Name='LogGradeX'"));
            Assert.Equal("tool", Site.Sql("Select Remark From DB_GRADE Where Name='LogGradeX'"));
            // a value with a quote and a line break, and an error with backslashes, stay whole in the script's string
            Site.Sql("Update DB_GRADE Set Remark='it''s' || char(10) || 'fine' Where Name='LogGradeX'");
            Assert.Matches(@"window.alert\('执行 T-SQL 语句成功，返回首行首列值为：it(\\u0027|\\')s\\nfine。'\);", a.Post(Tool, "Command", "Sql_Scalar", "tSQL", "Select Remark From DB_GRADE Where Name='LogGradeX'"));
            // Backslashes in the error text come out doubled in the script string.
            Assert.Contains(@"no such table: C:\\temp\\new", a.Post(Tool, "Command", "Sql_Query", "tSQL", @"Select * From [C:\temp\new]"));
            // the error stays on one line of the script's string
            Assert.Matches("window.alert\\('执行 T-SQL 语句失败[^\n]*syntax error[^\n]*'\\);", a.Post(Tool, "Command", "Sql_Query", "tSQL", "Selec nothing"));
        }
    }
}
