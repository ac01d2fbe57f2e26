// Stand-in for SQL Server: this file runs a T-SQL batch on SQLite, statement by statement,
// and writes each statement's result set or row count as TDS tokens.
using System;
using System.Collections.Generic;
using System.Globalization;
using Microsoft.Data.Sqlite;
using SQLitePCL;

namespace SqlServerStandIn
{
    enum CT { Int1, Int2, Int4, Int8, Dec, Flt, DateTime, NVarChar }

    class Column
    {
        public string Name;
        public CT Type;
        public int Scale;
        public bool Max;     // nvarchar(max), sent as PLP
    }

    class Executor
    {
        readonly SqliteConnection db;
        readonly Dictionary<string, object> prms;   // lower-case name with @ -> SQLite value
        readonly TokenWriter w;
        readonly bool inProc;
        Translator tr;

        public Executor(SqliteConnection db, Dictionary<string, object> prms, TokenWriter w, bool inProc)
        {
            this.db = db;
            this.prms = prms ?? new Dictionary<string, object>();
            this.w = w;
            this.inProc = inProc;
        }

        public void RunBatch(string text)
        {
            tr = new Translator(prms);
            foreach (Stmt s in TSql.Parse(TSql.Lex(text))) Run(s);
        }

        void Run(Stmt s)
        {
            if (s is BlockStmt)
            {
                foreach (Stmt b in ((BlockStmt)s).Body) Run(b);
            }
            else if (s is IfStmt)
            {
                var st = (IfStmt)s;
                if (Condition(st.Cond)) Run(st.Then);
                else if (st.Else != null) Run(st.Else);
            }
            else RunSql(((SqlStmt)s).Toks);
        }

        bool Condition(List<Tok> cond)
        {
            using (var cmd = Command("SELECT CASE WHEN " + tr.Render(cond) + " THEN 1 ELSE 0 END"))
            {
                object o = cmd.ExecuteScalar();
                return o is long && (long)o == 1;
            }
        }

        SqliteCommand Command(string sql)
        {
            var cmd = db.CreateCommand();
            cmd.CommandText = sql;
            foreach (var p in prms)
                if (sql.IndexOf(p.Key, StringComparison.Ordinal) >= 0) cmd.Parameters.AddWithValue(p.Key, p.Value ?? DBNull.Value);
            return cmd;
        }

        void RunSql(List<Tok> toks)
        {
            Tok first = toks[0];
            // SET IDENTITY_INSERT has no meaning here: SQLite takes explicit ids.
            if (first.Is("SET")) return;
            string sql = tr.Statement(toks);
            ushort curCmd = 0;
            if (first.Is("SELECT")) curCmd = TokenWriter.CmdSelect;
            else if (first.Is("INSERT")) curCmd = TokenWriter.CmdInsert;
            else if (first.Is("UPDATE")) curCmd = TokenWriter.CmdUpdate;
            else if (first.Is("DELETE")) curCmd = TokenWriter.CmdDelete;

            using (var cmd = Command(sql))
            using (var reader = cmd.ExecuteReader())
            {
                if (reader.FieldCount > 0)
                {
                    int n = reader.FieldCount;
                    var names = new string[n];
                    for (int i = 0; i < n; i++) names[i] = reader.GetName(i);
                    var rows = new List<object[]>();
                    while (reader.Read())
                    {
                        var row = new object[n];
                        for (int i = 0; i < n; i++) row[i] = reader.IsDBNull(i) ? null : reader.GetValue(i);
                        rows.Add(row);
                    }
                    WriteResult(names, DeclaredTypes(sql, n), rows);
                }
                else
                {
                    reader.Close();
                    if (curCmd != 0) w.Done(inProc, TokenWriter.DoneMore | TokenWriter.DoneCount, curCmd, Math.Max(0, reader.RecordsAffected));
                    else w.Done(inProc, TokenWriter.DoneMore, 0, 0);
                }
            }
        }

        // sqlite3_column_decltype gives the type that CREATE TABLE declared for a column read from a table or view.
        string[] DeclaredTypes(string sql, int n)
        {
            var result = new string[n];
            sqlite3_stmt stmt;
            int rc = raw.sqlite3_prepare_v2(db.Handle, sql, out stmt);
            try
            {
                if (rc == raw.SQLITE_OK && stmt != null)
                {
                    int count = Math.Min(n, raw.sqlite3_column_count(stmt));
                    for (int i = 0; i < count; i++) result[i] = raw.sqlite3_column_decltype(stmt, i).utf8_to_string();
                }
            }
            finally
            {
                if (stmt != null) stmt.Dispose();
            }
            return result;
        }

        // ------------------------------------------------------------ result types

        void WriteResult(string[] names, string[] decl, List<object[]> rows)
        {
            int n = names.Length;
            var cols = new Column[n];
            var values = new object[rows.Count][];
            for (int r = 0; r < rows.Count; r++) values[r] = new object[n];
            for (int i = 0; i < n; i++)
            {
                var col = new Column();
                // An alias that is not a plain identifier, such as [Unit Price], is sent as an
                // empty column name, while SQL Server keeps the alias.
                col.Name = decl[i] == null && !IsPlainName(names[i]) ? "" : names[i];
                bool fromTable = FromDeclared(decl[i], col);
                if (!fromTable || !ConvertAll(rows, i, col, values))
                {
                    Infer(rows, i, col);
                    ConvertAll(rows, i, col, values);
                }
                // The nvarchar(max) form is chosen from the data, only when some value is over
                // 4000 characters, so one query can report either type, where SQL Server follows
                // the declared length.
                if (col.Type == CT.NVarChar)
                    foreach (object[] v in values) if (v[i] != null && ((string)v[i]).Length > 4000) col.Max = true;
                cols[i] = col;
            }
            w.ColMetadata(cols);
            foreach (object[] v in values) w.Row(cols, v);
            w.Done(inProc, TokenWriter.DoneMore | TokenWriter.DoneCount, TokenWriter.CmdSelect, rows.Count);
        }

        static bool IsPlainName(string s)
        {
            if (string.IsNullOrEmpty(s) || !(char.IsLetter(s[0]) || s[0] == '_')) return false;
            foreach (char c in s) if (!(char.IsLetterOrDigit(c) || c == '_')) return false;
            return true;
        }

        static bool FromDeclared(string decl, Column col)
        {
            if (decl == null) return false;
            string d = decl.ToLowerInvariant().Trim();
            string args = null;
            int p = d.IndexOf('(');
            if (p >= 0)
            {
                args = d.Substring(p + 1).TrimEnd(')');
                d = d.Substring(0, p).Trim();
            }
            // Only these declared types map directly; any other, such as bigint, bit, float or
            // date, falls to Infer, so a bigint column whose values fit in 32 bits comes back as
            // int, unlike SQL Server, which reports the declared type.
            switch (d)
            {
                case "int": case "integer": col.Type = CT.Int4; return true;
                case "tinyint": col.Type = CT.Int1; return true;
                case "smallint": col.Type = CT.Int2; return true;
                case "decimal":
                    col.Type = CT.Dec;
                    col.Scale = 0;
                    if (args != null && args.Contains(","))
                        col.Scale = Math.Min(28, int.Parse(args.Substring(args.IndexOf(',') + 1).Trim(), CultureInfo.InvariantCulture));
                    return true;
                case "datetime": col.Type = CT.DateTime; return true;
                // varchar is sent as nvarchar, while SQL Server sends it as single-byte text.
                case "varchar": case "nvarchar": col.Type = CT.NVarChar; return true;
            }
            return false;
        }

        // An expression column: int when its values fit, else bigint, float or nvarchar.
        static void Infer(List<object[]> rows, int i, Column col)
        {
            // The type follows the values: an empty or all-null column comes back as int, and an
            // AVG over an int column, which SQLite gives as a real, comes back as float, where SQL
            // Server gives int.
            bool anyText = false, anyReal = false, big = false;
            foreach (object[] row in rows)
            {
                object v = row[i];
                if (v == null) continue;
                if (v is long) { long l = (long)v; if (l < int.MinValue || l > int.MaxValue) big = true; }
                else if (v is double) anyReal = true;
                else anyText = true;
            }
            col.Type = anyText ? CT.NVarChar : anyReal ? CT.Flt : big ? CT.Int8 : CT.Int4;
        }

        static bool ConvertAll(List<object[]> rows, int i, Column col, object[][] values)
        {
            try
            {
                for (int r = 0; r < rows.Count; r++) values[r][i] = rows[r][i] == null ? null : ConvertValue(rows[r][i], col);
                return true;
            }
            catch (FormatException) { return false; }
            catch (OverflowException) { return false; }
            catch (InvalidCastException) { return false; }
        }

        static readonly CultureInfo Inv = CultureInfo.InvariantCulture;

        static object ConvertValue(object v, Column col)
        {
            switch (col.Type)
            {
                case CT.Int1: return checked((byte)ToLong(v));
                case CT.Int2: return checked((short)ToLong(v));
                case CT.Int4: return checked((int)ToLong(v));
                case CT.Int8: return ToLong(v);
                case CT.Flt: return v is string ? double.Parse((string)v, Inv) : Convert.ToDouble(v, Inv);
                case CT.Dec:
                    decimal d = v is string ? decimal.Parse((string)v, NumberStyles.Float, Inv) : Convert.ToDecimal(v, Inv);
                    return Math.Round(d, col.Scale, MidpointRounding.AwayFromZero);
                case CT.DateTime:
                    if (!(v is string)) throw new FormatException();
                    return ParseDate((string)v);
                default:
                    if (v is string) return v;
                    if (v is byte[]) return System.Text.Encoding.UTF8.GetString((byte[])v);
                    if (v is double) return ((double)v).ToString("R", Inv);
                    return Convert.ToString(v, Inv);
            }
        }

        static long ToLong(object v)
        {
            if (v is long) return (long)v;
            if (v is double)
            {
                double d = (double)v;
                if (d != Math.Floor(d)) throw new FormatException();
                return checked((long)d);
            }
            if (v is string) return long.Parse((string)v, Inv);
            throw new InvalidCastException();
        }

        static readonly string[] DateFormats =
        {
            "yyyy-MM-dd HH:mm:ss", "yyyy-MM-dd HH:mm:ss.FFFFFFF", "yyyy-MM-dd", "yyyy-MM-dd HH:mm",
            "yyyy-MM-ddTHH:mm:ss", "yyyy-MM-ddTHH:mm:ss.FFFFFFF"
        };

        static DateTime ParseDate(string s)
        {
            DateTime d;
            if (DateTime.TryParseExact(s.Trim(), DateFormats, Inv, DateTimeStyles.None, out d)) return d;
            return DateTime.Parse(s, Inv);
        }
    }
}
