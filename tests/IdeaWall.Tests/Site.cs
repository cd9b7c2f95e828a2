/*
 * Starts one private instance of the site for the test collection and gives the tests the means to
 * drive it. The constructor copies the web root into a temp directory, rewrites appSettings in the
 * copy's Web.config, rebuilds the database from ideas.sql, and then launches start.sh with its
 * ports and SMTP host in the environment. It returns once both ports accept connections. Sql
 * queries the copy's database through python3's sqlite3 module. Browser keeps cookies, so a login
 * made by Member or Admin lasts for later calls. Dispose stops the server and deletes the work
 * directory.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using Xunit;

namespace IdeaWall.Tests
{
    // The site started through start.sh on free ports, with its own copy of the web root and
    // database; appSettings given to the constructor replace those of the copy's Web.config.
    public class Site : IDisposable
    {
        /// <summary>
        /// Found by walking up from the test binaries' directory to the first one that holds
        /// start.sh.
        /// </summary>
        public static readonly string Repo = FindRepo();
        public readonly string Root, Run, Url;
        private readonly Process Server;

        public Site() : this(new Dictionary<string, string>()) { }

        /// <summary>
        /// Each key in Settings replaces the value of the matching appSettings entry. Keys absent
        /// from Web.config are not added.
        /// </summary>
        protected Site(IDictionary<string, string> Settings)
        {
            string Work = Path.Combine(Path.GetTempPath(), "ideawall-" + Guid.NewGuid().ToString("N"));
            Root = Path.Combine(Work, "root"); Run = Path.Combine(Work, "run");
            Copy(Path.Combine(Repo, "IdeaWall", "src"), Root);
            // Removes the copied database so the script run below builds a fresh one;
            // sqlite3.connect creates the file.
            File.Delete(Path.Combine(Root, "App_Data", "ideas.db"));
            // Puts the tests' own captcha page into the admin area, where Admin reads the current
            // code from it.
            File.Copy(Path.Combine(Repo, "tests", "IdeaWall.Tests", "captcha.aspx"), Path.Combine(Root, "manage", "captcha.aspx"));
            // Port 0 lets the OS choose each port, which is released again before start.sh binds
            // it.
            int Http = FreePort(), Fcgi = FreePort();
            // the site mails to port 25 of smtpServer: each site's sink listens on a loopback address of its own
            string Smtp = "127.0." + Random.Shared.Next(1, 255) + "." + Random.Shared.Next(2, 255);
            // Works on a copy, so the caller's dictionary is untouched and smtpServer always
            // overrides any given value.
            Settings = new Dictionary<string, string>(Settings) { ["smtpServer"] = Smtp };
            string Config = File.ReadAllText(Path.Combine(Root, "Web.config"));
            foreach (var s in Settings)
                Config = Regex.Replace(Config, "key=\"" + s.Key + "\" value=\"[^\"]*\"", "key=\"" + s.Key + "\" value=\"" + s.Value + "\"");
            File.WriteAllText(Path.Combine(Root, "Web.config"), Config);
            // Runs the schema script before the server starts, so the site opens a database that
            // is already complete.
            Sql(File.ReadAllText(Path.Combine(Root, "App_Data", "ideas.sql")));

            var Start = new ProcessStartInfo("bash", Path.Combine(Repo, "start.sh")) { UseShellExecute = false };
            Start.Environment["ROOT"] = Root; Start.Environment["RUN"] = Run;
            Start.Environment["HTTP_PORT"] = Http.ToString(); Start.Environment["FCGI_PORT"] = Fcgi.ToString();
            Start.Environment["SMTP_HOST"] = Smtp;
            Server = Process.Start(Start);
            Url = "http://127.0.0.1:" + Http;
            // Checks up to 120 times, 500 ms apart, which allows about 60 seconds for startup.
            for (int i = 0; i < 120; i++)
            {
                // Both the HTTP and the FastCGI port must accept a connection before the
                // constructor returns.
                try { using (var c = new TcpClient("127.0.0.1", Http)) { } using (var c = new TcpClient("127.0.0.1", Fcgi)) { } return; }
                catch (SocketException) { Thread.Sleep(500); }
            }
            throw new Exception("the site did not start");
        }

        // The mails the SMTP sink received.
        public string Mails { get { string f = Path.Combine(Run, "mail.log"); return File.Exists(f) ? File.ReadAllText(f) : ""; } }

        // Runs SQL on the site's database (python's sqlite3) and gives the rows, fields joined by '|'.
        public string Sql(string Query)
        {
            var p = new ProcessStartInfo("python3") { RedirectStandardOutput = true, UseShellExecute = false };
            p.ArgumentList.Add("-c");
            // Queries that begin with "select" are fetched. Anything else runs through
            // executescript, which allows several statements in one call and yields no rows.
            p.ArgumentList.Add("import sqlite3,sys\nc=sqlite3.connect(sys.argv[1]);q=sys.argv[2]\nr=c.execute(q).fetchall() if q.lstrip().lower().startswith('select') else c.executescript(q) and []\nc.commit();print('\\n'.join('|'.join(str(v) for v in x) for x in r))");
            p.ArgumentList.Add(Path.Combine(Root, "App_Data", "ideas.db")); p.ArgumentList.Add(Query);
            // Rows are joined by newlines and the result is trimmed, so a query with no rows gives
            // an empty string.
            using (var proc = Process.Start(p)) { string o = proc.StandardOutput.ReadToEnd(); proc.WaitForExit(); return o.Trim(); }
        }

        public Browser Browser() { return new Browser(Url); }

        // A new member, joined through the join form and logged in.
        public Browser Member(string Email, string Password = "abc123", string Nick = null)
        {
            Browser b = Browser();
            // Joins through the invite form and then logs on. The nick defaults to the part of the
            // email before '@'.
            b.Post("/member/save.aspx?Result=Invite_Join", "email", Email, "password", Password, "nick", Nick ?? Email.Split('@')[0], "sex", "0", "birthday", "1990-05-06");
            b.Post("/service/user_action.aspx", "Command", "User_Logon", "email", Email, "password", Password);
            return b;
        }

        // A visitor logged in to the admin area (by default as the built-in administrator), with
        // the captcha that the session holds.
        public Browser Admin(string Username = "superuser@portal.example", string Password = "<ADMIN_PASSWORD>", Browser b = null)
        {
            b = b ?? Browser();
            // Requested in the same cookie session before the code is read from captcha.aspx.
            b.Client.GetAsync("/manage/validate.aspx").Wait();
            string Captcha = b.Get("/manage/captcha.aspx").Trim();
            b.Post("/manage/services/manager_action.aspx", "Command", "Manager_Logon", "username", Username, "password", Password, "validatecode", Captcha);
            return b;
        }

        public void Dispose()
        {
            // Sends TERM to start.sh and waits up to 15 s. Errors are swallowed so the directory
            // is still removed.
            try { Process.Start("kill", "-TERM " + Server.Id).WaitForExit(); Server.WaitForExit(15000); } catch { }
            // Deletes the whole work directory, the parent of both Root and Run.
            try { Directory.Delete(Path.GetDirectoryName(Root), true); } catch { }
        }

        private static int FreePort()
        {
            var l = new TcpListener(IPAddress.Loopback, 0); l.Start();
            int p = ((IPEndPoint)l.LocalEndpoint).Port; l.Stop(); return p;
        }

        private static void Copy(string From, string To)
        {
            // Recreates each subdirectory by swapping the From prefix of its path for To.
            foreach (string d in Directory.GetDirectories(From, "*", SearchOption.AllDirectories))
                Directory.CreateDirectory(d.Replace(From, To));
            Directory.CreateDirectory(To);
            foreach (string f in Directory.GetFiles(From, "*", SearchOption.AllDirectories))
                File.Copy(f, f.Replace(From, To));
        }

        private static string FindRepo()
        {
            string d = AppContext.BaseDirectory;
            while (!File.Exists(Path.Combine(d, "start.sh"))) d = Path.GetDirectoryName(d);
            return d;
        }
    }

    /// <summary>
    /// Binds Site as the fixture shared by every class marked [Collection("site")].
    /// </summary>
    [CollectionDefinition("site")]
    public class SiteCollection : ICollectionFixture<Site> { }

    // A visitor with a cookie jar; Get and Post follow redirects and remember where they ended.
    public class Browser
    {
        public readonly HttpClient Client;
        public readonly CookieContainer Cookies = new CookieContainer();
        public string Location;

        public Browser(string Url)
        {
            // The base address lets Get and Post take site-relative paths.
            Client = new HttpClient(new HttpClientHandler { CookieContainer = Cookies }) { BaseAddress = new Uri(Url) };
        }

        public string Get(string Path) { return Read(Client.GetAsync(Path).Result); }

        public string Post(string Path, params string[] Fields)
        {
            var Pairs = new List<KeyValuePair<string, string>>();
            // Fields alternate name and value; an odd count throws on the last name.
            for (int i = 0; i < Fields.Length; i += 2) Pairs.Add(new KeyValuePair<string, string>(Fields[i], Fields[i + 1]));
            return Read(Client.PostAsync(Path, new FormUrlEncodedContent(Pairs)).Result);
        }

        public string Post(string Path, HttpContent Content) { return Read(Client.PostAsync(Path, Content).Result); }

        private string Read(HttpResponseMessage r)
        {
            // After redirects, RequestMessage is the last request sent, so this is where the visit
            // ended.
            Location = r.RequestMessage.RequestUri.PathAndQuery;
            string Body = r.Content.ReadAsStringAsync().Result;
            // Only 5xx responses throw, with the path, status and body; 4xx bodies are returned to
            // the test.
            if ((int)r.StatusCode >= 500) throw new Exception(Location + ": " + (int)r.StatusCode + "\n" + Body);
            return Body;
        }
    }
}
