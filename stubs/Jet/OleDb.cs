// Stand-in for the Microsoft Jet OLE DB provider, which cannot be had off Windows.
// It holds only the OleDb members that Ideas.OleDB calls, hands the work to SQLite through
// Mono.Data.Sqlite, and rewrites the Jet SQL that the code sends into SQLite's, outside string
// literals. The file named by "Data Source" is the SQLite database; when it is missing it is
// created from the schema beside it (same name, ".sql").
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using Mono.Data.Sqlite;

namespace Jet.OleDb
{
    public class OleDbConnection : IDisposable
    {
        internal SqliteConnection Inner;
        private string File;

        public OleDbConnection(string ConnectionString)
        {
            Match m = Regex.Match(ConnectionString, @"Data Source=([^;]*)", RegexOptions.IgnoreCase);
            File = m.Groups[1].Value.Trim();
            Inner = new SqliteConnection("Data Source=" + File + ";Version=3;");
        }

        public ConnectionState State { get { return Inner.State; } }

        public void Open()
        {
            bool Create = !System.IO.File.Exists(File);
            Inner.Open();
            string Schema = Path.ChangeExtension(File, ".sql");
            if (Create && System.IO.File.Exists(Schema))
            {
                using (SqliteCommand Cmd = new SqliteCommand(System.IO.File.ReadAllText(Schema), Inner))
                    Cmd.ExecuteNonQuery();
            }
        }

        public void Close() { Inner.Close(); }

        public void Dispose() { Inner.Dispose(); }
    }

    public class OleDbCommand : IDisposable
    {
        internal SqliteCommand Inner;

        public OleDbCommand(string Sql, OleDbConnection Conn)
        {
            Inner = new SqliteCommand(JetSql.ToSqlite(Sql), Conn.Inner);
            Parameters = new OleDbParameterCollection(Inner);
        }

        public OleDbParameterCollection Parameters { get; private set; }

        public object ExecuteScalar()
        {
            return JetSql.Value(Run(() => Inner.ExecuteScalar()), null);
        }

        public int ExecuteNonQuery() { return Run(() => Inner.ExecuteNonQuery()); }

        public OleDbDataReader ExecuteReader() { return new OleDbDataReader(Run(() => Inner.ExecuteReader())); }

        // SQLite's messages span two lines ("SQLite error\n..."); Jet's are one line, which the SQL
        // tool writes into a script string.
        private static T Run<T>(Func<T> Call)
        {
            try { return Call(); }
            catch (SqliteException e) { throw new DataException(e.Message.Replace("\r", "").Replace("\n", " ")); }
        }

        public void Dispose() { Inner.Dispose(); }
    }

    // Jet's parameters are positional ("?"): their names are not used.
    public class OleDbParameterCollection
    {
        private SqliteCommand Command;

        internal OleDbParameterCollection(SqliteCommand Command) { this.Command = Command; }

        public void AddWithValue(string Name, object Value)
        {
            Command.Parameters.Add(new SqliteParameter { Value = Value ?? DBNull.Value });
        }
    }

    public class OleDbDataReader
    {
        private SqliteDataReader Inner;

        internal OleDbDataReader(SqliteDataReader Reader) { Inner = Reader; }

        public int FieldCount { get { return Inner.FieldCount; } }

        public bool Read() { return Inner.Read(); }

        public string GetName(int i) { return Inner.GetName(i); }

        public object GetValue(int i) { return JetSql.Value(Inner.GetValue(i), Inner.GetDataTypeName(i)); }

        public void Close() { Inner.Close(); }
    }

    public class OleDbDataAdapter : IDisposable
    {
        private OleDbCommand Command;

        public OleDbDataAdapter(string Sql, OleDbConnection Conn)
        {
            Command = new OleDbCommand(Sql, Conn);
        }

        public OleDbCommand SelectCommand { get { return Command; } }

        public int Fill(DataTable Table) { return Fill(Table, 0, 0); }

        public int Fill(DataSet Set) { return Fill(Set, 0, 0, "Table"); }

        public int Fill(DataSet Set, int StartRecord, int MaxRecords, string SrcTable)
        {
            DataTable Table = Set.Tables.Contains(SrcTable) ? Set.Tables[SrcTable] : Set.Tables.Add(SrcTable);
            return Fill(Table, StartRecord, MaxRecords);
        }

        // Reads the rows from StartRecord on, at most MaxRecords of them (0: all); a column takes
        // the type of its values, or object where they differ.
        private int Fill(DataTable Table, int StartRecord, int MaxRecords)
        {
            OleDbDataReader Reader = Command.ExecuteReader();
            List<object[]> Rows = new List<object[]>();
            Type[] Types = new Type[Reader.FieldCount];
            for (int n = 0; Reader.Read(); n++)
            {
                if (n < StartRecord) continue;
                if (MaxRecords > 0 && Rows.Count >= MaxRecords) break;
                object[] Row = new object[Reader.FieldCount];
                for (int i = 0; i < Row.Length; i++)
                {
                    Row[i] = Reader.GetValue(i);
                    if (Row[i] == DBNull.Value) continue;
                    if (Types[i] == null) Types[i] = Row[i].GetType();
                    else if (Types[i] != Row[i].GetType()) Types[i] = typeof(object);
                }
                Rows.Add(Row);
            }
            string[] Names = new string[Types.Length];
            for (int i = 0; i < Types.Length; i++)
            {
                Names[i] = Reader.GetName(i);
                if (!Table.Columns.Contains(Names[i]))
                    Table.Columns.Add(Names[i], Types[i] ?? typeof(string));
            }
            Reader.Close();
            Table.BeginLoadData();
            foreach (object[] Row in Rows)
            {
                DataRow Dr = Table.NewRow();
                for (int i = 0; i < Row.Length; i++) Dr[Names[i]] = Row[i];
                Table.Rows.Add(Dr);
            }
            Table.EndLoadData();
            return Rows.Count;
        }

        public void Dispose() { Command.Dispose(); }
    }

    // Jet SQL into SQLite's, outside string literals.
    public static class JetSql
    {
        private static readonly Regex DateText = new Regex(@"^\d{4}-\d{2}-\d{2}( \d{2}:\d{2}:\d{2})?$");

        // A date that an expression column gives back as text comes back as DateTime, as Jet's does.
        internal static object Value(object Value, string DeclaredType)
        {
            string Text = Value as string;
            if (Text != null && string.IsNullOrEmpty(DeclaredType) && DateText.IsMatch(Text))
                return DateTime.ParseExact(Text, Text.Length == 10 ? "yyyy-MM-dd" : "yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
            return Value;
        }

        public static string ToSqlite(string Sql)
        {
            // String literals are set aside as \u0001N\u0001 while the rest is rewritten.
            List<string> Literals = new List<string>();
            string Code = Regex.Replace(Sql, @"'(?:[^']|'')*'", m => { Literals.Add(m.Value); return "\u0001" + (Literals.Count - 1) + "\u0001"; });

            Code = Regex.Replace(Code, @"#([^#\u0001]+)#", m => "'" + IsoDate(m.Groups[1].Value) + "'");
            Code = Regex.Replace(Code, @"\bNow\(\)", "datetime('now','localtime')", RegexOptions.IgnoreCase);
            Code = Regex.Replace(Code, @"\bDateValue\(", "date(", RegexOptions.IgnoreCase);
            Code = Regex.Replace(Code, @"\bMid\(", "substr(", RegexOptions.IgnoreCase);
            Code = Code.Replace("&", "||");
            Code = Regex.Replace(Code, @"\bDelete\s+\*\s+From\b", "Delete From", RegexOptions.IgnoreCase);
            Code = Regex.Replace(Code, @"(\u0001\d+\u0001)\s*\+|\+(?=\s*\u0001\d+\u0001)", m => m.Groups[1].Success ? m.Groups[1].Value + " ||" : "||");
            Code = MoveTop(Code);

            return Regex.Replace(Code, @"\u0001(\d+)\u0001", m => Literals[int.Parse(m.Groups[1].Value)]);
        }

        // A date literal as written by the code in the current culture, as SQLite's ISO text.
        private static string IsoDate(string Text)
        {
            DateTime Date = DateTime.Parse(Text.Trim(), CultureInfo.CurrentCulture);
            return Text.Contains(":") ? Date.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture) : Date.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture);
        }

        // "Select Top N ..." becomes "Select ... Limit N", the Limit closing that Select's own level.
        private static string MoveTop(string Code)
        {
            Match m;
            while ((m = Regex.Match(Code, @"\bSelect\s+(Distinct\s+)?Top\s+(\d+)\s+", RegexOptions.IgnoreCase)).Success)
            {
                int End = m.Index + m.Length, Depth = 0;
                for (; End < Code.Length; End++)
                {
                    if (Code[End] == '(') Depth++;
                    else if (Code[End] == ')' && --Depth < 0) break;
                }
                string Body = Code.Substring(m.Index + m.Length, End - m.Index - m.Length).TrimEnd();
                Code = Code.Substring(0, m.Index) + "Select " + m.Groups[1].Value + Body + " Limit " + m.Groups[2].Value + Code.Substring(End);
            }
            return Code;
        }
    }
}
