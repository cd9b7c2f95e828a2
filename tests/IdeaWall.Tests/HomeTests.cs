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
            Site.Sql("Delete From DB_STAT; Insert Into DB_STAT (TCount, RCount, UCount, TTCount, TRCount) Values (7, 5, 3, 2, 1)");
            Site.Sql("Insert Into DB_SPECIAL (UserID, Name) Values (0, 'HomeAlbum')");
            Site.Admin().Get("/manage/services/topic_action.aspx?Command=Special_Vouch&specialid=" + Site.Sql("Select ID From DB_SPECIAL Where Name='HomeAlbum'"));
            string Page = Site.Browser().Get("/default.aspx");
            Assert.Contains(">HomeAlbum</a>", Page);
            Assert.Contains("/member/login.aspx?prevurl=", Page);
            Assert.Contains("欢迎", Page);
            Assert.Contains("，话题 7，回复 5，会员 3", Page);
        }
    }
}
