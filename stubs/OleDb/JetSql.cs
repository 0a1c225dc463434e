// Stand-in for the Jet OLE DB provider over SQLite: turns the Jet SQL the program sends into SQLite SQL.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace System.Data.OleDb
{
    /// <summary>
    /// Jet SQL -> SQLite SQL, for the constructs the program sends: parameter markers (Jet
    /// binds by position, so "?" and "@NAME" alike become the next positional parameter),
    /// #date# literals, and the functions MID, LEN and VAL. String literals and [bracketed]
    /// names are copied unchanged. The rest of what the program sends (SELECT/INSERT/UPDATE/
    /// DELETE, joins, IN, IS NULL, COUNT, GROUP BY, ORDER BY) reads the same in SQLite.
    /// Dates are kept in SQLite as text "yyyy-MM-dd HH:mm:ss[.fff]", which sorts and compares
    /// like the dates themselves.
    /// </summary>
    internal static class JetSql
    {
        /// <summary>Name of the i-th (1-based) positional parameter in the translated SQL.</summary>
        internal static string ParameterName(int i)
        {
            return "@p" + i.ToString(CultureInfo.InvariantCulture);
        }

        /// <summary>Jet function name -> SQLite function name, where only the name differs.</summary>
        private static readonly Dictionary<string, string> renamed =
            new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase)
            {
                { "MID", "substr" },
                { "LEN", "length" },
            };

        /// <summary>
        /// Translates one Jet statement. markers is the number of parameter markers, in order.
        /// </summary>
        internal static string Translate(string jet, out int markers)
        {
            markers = 0;
            if (jet == null)
                return string.Empty;

            StringBuilder sb = new StringBuilder(jet.Length + 16);
            // One entry per open parenthesis: the text to write after its closing one.
            Stack<string> closers = new Stack<string>();
            string pendingCloser = null;   // set by VAL(, taken by the next "("
            int i = 0;
            int n = jet.Length;
            while (i < n)
            {
                char c = jet[i];
                if (c == '\'')
                {
                    int end = EndOfQuoted(jet, i, '\'');
                    sb.Append(jet, i, end - i);
                    i = end;
                }
                else if (c == '[')
                {
                    int end = jet.IndexOf(']', i + 1);
                    end = end < 0 ? n : end + 1;
                    sb.Append(jet, i, end - i);
                    i = end;
                }
                else if (c == '#')
                {
                    int end = jet.IndexOf('#', i + 1);
                    if (end < 0)
                        throw new OleDbException("Syntax error in date in query expression '" + jet.Substring(i) + "'.", OleDbException.DB_E_ERRORSINCOMMAND);
                    string text = jet.Substring(i + 1, end - i - 1);
                    sb.Append('\'').Append(FormatDate(ParseDateLiteral(text))).Append('\'');
                    i = end + 1;
                }
                else if (c == '?')
                {
                    markers++;
                    sb.Append(ParameterName(markers));
                    i++;
                }
                else if (c == '@' && i + 1 < n && IsNameChar(jet[i + 1]))
                {
                    int end = i + 1;
                    while (end < n && IsNameChar(jet[end]))
                        end++;
                    markers++;
                    sb.Append(ParameterName(markers));
                    i = end;
                }
                else if (c == '(')
                {
                    closers.Push(pendingCloser ?? string.Empty);
                    pendingCloser = null;
                    sb.Append('(');
                    i++;
                }
                else if (c == ')')
                {
                    sb.Append(')');
                    if (closers.Count > 0)
                        sb.Append(closers.Pop());
                    i++;
                }
                else if (IsNameStart(c) && (i == 0 || !IsNameChar(jet[i - 1])))
                {
                    int end = i;
                    while (end < n && IsNameChar(jet[end]))
                        end++;
                    string name = jet.Substring(i, end - i);
                    int next = end;
                    while (next < n && char.IsWhiteSpace(jet[next]))
                        next++;
                    bool call = next < n && jet[next] == '(';
                    string sqliteName;
                    if (call && string.Equals(name, "VAL", StringComparison.OrdinalIgnoreCase))
                    {
                        // Val(x): the number at the start of the text, 0 when there is none.
                        sb.Append("CAST(");
                        pendingCloser = " AS REAL)";
                    }
                    else if (call && renamed.TryGetValue(name, out sqliteName))
                        sb.Append(sqliteName);
                    else
                        sb.Append(name);
                    i = end;
                }
                else
                {
                    sb.Append(c);
                    i++;
                }
            }
            return sb.ToString();
        }

        /// <summary>Index just past the closing quote (a doubled quote stays inside).</summary>
        private static int EndOfQuoted(string s, int start, char quote)
        {
            int i = start + 1;
            while (i < s.Length)
            {
                if (s[i] == quote)
                {
                    if (i + 1 < s.Length && s[i + 1] == quote)
                    {
                        i += 2;
                        continue;
                    }
                    return i + 1;
                }
                i++;
            }
            return s.Length;
        }

        private static bool IsNameStart(char c)
        {
            return char.IsLetter(c) || c == '_';
        }

        private static bool IsNameChar(char c)
        {
            return char.IsLetterOrDigit(c) || c == '_';
        }

        private static readonly string[] isoFormats =
        {
            "yyyy-M-d H:m:s", "yyyy-M-d H:m", "yyyy-M-d", "yyyy-M-d H:m:s.FFFFFFF",
            "yyyy/M/d H:m:s", "yyyy/M/d", "yyyyMMdd",
        };

        /// <summary>
        /// A #...# literal: ISO order (yyyy-mm-dd) or, as Jet reads it, US order (m/d/yyyy).
        /// </summary>
        internal static DateTime ParseDateLiteral(string text)
        {
            DateTime d;
            string t = text.Trim();
            if (DateTime.TryParseExact(t, isoFormats, CultureInfo.InvariantCulture, DateTimeStyles.AllowWhiteSpaces, out d))
                return d;
            if (DateTime.TryParse(t, CultureInfo.InvariantCulture, DateTimeStyles.AllowWhiteSpaces, out d))
                return d;
            throw new OleDbException("Syntax error in date in query expression '#" + text + "#'.", OleDbException.DB_E_ERRORSINCOMMAND);
        }

        /// <summary>
        /// Text assigned to a Date/Time column: Jet converts it with the regional settings.
        /// </summary>
        internal static bool TryParseDateText(string text, out DateTime d)
        {
            string t = text.Trim();
            return DateTime.TryParseExact(t, isoFormats, CultureInfo.InvariantCulture, DateTimeStyles.AllowWhiteSpaces, out d)
                || DateTime.TryParse(t, CultureInfo.CurrentCulture, DateTimeStyles.AllowWhiteSpaces, out d)
                || DateTime.TryParse(t, CultureInfo.InvariantCulture, DateTimeStyles.AllowWhiteSpaces, out d);
        }

        /// <summary>How a date is stored in the SQLite file.</summary>
        internal static string FormatDate(DateTime d)
        {
            return d.ToString("yyyy-MM-dd HH:mm:ss.FFF", CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Splits "INSERT INTO T (c1, c2) VALUES (v1, v2)" into its table, columns and value
        /// texts. Returns false for any other statement.
        /// </summary>
        internal static bool SplitInsert(string sql, out string table, out List<string> columns, out List<string> values,
            out int valuesStart, out int valuesEnd)
        {
            table = null;
            columns = null;
            values = null;
            valuesStart = valuesEnd = -1;
            string s = sql.TrimEnd();
            int i = SkipSpace(s, 0);
            if (!MatchWord(s, ref i, "INSERT") || !MatchWord(s, ref i, "INTO"))
                return false;
            int tStart = i;
            while (i < s.Length && (IsNameChar(s[i]) || s[i] == '[' || s[i] == ']'))
                i++;
            table = s.Substring(tStart, i - tStart).Trim('[', ']');
            i = SkipSpace(s, i);
            if (table.Length == 0 || i >= s.Length || s[i] != '(')
                return false;
            int close = MatchingParen(s, i);
            if (close < 0)
                return false;
            columns = SplitTopLevel(s.Substring(i + 1, close - i - 1));
            i = close + 1;
            if (!MatchWord(s, ref i, "VALUES"))
                return false;
            if (i >= s.Length || s[i] != '(')
                return false;
            close = MatchingParen(s, i);
            if (close < 0)
                return false;
            valuesStart = i + 1;
            valuesEnd = close;
            values = SplitTopLevel(s.Substring(i + 1, close - i - 1));
            return values.Count == columns.Count;
        }

        private static int SkipSpace(string s, int i)
        {
            while (i < s.Length && char.IsWhiteSpace(s[i]))
                i++;
            return i;
        }

        private static bool MatchWord(string s, ref int i, string word)
        {
            i = SkipSpace(s, i);
            if (string.Compare(s, i, word, 0, word.Length, StringComparison.OrdinalIgnoreCase) != 0)
                return false;
            int end = i + word.Length;
            if (end < s.Length && IsNameChar(s[end]))
                return false;
            i = SkipSpace(s, end);
            return true;
        }

        private static int MatchingParen(string s, int open)
        {
            int depth = 0;
            for (int i = open; i < s.Length; i++)
            {
                char c = s[i];
                if (c == '\'')
                {
                    i = EndOfQuoted(s, i, c) - 1;
                    continue;
                }
                if (c == '(')
                    depth++;
                else if (c == ')' && --depth == 0)
                    return i;
            }
            return -1;
        }

        private static List<string> SplitTopLevel(string s)
        {
            List<string> parts = new List<string>();
            int depth = 0;
            int start = 0;
            for (int i = 0; i < s.Length; i++)
            {
                char c = s[i];
                if (c == '\'')
                {
                    i = EndOfQuoted(s, i, c) - 1;
                    continue;
                }
                if (c == '(')
                    depth++;
                else if (c == ')')
                    depth--;
                else if (c == ',' && depth == 0)
                {
                    parts.Add(s.Substring(start, i - start).Trim());
                    start = i + 1;
                }
            }
            parts.Add(s.Substring(start).Trim());
            return parts;
        }
    }
}
