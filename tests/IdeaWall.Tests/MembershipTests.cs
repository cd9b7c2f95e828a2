/*
 * Covers joining, logon with remembered cookies, logout and lost passwords through the public
 * member pages and the user action service, and then the invite-only mode. MembershipTests shares
 * the "site" collection with the other classes. InviteOnlySite builds a Site with the onlyInvite
 * setting, and InviteOnlyTests receives its own instance of it as a class fixture. Outcomes are
 * checked both in the responses and through Site.Sql.
 */
using System.Collections.Generic;
using System.Net;
using Xunit;

namespace IdeaWall.Tests
{
    [Collection("site")]
    public class MembershipTests
    {
        private readonly Site Site;
        public MembershipTests(Site site) { Site = site; }

        [Fact]
        public void JoinShowsTheMemberAndRefusesATakenEmail()
        {
            Browser b = Site.Browser();
            // Invite_Exists answers "0" for an address that is not registered yet.
            Assert.Equal("0", b.Get("/service/user_action.aspx?Command=Invite_Exists&email=join1@example.com"));
            Assert.Contains("email", b.Get("/member/join.aspx"));
            // On the open site, posting to the save page with Result=Invite_Join registers the
            // member straight away, and the new nick then shows among the online users.
            string Saved = b.Post("/member/save.aspx?Result=Invite_Join", "email", "join1@example.com", "password", "abc123", "nick", "JoinOne", "sex", "1", "birthday", "1991-02-03");
            Assert.Contains("新用户注册成功", Saved);
            Assert.Contains("JoinOne", b.Get("/users/onlines.aspx"));
            Assert.Equal("1", b.Get("/service/user_action.aspx?Command=Invite_Exists&email=join1@example.com"));
            // User_Exists answers "0" for the same address that Invite_Exists now reports as "1".
            Assert.Equal("0", b.Get("/service/user_action.aspx?Command=User_Exists&email=join1@example.com"));
            // A second join with a taken email is refused, and exactly one row for that address
            // remains.
            Assert.Contains("电子信箱已被注册", b.Post("/member/save.aspx?Result=Invite_Join", "email", "join1@example.com", "password", "x1", "nick", "Again", "sex", "0", "birthday", ""));
            Assert.Equal("1", Site.Sql("Select Count(*) From DB_USER Where Email='join1@example.com'"));
            // An apostrophe in the email must not stop the registration.
            Assert.Contains("新用户注册成功", b.Post("/member/save.aspx?Result=Invite_Join", "email", "o'brien@example.com", "password", "abc123", "nick", "OBrien", "sex", "0", "birthday", "1990-01-01"));

            b.Post("/member/save.aspx?Result=Invite_Join", "email", "join2@example.com", "password", "abc123", "nick", "Jo's", "sex", "0", "birthday", "1992-03-04");
            // The nick keeps its apostrophe, and date() reads back only the date part of the
            // birthday.
            Assert.Equal("Jo's|1992-03-04", Site.Sql("Select Nick, date(Birthday) From DB_USER Where Email='join2@example.com'"));
        }

        [Fact]
        public void LogonGoesBackToPrevurlRefusesWrongEmailOrPasswordRemembersAndLogsOut()
        {
            Site.Member("logon1@example.com", "abc123", "LogonOne");
            Browser b = Site.Browser();
            // The login page keeps prevurl in a hidden field.
            Assert.Contains("value=\"/topics/tags.aspx\"", b.Get("/member/login.aspx?prevurl=/topics/tags.aspx"));
            // An unknown email is refused, and the browser is sent back to the login page with
            // prevurl kept.
            Assert.Contains("电子邮箱不存在", b.Post("/service/user_action.aspx", "Command", "User_Logon", "email", "nobody@example.com", "password", "abc123", "prevurl", "/topics/tags.aspx"));
            Assert.StartsWith("/member/login.aspx?prevurl=/topics/tags.aspx", b.Location, System.StringComparison.OrdinalIgnoreCase);
            Assert.Contains("密码与此电子邮箱不匹配", b.Post("/service/user_action.aspx", "Command", "User_Logon", "email", "logon1@example.com", "password", "wrong", "prevurl", "/topics/tags.aspx"));

            // With remember=1, a successful logon redirects exactly to prevurl.
            b.Post("/service/user_action.aspx", "Command", "User_Logon", "email", "logon1@example.com", "password", "abc123", "remember", "1", "prevurl", "/topics/tags.aspx");
            Assert.Equal("/topics/tags.aspx", b.Location);
            // UIHeader_lPerson appears in the header when signed on, and UIHeader_mLogin when
            // signed off.
            Assert.Contains("UIHeader_lPerson", b.Get("/default.aspx"));

            // a new session that keeps only the remembered cookies
            Browser Later = Site.Browser();
            // Only cookies named with the IdeaWall_ prefix are copied, so the new Browser is
            // recognised by those cookies alone.
            foreach (Cookie c in b.Cookies.GetAllCookies())
                if (c.Name.StartsWith("IdeaWall_")) Later.Cookies.Add(c);
            Assert.Contains("UIHeader_lPerson", Later.Get("/default.aspx"));
            // logging in again keeps the remembered cookies lasting
            b.Post("/service/user_action.aspx", "Command", "User_Logon", "email", "logon1@example.com", "password", "abc123", "remember", "1", "prevurl", "/topics/tags.aspx");
            // Every IdeaWall_ cookie must now expire more than one day from now.
            foreach (Cookie c in b.Cookies.GetAllCookies())
                if (c.Name.StartsWith("IdeaWall_")) Assert.True(c.Expires > System.DateTime.Now.AddDays(1), c.Name);

            // Logout honours prevurl in the same way as logon.
            b.Get("/service/user_action.aspx?Command=User_Logout&prevurl=/topics/tags.aspx");
            Assert.Equal("/topics/tags.aspx", b.Location);
            Assert.Contains("UIHeader_mLogin", b.Get("/default.aspx"));
        }

        [Fact]
        public void LostPasswordIsMailedToAKnownEmailOnly()
        {
            Site.Member("forget1@example.com", "Secret11", "ForgetOne"); // its DES cipher bytes are no valid UTF-16
            Browser b = Site.Browser();
            // An unknown address is refused and no mail is sent for it.
            Assert.Contains("电子邮箱帐号不存在", b.Post("/member/send.aspx", "email", "nobody@example.com"));
            Assert.Contains("找回丢失的密码成功", b.Post("/member/send.aspx", "email", "forget1@example.com"));
            // Site.Mails holds the mail output captured so far, and the mail carries the password
            // itself.
            Assert.Contains("To: <forget1@example.com>", Site.Mails);
            Assert.Contains("Secret11", Site.Mails);

            Site.Member("forget2@example.com", "It's22");
            b.Post("/member/send.aspx", "email", "forget2@example.com");
            // In the mail body, the apostrophe in the password appears HTML-encoded as &#39;.
            Assert.Contains("It&#39;s22", Site.Mails);
        }
    }

    public class InviteOnlySite : Site
    {
        /// <summary>
        /// The settings dictionary is handed to the base Site constructor, which turns on
        /// invite-only mode.
        /// </summary>
        public InviteOnlySite() : base(new Dictionary<string, string> { { "onlyInvite", "true" } }) { }
    }

    public class InviteOnlyTests : IClassFixture<InviteOnlySite>
    {
        private readonly Site Site;
        public InviteOnlyTests(InviteOnlySite site) { Site = site; }

        [Fact]
        public void OnlyAnUnusedInvitationJoins()
        {
            Browser b = Site.Browser();
            // In invite-only mode, a join link with an unknown code redirects to the Invite_Null
            // result, which says the invitation is invalid.
            b.Get("/member/join.aspx?email=guest@example.com&code=none");
            Assert.Equal("/member/save.aspx?Result=Invite_Null", b.Location);
            Assert.Contains("邀请函无效", b.Get(b.Location));

            // An invitation is a DB_USER row with only Email and Code. Member stays NULL, which
            // the helper prints as None.
            Site.Sql("Insert Into DB_USER (Email, Code) Values ('invited@example.com', 'c0de')");
            // Invite_Exists with the code answers "0" while the invitation is still unused.
            Assert.Equal("0", b.Get("/service/user_action.aspx?Command=Invite_Exists&email=invited@example.com&code=c0de"));
            // The join page for a valid invitation shows the email as readonly.
            Assert.Contains("readonly", b.Get("/member/join.aspx?email=invited@example.com&code=c0de").ToLower());
            // Joining without the Code field is refused even for the invited email, and Member
            // stays None.
            Assert.Contains("邀请函无效", b.Post("/member/save.aspx?Result=Invite_Join", "email", "invited@example.com", "password", "abc123", "nick", "NoCode", "sex", "0", "birthday", "1990-01-01"));
            Assert.Equal("None", Site.Sql("Select Member From DB_USER Where Email='invited@example.com'"));
            Assert.Contains("新用户注册成功", b.Post("/member/save.aspx?Result=Invite_Join", "Code", "c0de", "email", "invited@example.com", "password", "abc123", "nick", "Invited", "sex", "0", "birthday", "1990-01-01"));
            // Reusing the code is reported as already used, and the first nick stays.
            Assert.Contains("已经被使用", b.Post("/member/save.aspx?Result=Invite_Join", "Code", "c0de", "email", "invited@example.com", "password", "other1", "nick", "Again", "sex", "0", "birthday", ""));
            Assert.Equal("Invited", Site.Sql("Select Nick From DB_USER Where Email='invited@example.com'"));

            // Once the invitation is used, its join link redirects to the Invite_Validate result.
            b.Get("/member/join.aspx?email=invited@example.com&code=c0de");
            Assert.Equal("/member/save.aspx?Result=Invite_Validate", b.Location);
            Assert.Contains("已经被使用", b.Get(b.Location));
        }
    }
}
