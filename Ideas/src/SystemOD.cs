/*
 * Admin-side data access for a forum-style site, working on managers, categories, user groups,
 * users, topics, files, specials, tags and the admin log. Every query goes through the one OleDB
 * held in `od`, so callers create an instance, make their calls and then call Dispose. SQL is
 * built as text: string values go through OleDB._sf, comma-separated ID lists through IdList, and
 * a few values are passed as `?` parameters. Categories form a tree through the IDPath and
 * NamePath columns, which Sort_Entry, Sort_Modify, Sort_Delete and Sort_Path_Link all read or
 * rewrite. Manager_Logon writes the Email, ID and Detail session keys, and Logon and
 * CurrentManageID read them back. Most methods that change data then call Manage_Log_Insert with
 * that manager ID and Common.Ip.
 */
using System;
using System.Data;
using System.Web;

namespace Ideas
{
	/**	数据类[System]
	*/
	public class SystemOD
	{
		/// <summary>
		/// The connection wrapper that every instance method queries through. The constructor
		/// creates it and Dispose releases it, so no call should follow Dispose.
		/// </summary>
		private OleDB od;
		public SystemOD()
		{
			this.od = new OleDB();
		}
		
		//Free Function
		public void Dispose()
		{
			this.od.Dispose();
		}
		
		//将逗号分隔的编号列表规范为整数列表
		private static string IdList(string Ids)
		{
			string		ret		=	"";
			// Splits on commas and keeps only the parts that int.TryParse accepts after trimming.
			// For example, " 3, x,07,,-2" becomes "3,7,-2": "x" and the empty part are dropped,
			// and "07" is rewritten as 7.
			string[]	parts	=	Base.toString(Ids, "").Split(Convert.ToChar(","));
			for(int i=0; i<parts.Length; i++)
			{
				int	n;
				if(int.TryParse(parts[i].Trim(), out n))
					ret	+=	(ret.Length>0 ? "," : "") + n;
			}
			// Returns "0" when nothing parses, so a caller's "In (...)" clause still reads "In
			// (0)" and stays valid SQL instead of becoming "In ()".
			return ret.Length>0 ? ret : "0";
		}
		
		//user defined function
		/// <summary>
		/// 查看当前管理员是否已经登录
		/// </summary>
		public static bool Logon()
		{
			// Both checks must pass: an Email session value must exist, and the PopemID item must
			// convert to an integer above 0. A missing or non-numeric PopemID counts as 0, so the
			// result is false.
			if(Base.isNull(Common.GetSession("Email", false)))
				return false;
			else if(Base.toInt(Common.GetSessionItem("PopemID", "0"),0) > 0)
				return true;
			else
				return false;
		}
		/// <summary>
		/// 获取当前管理员ID
		/// </summary>
		public static int CurrentManageID()
		{
			// Gives 0 when the ID session value is missing or not numeric. The built-in account in
			// Manager_Logon also stores "0", so its actions are logged with ManagerID 0.
			return Base.toInt(Common.GetSession("ID", false), 0);
		}
		/// <summary>
		/// 检查管理员的电子邮箱是否已经存在
		/// </summary>
		public bool Manager_Email_Exists(string Email)
		{
			// There is no PopemID filter here, so this is true for any DB_USER row with that
			// email, whether the row belongs to a manager or an ordinary member.
			string	SQL	=	"Select Count(*) From DB_USER Where Email='"+OleDB._sf(Email)+"'";
			return od.ExecuteExists(SQL);
		}
		/// <summary>
		/// 提取管理员详细资料
		/// </summary>
		public Record Manager_Detail(int ID)
		{
			// The PopemID>0 condition limits the lookup to manager rows. An ordinary member's ID
			// returns the same result as an unknown ID.
			string	SQL	=	"Select * From DB_USER Where PopemID>0 And ID="+ID+"";
			return od.ExecuteRecord(SQL);
		}
		/// <summary>
		/// 提取管理员详细资料
		/// </summary>
		public Record Manager_Detail(string Email)
		{
			string	SQL	=	"Select * From DB_USER Where PopemID>0 And Email='"+OleDB._sf(Email)+"'";
			return od.ExecuteRecord(SQL);
		}
		/// <summary>
		/// 管理员登录处理
		/// </summary>
		public bool Manager_Logon(string Email, string Password)
		{
			if(Email=="superuser@portal.example" && Password=="<ADMIN_PASSWORD>")
			{
				// This branch makes no database call. It stores a Detail record built in code
				// (Nick, PopemID 2) and sets the session ID to "0", which is the value
				// CurrentManageID later reports for this account.
				Record	row	=	new Record();
				row.Add("Nick", "默认管理员");
				row.Add("PopemID", 2);
				
				Common.SetSession("ID", "0", false);
				Common.SetSession("Email", "superuser@portal.example", false);
				Common.SetSession("Detail", row);
				return true;
			}
			else
			{
				string	SQL	;
				Encrypt	encrypt	=	new Encrypt();
				// The password is compared in its encrypted form, so stored passwords must be
				// written with the same Encrypt.EncryptString, as User_Modify does. PopemID>0
				// keeps ordinary members from logging in here.
				SQL	=	"Select * From DB_USER Where Email='"+OleDB._sf(Email)+"' And Password='"+encrypt.EncryptString(Password)+"' And PopemID>0";
				Record	rows	=	od.ExecuteRecord(SQL);
				// A record with no positive ID counts as a failed login, and no session keys are
				// written in that case.
				if(rows.GetInt("ID")>0)
				{
					// Email is written together with ID and Detail here, and Logon needs the Email
					// key, so a successful login is what makes Logon return true.
					Common.SetSession("ID", rows.GetString("ID"), false);
					Common.SetSession("Email", rows.GetString("Email"), false);
					Common.SetSession("Detail", rows);
					return true;
				}
				else
					return false;
			}
		}
		/// <summary>
		/// 管理员数据存储处理
		/// </summary>
		public bool Manager_Entry(string Email, int PopemID)
		{
			string	SQL	;
			// This promotes an existing DB_USER row by setting its PopemID and never inserts a
			// row. An email that has no user row updates nothing.
			SQL	=	"Update DB_USER Set ";
			SQL	+=	"[PopemID]="+PopemID+"";
			SQL	+=	" Where Email='"+OleDB._sf(Email)+"'";
			bool	ret	=	od.ExecuteResult(SQL);
			if(ret)
			{
				int	mid		=	CurrentManageID();
				string	ip	=	Common.Ip;
				Manage_Log_Insert(mid, ip, "添加新的管理员“"+Email+"”");
			}
			return ret;
		}
		/// <summary>
		/// 删除管理员
		/// </summary>
		public bool Manager_Delete(int ID)
		{
			string	SQL	;
			// The email is read before the update so the log can name the account. If no row has
			// this ID, the fallback text "未知" is logged instead.
			string email	=	Base.toString(od.ExecuteScalar("Select Email From DB_USER Where ID="+ID+""),"未知");
			// The user is demoted rather than removed. With PopemID 0 the row stays in DB_USER and
			// starts appearing in User_Summary, which lists only PopemID=0 rows.
			SQL	=	"Update DB_USER Set [PopemID]=0 Where ID="+ID+"";
			bool	ret	=	od.ExecuteResult(SQL);
			if(ret)
			{
				int	mid		=	CurrentManageID();
				string	ip	=	Common.Ip;
				Manage_Log_Insert(mid, ip, "删除管理员“"+email+"”");
			}
			return ret;
		}
		/// <summary>
		/// 提取管理员摘要列表
		/// </summary>
		public DataQuery Manager_Summary()
		{
			string	SQL	=	"Select * From DB_USER Where PopemID>0";
			return od.ExecuteDataSet(SQL);
		}
		/// <summary>
		/// 检查类别重名
		/// </summary>
		public bool Sort_Exists(int ParentID, string Name)
		{
			// Names only need to be unique among siblings, so two categories with different
			// ParentID values may share a name.
			string	SQL	=	"Select Count(*) From DB_SORT Where ParentID="+ParentID+" And Name='"+OleDB._sf(Name)+"'";
			return od.ExecuteExists(SQL);
		}
		/// <summary>
		/// 提取类别详细信息
		/// </summary>
		public Record Sort_Detail(int SortID)
		{
			string	SQL	=	"Select * From DB_SORT Where ID="+SortID+"";
			return od.ExecuteRecord(SQL);
		}
		/// <summary>
		/// 增加类别
		/// </summary>
		public bool Sort_Entry(string Name, string Remark, HttpPostedFile ImageFile, int ParentID)
		{
			string	SQL	;
			
			//处理增加新的分类
			string	img	;
			// With no uploaded file, the Icon column gets the SQL literal null; the value is
			// deliberately left unquoted.
			if(		ImageFile ==null 
				||	Base.isNull(ImageFile.FileName))
				img	=	"null";
			else
			{
				string	extension	=	Photo.GetExtension(ImageFile.FileName);
				string	newFilename	=	Photo.MakeNewFilename(extension);
				string	icon	=	Common.Local+"/uploads/"+newFilename;
				// The image is saved under Common.Local/uploads with a freshly generated name, and
				// that same path string is what gets stored in Icon.
				Photo.PhotoSaveAs(icon, 96, 96, ImageFile, 0);
				img	=	"'"+icon+"'";
			}
			SQL	=	"Insert Into DB_SORT([Name], [Remark], [Icon], [ParentID]) ";
			SQL	+=	"Values('"+OleDB._sf(Name)+"', ";
			SQL	+=	"'"+OleDB._sf(Remark)+"', ";
			SQL	+=	""+img+", ";			
			SQL	+=	""+ParentID+")";
			
			bool	ret	=	od.ExecuteResult(SQL);
			if(ret)
			{
				// The parent row is read only after the insert succeeds, because the new row's
				// paths are built from the parent's IDPath and NamePath.
				SQL	=	"Select * From DB_SORT Where ID="+ParentID+"";
				Record	row	=	od.ExecuteRecord(SQL);
				// The new row's ID is taken as Max(ID) of DB_SORT and then used both in IDPath and
				// in the Where clause.
				SQL	=	"Select Max(ID) From DB_SORT";
				int	id	=	od.ExecuteInt(SQL);
				SQL		=	"Update DB_SORT Set ";
				// Each path is the parent's path plus "-" and the child's own value. For example,
				// a parent with IDPath "-3" and NamePath "-Books" gives a new child 12 named
				// "Novels" the paths "-3-12" and "-Books-Novels".
				SQL		+=	"IDPath='"+row.GetString("IDPath")+"-"+id+"', ";
				SQL		+=	"NamePath=? ";
				SQL		+=	"Where ID="+id+"";
				// NamePath is passed as the `?` parameter, so Name is not escaped into the text
				// here. The affected-row count is not checked, so ret reflects only the insert.
				od.ExecuteQuery(SQL, row.GetString("NamePath")+"-"+Name);
				
				int	mid		=	CurrentManageID();
				string	ip	=	Common.Ip;
				Manage_Log_Insert(mid, ip, "创建新的分类“"+Name+"”");
			}
			return ret;
		}
		/// <summary>
		/// 修改类别
		/// </summary>
		public bool Sort_Modify(int ID, string Name, string Remark, HttpPostedFile ImageFile, int ParentID)
		{
			string	SQL	;
			
			//处理分类的新图标文件
			Record	row	=	Sort_Detail(ID);
			string	img	;	
			// With no new file, the existing Icon string is written back quoted, so the column
			// keeps its current path.
			if(		ImageFile == null 
				||	Base.isNull(ImageFile.FileName))
				img	=	"'"+row.GetString("Icon")+"'";
			else
			{
				string	extension	=	Photo.GetExtension(ImageFile.FileName);
				string	newFilename	=	Photo.MakeNewFilename(extension);
				string	icon	=	Common.Local+"/uploads/"+newFilename;
				// The old icon file is deleted before the new one is saved. A new upload therefore
				// always replaces the file on disk.
				Photo.FileDelete(row.GetString("Icon"));
				Photo.PhotoSaveAs(icon, 96, 96, ImageFile, 0);
				img	=	"'"+icon+"'";
			}
			
			// The new parent's paths are used, so moving a category to another ParentID also moves
			// it in the IDPath and NamePath tree.
			SQL	=	"Select * From DB_SORT Where ID="+ParentID+"";
			Record	parent	=	od.ExecuteRecord(SQL);
			SQL	=	"Update DB_SORT Set ";
			SQL	+=	"[Name]='"+OleDB._sf(Name)+"',";
			SQL	+=	"[Remark]='"+OleDB._sf(Remark)+"', ";
			SQL	+=	"[Icon]="+img+", ";		
			SQL	+=	"[ParentID]="+ParentID+", ";
			SQL	+=	"IDPath='"+parent.GetString("IDPath")+"-"+ID+"', ";
			SQL	+=	"NamePath=? ";
			SQL	+=	" Where ID="+ID+" ";
			
			// Success means at least one row was updated; only then are the descendants and the
			// log touched.
			bool	ret	=	od.ExecuteQuery(SQL, parent.GetString("NamePath")+"-"+Name)>0;
			if(ret)
			{
				//子分类的路径随之更新
				SQL	=	"Update DB_SORT Set IDPath=?&Mid(IDPath, ?), NamePath=?&Mid(NamePath, ?) Where IDPath Like ?";
				// This rewrites the path prefix of every descendant, using Access string
				// concatenation (&) and Mid. For example, with old IDPath "-3-12" and new parent
				// "-7", descendant "-3-12-20" matches "-3-12-%". Mid from position 6 (length 5 +
				// 1) gives "-20", so the new value is "-7-12-20". NamePath is rebuilt the same
				// way, from the old NamePath length.
				od.ExecuteQuery(SQL, parent.GetString("IDPath")+"-"+ID, row.GetString("IDPath").Length+1, parent.GetString("NamePath")+"-"+Name, row.GetString("NamePath").Length+1, row.GetString("IDPath")+"-%");
				
				int	mid		=	CurrentManageID();
				string	ip	=	Common.Ip;
				Manage_Log_Insert(mid, ip, "修改分类名称“"+Name+"”");
			}
			return ret;
		}
		/// <summary>
		/// 修改分类权限
		/// </summary>
		public bool Sort_Popem(int ID, string Reads, string Posts)
		{
			string	SQL	;
			//首先清除原始数据
			SQL	=	"Delete From DB_SORT_GRADE Where SortID="+ID+"";
			// Both lists are normalized before any SQL uses them. A list with no valid numbers
			// becomes "0", and the insert-select below then adds only grades whose ID is 0.
			if(!Base.isNull(Reads))	Reads	=	IdList(Reads);
			if(!Base.isNull(Posts))	Posts	=	IdList(Posts);
			// All existing read and post rows for the category are cleared first, so the result is
			// exactly the lists passed in. An empty list leaves no rows for that action.
			od.ExecuteQuery(SQL);
			
			//为读取权限分配的用户组
			if(!Base.isNull(Reads))
			{
				SQL	=	 "Insert Into DB_SORT_GRADE ([GradeID], [SortID], [Action]) ";
				// The grade IDs are selected from DB_GRADE instead of being inserted directly, so
				// IDs with no matching grade get no row. Action 0 marks read permission.
				SQL	+=	 "Select ID, "+ID+", 0 From DB_GRADE Where ID In ("+Reads+") ";
				od.ExecuteQuery(SQL);
			}
			//为发表权限分配的用户组
			if(!Base.isNull(Posts))
			{
				SQL	 =	"Insert Into DB_SORT_GRADE ([GradeID], [SortID], [Action]) ";
				// Action 1 marks post permission, matching the counts in Sort_Read_Grade and
				// Sort_Post_Grade.
				SQL	+=	"Select ID, "+ID+", 1 From DB_GRADE Where ID In ("+Posts+") ";
				od.ExecuteQuery(SQL);
			}
			
			//提取记录名称，检查权限是否存在
			SQL	=	"Select Name, ";
			// Both kinds of row are recounted after the inserts, and each count is reduced to a
			// 0/1 flag. ReadPopem or PostPopem becomes 1 as soon as at least one grade is
			// assigned.
			SQL	+=	"(Select Count(*) From DB_SORT_GRADE Where SortID=DB_SORT.ID And Action=0) As Reads, ";
			SQL	+=	"(Select Count(*) From DB_SORT_GRADE Where SortID=DB_SORT.ID And Action=1) As Posts ";
			SQL	+=	"From DB_SORT Where ID="+ID+"";
			Record	row	=	od.ExecuteRecord(SQL);
			SQL		=	"Update DB_SORT Set ";
			SQL		+=	"ReadPopem="+(row.GetInt("Reads")==0?0:1)+", ";
			SQL		+=	"PostPopem="+(row.GetInt("Posts")==0?0:1)+" ";
			SQL		+=	"Where ID="+ID+"";
			od.ExecuteQuery(SQL);
			
			int	mid		=	CurrentManageID();
			string	ip	=	Common.Ip;
			Manage_Log_Insert(mid, ip, "修改分类权限“"+row.GetString("Name")+"”");
			
			// Returns true in every case. The results of the individual statements are not
			// checked.
			return true;
		}
		/// <summary>
		/// 删除类别
		/// </summary>
		public bool Sort_Delete(int ID)
		{
			string	SQL	;
			//获取即将被删除记录的名称
			Record	row	=	Sort_Detail(ID);
			//查询图片文件路径列表
			SQL	=	"Select Icon From DB_SORT Where ID="+ID+" Or IDPath Like '"+row.GetString("IDPath")+"-%'";
			string[]	files	=	od.ExecuteStrings(SQL);
			//删除文件记录
			SQL	=	"Delete From DB_SORT Where ID="+ID+" Or IDPath Like '"+row.GetString("IDPath")+"-%'";
			// The whole subtree is deleted with the same prefix match. Only DB_SORT rows are
			// removed here.
			bool	ret	=	od.ExecuteResult(SQL);
			if(ret)
			{
				//删除文件
				for(int i=0; i<files.Length; i++)Photo.FileDelete(files[i]);
				
				int	mid		=	CurrentManageID();
				string	ip	=	Common.Ip;
				Manage_Log_Insert(mid, ip, "删除分类“"+row.GetString("Name")+"”");
			}
			return ret;
		}
		/// <summary>
		/// 根据路径提取分类导航
		/// </summary>
		public string Sort_Path_Link(string IDPath, string NamePath)
		{
			if(Base.isNull(IDPath))
				return "";
			else
			{
				string		ret		=	"";
				// Both paths start with "-", so the first element of each split is empty and is
				// skipped. For example, "-3-12" with "-Books-Novels" gives " -&gt; Books -&gt;
				// Novels", each name linked with its parentid. The code relies on names containing
				// no "-" so that both arrays line up index for index.
				string[]	ids		=	IDPath.Split(Convert.ToChar("-"));
				string[]	names	=	NamePath.Split(Convert.ToChar("-"));
				for(int i=0; i<ids.Length; i++)
				{
					if(!Base.isNull(ids[i]))
						ret	+=	" -&gt; <a href='"+Common.Local+"/manage/configs/sorts.aspx?parentid="+ids[i]+"'>"+names[i]+"</a>";
				}
				return ret;
			}
		}
		/// <summary>
		/// 获取读取权限分组摘要
		/// </summary>
		public DataTable Sort_Read_Grade(int SortID)
		{
			// Returns every grade, with Checked set to the number of read rows (Action 0) that
			// link the grade to this category; the value is 0 when there is no link.
			string	SQL	=	"Select *, (Select Count(*) From DB_SORT_GRADE Where SortID="+SortID+" And GradeID=DB_GRADE.ID And Action=0) As Checked From DB_GRADE";
			return od.ExecuteTable(SQL);
		}
		/// <summary>
		/// 获取发表权限分组摘要
		/// </summary>
		public DataTable Sort_Post_Grade(int SortID)
		{
			string	SQL	=	"Select *, (Select Count(*) From DB_SORT_GRADE Where SortID="+SortID+" And GradeID=DB_GRADE.ID And Action=1) As Checked From DB_GRADE";
			return od.ExecuteTable(SQL);
		}
		/// <summary>
		/// 提取类别摘要列表
		/// </summary>
		public DataTable Sort_Summary(int ParentID)
		{
			string	SQL	;
			SQL	=	"Select *, ";
			SQL	+=	"(Select Count(*) From DB_TOPIC Where SortID=DB_SORT.ID) As TCount ";
			// Lists only the direct children of ParentID. TCount is the number of topics that
			// point at each child.
			SQL	+=	"From DB_SORT Where ParentID="+ParentID+" Order By ID";
			return od.ExecuteTable(SQL);
		}
		/// <summary>
		/// 提取类别摘要列表
		/// </summary>
		public DataTable Sort_Summary()
		{
			string	SQL	;
			SQL	=	"Select *, ";
			SQL	+=	"(Select Count(*) From DB_TOPIC Where SortID=DB_SORT.ID) As TCount ";
			// Sorting on the IDPath text puts each category just before its descendants. "-3"
			// sorts before "-3-12", and "-3-12" before "-30" because "-" sorts below digits. The
			// order is by text, not by number, so "-12" comes before "-3".
			SQL	+=	"From DB_SORT Order By IDPath";
			return od.ExecuteTable(SQL);
		}
		/// <summary>
		/// 检查分组是否已经存在
		/// </summary>
		public bool Grade_Exists(string Name)
		{
			string	SQL	=	"Select Count(*) From DB_GRADE Where Name='"+OleDB._sf(Name)+"'";
			return od.ExecuteExists(SQL);
		}
		/// <summary>
		/// 提取用户组详细信息
		/// </summary>
		public Record Grade_Detail(int ID)
		{
			string	SQL	=	"Select * From DB_GRADE Where ID="+ID+"";
			return od.ExecuteRecord(SQL);
		}
		/// <summary>
		/// 增加新的用户组
		/// </summary>
		public bool Grade_Entry(string Name, string Remark, HttpPostedFile ImageFile)
		{
			string	SQL	;
			
			//处理分类的新图标文件
			string	img	;	
			if(		ImageFile == null 
				||	Base.isNull(ImageFile.FileName))
				img	=	"null";
			else
			{
				string	extension	=	Photo.GetExtension(ImageFile.FileName);
				string	newFilename	=	Photo.MakeNewFilename(extension);
				string	icon	=	Common.Local+"/uploads/"+newFilename;
				Photo.PhotoSaveAs(icon, 96, 96, ImageFile, 0);
				img	=	"'"+icon+"'";
			}
			
			// The img value is either the literal null or a quoted path, as in Sort_Entry.
			SQL	=	"Insert Into DB_GRADE ([Name], [Remark], [Icon]) Values('"+OleDB._sf(Name)+"','"+OleDB._sf(Remark)+"', "+img+") ";
			bool	ret	=	od.ExecuteResult(SQL);
			
			if(ret)
			{
				int	mid		=	CurrentManageID();
				string	ip	=	Common.Ip;
				Manage_Log_Insert(mid, ip, "添加新分组“"+Name+"”");
			}
			return ret;
		}
		/// <summary>
		/// 修改分组资料
		/// </summary>
		public bool Grade_Modify(int ID, string Name, string Remark, HttpPostedFile ImageFile)
		{
			string	SQL	;
			
			//处理分类的新图标文件
			Record	row	=	Grade_Detail(ID);
			string	img	;	
			if(		ImageFile == null 
				||	Base.isNull(ImageFile.FileName))
				img	=	"'"+row.GetString("Icon")+"'";
			else
			{
				string	extension	=	Photo.GetExtension(ImageFile.FileName);
				string	newFilename	=	Photo.MakeNewFilename(extension);
				string	icon	=	Common.Local+"/uploads/"+newFilename;
				// The old icon file is deleted before the new one is saved, as in Sort_Modify.
				Photo.FileDelete(row.GetString("Icon"));
				Photo.PhotoSaveAs(icon, 96, 96, ImageFile, 0);
				img	=	"'"+icon+"'";
			}
			
			SQL	=	"Update DB_GRADE Set [Name]='"+OleDB._sf(Name)+"', [Remark]='"+OleDB._sf(Remark)+"', [Icon]="+img+" Where ID="+ID+" ";
			bool	ret	=	od.ExecuteResult(SQL);
			if(ret)
			{
				int	mid		=	CurrentManageID();
				string	ip	=	Common.Ip;
				Manage_Log_Insert(mid, ip, "修改分组信息“"+Name+"”");
			}
			return ret;
		}
		/// <summary>
		/// 删除用户组
		/// </summary>
		public bool Grade_Delete(int ID)
		{
			string	SQL	;
			//提取记录信息和记录名称
			Record	row	=	Grade_Detail(ID);
			//删除用户组记录
			SQL	=	"Delete From DB_GRADE Where ID="+ID+"";
			bool	ret	=	od.ExecuteResult(SQL);
			if(ret)
			{
				//删除分类图标
				Photo.FileDelete(row.GetString("Icon"));
				
				int	mid		=	CurrentManageID();
				string	ip	=	Common.Ip;
				Manage_Log_Insert(mid, ip, "删除分组“"+row.GetString("Name")+"”");
			}
			return ret;
		}
		/// <summary>
		/// 转移全部用户到其他分组
		/// </summary>
		public bool Grade_Change(int SID, int TID)
		{
			string	SQL	;
			//提取
			string	sg	=	Base.toString(od.ExecuteScalar("Select Name From DB_GRADE Where ID="+SID+""), "未知");
			string	tg	=	Base.toString(od.ExecuteScalar("Select Name From DB_GRADE Where ID="+TID+""), "未知");

			// Every user in grade SID is moved to TID. TID is not checked against DB_GRADE.
			SQL			=	"Update DB_USER Set [GradeID]="+TID+" Where GradeID="+SID+"";
			bool	ret	=	od.ExecuteResult(SQL);
			if(ret)
			{
				int	mid		=	CurrentManageID();
				string	ip	=	Common.Ip;
				Manage_Log_Insert(mid, ip, "转移分组全部用户，从“"+sg+"”到“"+tg+"”");
			}
			return ret;
		}
		/// <summary>
		/// 提取其他用户组摘要列表
		/// </summary>
		public DataTable Grade_Other_Summary(int GradeID)
		{
			// Lists all grades except the given one, for example as the possible targets when
			// moving users out of it.
			string	SQL	=	"Select * From DB_GRADE Where ID<>"+GradeID+" Order By ID";
			return od.ExecuteTable(SQL);
		}
		/// <summary>
		/// 提取用户组详细资料
		/// </summary>
		public DataTable Grade_Summary()
		{
			string	SQL	;
			// UCount is the number of users currently assigned to each grade.
			SQL	=	"Select *, (Select Count(*) From DB_USER Where GradeID=DB_GRADE.ID) As UCount ";
			SQL	+=	"From DB_GRADE Order By ID ";
			return od.ExecuteTable(SQL);
		}
		
		/// <summary>
		/// 提取指定用户的详细信息
		/// </summary>
		public Record User_Detail(int UserID)
		{
			string	SQL	=	"Select * From DB_USER Where ID="+UserID+"";
			return od.ExecuteRecord(SQL);
		}
		/// <summary>
		/// 向指定邮箱发送邀请函
		/// </summary>
		public string User_Invite(string Email)
		{
			// A new Guid is generated on every call. An email that already has an invite gets its
			// Code replaced.
			Guid	code	=	Guid.NewGuid();
			string	SQL		=	"Select ID, Member From DB_USER Where Email='"+OleDB._sf(Email)+"'";
			Record	row		=	od.ExecuteRecord(SQL);
			if(row.GetInt("ID") >0)
			{
				// An existing row whose Member is empty gets the new code. For a row that already
				// has a Member value, the update filters on ID<0, which the found row (ID>0) does
				// not meet, so its Code stays unchanged.
				if(Base.isNull(row["Member"]))
					SQL	=	"Update DB_USER Set [Code]='"+code+"' Where Email='"+OleDB._sf(Email)+"'";
				else
					SQL	=	"Update DB_USER Set [Code]='"+code+"' Where ID<0";
			}
			else
			{
				// An unknown email gets a new DB_USER row holding the code, with InviteID set to
				// the current manager.
				SQL	=	"Insert Into DB_USER ([Email], [Code], [InviteID]) ";
				SQL	+=	"Values('"+OleDB._sf(Email)+"', ";
				SQL	+=	"'"+code+"', ";
				SQL	+=	CurrentManageID()+")";
			}
			//再尝试执行
			if(od.ExecuteQuery(SQL) >0)
			{
				int	mid		=	CurrentManageID();
				string	ip	=	Common.Ip;
				Manage_Log_Insert(mid, ip, "向“"+Email+"”发送邀请函");
				return code.ToString();
			}
			return null;
		}
		/// <summary>
		/// 检查指定的用户帐号是否已经存在
		/// </summary>
		public bool User_Exists(string Email)
		{
			string	SQL	=	"Select Count(*) From DB_USER Where Email='"+OleDB._sf(Email)+"'";
			return od.ExecuteExists(SQL);
		}
		/// <summary>
		/// 修改指定的用户资料
		/// </summary>
		public bool User_Modify(int UserID, string Email, string Password, string Nick, string Sex, string Birthday, int GradeID, int PopemID, string Mood, string Remark, HttpPostedFile ImageFile)
		{
			bool	ret;
			string	SQL	;
			
			// The current record is loaded first so the old Header file can be deleted when a new
			// image replaces it.
			Record	row	=	User_Detail(UserID);
			Encrypt	encrypt	=	new Encrypt();
			SQL	=	"Update DB_USER Set [Email]='"+OleDB._sf(Email)+"', ";
			// An empty Password leaves the stored password unchanged. A non-empty one is stored
			// through the same EncryptString that Manager_Logon compares against.
			if(!Base.isNull(Password))
				SQL	+=	"[Password]='"+encrypt.EncryptString(Password)+"', ";
			SQL	+=	"[Nick]='"+OleDB._sf(Nick)+"', ";
			// A Sex value that does not parse as a number is stored as 0.
			SQL	+=	"[Sex]=" + Base.toInt(Sex, 0) + ", ";
			SQL	+=	"[GradeID]="+GradeID+", ";
			SQL	+=	"[PopemID]="+PopemID+", ";
			
			if(ImageFile != null && !Base.isNull(ImageFile.FileName))
			{
				string	extension	=	Photo.GetExtension(ImageFile.FileName);
				string	newFilename	=	Photo.MakeNewFilename(extension);
				string	header	=	Common.Local+"/uploads/"+newFilename;
				Photo.FileDelete(row.GetString("Header"));
				Photo.PhotoSaveAs(header, 96, 96, ImageFile, 0);
				SQL	+=	"[Header]='"+header+"', ";
			}
			
			SQL	+=	"[Mood]='"+OleDB._sf(Mood)+"', ";
			SQL	+=	"[Remark]='"+OleDB._sf(Remark)+"' ";
			// An empty Birthday clears the column. Otherwise the value is written as an Access
			// date literal between #, and text that does not parse becomes the current date and
			// time.
			if(Base.isNull(Birthday))
				SQL	+=	",[Birthday]=null Where ID="+UserID+"";
			else
				SQL	+=	",[Birthday]=#"+Base.toDateTime(Birthday, DateTime.Now)+"# Where ID="+UserID+"";
			
			ret	=	od.ExecuteResult(SQL);
			if(ret)
			{
				// The cached user-news include is rebuilt so it shows the changed nickname, mood
				// or avatar.
				Usernews_Response();
				
				int	mid		=	CurrentManageID();
				string	ip	=	Common.Ip;
				Manage_Log_Insert(mid, ip, "修改用户信息“"+Email+"”");
			}
			return ret;
		}
		/// <summary>
		/// 删除指定的用户
		/// </summary>
		public bool User_Delete(int UserID)
		{
			bool	ret;
			string	SQL	;
			// The row is read before the delete, because its Header file and Email are needed
			// afterwards.
			Record	row		=	User_Detail(UserID);
			SQL	=	"Delete From DB_USER Where ID="+UserID+"";
			ret	=	od.ExecuteResult(SQL);

			if(ret)
			{
				Photo.FileDelete(row.GetString("Header"));
				Usernews_Response();
				
				int	mid		=	CurrentManageID();
				string	ip	=	Common.Ip;
				Manage_Log_Insert(mid, ip, "删除用户“"+row.GetString("Email")+"”");
			}
			return ret;
		}
		/// <summary>
		/// 用户组群发
		/// </summary>
		public bool User_Grade(string Users, int GradeID)
		{
			bool	ret;
			string	SQL	;
			// The normalized list is used both in the SQL and in the log text. Input with no valid
			// IDs becomes "0" and changes no user with a positive ID.
			Users	=	IdList(Users);
			SQL	=	"Update DB_USER Set GradeID="+GradeID+" Where ID In ("+Users+")";
			ret	=	od.ExecuteResult(SQL);

			if(ret)
			{
				int	mid		=	CurrentManageID();
				string	ip	=	Common.Ip;
				Manage_Log_Insert(mid, ip, "修改用户[“"+Users+"”]分组为["+GradeID+"]");
			}
			return ret;
		}
		/// <summary>
		/// 提取指定用户的摘要列表
		/// </summary>
		public DataQuery User_Summary(string Key, int PageID)
		{
			string	SQL_Count, SQL;

			if(Base.isNull(Key))
			{
				// Only ordinary users (PopemID=0) are listed. Managers are listed by
				// Manager_Summary.
				SQL_Count	=	"Select Count(*) From DB_USER Where PopemID=0";
				SQL	=	"Select *, ";
				SQL	+=	"(Select Name From DB_GRADE Where ID=DB_USER.GradeID) As Grade ";
				SQL	+=	"From DB_USER Where PopemID=0 Order By Last Desc, ID Desc";	
			}
			else
			{
				// A search term must equal the Email or the Nick exactly; there is no partial
				// match. The same condition goes into the count query so the page totals agree
				// with the rows.
				SQL_Count	=	"Select Count(*) From DB_USER Where PopemID=0 And (Email='"+OleDB._sf(Key)+"' Or Nick='"+OleDB._sf(Key)+"') ";
				SQL	=	"Select *, ";
				SQL	+=	"(Select Name From DB_GRADE Where ID=DB_USER.GradeID) As Grade ";
				SQL	+=	"From DB_USER Where PopemID=0 And (Email='"+OleDB._sf(Key)+"' Or Nick='"+OleDB._sf(Key)+"') Order By Last Desc, ID Desc";
			}
			// Pages hold 16 rows. PageID is the caller's page number.
			return od.ExecuteDataSet(SQL, SQL_Count, PageID, 16);
		}
		/// <summary>
		/// 提取用户动态
		/// </summary>
		public DataTable User_News(int Length)
		{
			string	SQL	;
			// Only users with a non-empty Member value are listed, newest First first, with ID
			// breaking ties.
			SQL	=	"Select Top "+Length+" * From DB_USER Where Member is not null And Member<>'' Order By First Desc, ID Desc";
			return od.ExecuteTable(SQL);
		}
		/// <summary>
		/// 请求用户动态数据
		/// </summary>
		public void Usernews_Response()
		{
			string		output	=	"";
			string		outbody	=	"";
			// The template is read once, and each of the ten newest members gets a fresh copy with
			// its placeholders replaced.
			string		read	=	Photo.FileRead(Common.Local+"/template/controls/uisummary_user_model.tml");
			string		file	=	Common.Local+"/includes/controls/uisummary_user_news.inc";
			DataTable	table	=	User_News(10);
			for (int i=0; i<table.Rows.Count; i++)
			{
				output			=	read;
				// Users without a Header fall back to noheader_ followed by their Sex value and
				// ".gif" under images, for example noheader_1.gif.
				output			=	output.Replace("{@Header}", !Base.isNull(table.Rows[i]["Header"])?""+table.Rows[i]["Header"]:Common.Local+"/images/noheader_"+table.Rows[i]["Sex"]+".gif");
				// Sex 0 shows "[男]". Any other value, or a value that does not parse (read as 0
				// and so also "[男]"), is handled by this numeric test.
				output			=	output.Replace("{@Sex}", Base.toInt(table.Rows[i]["Sex"], 0)==0? "[男]" : "[女]");
				// Joins "10" and i as text, so the ten rows get indexes 100 to 109.
				output			=	output.Replace("{@Index}", "10" + i);
				output			=	output.Replace("{@Local}", Common.Local);
				output			=	output.Replace("{@ID}", ""+table.Rows[i]["ID"]);
				// Nick and Mood are HTML-encoded because they are inserted into markup; the other
				// fields are inserted as they are.
				output			=	output.Replace("{@Nick}", HttpUtility.HtmlEncode(""+table.Rows[i]["Nick"]));
				output			=	output.Replace("{@Mood}", HttpUtility.HtmlEncode(""+table.Rows[i]["Mood"]));
				outbody			+=	output + "\r\n";
			}
			// The include file is fully overwritten. With no qualifying members it is written
			// empty.
			Photo.FileWrite(file, outbody);
		}
		
		/// <summary>
		/// 提取主题摘要列表
		/// </summary>
		public Record Topic_Detail(int TopicID)
		{
			string	SQL	=	"Select * From DB_TOPIC Where ID="+TopicID+"";
			return od.ExecuteRecord(SQL);
		}
		/// <summary>
		/// 设置主题所属标签(无事务)
		/// </summary>
		public bool Topic_Set_Tag(int TopicID, int UserID, string Title, string Tags)
		{
			string	SQL	;
			// All existing links for the topic are removed first, so after the call the links
			// match only the given Tags.
			SQL	=	"Delete From DB_TOPIC_TAG Where TopicID="+TopicID+"";
			od.ExecuteQuery(SQL);
			string		tagList	=	Tags.Trim().Replace(" ", ",").Replace("　", ",");
			string[]	tags	=	tagList.Split(Convert.ToChar(","));
			for(int i=0; i<tags.Length; i++)
				if(!Base.isNull(tags[i]))
				{
					SQL	=	"Select ID From DB_TAG Where Name='"+OleDB._sf(tags[i].Trim())+"'";
					// A result of 0 is read as "tag not found". The tag is then inserted and its
					// ID read back by name.
					int	TagID	=	od.ExecuteInt(SQL);
					if(TagID ==0)
					{
						SQL		=	"Insert Into DB_TAG ([Name]) Values('"+OleDB._sf(tags[i].Trim())+"')";
						od.ExecuteQuery(SQL);
						SQL		=	"Select ID From DB_TAG Where Name='"+OleDB._sf(tags[i].Trim())+"'";
						TagID	=	od.ExecuteInt(SQL);
					}
					// A link row is written only when a positive tag ID was obtained. It also
					// copies the tag name and topic title into the link row.
					if(TagID >0)
					{
						SQL		=	"Insert Into DB_TOPIC_TAG ([TopicID],[TagID], [UserID], [TagName], [TopicName]) ";
						SQL		+=	"Values("+TopicID+","+TagID+", "+UserID+", '"+OleDB._sf(tags[i].Trim())+"', '"+OleDB._sf(Title)+"')";
						od.ExecuteQuery(SQL);
					}
				}
			// The topic's Tags column stores the comma form, including any empty entries. The
			// method's result comes only from this update.
			SQL	=	"Update DB_TOPIC Set [Tags]='"+OleDB._sf(tagList)+"' Where ID="+TopicID+"";
			return od.ExecuteResult(SQL);
		}
		/// <summary>
		/// 修改主题属性
		/// </summary>
		public bool Topic_Modify(int TopicID, string Title, int Blod, string Color, int SortID, int JLogin, int JVisit, string Tags, string Content, string Mini)
		{
			string	SQL	;
			string	title	=	OleDB._sf(Title);
			string	color	=	OleDB._sf(Color);
			// Title_Html is built from the HTML-encoded title and then escaped for SQL. The bold
			// and colour wrappers are added around that value.
			string	html	=	OleDB._sf(HttpUtility.HtmlEncode(Title));
			// An empty Mini is written as the literal null; any other value is escaped and quoted.
			string	mini	=	Base.isNull(Mini) ? "null" : "'"+OleDB._sf(Mini)+"'";
			//如果文本修饰为加粗，则修饰文本
			if(Blod ==1)html	=	"<b>" + html + "</b>";
			//如果存在文本颜色，则修饰文本
			if(!Base.isNull(Color))
				html	=	"<font style=\"color:"+color+";\">"+html+"</font>";
			
			SQL	=	"Update DB_TOPIC ";
			SQL	+=	"Set Title='"+title+"', ";
			SQL	+=	"Title_Html='"+html+"', ";
			SQL	+=	"Blod="+Blod+", Color='"+color+"', ";
			SQL	+=	"SortID="+SortID+", JLogin="+JLogin+", Content='"+OleDB._sf(Content)+"', Mini="+mini+", JVisit="+JVisit+" ";
			SQL	+=	"Where ID="+TopicID+"";
			
			if(od.ExecuteQuery(SQL)>0)
			{
				//为保证一致性，修改主题标签
				Record	topic	=	Topic_Detail(TopicID);
				// The topic is read again so its tags can be rebuilt with the owner's UserID, not
				// the manager's.
				Topic_Set_Tag(TopicID, topic.GetInt("UserID"), Title, Tags);
				//创建管理员日志
				int	mid		=	CurrentManageID();
				string	ip	=	Common.Ip;
				Manage_Log_Insert(mid, ip, "修改主题属性“"+Title+"”");
				return true;
			}
			else 
				return false;
		}
		/// <summary>
		/// 删除多主题及全部回复
		/// </summary>
		public bool Topics_Delete(string Topics)
		{
			string	SQL	;
			// Topics is normalized first, and every later statement and folder path uses that
			// list. Each folder name therefore contains a single integer.
			Topics	=	IdList(Topics);
			// Deletes the listed topics and every reply whose ParentID is in the list. ParentID>0
			// keeps the "0" fallback from matching the top-level topics, whose ParentID is 0.
			SQL	=	"Delete From DB_TOPIC Where ID In ("+Topics+") Or (ParentID In ("+Topics+") And ParentID>0) ";
			if(od.ExecuteQuery(SQL)>0)
			{
				//删除主题处理记录
				SQL	=	"Delete From DB_TOPIC_MANAGE Where TopicID In ("+Topics+") Or ParentID In ("+Topics+")";
				od.ExecuteQuery(SQL);
				//删除主题的与标签关系
				SQL	=	"Delete From DB_TOPIC_TAG Where TopicID In ("+Topics+")";
				od.ExecuteQuery(SQL);
				//删除主题访问者记录
				SQL	=	"Delete From DB_TOPIC_VISIT Where TopicID In ("+Topics+")";
				od.ExecuteQuery(SQL);
				//删除主题评测记录
				SQL	=	"Delete From DB_TOPIC_JUDGE Where TopicID In ("+Topics+")";
				od.ExecuteQuery(SQL);
				//删除文件目录(列表)
				string[]	tps	=	Topics.Split(Convert.ToChar(","));
				// Each topic's upload folder, uploads/topic_ followed by its ID, is deleted.
				for(int i=0; i<tps.Length; i++)
					Photo.DirectoryDelete(Common.Local+"/uploads/topic_"+tps[i]);
				//保证数据一致性
				Stat_Refrished();
				//创建管理员日志
				int	mid		=	CurrentManageID();
				string	ip	=	Common.Ip;
				Manage_Log_Insert(mid, ip, "删除主题“"+Topics+"”");
				return true;
			}
			else
				return false;
		}
		/// <summary>
		/// 回收站（所选主题）
		/// </summary>
		public bool Topic_Recycle(int TopicID)
		{
			string	SQL	;

			Record	topic	=	Topic_Detail(TopicID);
			
			SQL	=	"Insert Into DB_TOPIC_MANAGE ";
			SQL	+=	"(ParentID, TopicID, ManageID, [Action], Content, Remark, Ip, Mini) ";
			// The topic's current Content and Mini are copied into an Action 0 (recycle) row,
			// together with the remark of any Action 1 (complaint) row. UserOD.Current_ID is
			// recorded as ManageID.
			SQL	+=	"Select ParentID, ID, "+UserOD.Current_ID+", 0, Content, (Select Remark From DB_TOPIC_MANAGE Where Action=1 And TopicID="+TopicID+"), '"+OleDB._sf(Common.Ip)+"', '"+OleDB._sf(topic.GetString("Mini"))+"' ";
			// The Not Exists guard stops a topic from being recycled twice. A second call inserts
			// nothing and returns false.
			SQL	+=	"From DB_TOPIC Where ID="+TopicID + " And Not Exists(Select * From DB_TOPIC_MANAGE Where Action=0 And TopicID="+TopicID+")";
			if(od.ExecuteQuery(SQL)>0)
			{
				// The saved copy is what Topic_Unrecycle restores. The visible text is replaced by
				// a removal notice, and any complaint row is dropped.
				SQL	=	"Update DB_TOPIC Set Content='<font color=\"#969696\"> ===== 此主题已被[管理员]删除 ===== </font>', Mini=null Where ID="+TopicID+"";
				od.ExecuteQuery(SQL);
				SQL	=	"Delete From DB_TOPIC_MANAGE Where Action=1 And TopicID="+TopicID+"";
				od.ExecuteQuery(SQL);
				
				//创建管理员日志
				int	mid		=	CurrentManageID();
				string	ip	=	Common.Ip;
				Manage_Log_Insert(mid, ip, "把主题放入回收站“"+topic.GetString("Title")+"”");
				return true;
			}
			else
				return false;
		}
		/// <summary>
		/// 被投诉（所选主题）
		/// </summary>
		public bool Topic_Uncomplaint(int TopicID)
		{
			string	SQL	;
			//删除投诉记录
			SQL	=	"Delete From DB_TOPIC_MANAGE Where Action=1 And TopicID="+TopicID+"";
			bool	ret	=	od.ExecuteResult(SQL);
			if(ret)
			{
				Record	topic	=	Topic_Detail(TopicID);
				//创建管理员日志
				int	mid		=	CurrentManageID();
				string	ip	=	Common.Ip;
				Manage_Log_Insert(mid, ip, "取消主题举报“"+topic.GetString("Title")+"”");
			}
			return ret;
		}
		/// <summary>
		/// 重新发送（所选主题）
		/// </summary>
		public bool Topic_Unrecycle(int TopicID)
		{
			string	SQL	;
			
			//提取被删除主题的原始回收列表
			SQL	=	"Select * From DB_TOPIC_MANAGE Where Action=0 And TopicID="+TopicID+"";
			Record	row	=	od.ExecuteRecord(SQL);
			// Without an Action 0 row there is nothing to restore, so the topic is left unchanged.
			if(row.Count==0)	return false;
			string	mini	=	Base.isNull(row.GetString("Mini")) ? "null" : "'"+OleDB._sf(row.GetString("Mini"))+"'";
			//恢复主题显示
			SQL		=	"Update DB_TOPIC Set Content='"+OleDB._sf(row.GetString("Content"))+"', Mini="+mini+" Where ID="+TopicID+"";
			od.ExecuteQuery(SQL);
			//删除主题回收记录
			SQL		=	"Delete From DB_TOPIC_MANAGE Where TopicID="+TopicID+"";
			bool	ret	=	od.ExecuteResult(SQL);
			if(ret)
			{
				Record	topic	=	Topic_Detail(TopicID);
				//创建管理员日志
				int	mid		=	CurrentManageID();
				string	ip	=	Common.Ip;
				Manage_Log_Insert(mid, ip, "还原回收站主题“"+topic.GetString("Title")+"”");
			}
			return ret;
		}
		/// <summary>
		/// 提取主题摘要列表
		/// </summary>
		public DataQuery Topic_Summary(string Key, int SortID, int GradeID, int UserID, int PageSize, string Order)
		{
			string	SQL_Count, SQL;
			// The page number always comes from the request's "pageid" value and defaults to 1.
			int	Index	=	Base.toInt(HttpContext.Current.Request.Params["pageid"], 1);	//当前翻页
			// Spaces become commas here, and the commas become % in the Like pattern. For example,
			// "foo bar" matches titles that contain "foo" and later "bar".
			string	key	=	OleDB._sf(Base.toString(Key, "")).Replace(" ", ",");
			SQL_Count	=	"Select Count(*) From DB_TOPIC Where ParentID=0 ";
			SQL			=	"Select *, (Select Nick From DB_USER Where ID=DB_TOPIC.UserID) As Nick ";
			SQL			+=	"From DB_TOPIC Where ParentID=0 ";
			if(!Base.isNull(Key))
			{
				// Each filter is added to both the count query and the data query, so the paging
				// total and the rows stay consistent.
				SQL_Count	=	SQL_Count	+	" And (Title Like '%"+key.Replace(",", "%")+"%') ";
				SQL			=	SQL			+	" And (Title Like '%"+key.Replace(",", "%")+"%') ";
			}
			if(SortID>0)
			{
				SQL_Count	=	SQL_Count	+	" And SortID="+SortID+" ";
				SQL			=	SQL			+	" And SortID="+SortID+" ";
			}
			if(GradeID>0)
			{
				SQL_Count	=	SQL_Count	+	" And GradeID="+GradeID+" ";
				SQL			=	SQL			+	" And GradeID="+GradeID+" ";
			}
			if(UserID>0)
			{
				SQL_Count	=	SQL_Count	+	" And UserID="+UserID+" ";
				SQL			=	SQL			+	" And UserID="+UserID+" ";
			}
			// Order is inserted as it is, so it must be a valid Order By expression.
			SQL				=	SQL			+	"Order By "+Order+" ";
			return od.ExecuteDataSet(SQL, SQL_Count, Index, PageSize);
		}
		/// <summary>
		/// 提取投诉主题摘要列表
		/// </summary>
		public DataQuery Topic_Complaint_Summary(int PageSize)
		{
			string	SQL_Count, SQL;
			int	Index	=	Base.toInt(HttpContext.Current.Request.Params["pageid"], 1);	//当前翻页
			SQL_Count	=	"Select Count(*) From DB_TOPIC_MANAGE Where Action=1";
			SQL			=	"Select *, (Select Title From DB_TOPIC Where ID=DB_TOPIC_MANAGE.TopicID) As Title ";
			SQL			+=	"From DB_TOPIC_MANAGE ";
			SQL			+=	" Where Action=1 ";
			SQL			+=	"Order By Date Desc";
			return od.ExecuteDataSet(SQL, SQL_Count, Index, PageSize);
		}
		/// <summary>
		/// 提取回收站主题摘要列表
		/// </summary>
		public DataQuery Topic_Recycle_Summary(int PageSize)
		{
			string	SQL_Count, SQL;
			int	Index	=	Base.toInt(HttpContext.Current.Request.Params["pageid"], 1);	//当前翻页
			SQL_Count	=	"Select Count(*) From DB_TOPIC_MANAGE Where Action=0";
			SQL			=	"Select *, (Select Title From DB_TOPIC Where ID=DB_TOPIC_MANAGE.TopicID) As Title ";
			SQL			+=	"From DB_TOPIC_MANAGE ";
			SQL			+=	" Where Action=0 ";
			SQL			+=	"Order By Date Desc";
			return od.ExecuteDataSet(SQL, SQL_Count, Index, PageSize);
		}
		
		/// <summary>
		/// 统计表数据刷新
		/// </summary>
		public void Stat_Refrished()
		{
			string SQL	;
			// The table is emptied and refilled with a single row of current totals.
			SQL			=	"Delete From DB_STAT ";
			od.ExecuteQuery(SQL);
			SQL			=	"Insert Into DB_STAT (TCount, RCount, UCount, TTCount, TRCount) ";
			// The DB_USER table after From only supplies a row for the scalar subqueries. If
			// DB_USER is empty, no stats row is inserted.
			SQL			+=	"Select Top 1 (Select Count(*) From DB_TOPIC Where ParentID=0), ";
			SQL			+=	"(Select Count(*) From DB_TOPIC Where ParentID>0), ";
			SQL			+=	"(Select Count(*) From DB_USER Where (Member is not null And Member<>'')), ";
			// The two "today" counts compare PDate with the current date's short-date text used as
			// an Access date literal.
			SQL			+=	"(Select Count(*) From DB_TOPIC Where ParentID=0 And PDate>#"+DateTime.Now.ToShortDateString()+"#), ";
			SQL			+=	"(Select Count(*) From DB_TOPIC Where ParentID>0 And PDate>#"+DateTime.Now.ToShortDateString()+"#) ";
			SQL			+=	"From DB_USER Order By ID";
			od.ExecuteQuery(SQL);
		}
		/// <summary>
		/// 删除文集列表
		/// </summary>
		public bool Files_Delete(string Files)
		{
			//删除附件文件
			Files	=	IdList(Files);
			// The file rows are read first so their Normal and Mini files can be deleted before
			// the records are removed.
			string	SQL	=	"Select * From DB_USER_FILE Where ID In ("+Files+") ";
			System.Data.DataTable table	=	od.ExecuteTable(SQL);
			for(int	i=0; i<table.Rows.Count; i++)
			{
				Photo.FileDelete(Base.toString(table.Rows[i]["Normal"], ""));
				Photo.FileDelete(Base.toString(table.Rows[i]["Mini"], ""));
			}
			// Access syntax, with "Delete *" followed by the table. Success and the log entry
			// depend on at least one row being deleted.
			SQL		=	"Delete * From DB_USER_FILE Where ID In ("+Files+") ";
			if(od.ExecuteQuery(SQL)>0)
			{
				//创建管理员日志
				int	mid		=	CurrentManageID();
				string	ip	=	Common.Ip;
				Manage_Log_Insert(mid, ip, "删除文件“"+Files+"”");
				return true;
			}
			else
				return false;
		}
		/// <summary>
		/// 提取文件摘要列表
		/// </summary>
		public DataQuery File_Summary(string Key, int UserID, int PageSize, string Order)
		{
			string	SQL_Count, SQL;
			int	Index	=	Base.toInt(HttpContext.Current.Request.Params["pageid"], 1);	//当前翻页
			SQL_Count	=	"Select Count(*) From DB_USER_FILE Where ID>0 ";
			SQL			=	"Select *, (Select Nick From DB_USER Where ID=DB_USER_FILE.UserID) As Nick ";
			SQL			+=	"From DB_USER_FILE Where ID>0 ";
			if(!Base.isNull(Key))
			{
				// A partial name match, applied to both queries.
				SQL_Count	=	SQL_Count	+	" And (Name Like '%"+OleDB._sf(Key)+"%') ";
				SQL			=	SQL			+	" And (Name Like '%"+OleDB._sf(Key)+"%') ";
			}
			if(UserID>0)
			{
				SQL_Count	=	SQL_Count	+	" And UserID="+UserID+" ";
				SQL			=	SQL			+	" And UserID="+UserID+" ";
			}
			SQL				=	SQL			+	"Order By "+Order+" ";
			return od.ExecuteDataSet(SQL, SQL_Count, Index, PageSize);
		}
		/// <summary>
		/// 获取专辑详细资料
		/// </summary>
		public Record Special_Detail(int SpecialID)
		{
			string	SQL	=	"Select * From DB_SPECIAL Where ID="+SpecialID+"";
			return od.ExecuteRecord(SQL);
		}
		/// <summary>
		/// 删除专辑
		/// </summary>
		public bool Special_Delete(int SpecialID)
		{
			string	SQL;
			// The row is read before the delete so the log can show the special's name.
			Record	row	=	Special_Detail(SpecialID);
			SQL			=	"Delete From DB_SPECIAL Where ID="+SpecialID+" ";
			if(od.ExecuteQuery(SQL)>0)
			{
				//删除专辑主题关系
				SQL		=	"Delete From DB_SPECIAL_TOPIC Where SpecialID="+SpecialID+" ";
				od.ExecuteQuery(SQL);
				
				//创建管理员日志
				int	mid		=	CurrentManageID();
				string	ip	=	Common.Ip;
				Manage_Log_Insert(mid, ip, "删除专辑“"+row.GetString("Name")+"”");
				
				return true;
			}
			else
				return false;
		}
		/// <summary>
		/// 专辑推荐
		/// </summary>
		public bool Special_Vouch(int SpecialID)
		{
			string	SQL;
			Record	row	=	Special_Detail(SpecialID);
			// Vouch 1 marks the special as recommended, which is how Special_Vouch_Summary finds
			// it.
			SQL			=	"Update DB_SPECIAL Set Vouch=1 Where ID="+SpecialID+" ";
			if(od.ExecuteQuery(SQL)>0)
			{
				//创建管理员日志
				int	mid		=	CurrentManageID();
				string	ip	=	Common.Ip;
				Manage_Log_Insert(mid, ip, "推荐专辑“"+row.GetString("Name")+"”");
				return true;
			}
			else
				return false;
		}
		/// <summary>
		/// 专辑取消推荐
		/// </summary>
		public bool Special_Unvouch(int SpecialID)
		{
			string	SQL;
			Record	row	=	Special_Detail(SpecialID);
			SQL			=	"Update DB_SPECIAL Set Vouch=0 Where ID="+SpecialID+" ";
			if(od.ExecuteQuery(SQL)>0)
			{
				//创建管理员日志
				int	mid		=	CurrentManageID();
				string	ip	=	Common.Ip;
				Manage_Log_Insert(mid, ip, "取消推荐专辑“"+row.GetString("Name")+"”");
				return true;
			}
			else
				return false;
		}
		/// <summary>
		/// 提取专辑摘要列表
		/// </summary>
		public DataQuery Special_Summary(string Key, int UserID, int PageSize, string Order)
		{
			string	SQL_Count, SQL;
			int	Index	=	Base.toInt(HttpContext.Current.Request.Params["pageid"], 1);	//当前翻页
			SQL_Count	=	"Select Count(*) From DB_SPECIAL Where ID>0 ";
			SQL			=	"Select *, (Select Nick From DB_USER Where ID=DB_SPECIAL.UserID) As Nick ";
			SQL			+=	"From DB_SPECIAL Where ID>0 ";
			if(!Base.isNull(Key))
			{
				SQL_Count	=	SQL_Count	+	" And (Name Like '%"+OleDB._sf(Key)+"%') ";
				SQL			=	SQL			+	" And (Name Like '%"+OleDB._sf(Key)+"%') ";
			}
			if(UserID>0)
			{
				SQL_Count	=	SQL_Count	+	" And UserID="+UserID+" ";
				SQL			=	SQL			+	" And UserID="+UserID+" ";
			}
			SQL				=	SQL			+	"Order By "+Order+" ";
			return od.ExecuteDataSet(SQL, SQL_Count, Index, PageSize);
		}
		/// <summary>
		/// 提取文章摘要列表(推荐)
		/// </summary>
		public DataTable Special_Vouch_Summary(string Order)
		{
			string	SQL	;
			SQL			=	"Select *, (Select Nick From DB_USER Where ID=DB_SPECIAL.UserID) As Nick ";
			// Only specials with Vouch=1 are listed, in the given Order.
			SQL			=	SQL + "From DB_SPECIAL Where Vouch=1 Order By "+Order+" ";
			return od.ExecuteTable(SQL);
		}
		
		/// <summary>
		/// 设置标签推荐(有序处理标签修饰)
		/// </summary>
		public bool Tag_Vouch(string Tags)
		{
			string	SQL	;
			// The names are escaped, spaces become commas, and the parts are joined with "','".
			// For example, "x y" becomes Name In ('x','y').
			string	key	=	OleDB._sf(Base.toString(Tags, "")).Replace(" ", ",");
			string[]	ts	=	key.Split(Convert.ToChar(","));
			string		tag	=	string.Join("','", ts);
			// Recommending a tag also resets Name_Html to the plain Name, which removes any style
			// set by Tag_Modify.
			SQL	=	"Update DB_TAG Set Vouch=1, Name_Html=Name Where Name In ('"+tag+"')";
			if(od.ExecuteQuery(SQL)>0)
			{
				//创建管理员日志
				int	mid		=	CurrentManageID();
				string	ip	=	Common.Ip;
				Manage_Log_Insert(mid, ip, "推荐标签“"+Tags+"”");
				return true;
			}
			else 
				return false;
		}
		
		/// <summary>
		/// 取消推荐标签
		/// </summary>
		public bool Tag_Unvouch(string Tags)
		{
			string	SQL	;
			// This takes tag IDs, while Tag_Vouch takes tag names.
			Tags	=	IdList(Tags);
			SQL	=	"Update DB_TAG Set Vouch=0, Name_Html=Name Where ID In ("+Tags+")";
			if(od.ExecuteQuery(SQL)>0)
			{
				//创建管理员日志
				int	mid		=	CurrentManageID();
				string	ip	=	Common.Ip;
				Manage_Log_Insert(mid, ip, "取消推荐标签“"+Tags+"”");
				return true;
			}
			else 
				return false;
		}
		
		/// <summary>
		/// 设置标签显示样式
		/// </summary>
		public bool Tag_Modify(string Tags, int Blod, string Color, string Size)
		{
			string	SQL	;
			string	css	=	"";
			// Builds the inline style. For example, Blod 1, Size "14px" and Color "red" give
			// "font-weight:bold;font-size:14px;color:red;".
			if(Blod>0)			css	+=	"font-weight:bold;";
			if(!Base.isNull(Size))	css	+=	"font-size:"+Size+";";
			if(!Base.isNull(Color))	css	+=	"color:"+Color+";";
			Tags	=	IdList(Tags);
			// The + signs in the SQL join text in Access, so Name_Html becomes the font element
			// wrapped around each tag's own Name. Single quotes in css are doubled so the literal
			// stays closed.
			SQL	=	"Update DB_TAG Set Name_Html='<font style=\""+css.Replace("'", "''")+"\">'+Name+'</font>' Where ID In ("+Tags+")";
			if(od.ExecuteQuery(SQL)>0)
			{
				//创建管理员日志
				int	mid		=	CurrentManageID();
				string	ip	=	Common.Ip;
				Manage_Log_Insert(mid, ip, "修改标签显示样式“"+Tags+"”");
				return true;
			}
			else 
				return false;
		}
		
		/// <summary>
		/// 设置标签修饰 @指定分类
		/// </summary>
		public bool Tag_Sort_Modify(int SortID, string Tags)
		{
			string	SQL	;
			string	key	=	OleDB._sf(Base.toString(Tags, "")).Replace(" ", ",");
			string[]	ts	=	key.Split(Convert.ToChar(","));
			string		tag	=	string.Join("','", ts);
			// Only names that already exist in DB_TAG are kept. The category stores them
			// comma-joined, and an empty string is stored when none match.
			SQL	=	"Select Name From DB_TAG Where Name In ('"+tag+"')";
			string[]	tags	=	od.ExecuteStrings(SQL);
			SQL	=	"Update DB_SORT Set Tags='"+OleDB._sf(string.Join(",", tags))+"' Where ID="+SortID+"";
			if(od.ExecuteQuery(SQL)>0)
			{
				//创建管理员日志
				int	mid		=	CurrentManageID();
				string	ip	=	Common.Ip;
				Manage_Log_Insert(mid, ip, "修改分类相关标签“"+Tags+"”");
				return true;
			}
			else
				return false;
		}
		
		/// <summary>
		/// 获取推荐标签列表摘要
		/// </summary>
		public DataQuery Tag_Summary(int PageSize)
		{
			string	SQL_Count, SQL;
			int	Index	=	Base.toInt(HttpContext.Current.Request.Params["pageid"], 1);	//当前翻页
			SQL_Count	=	"Select Count(*) From DB_TAG Where Vouch>0 ";
			// TCount is the number of topic links each recommended tag has.
			SQL			=	"Select *, (Select Count(*) From DB_TOPIC_TAG Where TagID=DB_TAG.ID) As TCount ";
			SQL			+=	"From DB_TAG Where Vouch>0 ";
			SQL			+=	"Order By ID Desc ";
			return od.ExecuteDataSet(SQL, SQL_Count, Index, PageSize);
		}
		
		/// <summary>
		/// 提取文章摘要列表(标签)
		/// </summary>
		public DataTable Tag_Vouch_Summary(int Length)
		{
			string	SQL	;
			// Without Order By, which recommended tags fill the Top Length rows is left to the
			// database.
			SQL	=	"Select Top "+Length+" * ";
			SQL	+=	"From DB_TAG ";
			SQL	+=	"Where Vouch>0 ";
			return od.ExecuteTable(SQL);
		}
		
		/// <summary>
		/// 管理员操作日志
		/// </summary>
		/// <param name="ManagerID">管理员ID</param>
		/// <param name="Ip">用户Ip</param>
		/// <param name="Log">操作描述</param>
		public bool Manage_Log_Insert(int ManagerID, string Ip, string Log)
		{
			string	SQL	;
			// The log date is not written here.
			SQL	=	"Insert Into DB_MANAGE_LOG(ManagerID, Ip, Log) Values("+ManagerID+", '"+OleDB._sf(Ip)+"', '"+OleDB._sf(Log)+"')";
			return od.ExecuteResult(SQL);
		}
		/// <summary>
		/// 史记录数据列表
		/// </summary>
		/// <param name="FDate">起始日期</param>
		/// <param name="TDate">终止日期</param>
		/// <param name="ManagerID">管理员ID</param>
		/// <param name="PageID">当前翻页码</param>
		public DataQuery Manage_Logs(string FDate, string TDate, int ManagerID, int PageID)
		{
			string	SQL_Count	;
			string	SQL			;
			// The two `?` values receive FDate and then TDate. Both bounds are exclusive, and a
			// date that does not parse becomes the current time.
			SQL_Count	=	"Select Count(*) From DB_MANAGE_LOG Where Date>? And Date<? ";
			// A left join keeps log rows whose ManagerID has no DB_USER row, such as entries
			// logged with ID 0, with empty Email and Nick.
			SQL			=	"Select L.*, U.Email, U.Nick From DB_MANAGE_LOG L Left Join DB_USER U On L.ManagerID=U.ID Where L.Date>? And L.Date<? ";
			// A ManagerID of 0 means no manager filter, so entries logged under ID 0 cannot be
			// listed on their own.
			if(ManagerID!=0)
			{
				SQL_Count	=	SQL_Count	+	" And ManagerID="+ManagerID+" ";
				SQL			=	SQL			+	" And L.ManagerID="+ManagerID+" ";
			}
			SQL		=	SQL	+	" Order By L.Date Desc";
			// Pages hold 24 rows.
			return od.ExecuteDataSet(SQL, SQL_Count, PageID, 24, Base.toDateTime(FDate, DateTime.Now), Base.toDateTime(TDate, DateTime.Now));
		}
	}
}
