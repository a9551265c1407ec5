// Stand-in for SQL Server's client: rewrites the T-SQL forms the code sends into MariaDB's (in MSSQL sql_mode).
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace System.Data.SqlClient
{
    internal static class TSql
    {
        private const string Name = @"(?:\[(?:[^\]]|\]\])*\]|\w+)";
        private static readonly Regex Dbo = new Regex(@"\.\s*\[?dbo\]?\s*\.", RegexOptions.IgnoreCase);
        private static readonly Regex DotDot = new Regex(@"(?<=[\w\]])\.\.(?=[\w\[])");
        private static readonly Regex IsExec = new Regex(@"^\s*EXEC(?:UTE)?\s", RegexOptions.IgnoreCase);
        private static readonly Regex Exec = new Regex(@"\bEXEC(?:UTE)?\s+(" + Name + @"(?:\." + Name + @")*)(.*?)(?=\bEXEC(?:UTE)?\s|$)",
            RegexOptions.IgnoreCase | RegexOptions.Singleline);
        private static readonly Regex Top = new Regex(@"\bSELECT\s+TOP\s*\(?\s*(\d+)\s*\)?\s", RegexOptions.IgnoreCase);
        private static readonly Regex If = new Regex(@"^\s*IF\s", RegexOptions.IgnoreCase);
        private static readonly Regex Select = new Regex(@"\G\bSELECT\s", RegexOptions.IgnoreCase);
        private static readonly Regex ElseSelect = new Regex(@"\G\bELSE\s+SELECT\s", RegexOptions.IgnoreCase);

        public static string Rewrite(string sql)
        {
            // [db].[dbo].[t] -> [db].[t]; X..Y -> X.Y
            sql = DotDot.Replace(Dbo.Replace(sql, "."), ".");

            // EXEC[UTE] proc a, b [EXEC proc2 ...] -> CALL proc(a, b); CALL proc2(...)
            if (IsExec.IsMatch(sql))
            {
                List<string> calls = new List<string>();
                foreach (Match m in Exec.Matches(sql))
                    calls.Add("CALL " + m.Groups[1].Value + "(" + m.Groups[2].Value.Trim().TrimEnd(';').Trim() + ")");
                return string.Join("; ", calls);
            }

            // SELECT TOP n ... -> SELECT ... LIMIT n, at the end of its own (sub-)select
            for (Match m = Top.Match(sql); m.Success; m = Top.Match(sql))
            {
                sql = sql.Remove(m.Index, m.Length).Insert(m.Index, "SELECT ");
                int end = m.Index + 7;
                foreach (int i in TopLevel(sql, end))
                {
                    end = i;
                    if (i == sql.Length || sql[i] == ')' || sql[i] == ';')
                        break;
                }
                while (end > 0 && char.IsWhiteSpace(sql[end - 1]))
                    end--;
                sql = sql.Insert(end, " LIMIT " + m.Groups[1].Value);
            }

            // IF cond SELECT a ELSE SELECT b -> SELECT CASE WHEN cond THEN a ELSE b END
            Match ifMatch = If.Match(sql);
            if (ifMatch.Success)
            {
                int select = -1, elseSelect = -1;
                Match elseMatch = null;
                foreach (int i in TopLevel(sql, ifMatch.Length))
                {
                    if (select < 0 && Select.IsMatch(sql, i))
                        select = i;
                    else if (select >= 0 && (elseMatch = ElseSelect.Match(sql, i)).Success)
                    {
                        elseSelect = i;
                        break;
                    }
                }
                if (elseSelect > 0)
                    return "SELECT CASE WHEN " + sql.Substring(ifMatch.Length, select - ifMatch.Length).Trim() +
                        " THEN " + sql.Substring(select + 7, elseSelect - select - 7).Trim() +
                        " ELSE " + sql.Substring(elseSelect + elseMatch.Length).Trim().TrimEnd(';') + " END";
            }
            return sql;
        }

        /// <summary>Positions from 'from' on outside quotes and outside parentheses opened after 'from';
        /// ends with the ')' that closes an outer one, or with the text's length.</summary>
        private static IEnumerable<int> TopLevel(string sql, int from)
        {
            int depth = 0;
            for (int i = from; i < sql.Length; i++)
            {
                char c = sql[i];
                if (c == '\'')
                {
                    i = sql.IndexOf('\'', i + 1);
                    if (i < 0)
                        break;
                }
                else if (c == '(')
                    depth++;
                else if (c == ')')
                {
                    if (--depth < 0)
                    {
                        yield return i;
                        yield break;
                    }
                }
                else if (depth == 0)
                    yield return i;
            }
            yield return sql.Length;
        }
    }
}
