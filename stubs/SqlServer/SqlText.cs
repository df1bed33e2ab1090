// Stand-in for Microsoft SQL Server: speaks TDS 7.4 to SqlClient and hands each statement to PostgreSQL through Npgsql.
using System.Text;
using System.Text.RegularExpressions;

namespace SqlServerStandIn;

static class SqlText
{
    static readonly Dictionary<string, string> DateStyles = new()
    {
        ["101"] = "MM/DD/YYYY", ["103"] = "DD/MM/YYYY", ["104"] = "DD.MM.YYYY", ["105"] = "DD-MM-YYYY",
        ["106"] = "DD Mon YYYY", ["108"] = "HH24:MI:SS", ["110"] = "MM-DD-YYYY", ["111"] = "YYYY/MM/DD",
        ["112"] = "YYYYMMDD", ["120"] = "YYYY-MM-DD HH24:MI:SS", ["23"] = "YYYY-MM-DD",
    };

    static readonly (string From, string To)[] TypeNames =
    [
        (@"\bn?varchar\(max\)", "text"), (@"\bnvarchar\b", "varchar"), (@"\bnchar\b", "char"), (@"\bdecimal\b", "numeric"),
        (@"\b(small)?datetime2?\b", "timestamp"), (@"\bmoney\b", "numeric(19,4)"), (@"\bbit\b", "int"),
        (@"\btinyint\b", "smallint"), (@"\bfloat\b", "float8"), (@"\bntext\b", "text"),
    ];

    static bool IsId(char c) => char.IsLetterOrDigit(c) || c == '_';
    static bool At(string s, int i, char c) => i < s.Length && s[i] == c;

    // Returns the index just past a string literal, quoted identifier, comment or dollar-quoted body starting at i, or i itself.
    public static int Skip(string s, int i)
    {
        char c = s[i];
        if (c is '\'' or '"')
        {
            int j = i;
            do { j = s.IndexOf(c, j + 1); if (j < 0) return s.Length; j++; } while (At(s, j, c));
            return j;
        }
        if (c == '-' && At(s, i + 1, '-')) { int j = s.IndexOf('\n', i); return j < 0 ? s.Length : j; }
        if (c == '/' && At(s, i + 1, '*')) { int j = s.IndexOf("*/", i + 2); return j < 0 ? s.Length : j + 2; }
        if (c == '$' && (i == 0 || !IsId(s[i - 1])))
        {
            int j = i + 1;
            while (j < s.Length && (char.IsLetter(s[j]) || s[j] == '_' || (j > i + 1 && char.IsDigit(s[j])))) j++;
            if (At(s, j, '$'))
            {
                var tag = s[i..(j + 1)];
                int e = s.IndexOf(tag, j + 1, StringComparison.Ordinal);
                return e < 0 ? s.Length : e + tag.Length;
            }
        }
        return i;
    }

    static bool IsComment(string s, int i) => (s[i] == '-' && At(s, i + 1, '-')) || (s[i] == '/' && At(s, i + 1, '*'));

    public static List<string> Split(string s)
    {
        var list = new List<string>();
        int start = 0;
        bool content = false;
        for (int i = 0; i <= s.Length;)
        {
            if (i == s.Length || s[i] == ';')
            {
                if (content) list.Add(s[start..i].Trim());
                start = ++i;
                content = false;
                continue;
            }
            int j = Skip(s, i);
            if (j > i) { content |= !IsComment(s, i); i = j; continue; }
            content |= !char.IsWhiteSpace(s[i]);
            i++;
        }
        return list;
    }

    static int Close(string s, int open)
    {
        for (int i = open, depth = 0; i < s.Length;)
        {
            int j = Skip(s, i);
            if (j > i) { i = j; continue; }
            if (s[i] == '(') depth++;
            else if (s[i] == ')' && --depth == 0) return i;
            i++;
        }
        return -1;
    }

    static List<string> Args(string s)
    {
        var list = new List<string>();
        for (int i = 0, depth = 0, start = 0; ; )
        {
            if (i >= s.Length) { list.Add(s[start..]); return list; }
            int j = Skip(s, i);
            if (j > i) { i = j; continue; }
            if (s[i] == '(') depth++;
            else if (s[i] == ')') depth--;
            else if (s[i] == ',' && depth == 0) { list.Add(s[start..i]); start = i + 1; }
            i++;
        }
    }

    static char Prev(string s, int i) { while (--i >= 0 && char.IsWhiteSpace(s[i])) ; return i < 0 ? ' ' : s[i]; }

    static string NextWord(string s, int i)
    {
        while (i < s.Length && char.IsWhiteSpace(s[i])) i++;
        int e = i;
        while (e < s.Length && IsId(s[e])) e++;
        return e > i ? s[i..e].ToLowerInvariant() : i < s.Length ? s[i].ToString() : "";
    }

    // Rewrites the T-SQL forms the site uses: [name], CONVERT(type, x[, style]), ISNULL(a, b), the column named limit
    // and a number run into a keyword (user_id=1and).
    public static string Rewrite(string s)
    {
        var sb = new StringBuilder(s.Length);
        for (int i = 0; i < s.Length;)
        {
            int j = Skip(s, i);
            if (j > i) { sb.Append(s, i, j - i); i = j; continue; }
            char c = s[i];
            if (c == '@')
            {
                for (j = i + 1; j < s.Length && (IsId(s[j]) || s[j] == '@'); j++) ;
                sb.Append(s, i, j - i);
                i = j;
                continue;
            }
            if (c == '[' && (i == 0 || !(IsId(s[i - 1]) || s[i - 1] is ']' or ')')) && s.IndexOf(']', i) is var e and > 0)
            {
                var name = s[(i + 1)..e];
                if (name.Length > 0 && !name.Contains('"') && (char.IsLetter(name[0]) || name[0] == '_'))
                {
                    sb.Append(name.All(IsId) ? name : $"\"{name}\"");
                    i = e + 1;
                    continue;
                }
            }
            if (char.IsDigit(c) && (i == 0 || !IsId(s[i - 1])))
            {
                for (j = i; j < s.Length && (char.IsDigit(s[j]) || s[j] == '.'); j++) ;
                sb.Append(s, i, j - i).Append(j < s.Length && char.IsLetter(s[j]) ? " " : "");
                i = j;
                continue;
            }
            if (IsId(c) && !char.IsDigit(c) && (i == 0 || !IsId(s[i - 1])))
            {
                for (j = i; j < s.Length && IsId(s[j]); j++) ;
                var word = s[i..j];
                var lower = word.ToLowerInvariant();
                if (lower is "convert" or "isnull" && NextWord(s, j) == "(" && Close(s, s.IndexOf('(', j)) is var close and > 0)
                {
                    int open = s.IndexOf('(', j);
                    var args = Args(s[(open + 1)..close]).Select(Rewrite).ToList();
                    // ISNULL becomes COALESCE, which takes its result type from all the arguments,
                    // while SQL Server's ISNULL returns the type of its first argument.
                    sb.Append(lower == "isnull" || args.Count < 2 ? $"COALESCE({string.Join(",", args)})" : Convert(args));
                    i = close + 1;
                    continue;
                }
                bool column = Prev(s, i) is ',' or '.' or '(' || NextWord(s, j) is "," or "=" or ")" or "from" or "as";
                sb.Append(lower == "limit" && column ? "\"limit\"" : word);
                i = j;
                continue;
            }
            sb.Append(c);
            i++;
        }
        return sb.ToString();
    }

    static string Convert(List<string> args)
    {
        var expr = args[1].Trim();
        // A style code missing from DateStyles is dropped and the value is only cast. SQL Server
        // applies every style it defines, so CONVERT(varchar, d, 121) yields PostgreSQL's default
        // text here.
        if (args.Count > 2 && DateStyles.TryGetValue(args[2].Trim(), out var format)) return $"to_char({expr},'{format}')";
        var type = Regex.Replace(args[0].Trim().ToLowerInvariant(), @"\s+", "");
        foreach (var (from, to) in TypeNames) type = Regex.Replace(type, from, to);
        return $"CAST({expr} AS {type})";
    }

    // Replaces each @name with a positional $n (one per occurrence) and collects the values; unbound names become NULL.
    public static string Bind(string s, IReadOnlyDictionary<string, object?> parameters, List<object?> values)
    {
        var sb = new StringBuilder(s.Length);
        for (int i = 0; i < s.Length;)
        {
            int j = Skip(s, i);
            if (j > i) { sb.Append(s, i, j - i); i = j; continue; }
            if (s[i] == '@' && i + 1 < s.Length && IsId(s[i + 1]) && (i == 0 || s[i - 1] != '@'))
            {
                for (j = i + 1; j < s.Length && IsId(s[j]); j++) ;
                // A name with no bound value is sent as a NULL parameter, where SQL Server stops
                // the batch with an error that the variable must be declared.
                values.Add(parameters.GetValueOrDefault(s[(i + 1)..j]));
                sb.Append('$').Append(values.Count);
                i = j;
                continue;
            }
            sb.Append(s[i++]);
        }
        return sb.ToString();
    }

    public static ushort CommandCode(string sql) => NextWord(sql, 0) switch
    {
        "insert" => 0xC3, "delete" => 0xC4, "update" => 0xC5, "merge" => 0x117, _ => 0xC1,
    };
}
