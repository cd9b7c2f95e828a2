/*
 * Handles data access for a forum-style site: user accounts and invitations, topics and replies,
 * tags, albums kept in DB_SPECIAL, uploaded files, private messages, grades and sorts. Each method
 * builds a SQL text, mostly by string concatenation and sometimes with ? placeholders passed as
 * extra arguments, and runs it through the single OleDB instance in od. Results come back as a
 * Record, DataTable, DataQuery, bool or int. Several writes do follow-up work after a successful
 * statement, such as rebuilding the DB_STAT totals, rewriting the new-members include file,
 * updating session items or deleting files on disk. Paged listings read the page number from the
 * request's pageid parameter. Callers create an instance, make their calls, then call Dispose.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Text.RegularExpressions;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

namespace Ideas
{
    /// <summary>
    /// 用户操作类
    /// </summary>
    public class UserOD
    {
        /// <summary>
        /// The one connection wrapper that every query method goes through. The constructor creates
        /// it and only Dispose releases it, so an instance must not be used after Dispose.
        /// </summary>
        private OleDB od;

        public UserOD()
        {
            od = new OleDB();
        }

        /// <summary>
        /// Releases od. The class declaration does not list IDisposable, so a using block will not
        /// accept this type and callers must call Dispose explicitly.
        /// </summary>
        public void Dispose()
        {
            od.Dispose();
        }

        /// <summary>
        /// Reads the session value "ID" and converts it to an int. If the value cannot be
        /// converted, the result is 0, and methods that use it (logging manage actions, saving
        /// files) then record user 0.
        /// </summary>
        public static int Current_ID
        {
            get
            {
                return Base.toInt(Common.GetSession("ID", true), 0);
            }
        }

        /// <summary>
        /// Reads the session item "GradeID" with "0" as its default, so a visitor with no grade in
        /// session gets 0.
        /// </summary>
        public static int Current_Grade_ID
        {
            get
            {
                return Base.toInt(Common.GetSessionItem("GradeID", "0"), 0);
            }
        }

        /// <summary>
        /// 从电子邮件获取昵称
        /// </summary>
        /// <param name="Email">电子邮件</param>
        /// <returns>昵称</returns>
        public string User_Email_To_Nick(string Email)
        {
            // Returns the text before the first "@". An "@" at index 0 fails the > 0 test, so such
            // a string, or one with no "@", is returned whole. User_Join uses this to fill the
            // Member column.
            if (Base.isNull(Email))
                return "";
            else if (Email.IndexOf("@") > 0)
                return Email.Substring(0, Email.IndexOf("@"));
            else
                return Email;
        }

        /// <summary>
        /// 判断电子邮件是否重复
        /// </summary>
        /// <param name="Email">电子邮件</param>
        /// <returns>Bool</returns>
        public bool User_Email_Exists(string Email)
        {
            // Counts DB_USER rows with this exact Email; ExecuteExists turns the count into the
            // bool result.
            string cmdText = "Select Count(*) From DB_USER Where Email='" + OleDB._sf(Email) + "'";
            return od.ExecuteExists(cmdText);
        }

        /// <summary>
        /// 判断邀请是否存在
        /// </summary>
        /// <param name="Email">电子邮件</param>
        /// <param name="Code">Guid编码</param>
        /// <returns>Bool</returns>
        public bool User_Invite_Exists(string Email, string Code)
        {
            // Matches on both Email and invitation Code. A row still matches after the invitee has
            // joined, because Member is not checked here.
            string cmdText = "Select Count(*) From DB_USER Where Email='" + OleDB._sf(Email) + "' And Code='" + OleDB._sf(Code) + "' ";
            return od.ExecuteExists(cmdText);
        }

        /// <summary>
        /// 判断邀请是否有效
        /// </summary>
        /// <param name="Email">电子邮件</param>
        /// <param name="Code">Guid编码</param>
        /// <returns>Bool</returns>
        public bool User_Invite_Validate(string Email, string Code)
        {
            // Adds the requirement that Member is null or empty. User_Join is what fills Member,
            // so this is true only for an invitation that has not yet been used to register.
            string cmdText = "Select Count(*) From DB_USER Where Email='" + OleDB._sf(Email) + "' And Code='" + OleDB._sf(Code) + "' And (Member is Null or Member='') ";
            return od.ExecuteExists(cmdText);
        }

        /// <summary>
        /// 获取指定用户基本信息
        /// </summary>
        /// <param name="UserID">用户ID</param>
        /// <returns>数组</returns>
        public Record User_Detail_By_ID(int UserID)
        {
            // Besides all DB_USER columns, adds TCount (the user's top-level topics, ParentID 0),
            // RCount (the user's replies, ParentID above 0) and Grade (the name looked up from
            // DB_GRADE by GradeID). UserID is an int, so it goes straight into the text.
            string cmdText = "Select *,";
            cmdText += "(Select Count(*) From DB_TOPIC Where ParentID=0 And UserID=DB_USER.ID) As TCount, ";
            cmdText += "(Select Count(*) From DB_TOPIC Where ParentID>0 And UserID=DB_USER.ID) As RCount, ";
            cmdText += "(Select Name From DB_GRADE Where ID=DB_USER.GradeID) As Grade ";
            cmdText += "From DB_USER Where ID=" + UserID + "";
            return od.ExecuteRecord(cmdText);
        }

        /// <summary>
        /// 获取指定用户基本信息
        /// </summary>
        /// <param name="Email">电子邮件</param>
        /// <returns>数组</returns>
        public Record User_Detail_By_Email(string Email)
        {
            // Builds the same extra columns as User_Detail_By_ID but selects the user by Email.
            // Keep the two column lists in step so callers can read either Record the same way.
            string cmdText = "Select *,";
            cmdText += "(Select Count(*) From DB_TOPIC Where ParentID=0 And UserID=DB_USER.ID) As TCount, ";
            cmdText += "(Select Count(*) From DB_TOPIC Where ParentID>0 And UserID=DB_USER.ID) As RCount, ";
            cmdText += "(Select Name From DB_GRADE Where ID=DB_USER.GradeID) As Grade ";
            cmdText += "From DB_USER Where Email='" + OleDB._sf(Email) + "'";
            return od.ExecuteRecord(cmdText);
        }

        /// <summary>
        /// 用户登录
        /// </summary>
        /// <param name="Email">电子邮件</param>
        /// <param name="Password">密码</param>
        /// <returns>Bool</returns>
        public bool User_Logon(string Email, string Password)
        {
            // Login is a single UPDATE rather than a SELECT. It stamps [Last] with Now() on the
            // row whose Email and encrypted Password both match, and the bool result is whether
            // that update succeeded. A successful login therefore always changes Last as a side
            // effect.
            Encrypt en = new Encrypt();
            // The stored password is compared with EncryptString output. User_Join and
            // User_Modify_Safe must store values produced by the same Encrypt so that this
            // comparison can match.
            string cmdText = "Update DB_USER Set [Last]=Now() Where Email='" + OleDB._sf(Email) + "'" +
                " And Password='" + en.EncryptString(Password) + "'";
            return od.ExecuteResult(cmdText);
        }

        /// <summary>
        /// 修改用户资料
        /// </summary>
        /// <param name="UserID">用户ID</param>
        /// <param name="Nick">昵称</param>
        /// <param name="Sex">性别</param>
        /// <param name="Birthday">生日</param>
        /// <param name="Mood">心情</param>
        /// <param name="ImageFile">头像文件</param>
        /// <returns>Bool</returns>
        public bool User_Modify_Base(int UserID, string Nick, string Sex, string Birthday, string Mood, HttpPostedFile ImageFile)
        {
            // Reads the current Header path first. It is reused unchanged when no new image is
            // posted, or deleted from disk when one replaces it.
            string sql = "Select Header From DB_USER Where ID=" + UserID + "";
            // An empty Birthday becomes DBNull so the column is cleared. Otherwise the text is
            // converted with Base.toDateTime, using DateTime.Now as its fallback argument.
            object birthday = Base.isNull(Birthday) ? (object)DBNull.Value : Base.toDateTime(Birthday, DateTime.Now);
            string losthead = Base.toString(od.ExecuteScalar(sql), "");
            // The avatar is replaced only when a file was posted and it has a non-empty FileName.
            // Otherwise losthead keeps the old path.
            if (ImageFile != null && !Base.isNull(ImageFile.FileName))
            {
                string fileExtension = Photo.GetExtension(ImageFile.FileName);
                string newFilename = Photo.MakeNewFilename(fileExtension);
                // The new avatar lives under Common.Local + "/uploads/" with a generated name, and
                // that full path is what gets stored in Header.
                string nhead = Common.Local + "/uploads/" + newFilename;
                // The old file is deleted before the new one is written. The Header column is
                // updated afterwards, in the UPDATE below.
                Photo.FileDelete(losthead);
                Photo.HeaderSaveAs(nhead, 96, 96, ImageFile);
                losthead = nhead;
            }
            // Sex is converted with Base.toInt, so non-numeric input is stored as 0. Birthday is
            // the only ? placeholder and is bound from the birthday object passed to ExecuteQuery.
            sql = "Update DB_USER ";
            sql += "Set\t[Nick]='" + OleDB._sf(Nick) + "', ";
            sql += "\t\t[Sex]=" + Base.toInt(Sex, 0) + ", ";
            sql += "\t\t[Mood]='" + OleDB._sf(Mood) + "', ";
            sql += "\t\t[Header]='" + OleDB._sf(losthead) + "', ";
            sql += "\t\t[Birthday]=?  ";
            sql += "Where ID=" + UserID + "";
            // The session items are refreshed only when the row was updated, so the page shows the
            // saved profile. Sex and Birthday go into session as the raw strings the caller
            // passed, not as the converted values.
            if (od.ExecuteQuery(sql, birthday) > 0)
            {
                Common.SetSessionItem("Nick", Nick);
                Common.SetSessionItem("Sex", Sex);
                Common.SetSessionItem("Birthday", Birthday);
                Common.SetSessionItem("Mood", Mood);
                Common.SetSessionItem("Header", losthead);
                return true;
            }
            else
                return false;
        }

        /// <summary>
        /// 修改用户密码
        /// </summary>
        /// <param name="UserID">用户ID</param>
        /// <param name="Password">密码</param>
        /// <returns>Bool</returns>
        public bool User_Modify_Safe(int UserID, string Password)
        {
            // Stores the EncryptString result directly. It must stay consistent with the Encrypt
            // used by User_Logon, or the user can no longer log in.
            Encrypt en = new Encrypt();
            string ePas = en.EncryptString(Password);
            string cmdText = "Update DB_USER Set [Password]='" + ePas + "' Where ID=" + UserID + "";
            return od.ExecuteResult(cmdText);
        }

        /// <summary>
        /// 删除用户头像
        /// </summary>
        /// <param name="UserID">用户ID</param>
        /// <returns>Bool</returns>
        public bool User_Header_Delete(int UserID)
        {
            string cmdText;
            // The detail is read before Header is cleared so the old file path is still known. The
            // file is deleted only after the database update succeeds.
            Record drDetail = User_Detail_By_ID(UserID);
            cmdText = "Update DB_USER Set Header=null Where ID=" + UserID + "";
            if (od.ExecuteQuery(cmdText) > 0)
            {
                Photo.FileDelete(drDetail.GetString("Header"));
                // Clears the session copy so pages stop showing the removed avatar.
                Common.SetSessionItem("Header", null);
                return true;
            }
            else
                return false;
        }

        /// <summary>
        /// 加入会员
        /// </summary>
        /// <param name="Email">电子邮件</param>
        /// <param name="Password">密码</param>
        /// <param name="Nick">昵称</param>
        /// <param name="Sex">性别</param>
        /// <param name="Birthday">生日</param>
        /// <returns>Bool</returns>
        public bool User_Join(string Email, string Password, string Nick, int Sex, string Birthday)
        {
            Encrypt en = new Encrypt();
            string cmdText;
            // The values that go into the SQL text are prepared up front. member is the email's
            // local part from User_Email_To_Nick, and the password is stored in its encrypted
            // form.
            string email = OleDB._sf(Email);
            string member = OleDB._sf(User_Email_To_Nick(Email));
            string ePas = en.EncryptString(Password);
            string nick = OleDB._sf(Nick);
            // Birthday is handled as in User_Modify_Base: empty becomes DBNull, and it is bound to
            // the single ? placeholder.
            object birthday = Base.isNull(Birthday) ? (object)DBNull.Value : Base.toDateTime(Birthday, DateTime.Now);
            // With the onlyInvite setting on, joining updates the row that User_Invite_Send
            // created for this Email. If no invited row exists, no row changes and the method
            // returns false. With the setting off, a new DB_USER row is inserted.
            if (Base.toBool(Base.GetConfig("onlyInvite"), false))
                cmdText = "Update DB_USER Set [Password]='" + ePas + "', [Member]='" + member + "', [Nick]='" + nick + "', [Sex]=" + Sex + ", [Birthday]=? Where Email='" + email + "'";
            else
                cmdText = "Insert Into DB_USER ([Email], [Password], [Member], [Nick], [Sex], [Birthday]) Values('" + email + "', '" + ePas + "','" + member + "','" + nick + "'," + Sex + ",?)";
            // After a successful join, the new-members include file and the DB_STAT totals are
            // rebuilt, because both depend on rows with a non-empty Member.
            if (od.ExecuteQuery(cmdText, birthday) > 0)
            {
                //刷新留言
                Usernews_Response();
                //刷新统计
                Stat_Refrished();
                return true;
            }
            else
                return false;
        }

        /// <summary>
        /// 发布用户邀请
        /// </summary>
        /// <param name="Email">电子邮件</param>
        /// <param name="UserID">用户ID</param>
        /// <returns>编码GUID</returns>
        public string User_Invite_Send(string Email, int UserID)
        {
            // The GUID goes into SQL and into the return value through its default ToString form.
            // User_Invite_Exists and User_Invite_Validate compare Code against that same form.
            Guid gID = Guid.NewGuid();
            string cmdText = "Select ID, Member From DB_USER Where Email='" + OleDB._sf(Email) + "'";
            Record drUser = od.ExecuteRecord(cmdText);
            // There are three cases. An existing address with empty Member gets a fresh Code,
            // which re-sends the invite. An existing member gets an UPDATE limited to ID<0, which
            // touches only rows with negative IDs, so normally nothing changes and the method
            // returns null. An unknown address gets a new row storing the inviter's UserID in
            // InviteID.
            if (drUser.GetInt("ID") > 0)
                if (Base.isNull(drUser["Member"]))
                    cmdText = "Update DB_USER Set [Code]='" + gID + "' Where Email='" + OleDB._sf(Email) + "'";
                else
                    cmdText = "Update DB_USER Set [Code]='" + gID + "' Where ID<0";
            else
                cmdText = "Insert Into DB_USER ([Email], [Code], [InviteID]) Values('" + OleDB._sf(Email) + "', '" + gID + "', " + UserID + ")";
            // Returns the code only when a row was written. Callers treat null as the invite not
            // being sent.
            if (od.ExecuteQuery(cmdText) > 0)
                return gID.ToString();
            else
                return null;
        }

        /// <summary>
        /// 邀请（被邀请的人）
        /// </summary>
        /// <param name="UserID">用户ID</param>
        /// <param name="PageSize">每页个数</param>
        /// <returns>DataQuery</returns>
        public DataQuery User_Invite_Summary(int UserID, int PageSize)
        {
            string cmdText, cmdCount;
            // The page number comes from the request's pageid parameter, and a missing or
            // non-numeric value means page 1.
            int pageID = Base.toInt(HttpContext.Current.Request.Params["pageid"], 1);
            // Lists the users whose InviteID is this user, newest First first. The count query
            // uses the same filter so the pager total matches.
            cmdCount = "Select Count(*) From DB_USER Where InviteID=" + UserID + " ";
            cmdText = "Select * From DB_USER Where InviteID=" + UserID + " Order By First Desc";
            return od.ExecuteDataSet(cmdText, cmdCount, pageID, PageSize);
        }

        /// <summary>
        /// 最新成员
        /// </summary>
        /// <param name="Length">长度</param>
        /// <returns>DataTable</returns>
        public DataTable User_News(int Length)
        {
            // Only rows with a non-empty Member count as members, which excludes invited addresses
            // that have not yet joined. ID Desc breaks ties between equal First values.
            string cmdText = "Select Top " + Length + " * From DB_USER Where Member is not null And Member<>'' Order By First Desc, ID Desc";
            return od.ExecuteTable(cmdText);
        }

        /// <summary>
        /// 刷新最新加入会员留言
        /// </summary>
        public void Usernews_Response()
        {
            // Renders the ten newest members into an HTML include file. It reads a template, fills
            // one copy per row, joins the copies with CRLF and overwrites the file.
            string resStr = "";
            string tmlStr = "";
            string modelStr = Photo.FileRead(Common.Local + "/template/controls/uisummary_user_model.tml");
            string savePath = Common.Local + "/includes/controls/uisummary_user_news.inc";
            DataTable drUser = User_News(10);
            for (int i = 0; i < drUser.Rows.Count; i++)
            {
                resStr = modelStr;
                // When a member has no Header, the avatar falls back to a default image chosen by
                // the Sex value. For example, Sex 1 gives Common.Local + "/images/noheader_1.gif".
                resStr = resStr.Replace("{@Header}", (!Base.isNull(drUser.Rows[i]["Header"]) ? "" + drUser.Rows[i]["Header"] : "" + Common.Local + "/images/noheader_" + drUser.Rows[i]["Sex"] + ".gif"));
                // A Sex value of 0 gets the first label and any other value gets the second.
                resStr = resStr.Replace("{@Sex}", Base.toInt(drUser.Rows[i]["Sex"], 0) == 0 ? "[男]" : "[女]");
                // Builds the index by string concatenation, so row 3 gets "103". With at most ten
                // rows, the values run from "100" to "109".
                resStr = resStr.Replace("{@Index}", "10" + i);

                resStr = resStr.Replace("{@Local}", Common.Local);
                resStr = resStr.Replace("{@ID}", drUser.Rows[i]["ID"].ToString());
                // Nick and Mood are HTML-encoded before insertion. ID, Local and Header are
                // inserted as they are.
                resStr = resStr.Replace("{@Nick}", HttpUtility.HtmlEncode(drUser.Rows[i]["Nick"].ToString()));
                resStr = resStr.Replace("{@Mood}", HttpUtility.HtmlEncode(drUser.Rows[i]["Mood"].ToString()));
                tmlStr += resStr + "\r\n";
            }
            // Always overwrites the file. With no members, tmlStr stays empty and the include is
            // written empty.
            Photo.FileWrite(savePath, tmlStr);
        }

        /// <summary>
        /// 最近发布的主题，时间间隔验证
        /// </summary>
        /// <param name="UserID">用户ID</param>
        /// <returns>Bool</returns>
        public bool Topic_Just_Exists(int UserID)
        {
            string cmdText;
            // postTimespan is read as a number of minutes, and a missing setting gives 0. For
            // example, with 5 at 10:00 the query counts this user's topics whose PDate is after
            // 9:55. With 0 the cutoff is now, so normally no topic matches.
            int postTime = Base.toInt(Base.GetConfig("postTimespan"), 0);
            // The cutoff is formatted with DateTime.ToString in the current culture and wrapped in
            // # date delimiters. The database must read that culture's format as a date.
            cmdText = "Select Count(*) From DB_TOPIC Where UserID=" + UserID + " And PDate>#" +
                System.DateTime.Now.AddMinutes(-postTime).ToString() + "#";
            return od.ExecuteExists(cmdText);
        }

        /// <summary>
        /// 是否对帖子有评论、踩过
        /// </summary>
        /// <param name="TopicID">主题ID</param>
        /// <param name="UserID">用户ID</param>
        /// <returns>Bool</returns>
        public bool Topic_Judge_Exists(int TopicID, int UserID)
        {
            string cmdText;
            // Looks back one day, and matches either the same user or the same client Ip. A
            // visitor who changes account but keeps the Ip is still seen as having judged.
            cmdText = "Select Count(*) From DB_TOPIC_JUDGE Where TopicID=" + TopicID + " And (UserID=" + UserID + " Or Ip='" + Common.Ip + "') And Date>#" + System.DateTime.Now.AddDays(-1).ToString() + "#";
            return od.ExecuteExists(cmdText);
        }

        /// <summary>
        /// 是否已删除、投诉过
        /// </summary>
        /// <param name="TopicID">主题ID</param>
        /// <param name="Action">操作编号，0删除，1投诉</param>
        /// <returns>Bool</returns>
        public bool Topic_Action_Exists(int TopicID, int Action)
        {
            string cmdText;
            // Matches rows for this topic and action made by the session user (Current_ID) or the
            // same Ip, with no time limit. Action 0 is a delete log and 1 is a complaint, as
            // written by Topic_Delete and Topic_Complaint.
            cmdText = "Select Count(*) From DB_TOPIC_MANAGE Where TopicID=" + TopicID + " And [Action]=" + Action + " And (ManageID=" + Current_ID + " Or Ip='" + Common.Ip + "')";
            return od.ExecuteExists(cmdText);
        }

        /// <summary>
        /// 设置主题标签
        /// </summary>
        /// <param name="TopicID">主题ID</param>
        /// <param name="UserID">用户ID</param>
        /// <param name="Title">标题</param>
        /// <param name="Tags">标签</param>
        /// <returns>Bool</returns>
        public bool Topic_Set_Tag(int TopicID, int UserID, string Title, string Tags)
        {
            string cmdText;
            // Removes the topic's existing tag links first, so the new list replaces the old one
            // instead of adding to it.
            cmdText = "Delete From DB_TOPIC_TAG Where TopicID=" + TopicID;
            od.ExecuteQuery(cmdText);
            int i, tagID;
            // Half-width and full-width spaces both become commas. For example, "a  b" becomes
            // "a,,b", and the empty piece between the commas is skipped by the isNull check below.
            string tagList = Tags.Trim().Replace(" ", ",").Replace("　", ",");
            string[] tagNames = tagList.Split(Convert.ToChar(","));
            for (i = 0; i < tagNames.Length; i++)
                if (!Base.isNull(tagNames[i]))
                {
                    //查询是否已经存在标签
                    cmdText = "Select ID From DB_TAG Where Name='" + OleDB._sf(tagNames[i].Trim()) + "'";
                    // Looks up the tag by its trimmed name. A result of 0 is treated as not found.
                    tagID = od.ExecuteInt(cmdText);
                    if (tagID == 0)
                    {
                        //标签表
                        cmdText = "Insert Into DB_TAG ([Name]) Values('" + OleDB._sf(tagNames[i].Trim()) + "')";
                        // Inserts the new tag, then selects it again by name, because the insert
                        // does not return the new ID.
                        od.ExecuteQuery(cmdText);

                        cmdText = "Select ID From DB_TAG Where Name='" + OleDB._sf(tagNames[i].Trim()) + "'";
                        tagID = od.ExecuteInt(cmdText);
                    }
                    // A link row is written only when a positive tag ID was obtained. A name
                    // repeated in the input, such as "a a", produces two link rows for the same
                    // tag.
                    if (tagID > 0)
                    {
                        //关系表
                        cmdText = "Insert Into DB_TOPIC_TAG ([TopicID],[TagID], [UserID], [TagName], [TopicName]) Values("
                            + TopicID + "," + tagID + ", " + UserID + ", '" + OleDB._sf(tagNames[i].Trim()) + "', '" + OleDB._sf(Title) + "')";
                        od.ExecuteQuery(cmdText);
                    }
                }
            // The Tags column stores the comma-normalised list and not the trimmed names. The
            // result of this update is the method's result.
            cmdText = "Update DB_TOPIC Set [Tags]='" + OleDB._sf(tagList) + "' Where ID=" + TopicID + "";
            return od.ExecuteResult(cmdText);
        }

        /// <summary>
        /// 获取指定主题
        /// </summary>
        /// <param name="TopicID">主题ID</param>
        /// <returns>Dictionary</returns>
        public Record Topic_Detail(int TopicID)
        {
            string cmdText = "Select * From DB_TOPIC Where ID=" + TopicID + "";
            return od.ExecuteRecord(cmdText);
        }

        /// <summary>
        /// 发布帖子
        /// </summary>
        /// <param name="UserID">用户ID</param>
        /// <param name="Title">标题</param>
        /// <param name="Content">内容</param>
        /// <param name="isHtml">是否HTML</param>
        /// <param name="SortID">分类</param>
        /// <param name="ACount">进度</param>
        /// <param name="MiniUrl">缩略图</param>
        /// <param name="JLogin">登录可评论</param>
        /// <param name="JVisit">游客可评论</param>
        /// <param name="Tags">标签</param>
        /// <returns>Bool</returns>
        public bool Topic_Entry(int UserID, string Title, string Content, bool isHtml, int SortID, int ACount, string MiniUrl, int JLogin, int JVisit, string Tags)
        {
            string cmdText;
            string title = OleDB._sf(Title);
            // Empty content is stored as an empty string. Other content first goes through
            // Base.FilterHtml.
            string content = Base.isNull(Content) ? "" : Base.FilterHtml(Content);
            // When isHtml is set, double spaces become " &nbsp;" and CR becomes "<br>". For
            // example, "a  b\r\n" becomes "a &nbsp;b<br>\n", with the LF kept.
            if (isHtml) content = content.Replace("  ", " &nbsp;").Replace("\r", "<br>");
            cmdText = "Insert Into DB_TOPIC ";
            cmdText += "([Title], [Title_Html], [Content], [UserID], [SortID], [ACount], [JLogin], [JVisit], [Mini]) ";
            // Title is stored twice: in Title as given, and in Title_Html after HTML-encoding.
            // ParentID is not set here; replies are the rows with ParentID above 0.
            cmdText += "Values('" + title + "', '" + OleDB._sf(HttpUtility.HtmlEncode(Title)) + "', '" + content + "', " + UserID + ", " + SortID + ", " + ACount + ", " + JLogin + ", " + JVisit + ", '" + OleDB._sf(MiniUrl) + "')";
            if (od.ExecuteQuery(cmdText) > 0)
            {
                // Takes the new topic's ID as the largest ID among this user's topics. This relies
                // on IDs increasing and on no other insert by the same user happening in between.
                cmdText = "Select Max(ID) From DB_TOPIC Where UserID=" + UserID + "";
                int TopicID = od.ExecuteInt(cmdText);
                // Tags are written only when some were supplied. Statistics are refreshed whether
                // or not tagging succeeded.
                if (!Base.isNull(Tags)) Topic_Set_Tag(TopicID, UserID, Title, Tags);
                //刷新统计
                Stat_Refrished();
                return true;
            }
            else
                return false;
        }

        /// <summary>
        /// 回复帖子
        /// </summary>
        /// <param name="UserID">用户ID</param>
        /// <param name="ParentID">主题ID</param>
        /// <param name="Title">标题</param>
        /// <param name="Content">内容</param>
        /// <param name="isHtml">是否HTML</param>
        /// <returns>Bool</returns>
        public bool Topic_Reply(int UserID, int ParentID, string Title, string Content, bool isHtml)
        {
            string cmdText;
            string title = OleDB._sf(Title);
            string content = Base.isNull(Content) ? "" : Base.FilterHtml(Content);
            if (isHtml) content = content.Replace("  ", " &nbsp;").Replace("\r", "<br>");
            // A reply is a DB_TOPIC row whose ParentID points at the topic. It gets no SortID,
            // tags or Mini.
            cmdText = "Insert Into DB_TOPIC ([Title], [Title_Html], [Content], [UserID], [ParentID]) Values('" + title + "', '" + OleDB._sf(HttpUtility.HtmlEncode(Title)) + "', '" + content + "', " + UserID + ", " + ParentID + ")";
            if (od.ExecuteQuery(cmdText) > 0)
            {
                // After the reply is inserted, the parent's stored reply count goes up by one and
                // RDate is set, so topic lists can show recent activity without counting again.
                cmdText = "Update DB_TOPIC Set [RCount]=[RCount]+1, [RDate]=Now() Where ID=" + ParentID + "";
                od.ExecuteQuery(cmdText);
                Stat_Refrished();
                return true;
            }
            else
                return false;
        }

        /// <summary>
        /// 删除帖子
        /// </summary>
        /// <param name="TopicID">主题ID</param>
        /// <param name="Content">内容</param>
        /// <param name="Remark">备注</param>
        /// <returns>Bool</returns>
        public bool Topic_Delete(int TopicID, string Content, string Remark)
        {
            string cmdText;
            // The topic is read before it changes, so the log row below keeps its original Content
            // and ParentID.
            Record dic = Topic_Detail(TopicID);
            // This is a soft delete. The row stays, but its Content is replaced by the given text
            // and Mini is cleared. Replies and tags are left alone.
            cmdText = "Update DB_TOPIC Set Content='" + OleDB._sf(Content) + "', Mini=null Where ID=" + TopicID + "";
            if (od.ExecuteQuery(cmdText) > 0)
            {
                // When no remark is given, the replacement content is logged as the remark.
                string drm = Base.isNull(Remark) ? OleDB._sf(Content) : OleDB._sf(Remark);
                cmdText = "Insert Into DB_TOPIC_MANAGE ";
                cmdText += "(ParentID, TopicID, ManageID, [Action], Content, Remark, Ip) ";
                // Writes a manage log row with Action 0, the acting session user and the client
                // Ip. Topic_Action_Exists checks this row later.
                cmdText += "Values(" + dic.GetInt("ParentID") + ", " + TopicID + ", " + Current_ID + ", 0, '" + OleDB._sf(dic.GetString("Content")) + "', '" + drm + "', '" + Common.Ip + "')";
                od.ExecuteQuery(cmdText);
                // Complaints (Action 1) on this topic are removed, since the topic has now been
                // dealt with.
                cmdText = "Delete From DB_TOPIC_MANAGE Where Action=1 And TopicID=" + TopicID + "";
                od.ExecuteQuery(cmdText);
                return true;
            }
            else
                return false;
        }

        /// <summary>
        /// 批量删除帖子
        /// </summary>
        /// <param name="Topics">主题ID组</param>
        /// <param name="UserID">用户ID</param>
        /// <returns>Bool</returns>
        public bool Topics_Delete(string Topics, int UserID)
        {
            string cmdText, mine = "";
            // Each listed ID is parsed and checked with ? parameters against UserID, and only the
            // caller's own topics are kept. A non-numeric piece throws from ToIdList or int.Parse.
            foreach (string t in ToIdList(Topics).Split(','))
                if (od.ExecuteExists("Select Count(*) From DB_TOPIC Where ID=? And UserID=?", int.Parse(t), UserID)) mine += "," + t;
            // If none are owned, mine is empty and ToIdList returns "0", so the deletes below
            // match no topic by ID.
            Topics = ToIdList(mine);
            // Deletes the topics and every row whose ParentID is one of them, including replies by
            // other users. The ParentID>0 guard stops the "0" list from matching all top-level
            // topics.
            cmdText = "Delete From DB_TOPIC Where ID In (" + Topics + ") Or (ParentID In (" + Topics + ") And ParentID>0) ";
            if (od.ExecuteQuery(cmdText) > 0)
            {
                // Manage, tag, visit and judge rows are removed only after the topic rows were
                // deleted, so a failed delete leaves them alone.
                cmdText = "Delete From DB_TOPIC_MANAGE Where TopicID In (" + Topics + ") Or ParentID In (" + Topics + ")";
                od.ExecuteQuery(cmdText);
                cmdText = "Delete From DB_TOPIC_TAG Where TopicID In (" + Topics + ")";
                od.ExecuteQuery(cmdText);
                cmdText = "Delete From DB_TOPIC_VISIT Where TopicID In (" + Topics + ")";
                od.ExecuteQuery(cmdText);
                cmdText = "Delete From DB_TOPIC_JUDGE Where TopicID In (" + Topics + ")";
                od.ExecuteQuery(cmdText);
                string[] topics = Topics.Split(Convert.ToChar(","));
                // Each deleted topic's upload folder, Common.Local + "/uploads/topic_" plus its
                // ID, is removed from disk.
                for (int i = 0; i < topics.Length; i++)
                    Photo.DirectoryDelete(Common.Local + "/uploads/topic_" + topics[i]);
                //刷新统计
                Stat_Refrished();
                return true;
            }
            else
                return false;
        }

        /// <summary>
        /// 帖子评者
        /// </summary>
        /// <param name="TopicID">主题ID</param>
        /// <param name="UserID">用户ID</param>
        /// <param name="Nick">昵称</param>
        /// <returns>Bool</returns>
        public bool Topic_Judge(int TopicID, int UserID, string Nick)
        {
            string cmdText;
            // Stores both the user and the Ip, which are the two keys Topic_Judge_Exists checks.
            // Callers are expected to check that first, because nothing here prevents repeats.
            cmdText = "Insert Into DB_TOPIC_JUDGE(TopicID, UserID, Nick, Ip) Values(" + TopicID + ", " + UserID + ",'" + OleDB._sf(Nick) + "','" + Common.Ip + "')";
            if (od.ExecuteQuery(cmdText) > 0)
            {
                // The topic's JCount is increased only when the judge row was inserted.
                cmdText = "Update DB_TOPIC Set [JCount]=[JCount]+1 Where ID=" + TopicID + "";
                od.ExecuteQuery(cmdText);
                return true;
            }
            else
                return false;
        }

        /// <summary>
        /// 帖子投诉
        /// </summary>
        /// <param name="TopicID">主题ID</param>
        /// <param name="Remark">备注</param>
        /// <returns>Bool</returns>
        public bool Topic_Complaint(int TopicID, string Remark)
        {
            string cmdText;
            string drm = OleDB._sf(Remark);
            // Reads the topic so the complaint row can keep a snapshot of its ParentID and
            // Content.
            Record dic = Topic_Detail(TopicID);
            cmdText = "Insert Into DB_TOPIC_MANAGE ";
            cmdText += "(ParentID, TopicID, ManageID, [Action], Content, Remark, Ip) ";
            // Action 1 marks a complaint. Topic_Delete later removes these rows, and
            // Topic_Action_Exists with Action 1 detects an earlier complaint.
            cmdText += "Values(" + dic.GetInt("ParentID") + ", " + TopicID + ", " + Current_ID + ", 1, '" + OleDB._sf(dic.GetString("Content")) + "', '" + drm + "', '" + Common.Ip + "')";
            return od.ExecuteResult(cmdText);
        }

        /// <summary>
        /// 获取指定用户所发布的主题（分页）
        /// </summary>
        /// <param name="Key">搜索关键词</param>
        /// <param name="UserID">用户ID</param>
        /// <param name="Order">排序方式</param>
        /// <param name="PageSize">每页个数</param>
        /// <returns>DataQuery</returns>
        public DataQuery Topic_Summary(string Key, int UserID, string Order, int PageSize)
        {
            string cmdText, cmdCount;
            int pageID = Base.toInt(HttpContext.Current.Request.Params["pageid"], 1);
            // Only top-level topics (ParentID 0) by this user are listed. The count and list texts
            // get the same filters so the pager total matches the rows.
            cmdCount = "Select Count(*) From DB_TOPIC Where ParentID=0 And UserID=" + UserID + " ";
            cmdText = "Select * ";
            cmdText += "From DB_TOPIC Where ParentID=0 And UserID=" + UserID + " ";
            if (!Base.isNull(Key))
            {
                // Spaces in Key become % wildcards. For example, "red car" gives Like '%red%car%',
                // which matches titles containing the words in that order.
                cmdCount = cmdCount + " And Title Like '%" + OleDB._sf(Key.Replace(" ", "%")) + "%' ";
                cmdText = cmdText + " And Title Like '%" + OleDB._sf(Key.Replace(" ", "%")) + "%' ";
            }
            // ToOrder throws ArgumentException for a null Order or one the pattern rejects, so
            // callers must always pass a valid order.
            cmdText = cmdText + "Order By " + ToOrder(Order);
            return od.ExecuteDataSet(cmdText, cmdCount, pageID, PageSize);
        }

        /// <summary>
        /// 获取指定用户所回复主题（分页）
        /// </summary>
        /// <param name="Key">搜索关键词</param>
        /// <param name="UserID">用户ID</param>
        /// <param name="Order">排序方式</param>
        /// <param name="PageSize">每页个数</param>
        /// <returns>DataQuery</returns>
        public DataQuery Reply_Summary(string Key, int UserID, string Order, int PageSize)
        {
            string cmdText, cmdCount;
            int pageID = Base.toInt(HttpContext.Current.Request.Params["pageid"], 1);
            // Lists top-level topics where this user has at least one reply. The count uses the
            // same Exists test.
            cmdCount = "Select Count(*) From DB_TOPIC Where ParentID=0 And Exists(Select * From DB_TOPIC A Where A.ParentID=DB_TOPIC.ID And A.UserID=" + UserID + ") ";
            cmdText = "Select *, ";
            // IRCount is how many replies this user posted on each topic, separate from the
            // topic's own RCount column.
            cmdText += "(Select Count(*) From DB_TOPIC B Where B.ParentID=DB_TOPIC.ID And B.UserID=" + UserID + ") As IRCount ";
            cmdText += "From DB_TOPIC ";
            cmdText += "Where ParentID=0 And Exists(Select * From DB_TOPIC A Where A.ParentID=DB_TOPIC.ID And A.UserID=" + UserID + ")  ";
            if (!Base.isNull(Key))
            {
                cmdCount = cmdCount + " And Title Like '%" + OleDB._sf(Key.Replace(" ", "%")) + "%' ";
                cmdText = cmdText + " And Title Like '%" + OleDB._sf(Key.Replace(" ", "%")) + "%' ";
            }
            cmdText = cmdText + "Order By " + ToOrder(Order);
            return od.ExecuteDataSet(cmdText, cmdCount, pageID, PageSize);
        }

        /// <summary>
        /// 刷新当前统计
        /// </summary>
        public void Stat_Refrished()
        {
            string cmdText;
            // Clears DB_STAT and inserts a single fresh row of totals, so readers see one row at
            // most.
            cmdText = "Delete From DB_STAT ";
            od.ExecuteQuery(cmdText);
            cmdText = "Insert Into DB_STAT (TCount, RCount, UCount, TTCount, TRCount) ";
            // Top 1 over DB_USER just supplies one row to carry the subquery values. If DB_USER is
            // empty, nothing is inserted and DB_STAT stays empty.
            cmdText += "Select Top 1 (Select Count(*) From DB_TOPIC Where ParentID=0), ";
            cmdText += "(Select Count(*) From DB_TOPIC Where ParentID>0), ";
            // UCount counts only rows with a non-empty Member, which excludes invited addresses
            // that have not yet joined.
            cmdText += "(Select Count(*) From DB_USER Where (Member is not null And Member<>'')), ";
            // Today's counts compare PDate with today's short date, so they count items posted
            // since midnight. The format follows the current culture.
            cmdText += "(Select Count(*) From DB_TOPIC Where ParentID=0 And PDate>#" + DateTime.Now.ToShortDateString() + "#), ";
            cmdText += "(Select Count(*) From DB_TOPIC Where ParentID>0 And PDate>#" + DateTime.Now.ToShortDateString() + "#) ";
            cmdText += "From DB_USER Order By ID";
            od.ExecuteQuery(cmdText);
        }

        /// <summary>
        /// 获取指定专辑
        /// </summary>
        /// <param name="ID">ID</param>
        /// <returns>数组</returns>
        public Record Special_Detail(int ID)
        {
            string cmdText = "Select * From DB_SPECIAL Where ID=" + ID + "";
            return od.ExecuteRecord(cmdText);
        }

        /// <summary>
        /// 创建专辑
        /// </summary>
        /// <param name="Name">名称</param>
        /// <param name="Content">简介</param>
        /// <param name="UserID">用户ID</param>
        /// <returns>Bool</returns>
        public bool Special_Create(string Name, string Content, int UserID)
        {
            string cmdText;
            // TCount, RCount, JCount and VCount are not set here. Special_Topic_Entry and
            // Special_Topics_Delete keep them up to date.
            cmdText = "Insert Into DB_SPECIAL (Name, Content, UserID) Values('" + OleDB._sf(Name) + "', '" + OleDB._sf(Content) + "', " + UserID + ") ";
            return od.ExecuteResult(cmdText);
        }

        /// <summary>
        /// 修改专辑
        /// </summary>
        /// <param name="ID">ID</param>
        /// <param name="Name">名称</param>
        /// <param name="Content">简介</param>
        /// <returns>Bool</returns>
        public bool Special_Modify(int ID, string Name, string Content)
        {
            string cmdText;
            cmdText = "Update DB_SPECIAL Set Name='" + OleDB._sf(Name) + "', Content='" + OleDB._sf(Content) + "' Where ID=" + ID + "";
            return od.ExecuteResult(cmdText);
        }

        /// <summary>
        /// 删除专辑
        /// </summary>
        /// <param name="ID">ID</param>
        /// <returns>Bool</returns>
        public bool Special_Delete(int ID)
        {
            string cmdText;
            // The album's topic links are removed only when the album row itself was deleted.
            cmdText = "Delete From DB_SPECIAL Where ID=" + ID + "";
            if (od.ExecuteQuery(cmdText) > 0)
            {
                cmdText = "Delete From DB_SPECIAL_TOPIC Where SpecialID=" + ID + "";
                od.ExecuteQuery(cmdText);
                return true;
            }
            else
                return false;
        }

        /// <summary>
        /// 向专辑添加帖子
        /// </summary>
        /// <param name="ID">专辑ID</param>
        /// <param name="TopicsID">主题ID组</param>
        /// <returns>Bool</returns>
        public bool Special_Topic_Entry(int ID, string TopicsID)
        {
            string cmdText;
            cmdText = "Insert Into DB_SPECIAL_TOPIC (SpecialID, TopicID) ";
            // Insert…Select adds only topic IDs that exist and are not already in the album. If
            // every ID is already linked, no row is inserted and the method returns false without
            // recounting.
            cmdText += "Select " + ID + ", ID From DB_TOPIC Where ID In (" + ToIdList(TopicsID) + ") And Not Exists(Select * From DB_SPECIAL_TOPIC Where SpecialID=" + ID + " And TopicID=DB_TOPIC.ID) ";
            if (od.ExecuteQuery(cmdText) > 0)
            {
                // The album's totals are recomputed from all linked topics instead of being
                // adjusted by the ones just added, so earlier drift is also corrected.
                cmdText = "Select Count(*) As ITCount, Sum(RCount) As IRCount, Sum(JCount) As IJCount, Sum(VCount) As IVCount From DB_TOPIC Where Exists(Select * From DB_SPECIAL_TOPIC Where SpecialID=" + ID + " And TopicID=DB_TOPIC.ID) ";
                Record drC = od.ExecuteRecord(cmdText);
                cmdText = "Update DB_SPECIAL Set TCount=" + drC.GetInt("ITCount") + ", RCount=" + drC.GetInt("IRCount") + ", JCount=" + drC.GetInt("IJCount") + ", VCount=" + drC.GetInt("IVCount") + " Where ID=" + ID + "";
                od.ExecuteQuery(cmdText);
                return true;
            }
            else
                return false;
        }

        /// <summary>
        /// 从专辑删除主题
        /// </summary>
        /// <param name="ID">专辑ID</param>
        /// <param name="TopicsID">主题ID组</param>
        /// <returns>Bool</returns>
        public bool Special_Topics_Delete(int ID, string TopicsID)
        {
            string cmdText;
            // Removes the given links for this album only. If none were removed, the totals are
            // left as they are and false is returned.
            cmdText = "Delete * From DB_SPECIAL_TOPIC Where SpecialID=" + ID + " And TopicID In (" + ToIdList(TopicsID) + ")";
            if (od.ExecuteQuery(cmdText) > 0)
            {
                // Recomputes the totals from the remaining linked topics, in the same way as
                // Special_Topic_Entry.
                cmdText = "Select Count(*) As ITCount, Sum(RCount) As IRCount, Sum(JCount) As IJCount, Sum(VCount) As IVCount From DB_TOPIC Where Exists(Select * From DB_SPECIAL_TOPIC Where SpecialID=" + ID + " And TopicID=DB_TOPIC.ID) ";
                Record drC = od.ExecuteRecord(cmdText);
                cmdText = "Update DB_SPECIAL Set TCount=" + drC.GetInt("ITCount") + ", RCount=" + drC.GetInt("IRCount") + ", JCount=" + drC.GetInt("IJCount") + ", VCount=" + drC.GetInt("IVCount") + " Where ID=" + ID + "";
                od.ExecuteQuery(cmdText);
                return true;
            }
            else
                return false;
        }

        /// <summary>
        /// 获取用户专辑（分页）
        /// </summary>
        /// <param name="Key">搜索关键词</param>
        /// <param name="UserID">用户ID</param>
        /// <param name="Order">排序方式</param>
        /// <param name="PageSize">每页个数</param>
        /// <returns>DataQuery</returns>
        public DataQuery Special_Summary(string Key, int UserID, string Order, int PageSize)
        {
            string cmdText, cmdCount;
            int pageID = Base.toInt(HttpContext.Current.Request.Params["pageid"], 1);
            cmdCount = "Select Count(*) From DB_SPECIAL Where UserID=" + UserID + " ";
            cmdText = "Select * ";
            cmdText += "From DB_SPECIAL Where UserID=" + UserID + " ";
            if (!Base.isNull(Key))
            {
                // Filters by Name, with spaces turned into % wildcards as in Topic_Summary.
                cmdCount = cmdCount + " And Name Like '%" + OleDB._sf(Key.Replace(" ", "%")) + "%' ";
                cmdText = cmdText + " And Name Like '%" + OleDB._sf(Key.Replace(" ", "%")) + "%' ";
            }
            cmdText = cmdText + "Order By " + ToOrder(Order);
            return od.ExecuteDataSet(cmdText, cmdCount, pageID, PageSize);
        }

        /// <summary>
        /// 获取专辑所包含的帖子（不分页）
        /// </summary>
        /// <param name="SpecialID">专辑ID</param>
        /// <param name="Order">排序方式</param>
        /// <returns>DataTable</returns>
        public DataTable Special_Topic_Summary(int SpecialID, string Order)
        {
            string cmdText;
            // Returns all linked top-level topics without paging. A linked reply row would be left
            // out by the ParentID=0 test.
            cmdText = "Select * From DB_TOPIC Where Exists(Select * From DB_SPECIAL_TOPIC Where TopicID=DB_TOPIC.ID And SpecialID=" + SpecialID + ") And ParentID=0 Order By " + ToOrder(Order) + " ";
            return od.ExecuteTable(cmdText);
        }

        /// <summary>
        /// 文件上传保存
        /// </summary>
        /// <param name="Name">名称</param>
        /// <param name="Normal">地址</param>
        /// <param name="Mini">缩略图地址</param>
        /// <param name="Extension">扩展名</param>
        /// <param name="Length">文件大小</param>
        /// <returns>Bool</returns>
        public bool File_Upload(string Name, string Normal, string Mini, string Extension, long Length)
        {
            string cmdText;
            // An empty Mini is written as SQL null rather than an empty string.
            string mini = Base.isNull(Mini) ? "null" : "'" + OleDB._sf(Mini) + "'";
            cmdText = "insert into DB_USER_FILE ";
            cmdText += "([UserID], [Name], [Normal], [Mini], [Extension], [Length]) ";
            // The owner is the session user Current_ID, not a parameter, so this must run within
            // the uploader's request.
            cmdText += "Values(" + Current_ID + ", '" + OleDB._sf(Name) + "', '" + OleDB._sf(Normal) + "', " + mini + ", '" + OleDB._sf(Extension) + "'," + Length + ")";
            return od.ExecuteResult(cmdText);
        }

        /// <summary>
        /// 文件上传修改
        /// </summary>
        /// <param name="ID">ID</param>
        /// <param name="Name">名称</param>
        /// <returns>Bool</returns>
        public bool File_Modify(int ID, string Name)
        {
            string cmdText;
            cmdText = "Update DB_USER_FILE Set Name='" + OleDB._sf(Name) + "' Where ID=" + ID + "";
            return od.ExecuteResult(cmdText);
        }

        /// <summary>
        /// 删除文件
        /// </summary>
        /// <param name="Files">文件组</param>
        /// <param name="UserID">用户ID</param>
        /// <returns>Bool</returns>
        public bool Files_Delete(string Files, int UserID)
        {
            // An empty or null list becomes "0", and a non-numeric piece throws.
            Files = ToIdList(Files);
            string cmdText = "Select * From DB_USER_FILE Where ID In (" + Files + ") ";
            DataTable drDa = od.ExecuteTable(cmdText);
            for (int i = 0; i < drDa.Rows.Count; i++)
            {
                // Files on disk are removed only for rows owned by UserID. Rows belonging to
                // others are skipped here and also kept by the DELETE below.
                if (Base.toInt(drDa.Rows[i]["UserID"], 0) != UserID) continue;
                Photo.FileDelete(Base.toString(drDa.Rows[i]["Normal"], ""));
                Photo.FileDelete(Base.toString(drDa.Rows[i]["Mini"], ""));
            }
            // The owner check is bound as the ? parameter. The disk files have already been
            // deleted by this point, even if the DELETE then fails.
            cmdText = "Delete * From DB_USER_FILE Where ID In (" + Files + ") And UserID=?";
            return od.ExecuteQuery(cmdText, UserID) > 0;
        }

        /// <summary>
        /// 获取指定文件
        /// </summary>
        /// <param name="FileID">文件ID</param>
        /// <returns>数组</returns>
        public Record File_Detail(int FileID)
        {
            string cmdText = "Select * From DB_USER_FILE Where ID=" + FileID + "";
            return od.ExecuteRecord(cmdText);
        }

        /// <summary>
        /// 获取文件记录（分页）
        /// </summary>
        /// <param name="Key">搜索关键词</param>
        /// <param name="UserID">用户ID</param>
        /// <param name="Order">排序方式</param>
        /// <param name="PageSize">每页个数</param>
        /// <returns>DataQuery</returns>
        public DataQuery File_Summary(string Key, int UserID, string Order, int PageSize)
        {
            string cmdText, cmdCount;
            int pageID = Base.toInt(HttpContext.Current.Request.Params["pageid"], 1);
            cmdCount = "Select Count(*) From DB_USER_FILE Where UserID=" + UserID + " ";
            cmdText = "Select * ";
            cmdText += "From DB_USER_FILE Where UserID=" + UserID + " ";
            if (!Base.isNull(Key))
            {
                cmdCount = cmdCount + " And Name Like '%" + OleDB._sf(Key.Replace(" ", "%")) + "%' ";
                cmdText = cmdText + " And Name Like '%" + OleDB._sf(Key.Replace(" ", "%")) + "%' ";
            }
            cmdText = cmdText + "Order By " + ToOrder(Order);
            return od.ExecuteDataSet(cmdText, cmdCount, pageID, PageSize);
        }

        /// <summary>
        /// 获取文件记录（分页）
        /// </summary>
        /// <param name="Type">类型</param>
        /// <param name="UserID">用户ID</param>
        /// <param name="PageSize">每页个数</param>
        /// <returns>DataQuery</returns>
        public DataQuery File_Summary(string Type, int UserID, int PageSize)
        {
            string cmdText, cmdCount;
            string iImage = "'jpeg','jpg','gif','bmp','png'";
            string iMedia = "'rm','ra','ram','mp3','mpeg','wmv','wma','flv','swf','asf'";
            int pageID = Base.toInt(HttpContext.Current.Request.Params["pageid"], 1);
            cmdCount = "Select Count(*) From DB_USER_FILE Where UserID=" + UserID + " ";
            cmdText = "Select * ";
            cmdText += "From DB_USER_FILE Where UserID=" + UserID + " ";
            // Type is matched without regard to case. "image" and "media" restrict by extension,
            // and any other value lists all files. A null Type throws at ToLower.
            switch (Type.ToLower())
            {
                case "image":
                    // The extension lists hold bare names without a dot, so Extension must be
                    // stored that way to match.
                    cmdText = cmdText + " And Extension In (" + iImage + ") ";
                    cmdCount = cmdCount + " And Extension In (" + iImage + ") ";
                    break;
                case "media":
                    cmdText = cmdText + " And Extension In (" + iMedia + ") ";
                    cmdCount = cmdCount + " And Extension In (" + iMedia + ") ";
                    break;
            }
            // This overload always sorts by upload Date, newest first, and takes no order
            // argument.
            cmdText = cmdText + "Order By Date Desc";
            return od.ExecuteDataSet(cmdText, cmdCount, pageID, PageSize);
        }

        /// <summary>
        /// 获取指定用户的新消息条数
        /// </summary>
        /// <param name="UserID">用户ID</param>
        /// <returns>Int</returns>
        public int Message_News(int UserID)
        {
            // Unread messages are those with IsRead=0 addressed to this user.
            string cmdText = "Select Count(*) From DB_USER_MESSAGE Where RecvID=" + UserID + " And IsRead=0";
            return od.ExecuteInt(cmdText);
        }

        /// <summary>
        /// 获取指定短消息（不修改为已读取）
        /// </summary>
        /// <param name="MessageID">消息ID</param>
        /// <returns>数组</returns>
        public Record Message_Detail(int MessageID)
        {
            // Fetches the message without marking it read. Send is the sender's Username here,
            // while Message_Read and Message_Summary return the sender's Nick.
            string cmdText = "Select *, (Select Username From DB_USER Where ID=DB_USER_MESSAGE.SendID) As Send  ";
            cmdText += "From DB_USER_MESSAGE Where ID=" + MessageID + " ";
            return od.ExecuteRecord(cmdText);
        }

        /// <summary>
        /// 读取指定短消息（并修改为已读取）
        /// </summary>
        /// <param name="MessageID">消息ID</param>
        /// <returns>数组</returns>
        public Record Message_Read(int MessageID)
        {
            // Marks the message read before anything else, so the unread count recalculated next
            // already excludes it.
            string cmdText = "Update DB_USER_MESSAGE Set Isread=1 Where ID=" + MessageID + " ";
            od.ExecuteQuery(cmdText);
            // The unread count is for the session user, not for the message's recipient, and is
            // cached in the session value "News".
            int mNews = Message_News(Current_ID);
            Common.SetSession("News", mNews);

            cmdText = "Select *, (Select Nick From DB_USER Where ID=DB_USER_MESSAGE.SendID) As Send  ";
            cmdText += "From DB_USER_MESSAGE Where ID=" + MessageID + " ";
            return od.ExecuteRecord(cmdText);
        }

        /// <summary>
        /// 短消息发布
        /// </summary>
        /// <param name="UserID">发送者ID</param>
        /// <param name="Recv">接收者ID组</param>
        /// <param name="Title">标题</param>
        /// <param name="Content">内容</param>
        /// <returns>Bool</returns>
        public bool Message_Post(int UserID, string Recv, string Title, string Content)
        {
            string cmdText;
            // Inserts one row per recipient ID that exists in DB_USER. Unknown IDs produce no row,
            // and if none exist the result reports no row written.
            cmdText = "Insert Into DB_USER_MESSAGE (Title, Content, SendID, RecvID) Select '" + OleDB._sf(Title) + "', '" + OleDB._sf(Content) + "', " + UserID + ", ID From DB_USER Where ID In (" + ToIdList(Recv) + ") ";
            return od.ExecuteResult(cmdText);
        }

        /// <summary>
        /// 删除短消息
        /// </summary>
        /// <param name="MessagesID">消息ID组</param>
        /// <returns>Bool</returns>
        public bool Messages_Delete(string MessagesID)
        {
            // Deletes by ID only, with no recipient check. An empty list becomes "0".
            string cmdText = "Delete From DB_USER_MESSAGE Where ID In (" + ToIdList(MessagesID) + ") ";
            return od.ExecuteResult(cmdText);
        }

        /// <summary>
        /// 获取短消息记录
        /// </summary>
        /// <param name="Key">搜索关键词</param>
        /// <param name="UserID">用户ID</param>
        /// <param name="PageSize">每页个数</param>
        /// <returns>DataQuery</returns>
        public DataQuery Message_Summary(string Key, int UserID, int PageSize)
        {
            string cmdText, cmdCount;
            int pageID = Base.toInt(HttpContext.Current.Request.Params["pageid"], 1);
            // The shared From/Where part is built once and then prefixed for both the count and
            // the list, so they always filter the same way. Key is not split on spaces here,
            // unlike the other searches.
            cmdText = "From DB_USER_MESSAGE ";
            cmdText += "Where RecvID=" + UserID + " ";
            if (!Base.isNull(Key))
                cmdText = cmdText + " and Title Like '%" + OleDB._sf(Key) + "%' ";
            cmdCount = "Select Count(*) " + cmdText;
            cmdText = "Select *, (Select Nick From DB_USER Where ID=DB_USER_MESSAGE.SendID) As Send  " + cmdText;
            cmdText += "Order By PDate Desc ";
            return od.ExecuteDataSet(cmdText, cmdCount, pageID, PageSize);
        }

        /// <summary>
        /// 获取会员组
        /// </summary>
        /// <returns>DataTable</returns>
        public DataTable Grade_Summary()
        {
            // UCount counts the users assigned to each grade.
            string cmdText = "Select *, (Select Count(*) From DB_USER Where GradeID=DB_GRADE.ID) As UCount ";
            cmdText += "From DB_GRADE Order By ID ";
            return od.ExecuteTable(cmdText);
        }

        /// <summary>
        /// 获取分类列表
        /// </summary>
        /// <returns>DataTable</returns>
        public DataTable Sort_Summary()
        {
            string cmdText = "Select *, ";
            // TCount counts every DB_TOPIC row whose SortID matches this sort.
            cmdText += "(Select Count(*) From DB_TOPIC Where SortID=DB_SORT.ID) As TCount ";
            cmdText += "From DB_SORT Order By ID";
            return od.ExecuteTable(cmdText);
        }

        /// <summary>
        /// 获取分类列表(有权发帖分类)
        /// </summary>
        /// <param name="GradeID">会员组ID</param>
        /// <returns>DataTable</returns>
        public DataTable Sort_Summary(int GradeID)
        {
            string cmdText = "Select *, ";
            cmdText += "(Select Count(*) From DB_TOPIC Where SortID=DB_SORT.ID) As TCount ";
            // A sort is offered when PostPopem is 0 (open to every grade) or when DB_SORT_GRADE
            // links it to this GradeID. Results are ordered by IDPath.
            cmdText += "From DB_SORT Where ( PostPopem=0 Or Exists(Select * From DB_SORT_GRADE Where SortID=DB_SORT.ID And GradeID=" + GradeID + ") ) Order By IDPath";
            return od.ExecuteTable(cmdText);
        }

        /// <summary>
        /// Accepts a comma-separated list of column names, each optionally table-qualified,
        /// bracketed and followed by Asc or Desc. For example, "PDate Desc, ID" matches, while
        /// "Len(Title)" does not because parentheses are not allowed. \z ends the match at the true
        /// end of the string.
        /// </summary>
        private static readonly Regex OrderPattern = new Regex(
            @"^\s*(\[?\w+\]?\.)?\[?\w+\]?(\s+(Asc|Desc))?\s*(,\s*(\[?\w+\]?\.)?\[?\w+\]?(\s+(Asc|Desc))?\s*)*\z",
            RegexOptions.IgnoreCase);

        private static string ToOrder(string order)
        {
            // A null value or one the pattern rejects throws ArgumentException. Anything accepted
            // is returned unchanged and placed after Order By.
            if (order == null || !OrderPattern.IsMatch(order))
                throw new ArgumentException("Order");
            return order;
        }

        private static string ToIdList(string ids)
        {
            List<string> list = new List<string>();
            // Splits on commas, drops blank pieces, and parses and re-formats each piece as an
            // int. For example, " 3, ,07" becomes "3,7". A non-numeric or out-of-range piece
            // throws from int.Parse.
            foreach (string part in (ids ?? "").Split(','))
                if (part.Trim().Length > 0)
                    list.Add(int.Parse(part.Trim()).ToString());
            // A list with no IDs becomes "0", so an In (...) clause built from it is never empty.
            return list.Count > 0 ? string.Join(",", list.ToArray()) : "0";
        }
    }
}
