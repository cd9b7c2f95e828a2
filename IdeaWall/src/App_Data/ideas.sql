-- IdeaWall: the site's database schema, in SQLite.
-- The site once ran on a Jet/Access .mdb that was never shipped; this file stands in for it.
-- When the SQLite file named by dbPath in Web.config (App_Data/ideas.db) is missing, the Jet
-- stand-in creates it and runs this file, which sits beside it under the same name (.sql), as
-- one batch.
-- Types follow what Mono.Data.Sqlite gives back: INT -> Int32, BIGINT and the INTEGER primary
-- key -> Int64, DATETIME -> DateTime, TEXT -> string. Flags are INT 0/1, as the code writes
-- and reads them (=0, =1, >0, GetInt). Dates default to local time, as Jet's Now() gave.

-- Members, and invitations not yet taken up (Member is null or '' until the invitee joins).
CREATE TABLE DB_USER (
    ID INTEGER PRIMARY KEY AUTOINCREMENT,
    Email TEXT,
    Password TEXT,
    Member TEXT,
    Nick TEXT,
    Sex INT DEFAULT 0,
    Birthday DATETIME,
    Mood TEXT,
    Header TEXT,
    Remark TEXT,
    Code TEXT,
    InviteID INT DEFAULT 0,
    GradeID INT DEFAULT 1,
    PopemID INT DEFAULT 0,
    First DATETIME DEFAULT (datetime('now','localtime')),
    Last DATETIME DEFAULT (datetime('now','localtime')),
    Username TEXT
);

-- Member groups (grades).
CREATE TABLE DB_GRADE (
    ID INTEGER PRIMARY KEY AUTOINCREMENT,
    Name TEXT,
    Remark TEXT,
    Icon TEXT
);

-- Topic categories (sorts); IDPath and NamePath are "-"-joined paths from the top.
CREATE TABLE DB_SORT (
    ID INTEGER PRIMARY KEY AUTOINCREMENT,
    Name TEXT,
    Remark TEXT,
    Icon TEXT,
    ParentID INT DEFAULT 0,
    IDPath TEXT DEFAULT '',
    NamePath TEXT DEFAULT '',
    ReadPopem INT DEFAULT 0,
    PostPopem INT DEFAULT 0,
    Tags TEXT
);

-- Which grades may read (Action 0) or post (Action 1) in a sort.
CREATE TABLE DB_SORT_GRADE (
    ID INTEGER PRIMARY KEY AUTOINCREMENT,
    GradeID INT DEFAULT 0,
    SortID INT DEFAULT 0,
    Action INT DEFAULT 0
);

-- Topics (ParentID 0) and their replies (ParentID = the topic's ID).
CREATE TABLE DB_TOPIC (
    ID INTEGER PRIMARY KEY AUTOINCREMENT,
    ParentID INT DEFAULT 0,
    UserID INT DEFAULT 0,
    SortID INT DEFAULT 0,
    GradeID INT DEFAULT 0,
    Title TEXT,
    Title_Html TEXT,
    Content TEXT,
    Mini TEXT,
    Tags TEXT,
    Blod INT DEFAULT 0,
    Color TEXT,
    ACount INT DEFAULT 0,
    JLogin INT DEFAULT 0,
    JVisit INT DEFAULT 0,
    RCount INT DEFAULT 0,
    JCount INT DEFAULT 0,
    VCount INT DEFAULT 0,
    PDate DATETIME DEFAULT (datetime('now','localtime')),
    RDate DATETIME DEFAULT (datetime('now','localtime'))
);

-- Tags, and which topics carry them.
CREATE TABLE DB_TAG (
    ID INTEGER PRIMARY KEY AUTOINCREMENT,
    Name TEXT,
    Name_Html TEXT,
    Vouch INT DEFAULT 0
);

CREATE TABLE DB_TOPIC_TAG (
    ID INTEGER PRIMARY KEY AUTOINCREMENT,
    TopicID INT DEFAULT 0,
    TagID INT DEFAULT 0,
    UserID INT DEFAULT 0,
    TagName TEXT,
    TopicName TEXT
);

-- Recommendations of a topic (one per user or IP a day).
CREATE TABLE DB_TOPIC_JUDGE (
    ID INTEGER PRIMARY KEY AUTOINCREMENT,
    TopicID INT DEFAULT 0,
    UserID INT DEFAULT 0,
    Nick TEXT,
    Ip TEXT,
    Date DATETIME DEFAULT (datetime('now','localtime'))
);

-- Topic visits (Date is not named by the code; it only records when).
CREATE TABLE DB_TOPIC_VISIT (
    ID INTEGER PRIMARY KEY AUTOINCREMENT,
    TopicID INT DEFAULT 0,
    UserID INT DEFAULT 0,
    IP TEXT,
    Date DATETIME DEFAULT (datetime('now','localtime'))
);

-- Deleted topics kept for the recycle bin (Action 0) and complaints (Action 1).
CREATE TABLE DB_TOPIC_MANAGE (
    ID INTEGER PRIMARY KEY AUTOINCREMENT,
    ParentID INT DEFAULT 0,
    TopicID INT DEFAULT 0,
    ManageID INT DEFAULT 0,
    Action INT DEFAULT 0,
    Content TEXT,
    Remark TEXT,
    Ip TEXT,
    Mini TEXT,
    Date DATETIME DEFAULT (datetime('now','localtime'))
);

-- Members' albums (specials) of topics; the counts are totals over the album's topics.
CREATE TABLE DB_SPECIAL (
    ID INTEGER PRIMARY KEY AUTOINCREMENT,
    UserID INT DEFAULT 0,
    Name TEXT,
    Content TEXT,
    TCount INT DEFAULT 0,
    RCount INT DEFAULT 0,
    JCount INT DEFAULT 0,
    VCount INT DEFAULT 0,
    Vouch INT DEFAULT 0,
    Date DATETIME DEFAULT (datetime('now','localtime'))
);

CREATE TABLE DB_SPECIAL_TOPIC (
    ID INTEGER PRIMARY KEY AUTOINCREMENT,
    SpecialID INT DEFAULT 0,
    TopicID INT DEFAULT 0
);

-- Members' uploaded files (Length in bytes).
CREATE TABLE DB_USER_FILE (
    ID INTEGER PRIMARY KEY AUTOINCREMENT,
    UserID INT DEFAULT 0,
    Name TEXT,
    Normal TEXT,
    Mini TEXT,
    Extension TEXT,
    Length BIGINT DEFAULT 0,
    Date DATETIME DEFAULT (datetime('now','localtime'))
);

-- Short messages between members.
CREATE TABLE DB_USER_MESSAGE (
    ID INTEGER PRIMARY KEY AUTOINCREMENT,
    SendID INT DEFAULT 0,
    RecvID INT DEFAULT 0,
    Title TEXT,
    Content TEXT,
    IsRead INT DEFAULT 0,
    PDate DATETIME DEFAULT (datetime('now','localtime'))
);

-- Site totals, one row, rebuilt by Stat_Refrished.
CREATE TABLE DB_STAT (
    ID INTEGER PRIMARY KEY AUTOINCREMENT,
    TCount INT DEFAULT 0,
    RCount INT DEFAULT 0,
    UCount INT DEFAULT 0,
    TTCount INT DEFAULT 0,
    TRCount INT DEFAULT 0
);

-- Managers' action log.
CREATE TABLE DB_MANAGE_LOG (
    ID INTEGER PRIMARY KEY AUTOINCREMENT,
    ManagerID INT DEFAULT 0,
    Ip TEXT,
    Log TEXT,
    Date DATETIME DEFAULT (datetime('now','localtime'))
);

-- Named only by WebOD.Tag_Summary(), which nothing calls (an older name of DB_TOPIC_TAG);
-- kept so that query still runs.
CREATE TABLE DB_IDEA_TAG (
    ID INTEGER PRIMARY KEY AUTOINCREMENT,
    TagID INT DEFAULT 0,
    TagName TEXT
);

-- The one row an empty site needs: joining (UserOD.User_Join) and invitations insert into
-- DB_USER without a GradeID, so new members take DB_USER.GradeID's default, 1. This is that
-- grade, so their grade name, grade link and per-grade sort rights point at a real group.
INSERT INTO DB_GRADE (ID, Name, Remark) VALUES (1, '普通会员', '新注册会员的默认分组');
