// Stand-in for SQL Server: this file rewrites one T-SQL statement as SQLite SQL.
// Only the forms that the shop's code, its schema and seed scripts and the tests send are rewritten:
// [dbo]. prefixes, TOP n, GETDATE(), NEWID(), @@IDENTITY, a text parameter compared with a number,
// and CREATE TABLE with IDENTITY(1,1). Everything else is passed to SQLite as it is.
using System;
using System.Collections.Generic;
using System.Text;

namespace SqlServerStandIn
{
    class Translator
    {
        readonly Dictionary<string, object> prms;  // lower-case names, with @, of the request's parameters

        public Translator(Dictionary<string, object> prms)
        {
            this.prms = prms;
        }

        bool IsStringParam(string name)
        {
            object v;
            return prms.TryGetValue(name, out v) && v is string;
        }

        public string Statement(List<Tok> t)
        {
            if (t.Count > 2 && t[0].Is("CREATE") && t[1].Is("TABLE")) return CreateTable(t);
            return Render(t, 0, t.Count);
        }

        public string Render(List<Tok> t) { return Render(t, 0, t.Count); }

        public string Render(List<Tok> t, int from, int to)
        {
            var parts = new List<string>();
            var limits = new Dictionary<int, string>();
            int depth = 0;
            string lim;
            for (int i = from; i < to; i++)
            {
                Tok k = t[i];
                // [dbo].name loses its prefix
                if (IsDbo(k) && i + 1 < to && t[i + 1].IsOp(".")) { i += 1; continue; }
                if (k.Kind == TK.Word)
                {
                    string u = k.Text.ToUpperInvariant();
                    bool call = i + 1 < to && t[i + 1].IsOp("(");
                    if (u == "SELECT")
                    {
                        parts.Add(k.Text);
                        int j = i + 1;
                        if (j < to && t[j].Is("TOP"))
                        {
                            j++;
                            if (j >= to) throw new TSqlException("Incorrect syntax near 'TOP'.");
                            limits[depth] = Render(t, j, j + 1);
                            j++;
                        }
                        i = j - 1;
                        continue;
                    }
                    // GETDATE() becomes local time as SQLite text in the form 'YYYY-MM-DD
                    // HH:MM:SS', with no fractional seconds. SQL Server returns a datetime value
                    // that carries milliseconds.
                    if (call && u == "GETDATE") { parts.Add("datetime('now','localtime')"); i = MatchParen(t, i + 1, to); continue; }
                    // NEWID() becomes SQLite's random(), which returns a 64-bit integer. SQL
                    // Server returns a uniqueidentifier (a GUID value).
                    if (call && u == "NEWID") { parts.Add("random()"); i = MatchParen(t, i + 1, to); continue; }
                    parts.Add(k.Text);
                    continue;
                }
                if (k.Kind == TK.Param)
                {
                    string u = k.Text.ToUpperInvariant();
                    if (u == "@@IDENTITY") { parts.Add("last_insert_rowid()"); continue; }
                    string name = k.Text.ToLowerInvariant();
                    if (!prms.ContainsKey(name)) throw new TSqlException("Must declare the scalar variable \"" + k.Text + "\".");
                    // SQL Server turns a text parameter compared with a number into a number; SQLite would compare text with number.
                    if (IsStringParam(name) && ComparedWithNumber(t, i, from, to)) parts.Add("CAST(" + name + " AS NUMERIC)");
                    else parts.Add(name);
                    continue;
                }
                if (k.IsOp("(")) { depth++; parts.Add("("); continue; }
                if (k.IsOp(")"))
                {
                    if (limits.TryGetValue(depth, out lim)) { parts.Add("LIMIT"); parts.Add(lim); limits.Remove(depth); }
                    depth--;
                    parts.Add(")");
                    continue;
                }
                parts.Add(k.Text);
            }
            if (limits.TryGetValue(depth, out lim)) { parts.Add("LIMIT"); parts.Add(lim); }
            return Join(parts);
        }

        static string Join(List<string> parts)
        {
            var sb = new StringBuilder();
            string prev = null;
            foreach (string p in parts)
            {
                if (prev != null && p != "." && p != "," && p != ")" && prev != "." && prev != "(") sb.Append(' ');
                sb.Append(p);
                prev = p;
            }
            return sb.ToString();
        }

        static bool IsDbo(Tok t)
        {
            return t.IsName && t.Name.Equals("dbo", StringComparison.OrdinalIgnoreCase);
        }

        public static int MatchParen(List<Tok> t, int open, int to)
        {
            int depth = 0;
            for (int i = open; i < to; i++)
            {
                if (t[i].IsOp("(")) depth++;
                else if (t[i].IsOp(")")) { depth--; if (depth == 0) return i; }
            }
            throw new TSqlException("Incorrect syntax: missing ')'.");
        }

        static bool IsComparison(Tok t)
        {
            if (t.Kind != TK.Op) return false;
            string s = t.Text;
            return s == "=" || s == "<>" || s == "!=" || s == "<" || s == ">" || s == "<=" || s == ">=";
        }

        static bool ComparedWithNumber(List<Tok> t, int i, int from, int to)
        {
            if (i - 2 >= from && IsComparison(t[i - 1]) && t[i - 2].Kind == TK.Num) return true;
            if (i + 2 < to && IsComparison(t[i + 1]))
            {
                if (t[i + 2].Kind == TK.Num) return true;
                if (t[i + 2].IsOp("-") && i + 3 < to && t[i + 3].Kind == TK.Num) return true;
            }
            return false;
        }

        // ------------------------------------------------------------ CREATE TABLE

        // IDENTITY(1,1) becomes INTEGER PRIMARY KEY AUTOINCREMENT; other columns keep their T-SQL type name
        // (for example tinyint, decimal(18,2), nvarchar(50)) as SQLite's declared type, which the results read back.
        string CreateTable(List<Tok> t)
        {
            int open = -1;
            for (int i = 2; i < t.Count; i++) if (t[i].IsOp("(")) { open = i; break; }
            if (open < 0) throw new TSqlException("Incorrect syntax near CREATE TABLE.");
            string name = Render(t, 2, open);
            int close = MatchParen(t, open, t.Count);

            var items = new List<List<Tok>>();
            var cur = new List<Tok>();
            int depth = 0;
            for (int i = open + 1; i < close; i++)
            {
                if (t[i].IsOp("(")) depth++;
                else if (t[i].IsOp(")")) depth--;
                if (depth == 0 && t[i].IsOp(",")) { items.Add(cur); cur = new List<Tok>(); continue; }
                cur.Add(t[i]);
            }
            if (cur.Count > 0) items.Add(cur);

            var outItems = new List<string>();
            foreach (var item in items)
            {
                string type = item[1].Name.ToLowerInvariant();
                int j = 2;
                if (j < item.Count && item[j].IsOp("("))
                {
                    int c = MatchParen(item, j, item.Count);
                    var args = new StringBuilder();
                    for (int a = j + 1; a < c; a++) args.Append(item[a].Text);
                    if (!args.ToString().Equals("max", StringComparison.OrdinalIgnoreCase)) type += "(" + args + ")";
                    j = c + 1;
                }
                bool isIdentity = item.Exists(k => k.Is("IDENTITY"));
                var rest = new List<Tok>();
                for (; j < item.Count; j++)
                {
                    Tok k = item[j];
                    if (k.Is("IDENTITY"))
                    {
                        if (j + 1 < item.Count && item[j + 1].IsOp("(")) j = MatchParen(item, j + 1, item.Count);
                        continue;
                    }
                    if (isIdentity && k.Is("PRIMARY") && j + 1 < item.Count && item[j + 1].Is("KEY")) { j++; continue; }
                    rest.Add(k);
                }
                string decl = isIdentity ? "INTEGER PRIMARY KEY AUTOINCREMENT" : type;
                string restSql = Render(rest);
                outItems.Add(item[0].Text + " " + decl + (restSql.Length > 0 ? " " + restSql : ""));
            }
            return "CREATE TABLE " + name + " (" + string.Join(", ", outItems) + ")";
        }
    }
}
