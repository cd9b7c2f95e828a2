/*
 * Wraps a Jet OLE DB database and a DES string cipher for the site. OleDB opens its connection in
 * the constructor from the dbPath and dbPassword settings and keeps it open until Dispose, so
 * every Execute call runs on that one connection and the caller must dispose it. A single row
 * comes back as a Record, a Hashtable keyed by column name with typed getters. Result sets come
 * back as a DataQuery, which pairs a DataSet with paging figures and a table of page links that
 * _op turns into HTML anchors. EncryptDES and DecryptDES share one fixed IV, so text encrypted by
 * one decrypts with the other only under the same key.
 */
using System;
using System.Collections;
using System.Data;
using Jet.OleDb;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;
using System.Web;

namespace Ideas
{
	//加密数据
	public class EncryptDES
	{
		/// <summary>
		/// Must match DecryptDES.IV byte for byte; otherwise values encrypted here no longer
		/// decrypt.
		/// </summary>
		private static byte[] IV = new byte[] {0x12, 0x34, 0x56, 120, 0x90, 0xab, 0xcd, 0xef};
		
		/// <summary>
		/// DES加密。
		/// </summary>
		public string Encrypt(string Key, string ClearText)
		{
			// Only the first 8 characters of Key are used, so "abcdefgh123" and "abcdefghXYZ"
			// encrypt alike. A Key shorter than 8 characters makes Substring throw. DES needs
			// exactly 8 key bytes, so those characters must each be one byte in UTF-8.
			byte[] rgbKey = Encoding.UTF8.GetBytes(Key.Substring(0, 8));
			byte[] rgbIV = IV;

			byte[] inputByteArray = Encoding.UTF8.GetBytes(ClearText);
			try
			{
				DESCryptoServiceProvider dESCryptoServiceProvider = new DESCryptoServiceProvider();
				MemoryStream memoryStream = new MemoryStream();
				// The provider's default CBC mode with PKCS7 padding rounds output up to whole
				// 8-byte blocks. For example, 5 bytes of text become 8 bytes, which is 12 Base64
				// characters.
				CryptoStream cryptoStream = new CryptoStream(memoryStream, dESCryptoServiceProvider.CreateEncryptor(rgbKey, rgbIV), CryptoStreamMode.Write);
				cryptoStream.Write(inputByteArray, 0, inputByteArray.Length);
				// FlushFinalBlock writes the last padded block; without it the stream would hold
				// an incomplete ciphertext.
				cryptoStream.FlushFinalBlock();
				return Convert.ToBase64String(memoryStream.ToArray());
			}
			catch
			{
				throw;
			}
		}
	}
	//解密数据
	public class DecryptDES
	{
		private static byte[] IV = new byte[] {0x12, 0x34, 0x56, 120, 0x90, 0xab, 0xcd, 0xef};
		
		/// <summary>
		/// DES解密。
		/// </summary>
		public string Decrypt(string Key, string DecryptText)
		{
			try
			{
				// Every failure inside the try, including a short key, bad Base64 or a padding
				// mismatch from a wrong key, returns string.Empty instead of throwing. An empty
				// result can therefore mean either empty plaintext or a failed decryption.
				byte[] rgbKey = Encoding.UTF8.GetBytes(Key.Substring(0, 8));
				byte[] rgbIV = IV;
				byte[] inputByteArray = Convert.FromBase64String(DecryptText);
				DESCryptoServiceProvider dESCryptoServiceProvider = new DESCryptoServiceProvider();
				MemoryStream memoryStream = new MemoryStream();
				CryptoStream cryptoStream = new CryptoStream(memoryStream, dESCryptoServiceProvider.CreateDecryptor(rgbKey, rgbIV), CryptoStreamMode.Write);
				cryptoStream.Write(inputByteArray, 0, inputByteArray.Length);
				cryptoStream.FlushFinalBlock();
				return Encoding.UTF8.GetString(memoryStream.ToArray());
			}
			catch
			{
				return string.Empty;
			}
		}
	}

	//数据库操作
	public class OleDB
	{
		private OleDbConnection Conn;
		
		/// <summary>
		/// The connection is opened at once, so constructing an OleDB throws if the database file
		/// cannot be opened. The path is Common.Local, "/" and dbPath mapped to disk.
		/// </summary>
		public OleDB()
		{
			string DB_PASSWORD = Base.GetConfig("dbPassword");
			string DB_ADDRESS = HttpContext.Current.Server.MapPath(Common.Local + "/"+Base.GetConfig("dbPath"));
			Conn = new OleDbConnection("Provider=Microsoft.Jet.OLEDB.4.0; Mode=Share Deny None; Data Source=" + DB_ADDRESS + ";Jet OLEDB:Database Password=" + DB_PASSWORD + ";");
			Conn.Open();
		}
		/// <summary>
		/// Closes and releases the connection; each OleDB instance must be disposed, because
		/// nothing else closes it.
		/// </summary>
		public void Dispose() 
		{
			if (Conn.State == ConnectionState.Open) Conn.Close();
			Conn.Dispose();
		}
		public object ExecuteScalar(string Sql, params object[] Values)
		{
			OleDbCommand Cmd = new OleDbCommand(Sql,Conn);
			// OLE DB binds "?" placeholders by position, so Values must be given in the order the
			// placeholders appear in Sql.
			foreach(object Value in Values) Cmd.Parameters.AddWithValue("?", Value);
			try
			{
				return Cmd.ExecuteScalar();
			}
			catch(Exception Err)
			{
				throw Err;
			}
			finally
			{
				Cmd.Dispose();
			}
		}
		public int ExecuteQuery(string Sql, params object[] Values)
		{
			OleDbCommand Cmd = new OleDbCommand(Sql,Conn);
			foreach(object Value in Values) Cmd.Parameters.AddWithValue("?", Value);
			try
			{
				return Cmd.ExecuteNonQuery();
			}
			catch(Exception Err)
			{
				throw Err;
			}
			finally
			{
				Cmd.Dispose();
			}
		}
		/// <summary>
		/// Reads only the first row. An empty result gives an empty Record, and later getters then
		/// return their defaults. Keys are column names exactly as the reader reports them, and
		/// Hashtable lookups are case-sensitive.
		/// </summary>
		public Record ExecuteRecord(string Sql)
		{
			OleDbCommand Cmd = new OleDbCommand(Sql,Conn);
			OleDbDataReader Rs = null;
			try
			{
				Rs = Cmd.ExecuteReader();
				Record Records = new Record();
				if (Rs.Read())
				{
					for (int i = 0;i < Rs.FieldCount;i++) 
					{
						Records.Add(Rs.GetName(i),Rs.GetValue(i));
					}
				}
				return Records;
			}
			catch(Exception Err)
			{
				throw Err;
			}
			finally
			{
				if (Rs != null) Rs.Close();
				Cmd.Dispose();
			}
		}
		/// <summary>
		/// Takes no parameter values. 0 is Base.toInt's fallback when the scalar is null or not a
		/// number.
		/// </summary>
		public int ExecuteInt(string Sql) 
		{
			return Base.toInt(ExecuteScalar(Sql),0);
		}
		public bool ExecuteResult(string Sql) 
		{
			// True when at least one row was affected.
			return (ExecuteQuery(Sql)>0);
		}
		public bool ExecuteExists(string Sql, params object[] Values) 
		{
			// True only when the first cell converts to a number above 0, so Sql is expected to
			// return a count.
			return (Base.toInt(ExecuteScalar(Sql, Values),0)>0);
		}
		public string[] ExecuteStrings(string Sql)
		{
			DataTable Rs = new DataTable();
			OleDbDataAdapter Rd = new OleDbDataAdapter(Sql,Conn);
			try
			{
				Rd.Fill(Rs);
				string[] Strings = new string[Rs.Rows.Count];
				// Keeps only the first column of each row, with null as Base.toString's fallback.
				for (int i=0;i<Rs.Rows.Count;i++) Strings[i] = Base.toString(Rs.Rows[i][0],null);
				return Strings;
			}
			catch(Exception Err)
			{
				throw Err;
			}
			finally
			{
				Rd.Dispose();
			}
		}
		public ArrayList ExecuteArrayList(string Sql)
		{
			OleDbCommand Cmd = new OleDbCommand(Sql,Conn);
			try
			{
				OleDbDataReader Rs = Cmd.ExecuteReader();
				ArrayList Values = new ArrayList();
				while (Rs.Read())
				{
					// Collects the first column of every row as the raw values the reader returns.
					Values.Add(Rs.GetValue(0));
				}
				Rs.Close();
				return Values;
			}
			catch(Exception Err)
			{
				throw Err;
			}
			finally
			{
				Cmd.Dispose();
			}
		}

		/// <summary>
		/// Unpaged form that loads all rows into the first table of Records. The figures describe
		/// one page holding every row, so an empty result gives PageSize, RecordEnd and RecordCount
		/// of 0.
		/// </summary>
		public DataQuery ExecuteDataSet(string Sql) 
		{
			DataQuery DataQuery = new DataQuery();
			OleDbDataAdapter Rd = new OleDbDataAdapter(Sql,Conn);
			try
			{
				Rd.Fill(DataQuery.Records);
				DataQuery.PageID = 1;
				DataQuery.PageCount = 1;
				DataQuery.PageSize = DataQuery.Records.Tables[0].Rows.Count;
				DataQuery.RecordStart = 1;
				DataQuery.RecordEnd = DataQuery.PageSize;
				DataQuery.RecordCount = DataQuery.PageSize;
				Rd.Dispose();
				return DataQuery;
			}
			catch(Exception Err)
			{
				throw Err;
			}
			finally
			{
				Rd.Dispose();
			}
		}
		/// <summary>
		/// Scl must return the total row count and Sql the rows themselves, and both are run with
		/// the same Values. PageSize must be above zero: with zero the page count is not finite,
		/// and Convert.ToInt32 throws.
		/// </summary>
		public DataQuery ExecuteDataSet(string Sql,string Scl,int PageID,int PageSize,params object[] Values) 
		{
			//集体变量
			DataQuery DataQuery = new DataQuery();
			int RecordCount = Base.toInt(ExecuteScalar(Scl, Values),0);
			// Rounds up to whole pages. For example, 23 records at 10 per page give 2.3, which
			// becomes 3, while 20 records give exactly 2.
			double x = (double)RecordCount / (double)PageSize;
			if (x != Math.Ceiling(x)) x =  Math.Ceiling(x);
			
			//构建分页
			int NumStart = (PageID - 1) / 10 * 10;
			// Page links are shown in blocks of ten. For PageID 12, (12-1)/10*10 is 10 in integer
			// division, so the block covers pages 11 to 20.
			int NumEnd = NumStart + 10;
			
			DataQuery.Pages.BeginInit();
			DataQuery.Pages.Columns.Add("Name",Type.GetType("System.String"));
			DataQuery.Pages.Columns.Add("Value",Type.GetType("System.String"));
			DataRow dr ;
			if (NumStart>0) 
			{
				dr = DataQuery.Pages.NewRow();
				dr["Name"] = "&lt;&lt;";
				dr["Value"] = NumStart;
				DataQuery.Pages.Rows.Add(dr);
			}
			for (int i = NumStart;i<NumEnd;i++)
			{
				// Stops at the last existing page, so a block with 25 pages in total ends at page
				// 25 rather than 30.
				if (i >= x) break;
				// The current page is rendered as disabled text but is still a row, so _op still
				// links it.
				if (PageID == i + 1) 
				{
					dr = DataQuery.Pages.NewRow();
					dr["Name"] = "<font disabled>[" + (i + 1) + "]</font>";
					dr["Value"] = (i + 1);
					DataQuery.Pages.Rows.Add(dr);
				} 
				else 
				{
					dr = DataQuery.Pages.NewRow();
					dr["Name"] = "[" + (i + 1) + "]";
					dr["Value"] = (i + 1);
					DataQuery.Pages.Rows.Add(dr);
				}
			}
			// ">>" appears only when more pages exist beyond this block. With 25 pages and block
			// 11 to 20, it points at page 21.
			if (NumEnd < x)
			{
				dr = DataQuery.Pages.NewRow();
				dr["Name"] = "&gt;&gt;";
				dr["Value"] = (NumEnd + 1);
				DataQuery.Pages.Rows.Add(dr);
			}
			DataQuery.Pages.EndInit();

			//定义变量
			DataQuery.PageID = PageID;
			DataQuery.PageCount = Convert.ToInt32(x);
			DataQuery.PageSize = PageSize;
			// For PageID 3, PageSize 10 and 23 records, RecordStart is 21 and RecordEnd is min(30,
			// 23) = 23.
			DataQuery.RecordStart = (PageID-1) * PageSize + 1;
			DataQuery.RecordEnd  = Math.Min(DataQuery.RecordStart+PageSize-1, RecordCount);
			DataQuery.RecordCount = RecordCount;

			OleDbDataAdapter Rd = new OleDbDataAdapter(Sql,Conn);
			foreach(object Value in Values) Rd.SelectCommand.Parameters.AddWithValue("?", Value);
			try
			{
				// The adapter skips (PageID-1)*PageSize rows and keeps at most PageSize rows in a
				// table named "DataList". A PageID past the last page yields an empty table.
				Rd.Fill(DataQuery.Records, (PageID-1) * PageSize , PageSize, "DataList");
				return DataQuery;
			}
			catch(Exception Err)
			{
				throw Err;
			}
			finally
			{
				Rd.Dispose();
			}
		}
		
		public DataTable ExecuteTable(string Sql) 
		{
			OleDbDataAdapter Rd = new OleDbDataAdapter(Sql,Conn);
			try
			{
				DataTable DataTable = new DataTable();
				Rd.Fill(DataTable);
				return DataTable;
			}
			catch(Exception Err)
			{
				throw Err;
			}
			finally
			{
				Rd.Dispose();
			}
		}
		
		//构建分页控制导航的输出
		public static string _op(DataTable Pages)
		{
			// Each Pages row becomes an anchor whose link is Common.UrlFilter("pageid") followed
			// by "PageID=" and the row's Value. Name is written as-is, because it already holds
			// markup and entities.
			string ss = "";
			string lstr_url = Common.UrlFilter("pageid");
			for(int i=0;i<Pages.Rows.Count;i++)
			{
				ss+="<a href=\""+lstr_url+"PageID="+Pages.Rows[i]["Value"]+"\">"+Pages.Rows[i]["Name"]+"</a> ";
			}
			return ss;
		}
		//构建SQL字符串中单引号的转义函数
		public static string _sf(string Value)
		{
			// Doubles each single quote so the value can sit inside a quoted SQL literal. For
			// example, O'Neil becomes O''Neil, and a value Base.isNull accepts becomes "".
			if (Base.isNull(Value)) return "";
			return Value.Replace("'", "''");
		}
	}
	/// <summary>
	/// Hashtable of one row's column values, filled by OleDB.ExecuteRecord. A missing key reads as
	/// null, so every getter falls back to its default.
	/// </summary>
	public class Record:Hashtable
	{
		public Record() 
		{


		}
		public void Dispose() 
		{
			this.Clear();
		}
		public string GetString(string Name) 
		{
			// A missing or null column gives null here, while the overload below returns the
			// caller's default.
			if (Base.isNull(this[Name])) return null;
			else return this[Name].ToString();
		}
		public string GetString(string Name,string Default) 
		{
			if (Base.isNull(this[Name])) return Default;
			else return this[Name].ToString();
		}

		public int GetInt(string Name) 
		{
			if (Base.isNull(this[Name])) return 0;
			else return Base.toInt(this[Name],0);
		}
		public int GetInt(string Name,int Default) 
		{
			if (Base.isNull(this[Name])) return Default;
			else return Base.toInt(this[Name],Default);
		}

		public long GetLong(string Name) 
		{
			if (Base.isNull(this[Name])) return 0;
			else return Base.toLong(this[Name],0);
		}
		public long GetLong(string Name,long Default) 
		{
			if (Base.isNull(this[Name])) return Default;
			else return Base.toLong(this[Name],Default);
		}
		
		public double GetDouble(string Name) 
		{
			if (Base.isNull(this[Name])) return 0;
			else return Base.toDouble(this[Name],0);
		}
		public double GetDouble(string Name,double Default) 
		{
			if (Base.isNull(this[Name])) return Default;
			else return Base.toDouble(this[Name],Default);
		}

		public DateTime GetDateTime(string Name) 
		{
			// Without an explicit default, a missing or unconvertible value yields the current
			// time, not DateTime.MinValue.
			if (Base.isNull(this[Name])) return DateTime.Now;
			else return Base.toDateTime(this[Name],DateTime.Now);
		}
		public DateTime GetDateTime(string Name,DateTime Default) 
		{
			if (Base.isNull(this[Name])) return Default;
			else return Base.toDateTime(this[Name],Default);
		}
	}
	//支持DataTable和DataSet的合并类型
	public class DataQuery 
	{
		//定义变量
		public int    PageID; //当前页数
		/// <summary>
		/// Rows per page; in the unpaged ExecuteDataSet it equals the number of rows returned.
		/// </summary>
		public int    PageSize; //每页的记录数量
		public int    PageCount; //总共页数
		public int	RecordCount; //合计记录
		/// <summary>
		/// 1-based number of the first record on this page.
		/// </summary>
		public int    RecordStart; //记录起始号
		public int    RecordEnd; //记录结束号
		/// <summary>
		/// Filled only by the paged ExecuteDataSet, with string columns Name and Value; in the
		/// unpaged form it stays without columns.
		/// </summary>
		public DataTable Pages = new DataTable();  //返回的Pages分页表 （Name List Value List）
		/// <summary>
		/// The paged form puts rows in table "DataList"; the unpaged form uses the adapter's
		/// default first table.
		/// </summary>
		public DataSet Records = new DataSet(); //返回的Tables表 
	}
}
