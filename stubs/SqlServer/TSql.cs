// Stand-in for SQL Server: this file splits a T-SQL batch into tokens and statements for Executor.cs.
// It knows only the forms that the shop's code, its schema and seed scripts and the tests send:
// -- comments, N'...' strings, [names], @parameters, statements split at ";" or at the next statement's
// first keyword, BEGIN ... END blocks and IF ... ELSE.
using System;
using System.Collections.Generic;

namespace SqlServerStandIn
{
    enum TK { Word, Quoted, Str, Num, Param, Op }

    class Tok
    {
        public TK Kind;
        public string Text;

        public Tok(TK kind, string text) { Kind = kind; Text = text; }

        public bool Is(string word)
        {
            return Kind == TK.Word && string.Equals(Text, word, StringComparison.OrdinalIgnoreCase);
        }

        public bool IsOp(string op) { return Kind == TK.Op && Text == op; }

        public bool IsName { get { return Kind == TK.Word || Kind == TK.Quoted; } }

        // The identifier without [ ].
        public string Name
        {
            get { return Kind == TK.Quoted ? Text.Substring(1, Text.Length - 2) : Text; }
        }

        public override string ToString() { return Text; }
    }

    // A statement of a batch: plain SQL, BEGIN ... END, or IF ... ELSE.
    abstract class Stmt { }

    class SqlStmt : Stmt { public List<Tok> Toks; }

    class BlockStmt : Stmt { public List<Stmt> Body = new List<Stmt>(); }

    class IfStmt : Stmt { public List<Tok> Cond; public Stmt Then; public Stmt Else; }

    static class TSql
    {
        // ------------------------------------------------------------ lexer

        public static List<Tok> Lex(string s)
        {
            var list = new List<Tok>();
            int i = 0, n = s.Length;
            while (i < n)
            {
                char c = s[i];
                if (char.IsWhiteSpace(c)) { i++; continue; }
                if (c == '-' && i + 1 < n && s[i + 1] == '-')
                {
                    while (i < n && s[i] != '\n') i++;
                    continue;
                }
                int start = i;
                if (c == '\'' || ((c == 'N' || c == 'n') && i + 1 < n && s[i + 1] == '\''))
                {
                    if (c != '\'') i++;
                    int q = i;
                    i++;
                    while (i < n)
                    {
                        if (s[i] == '\'')
                        {
                            if (i + 1 < n && s[i + 1] == '\'') { i += 2; continue; }
                            break;
                        }
                        i++;
                    }
                    if (i >= n) throw new TSqlException("Unclosed quotation mark after the character string '" + s.Substring(q + 1) + "'.");
                    i++;
                    list.Add(new Tok(TK.Str, s.Substring(q, i - q))); // N'..' becomes '..'
                    continue;
                }
                if (c == '[')
                {
                    i++;
                    while (i < n)
                    {
                        if (s[i] == ']')
                        {
                            if (i + 1 < n && s[i + 1] == ']') { i += 2; continue; }
                            break;
                        }
                        i++;
                    }
                    if (i >= n) throw new TSqlException("Unclosed quoted identifier near '" + s.Substring(start) + "'.");
                    i++;
                    list.Add(new Tok(TK.Quoted, s.Substring(start, i - start)));
                    continue;
                }
                if (c == '@')
                {
                    i++;
                    if (i < n && s[i] == '@') i++;
                    while (i < n && IsWordChar(s[i])) i++;
                    list.Add(new Tok(TK.Param, s.Substring(start, i - start)));
                    continue;
                }
                // A number is digits and dots only, so 1e5 becomes the number 1 and the word e5,
                // and 0x1F becomes 0 and x1F, where SQL Server reads a float and a binary literal.
                if (char.IsDigit(c) || (c == '.' && i + 1 < n && char.IsDigit(s[i + 1])))
                {
                    while (i < n && (char.IsDigit(s[i]) || s[i] == '.')) i++;
                    list.Add(new Tok(TK.Num, s.Substring(start, i - start)));
                    continue;
                }
                if (IsWordChar(c))
                {
                    while (i < n && IsWordChar(s[i])) i++;
                    list.Add(new Tok(TK.Word, s.Substring(start, i - start)));
                    continue;
                }
                if (i + 1 < n)
                {
                    string two = s.Substring(i, 2);
                    if (two == ">=" || two == "<=" || two == "<>" || two == "!=")
                    {
                        list.Add(new Tok(TK.Op, two));
                        i += 2;
                        continue;
                    }
                }
                // A double-quoted identifier is not recognised: each " becomes an operator token
                // of its own.
                list.Add(new Tok(TK.Op, c.ToString()));
                i++;
            }
            return list;
        }

        static bool IsWordChar(char c)
        {
            return char.IsLetterOrDigit(c) || c == '_';
        }

        // ------------------------------------------------------------ statements

        static readonly HashSet<string> StartWords = new HashSet<string>(StringComparer.OrdinalIgnoreCase)
        {
            "SELECT", "INSERT", "UPDATE", "DELETE", "IF", "BEGIN", "CREATE", "SET"
        };

        public static List<Stmt> Parse(List<Tok> toks)
        {
            var list = new List<Stmt>();
            int pos = 0;
            while (true)
            {
                SkipSemicolons(toks, ref pos);
                if (pos >= toks.Count) break;
                if (toks[pos].Is("END") || toks[pos].Is("ELSE"))
                    throw new TSqlException("Incorrect syntax near the keyword '" + toks[pos].Text.ToUpperInvariant() + "'.");
                list.Add(ParseStatement(toks, ref pos));
            }
            return list;
        }

        static void SkipSemicolons(List<Tok> toks, ref int pos)
        {
            while (pos < toks.Count && toks[pos].IsOp(";")) pos++;
        }

        static Stmt ParseStatement(List<Tok> toks, ref int pos)
        {
            SkipSemicolons(toks, ref pos);
            if (pos >= toks.Count) throw new TSqlException("Incorrect syntax near the end of the batch.");
            Tok t = toks[pos];
            if (t.Is("IF"))
            {
                pos++;
                var st = new IfStmt();
                st.Cond = ReadUntilStatement(toks, ref pos, true);
                if (st.Cond.Count == 0) throw new TSqlException("Incorrect syntax near the keyword 'IF'.");
                st.Then = ParseStatement(toks, ref pos);
                int save = pos;
                SkipSemicolons(toks, ref pos);
                if (pos < toks.Count && toks[pos].Is("ELSE"))
                {
                    // A ";" ends an IF whose branch is a BEGIN ... END block, so no ELSE may follow it.
                    if (st.Then is BlockStmt && pos > save) throw new TSqlException("Incorrect syntax near the keyword 'ELSE'.");
                    pos++;
                    st.Else = ParseStatement(toks, ref pos);
                }
                else pos = save;
                return st;
            }
            if (t.Is("BEGIN"))
            {
                pos++;
                var block = new BlockStmt();
                while (true)
                {
                    SkipSemicolons(toks, ref pos);
                    if (pos >= toks.Count) throw new TSqlException("Incorrect syntax: BEGIN without END.");
                    if (toks[pos].Is("END")) { pos++; break; }
                    if (toks[pos].Is("ELSE")) throw new TSqlException("Incorrect syntax near the keyword 'ELSE'.");
                    block.Body.Add(ParseStatement(toks, ref pos));
                }
                return block;
            }
            var sql = new SqlStmt();
            sql.Toks = ReadUntilStatement(toks, ref pos, false);
            return sql;
        }

        // Reads tokens up to the end of one statement (or of an IF condition):
        // a ";" or a keyword that starts another statement, outside parentheses and CASE.
        static List<Tok> ReadUntilStatement(List<Tok> toks, ref int pos, bool condition)
        {
            var list = new List<Tok>();
            int depth = 0, caseDepth = 0;
            while (pos < toks.Count)
            {
                Tok t = toks[pos];
                if (depth == 0 && caseDepth == 0)
                {
                    if (t.IsOp(";")) break;
                    if (t.Is("END") || t.Is("ELSE")) break;
                    // Only keywords in StartWords end a statement without a ";", so a following
                    // statement that starts with another keyword, such as DECLARE, EXEC or DROP,
                    // is read as part of the statement before it, where SQL Server needs no ";" to
                    // split them.
                    if (t.Kind == TK.Word && StartWords.Contains(t.Text) && list.Count > 0)
                    {
                        Tok prev = list[list.Count - 1];
                        bool split = true;
                        if (t.Is("SELECT"))
                        {
                            if (prev.Is("UNION") || prev.Is("AS")) split = false;
                        }
                        else if (t.Is("SET"))
                        {
                            if (!condition && list[0].Is("UPDATE")) split = false;
                        }
                        if (split) break;
                    }
                }
                if (t.IsOp("(")) depth++;
                else if (t.IsOp(")")) depth--;
                else if (t.Is("CASE")) caseDepth++;
                else if (t.Is("END") && caseDepth > 0) caseDepth--;
                list.Add(t);
                pos++;
            }
            return list;
        }
    }

    class TSqlException : Exception
    {
        public TSqlException(string message) : base(message) { }
    }
}
