/*
 * Checks the home page for a member and for a guest against one seeded data set: a sort readable
 * only by grade 1, a fixed DB_STAT row and a recommended album. The class gets its own Site
 * instance through IClassFixture, separate from the "site" collection's instance.
 */
using Xunit;

namespace IdeaWall.Tests
{
    public class HomeTests : IClassFixture<Site>
    {
        private readonly Site Site;
        public HomeTests(Site site) { Site = site; }

        [Fact]
        public void HomeShowsHeaderGuideAndStatistics()
        {
            // a topic of a sort only grade 1 reads, in that member's sidebar and never in a guest's
            Site.Sql("Insert Into DB_SORT (Name, ReadPopem) Values ('HomeGrade', 1); Insert Into DB_SORT_GRADE (GradeID, SortID, Action) Select 1, ID, 0 From DB_SORT Where Name='HomeGrade';"
                + "Insert Into DB_TOPIC (SortID, Title, Title_Html, Content) Select ID, 'HomeInner', 'HomeInner', 'x' From DB_SORT Where Name='HomeGrade'");
            Browser Member = Site.Member("home1@example.com");
            // DB_STAT is emptied first so that the single row here is the one the home page reads,
            // shown as topics 7, replies 5 and members 3.
            Site.Sql("Delete From DB_STAT; Insert Into DB_STAT (TCount, RCount, UCount, TTCount, TRCount) Values (7, 5, 3, 2, 1)");
            Site.Sql("Insert Into DB_SPECIAL (UserID, Name) Values (0, 'HomeAlbum')");
            // The album is recommended through the admin action, and that is what puts it on the
            // home page.
            Site.Admin().Get("/manage/services/topic_action.aspx?Command=Special_Vouch&specialid=" + Site.Sql("Select ID From DB_SPECIAL Where Name='HomeAlbum'"));
            // Only the member's home page links the grade-1 topic; the guest page checked next
            // must not mention it.
            Assert.Contains("/topics/topic_detail.aspx?topicid=" + Site.Sql("Select ID From DB_TOPIC Where Title='HomeInner'") + "\">HomeInner</a>", Member.Get("/default.aspx"));
            string Page = Site.Browser().Get("/default.aspx");
            Assert.DoesNotContain("HomeInner", Page);
            Assert.Contains(">HomeAlbum</a>", Page);
            // The guest page offers a login link with prevurl.
            Assert.Contains("/member/login.aspx?prevurl=", Page);
            Assert.Contains("欢迎", Page);
            Assert.Contains("，话题 7，回复 5，会员 3", Page);
        }
    }
}
