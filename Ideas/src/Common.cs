/*
 * Request-scoped helpers for an ASP.NET site. They read the caller's address and URL pieces from
 * server variables. They keep per-user values in the session under keys prefixed "IdeaWall_",
 * optionally mirrored in 14-day cookies whose values are protected with MachineKey and bound to
 * their name. GetSession looks in the session before the cookie, so a session value always wins.
 * Logon treats a known "Email" as signed in and loads the user record and a message count into the
 * session as "Detail" and "News" on first use; GetCurrentUser and the GetSessionItem methods then
 * read that record. Every member reads HttpContext.Current and so needs a live request, and the
 * session members also need session state.
 */
using System;
using System.Web;
using System.Data;

namespace Ideas
{
    public class Common
    {
        /// <summary>
        /// Prefers the X-Forwarded-For header, which a proxy may fill with one or several
        /// comma-separated addresses, and returns it as it came. It falls back to the socket
        /// address REMOTE_ADDR when Base.isNull reports the header empty.
        /// </summary>
        public static string Ip
        {
            get
            {
                string Result;

                Result = HttpContext.Current.Request.ServerVariables["HTTP_X_FORWARDED_FOR"];
                if (Base.isNull(Result))
                    Result = HttpContext.Current.Request.ServerVariables["REMOTE_ADDR"];

                return Result;
            }
        }
        public static string Url
        {
            get
            {
                string Result;
                if (HttpContext.Current.Request.ServerVariables["HTTPS"].ToString().ToLower() == "off")
                    Result = "http://";
                else
                    Result = "https://";

                Result = Result + HttpContext.Current.Request.ServerVariables["SERVER_NAME"];
                if (Convert.ToInt32(HttpContext.Current.Request.ServerVariables["SERVER_PORT"]) != 80)
                    Result = Result + ":" + HttpContext.Current.Request.ServerVariables["SERVER_PORT"];

                Result = Result + HttpContext.Current.Request.ServerVariables["URL"];
                if (HttpContext.Current.Request.QueryString.ToString().Trim() != "")
                    Result = Result + "?" + HttpContext.Current.Request.QueryString.ToString().Trim();

                return Result;
            }
        }
        /// <summary>
        /// Returns the application root with no trailing slash, and "" for a site at the root, so
        /// callers can always write Local + "/uploads/". For example, "/ideas" becomes
        /// "/ideas/uploads/", and a root site gives "/uploads/".
        /// </summary>
        public static string Local
        {
            get
            {
                if (HttpContext.Current.Request.ApplicationPath == "/")
                    return "";
                else
                    return HttpContext.Current.Request.ApplicationPath;
            }
        }
        /// <summary>
        /// Same scheme, host and port logic as Url, but without path or query, so absolute links
        /// can be built from it.
        /// </summary>
        public static string Domain
        {
            get
            {
                string Result;
                if (HttpContext.Current.Request.ServerVariables["HTTPS"].ToString().ToLower() == "off")
                    Result = "http://";
                else
                    Result = "https://";

                Result = Result + HttpContext.Current.Request.ServerVariables["SERVER_NAME"];
                if (Convert.ToInt32(HttpContext.Current.Request.ServerVariables["SERVER_PORT"]) != 80)
                    Result = Result + ":" + HttpContext.Current.Request.ServerVariables["SERVER_PORT"];

                return Result;
            }
        }
        /// <summary>
        /// The flag is the presence of the session key "IdeaWall_Result", the same key
        /// SetSession("Result", …) writes. Any stored result therefore makes it true, and setting
        /// it false also deletes that result.
        /// </summary>
        public static bool Action
        {
            get
            {
                if (Base.isNull(HttpContext.Current.Session["IdeaWall_Result"]))
                    return false;
                else
                    return true;
            }
            set
            {
                if (value)
                {
                    // Adds a placeholder only when the key is absent, so a result text already
                    // stored there is kept.
                    if (Base.isNull(HttpContext.Current.Session["IdeaWall_Result"]))
                        HttpContext.Current.Session.Add("IdeaWall_Result", "IdeaWall_Result");
                }
                else
                {
                    if (!Base.isNull(HttpContext.Current.Session["IdeaWall_Result"]))
                        HttpContext.Current.Session.Remove("IdeaWall_Result");
                }
            }
        }
        /// <summary>
        /// Signed in means an Email value exists in the session or in its protected cookie. Detail
        /// is loaded only on a check where it is missing from the session, so later calls skip the
        /// UserOD lookup.
        /// </summary>
        public static bool Logon
        {
            get
            {
                if (Base.isNull(Common.GetSession("Email", true)))
                    return false;
                else
                {
                    if (Base.isNull(Common.GetSession("Detail", true)))
                    {
                        UserOD User = new UserOD();
                        // The record's "ID" field feeds Message_News, and both results are cached
                        // in the session. User is disposed even if either call throws; that
                        // exception then leaves Logon.
                        try
                        {
                        Record Detail = User.User_Detail_By_Email(Common.GetSession("Email", true));
                        int News = User.Message_News(Detail.GetInt("ID"));
                        Common.SetSession("News", News); Common.SetSession("Detail", Detail);
                        }
                        finally { User.Dispose(); }
                    }
                    return true;
                }
            }
        }
        /// <summary>
        /// Checks the session only, never a cookie, so manager status lasts only as long as the
        /// session.
        /// </summary>
        public static bool Manager
        {
            get
            {
                if (Base.isNull(Common.GetSession("Username", false)))
                    return false;
                else
                    return true;
            }
        }
        /// <summary>
        /// Rebuilds the current path and query without the named parameter, matched
        /// case-insensitively. The result always ends in "?" or "&amp;", so the caller can append
        /// "Param=value". Values that Base.isEnglish accepts are copied as they are, and others are
        /// URL-encoded. For example, /list.aspx with page=2&amp;sort=new and Param "page" gives
        /// "/list.aspx?sort=new&amp;".
        /// </summary>
        public static string UrlFilter(string Param)
        {
            string Url = HttpContext.Current.Request.Url.AbsolutePath + "?";
            // Null keys come from query parts that have no "=", and they are dropped.
            for (int i = 0; i < HttpContext.Current.Request.QueryString.Count; i++)
                if (HttpContext.Current.Request.QueryString.Keys[i] != null && HttpContext.Current.Request.QueryString.Keys[i].ToLower() != Param.ToLower())
                    if (Base.isEnglish(HttpContext.Current.Request.QueryString[i]))
                        Url += HttpContext.Current.Request.QueryString.Keys[i] + "=" + HttpContext.Current.Request.QueryString[i] + "&";
                    else
                        Url += HttpContext.Current.Request.QueryString.Keys[i] + "=" + HttpContext.Current.Server.UrlEncode(HttpContext.Current.Request.QueryString[i]) + "&";
            return Url;
        }
        /// <summary>
        /// Stores any object under the prefixed key: Add fills an empty slot and the indexer
        /// replaces an existing value, so either way Value ends up in the slot.
        /// </summary>
        public static void SetSession(string Name, object Value)
        {
            if (Base.isNull(HttpContext.Current.Session["IdeaWall_" + Name]))
                HttpContext.Current.Session.Add("IdeaWall_" + Name, Value);
            else
                HttpContext.Current.Session["IdeaWall_" + Name] = Value;
        }
        /// <summary>
        /// With Cookie true the value is also written to a 14-day cookie after ProtectCookie. With
        /// false, the same-named cookie is sent back already expired so the browser drops it. In
        /// both cases the plain value goes into the session, which GetSession reads before any
        /// cookie.
        /// </summary>
        public static void SetSession(string Name, string Value, bool Cookie)
        {
            if (Cookie)
            {
                if (Base.isNull(HttpContext.Current.Request.Cookies["IdeaWall_" + Name]))
                {
                    HttpCookie MyCookie = new HttpCookie("IdeaWall_" + Name, ProtectCookie(Name, Value));
                    MyCookie.Expires = DateTime.Now.AddDays(14);
                    HttpContext.Current.Response.Cookies.Add(MyCookie);
                }
                else
                {
                    // Response.Cookies creates the entry on first access, so this branch also
                    // works when the cookie arrived only with the request.
                    HttpContext.Current.Response.Cookies["IdeaWall_" + Name].Value = ProtectCookie(Name, Value);
                    HttpContext.Current.Response.Cookies["IdeaWall_" + Name].Expires = DateTime.Now.AddDays(14);
                }
            }
            else
                HttpContext.Current.Response.Cookies["IdeaWall_" + Name].Expires = DateTime.Now.AddDays(-1);

            if (Base.isNull(HttpContext.Current.Session["IdeaWall_" + Name]))
                HttpContext.Current.Session.Add("IdeaWall_" + Name, Value);
            else
                HttpContext.Current.Session["IdeaWall_" + Name] = Value;
        }
        /// <summary>
        /// Looks in the session first; then, if Cookie is true, it reads the request cookie through
        /// UnprotectCookie, and a cookie that fails to unprotect reads as null. A cookie hit is not
        /// copied into the session, so it is decoded again on every call.
        /// </summary>
        public static string GetSession(string Name, bool Cookie)
        {
            if (Base.isNull(HttpContext.Current.Session["IdeaWall_" + Name]))
                if (Cookie)
                    if (Base.isNull(HttpContext.Current.Request.Cookies["IdeaWall_" + Name]))
                        return null;
                    else if (Base.isNull(HttpContext.Current.Request.Cookies["IdeaWall_" + Name].Value))
                        return null;
                    else
                        return UnprotectCookie(Name, HttpContext.Current.Request.Cookies["IdeaWall_" + Name].Value);
                else
                    return null;
            else
                return HttpContext.Current.Session["IdeaWall_" + Name].ToString();
        }
        /// <summary>
        /// Same lookup as the two-argument form, but returns Default wherever that form would
        /// return null, including for a cookie that fails to unprotect.
        /// </summary>
        public static string GetSession(string Name, bool Cookie, string Default)
        {
            if (Base.isNull(HttpContext.Current.Session["IdeaWall_" + Name]))
                if (Cookie)
                    if (Base.isNull(HttpContext.Current.Request.Cookies["IdeaWall_" + Name]))
                        return Default;
                    else if (Base.isNull(HttpContext.Current.Request.Cookies["IdeaWall_" + Name].Value))
                        return Default;
                    else
                        return UnprotectCookie(Name, HttpContext.Current.Request.Cookies["IdeaWall_" + Name].Value) ?? Default;
                else
                    return Default;
            else
                return HttpContext.Current.Session["IdeaWall_" + Name].ToString();
        }
        /// <summary>
        /// Encrypts and signs the UTF-8 bytes with MachineKey, using "IdeaWall_" + Name as the
        /// purpose so the result unprotects only under the same name. UrlTokenEncode then makes it
        /// cookie-safe. A null Value stays null. Reading the value back on another server needs the
        /// same machine key configuration.
        /// </summary>
        private static string ProtectCookie(string Name, string Value)
        {
            if (Value == null)
                return null;
            byte[] Data = System.Web.Security.MachineKey.Protect(System.Text.Encoding.UTF8.GetBytes(Value), "IdeaWall_" + Name);
            return HttpServerUtility.UrlTokenEncode(Data);
        }
        /// <summary>
        /// Reverses ProtectCookie. A malformed token, a value protected for another cookie name, or
        /// one altered by the client all end in null, because every exception is caught.
        /// </summary>
        private static string UnprotectCookie(string Name, string Value)
        {
            try
            {
                byte[] Data = System.Web.Security.MachineKey.Unprotect(HttpServerUtility.UrlTokenDecode(Value), "IdeaWall_" + Name);
                return Data == null ? null : System.Text.Encoding.UTF8.GetString(Data);
            }
            catch
            {
                return null;
            }
        }
        /// <summary>
        /// Returns the Record cached by Logon, or null when no Detail is in the session; it does
        /// not call Logon itself.
        /// </summary>
        public static Record GetCurrentUser() => (Record)(HttpContext.Current.Session["IdeaWall_Detail"]);
        /// <summary>
        /// Always empties the whole session, not just the IdeaWall_ keys. With Cookie it also
        /// expires every request cookie whose name starts with "IdeaWall_". Cookies written by
        /// SetCookie are included only if their names carry that prefix.
        /// </summary>
        public static void Clear(bool Cookie)
        {
            HttpContext.Current.Session.Clear();
            if (Cookie)
                foreach (string Key in HttpContext.Current.Request.Cookies.AllKeys)
                    if (Key.IndexOf("IdeaWall_") == 0)
                        HttpContext.Current.Response.Cookies[Key].Expires = DateTime.Now.AddDays(-1);
        }
        /// <summary>
        /// Changes one field of the cached user record and writes the record back; when no record
        /// is cached, nothing happens.
        /// </summary>
        public static void SetSessionItem(string Name, string Value)
        {
            if (!Base.isNull(HttpContext.Current.Session["IdeaWall_Detail"]))
            {
                Record Detail = (Record)(HttpContext.Current.Session["IdeaWall_Detail"]);
                Detail[Name]  = Value;
                HttpContext.Current.Session["IdeaWall_Detail"] = Detail;
            }
        }
        /// <summary>
        /// Calls Logon first, which may load the record through UserOD when only the email is
        /// known. Returns null when not signed in or when no record is cached, and otherwise
        /// whatever Detail.GetString gives.
        /// </summary>
        public static string GetSessionItem(string Name)
        {
            if (Common.Logon)
            { 
                if (Base.isNull(HttpContext.Current.Session["IdeaWall_Detail"]))
                    return null;
                else
                {
                    Record Detail = (Record)(HttpContext.Current.Session["IdeaWall_Detail"]);
                    return Detail.GetString(Name);
                }
            }
            else
                return null;
        }
        /// <summary>
        /// Same as the one-argument form, but returns Default when not signed in or when no record
        /// is cached, and passes Default on to Detail.GetString.
        /// </summary>
        public static string GetSessionItem(string Name, string Default)
        {
            if (Common.Logon)
            {
                if (Base.isNull(HttpContext.Current.Session["IdeaWall_Detail"]))
                    return Default;
                else
                {
                    Record Detail = (Record)(HttpContext.Current.Session["IdeaWall_Detail"]);
                    return Detail.GetString(Name, Default);
                }
            }
            else
                return Default;
        }
        /// <summary>
        /// Plain counterpart of the protected cookie path. The value is stored as given for 14
        /// days, with no prefix and no MachineKey, and it is not mirrored into the session.
        /// </summary>
        public static void SetCookie(string Name, string Value)
        {
            if (Base.isNull(HttpContext.Current.Request.Cookies[Name]))
            {
                HttpCookie MyCookie = new HttpCookie(Name, Value);
                MyCookie.Expires    = DateTime.Now.AddDays(14);
                HttpContext.Current.Response.Cookies.Add(MyCookie);
            }
            else
            {
                HttpContext.Current.Response.Cookies[Name].Value   = Value;
                HttpContext.Current.Response.Cookies[Name].Expires = DateTime.Now.AddDays(14);
            }
        }
        /// <summary>
        /// Reads the request cookie only, so a value set with SetCookie in this request is not seen
        /// until the next one.
        /// </summary>
        public static string GetCookie(string Name)
        {
            if (Base.isNull(HttpContext.Current.Request.Cookies[Name]))
                return null;
            else
                return HttpContext.Current.Request.Cookies[Name].Value;
        }
        /// <summary>
        /// Stores Result and Message in the session, expiring any same-named cookies, and then
        /// raises Action. Because Result already occupies the Action key, the setter finds it
        /// present and keeps the result text.
        /// </summary>
        public static void SetActionResult(string Result, string Message)
        {
            SetSession("Result",  Result,  false);
            SetSession("Message", Message, false);
            Action = true;
        }
    }
}
