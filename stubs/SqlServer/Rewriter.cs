// Stand-in for SQL Server: rewrites the T-SQL idioms that the site's own SQL text uses into
// MariaDB's dialect ([names], Select Top n, GetDate(), DateDiff, DateAdd, Len, Delete without From,
// reserved words used as column names, a number run into And/Or/Order). String literals (but for T-SQL's unseparated date literal) and comments pass through untouched.
using System.Text;

/// <summary>
/// Turns a statement into a token tree with Parse, in which each parenthesised group holds its own
/// tokens. Walk then rewrites every group from the inside out, and string.Concat joins the tokens
/// back into text. Square-bracket names become back-quoted during parsing; the other rewrites the
/// header lists are done in Walk and Function.
/// </summary>
static class Rewriter
{
    // A token is a leaf (Text) or a parenthesised group (Items, with its own "(" and ")" leaves).
    sealed class Tok
    {
        public string Text = "";
        public List<Tok>? Items;
        public bool IsSpace => Items == null && (Text.Length == 0 || char.IsWhiteSpace(Text[0]) || Text.StartsWith("--") || Text.StartsWith("/*"));
        public bool IsWord => Items == null && Text.Length > 0 && (char.IsLetter(Text[0]) || Text[0] == '_');
        public bool Is(string w) => Items == null && string.Equals(Text, w, StringComparison.OrdinalIgnoreCase);
        public override string ToString() => Items == null ? Text : string.Concat(Items);
    }

    // Column names that MariaDB reserves but the code writes bare.
    static readonly HashSet<string> Reserved = new(StringComparer.OrdinalIgnoreCase) { "Require" };

    public static string Rewrite(string sql)
    {
        int pos = 0;
        var list = Parse(sql, ref pos, false);
        Walk(list);
        return string.Concat(list);
    }

    static List<Tok> Parse(string s, ref int i, bool inGroup)
    {
        var list = new List<Tok>();
        while (i < s.Length)
        {
            char c = s[i];
            int start = i;
            if (c == '(')
            {
                i++;
                var g = new List<Tok> { new Tok { Text = "(" } };
                g.AddRange(Parse(s, ref i, true));
                list.Add(new Tok { Items = g });
                continue;
            }
            if (c == ')')
            {
                i++;
                if (inGroup) { list.Add(new Tok { Text = ")" }); return list; }
                list.Add(new Tok { Text = ")" });
                continue;
            }
            if (c == '\'' || ((c == 'N' || c == 'n') && i + 1 < s.Length && s[i + 1] == '\''))
            {
                i = s.IndexOf('\'', i) + 1;
                while (i < s.Length)
                {
                    if (s[i] == '\'') { if (i + 1 < s.Length && s[i + 1] == '\'') { i += 2; continue; } i++; break; }
                    i++;
                    if (i == s.Length) break;
                }
                // T-SQL's unseparated date literal 'yyyyMMdd hh:mm:ss' gets the dashes MariaDB needs
                list.Add(new Tok { Text = System.Text.RegularExpressions.Regex.Replace(s.Substring(start, Math.Min(i, s.Length) - start),
                    @"^'(\d{4})(\d\d)(\d\d)( \d\d:\d\d:\d\d)'$", "'$1-$2-$3$4'") });
                continue;
            }
            if (c == '[')
            {
                int e = s.IndexOf(']', i);
                if (e < 0) e = s.Length - 1;
                list.Add(new Tok { Text = "`" + s.Substring(i + 1, e - i - 1).Replace("`", "``") + "`" });
                i = e + 1;
                continue;
            }
            if (c == '-' && i + 1 < s.Length && s[i + 1] == '-')
            {
                int e = s.IndexOf('\n', i);
                i = e < 0 ? s.Length : e;
            }
            else if (c == '/' && i + 1 < s.Length && s[i + 1] == '*')
            {
                int e = s.IndexOf("*/", i + 2, StringComparison.Ordinal);
                i = e < 0 ? s.Length : e + 2;
            }
            else if (char.IsWhiteSpace(c)) { while (i < s.Length && char.IsWhiteSpace(s[i])) i++; }
            else if (char.IsLetterOrDigit(c) || c == '_' || c == '@' || c == '#')
            {
                while (i < s.Length && (char.IsLetterOrDigit(s[i]) || s[i] == '_' || s[i] == '@' || s[i] == '#' || s[i] == '$' || (s[i] == '.' && char.IsDigit(s[start])))) i++;
                // A number run into And/Or/Order ("Traid=5And Mid=1", "Perid=7Order By"): T-SQL reads two words, MariaDB needs a space.
                var run = System.Text.RegularExpressions.Regex.Match(s.Substring(start, i - start), @"^\d+(?=(?:and|or|order)$)", System.Text.RegularExpressions.RegexOptions.IgnoreCase);
                if (run.Success) { list.Add(new Tok { Text = run.Value + " " }); start += run.Length; }
            }
            else i++;
            list.Add(new Tok { Text = s.Substring(start, i - start) });
        }
        return list;
    }

    static int Next(List<Tok> l, int i) { i++; while (i < l.Count && l[i].IsSpace) i++; return i; }

    // Splits a call's group "(a, b, c)" into its argument strings.
    static List<string> Args(Tok g)
    {
        var args = new List<string>();
        var sb = new StringBuilder();
        for (int k = 1; k < g.Items!.Count - 1; k++)
        {
            if (g.Items[k].Is(",")) { args.Add(sb.ToString().Trim()); sb.Clear(); }
            else sb.Append(g.Items[k]);
        }
        args.Add(sb.ToString().Trim());
        return args;
    }

    static void Walk(List<Tok> l)
    {
        foreach (var t in l) if (t.Items != null) Walk(t.Items);
        string? limit = null;
        for (int i = 0; i < l.Count; i++)
        {
            var t = l[i];
            if (t.Items != null || t.IsSpace) continue;
            int n = Next(l, i);
            var call = n < l.Count && l[n].Items != null ? l[n] : null;
            if (call != null && Function(t.Text, Args(call)) is string f)
            {
                t.Text = f;
                l.RemoveRange(i + 1, n - i);
            }
            else if (t.Is("select"))
            {
                // Select [Distinct] Top n ... becomes Select [Distinct] ... Limit n at this level.
                int j = n < l.Count && l[n].Is("distinct") ? Next(l, n) : n;
                // Only Top followed by a count is moved. SQL Server also accepts Top n Percent and
                // With Ties, but this stub leaves those words in the statement.
                if (j < l.Count && l[j].Is("top"))
                {
                    int k = Next(l, j);
                    if (k < l.Count)
                    {
                        limit = l[k].Items != null ? Args(l[k])[0] : l[k].Text;
                        l.RemoveRange(j, Next(l, k) - j);
                    }
                }
            }
            else if (t.Is("delete") && n < l.Count && !l[n].Is("from")) l.Insert(n, new Tok { Text = "From " });
            else if (t.Is(";") && limit != null)
            {
                l.Insert(i, new Tok { Text = " LIMIT " + limit });
                limit = null;
                i++;
            }
            else if (Reserved.Contains(t.Text) && !(n < l.Count && l[n].Items != null)) t.Text = "`" + t.Text + "`";
        }
        if (limit != null)
        {
            int end = l.Count;
            if (end > 0 && l[end - 1].Is(")")) end--;
            l.Insert(end, new Tok { Text = " LIMIT " + limit });
        }
    }

    /// <summary>
    /// Any other unit leaves DateAdd and DateDiff unrewritten, so MariaDB gets the T-SQL call as
    /// written. SQL Server also takes units such as week, second and quarter.
    /// </summary>
    static string? Unit(string u) => u.ToLowerInvariant() switch
    {
        "d" or "dd" or "day" => "DAY",
        "m" or "mm" or "month" => "MONTH",
        "yy" or "yyyy" or "year" => "YEAR",
        "hh" or "hour" => "HOUR",
        "mi" or "n" or "minute" => "MINUTE",
        _ => null
    };

    // The T-SQL functions the code calls that MariaDB lacks or reads differently.
    static string? Function(string name, List<string> a)
    {
        switch (name.ToLowerInvariant())
        {
            case "getdate" when a.Count == 1 && a[0] == "":
                return "NOW()";
            case "len" when a.Count == 1:
                return "CHAR_LENGTH(RTRIM(" + a[0] + "))";
            case "dateadd" when a.Count == 3 && Unit(a[0]) is string u:
                return "DATE_ADD(" + a[2] + ", INTERVAL (" + a[1] + ") " + u + ")";
            case "datediff" when a.Count == 3 && Unit(a[0]) is string u:
                // T-SQL counts the unit boundaries crossed between the two dates.
                string x = a[1], y = a[2];
                return u switch
                {
                    "DAY" => "DATEDIFF(" + y + ", " + x + ")",
                    "YEAR" => "(YEAR(" + y + ") - YEAR(" + x + "))",
                    "MONTH" => "PERIOD_DIFF(DATE_FORMAT(" + y + ", '%Y%m'), DATE_FORMAT(" + x + ", '%Y%m'))",
                    "HOUR" => "TIMESTAMPDIFF(HOUR, DATE_FORMAT(" + x + ", '%Y-%m-%d %H:00'), DATE_FORMAT(" + y + ", '%Y-%m-%d %H:00'))",
                    _ => "TIMESTAMPDIFF(MINUTE, DATE_FORMAT(" + x + ", '%Y-%m-%d %H:%i'), DATE_FORMAT(" + y + ", '%Y-%m-%d %H:%i'))",
                };
        }
        return null;
    }
}
