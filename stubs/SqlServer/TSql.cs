// Part of the SQL Server stand-in: turns the T-SQL forms that this project uses into SQLite's.
using System.Text.RegularExpressions;

namespace SqlServerStandIn;

static class TSql
{
    const RegexOptions I = RegexOptions.IgnoreCase;

    public static readonly Regex CreateType = new(@"^\s*CREATE\s+TYPE\s+(?:dbo\.)?(\w+)\s+AS\s+TABLE\s*\((.*)\)\s*;?\s*$", I | RegexOptions.Singleline);
    public static readonly Regex CreateProcedure = new(@"^\s*CREATE\s+PROC(?:EDURE)?\s+(?:dbo\.)?(\w+)(.*?)\bAS\s+(?:BEGIN\b)?(.*?)(?:\bEND\s*)?$", I | RegexOptions.Singleline);
    public static readonly Regex Parameter = new(@"@(\w+)\s+(\w+)");

    /// <summary>The batches between GO lines, without comment lines.</summary>
    public static IEnumerable<string> Batches(string script) =>
        Regex.Split(Regex.Replace(script, @"^\s*--.*$", "", RegexOptions.Multiline), @"^\s*GO\s*$", I | RegexOptions.Multiline)
            .Where(b => b.Trim().Length > 0);

    public static string Replace(string sql, string pattern, string replacement) => Regex.Replace(sql, pattern, replacement, I);

    /// <summary>The statements of a batch in SQLite's dialect.</summary>
    public static List<string> Statements(string sql)
    {
        sql = Replace(sql, @"\bdbo\.", "");
        sql = Replace(sql, @"\btop\s+\d+\s", "");                 // only in scalar sub-queries, which SQLite ends at the first row
        sql = Replace(sql, @"\+(?=\s*')|(?<='\s*)\+", "||");       // '+' beside a string joins strings; NULL stays NULL
        sql = Replace(sql, @"\bN'", "'");
        sql = Replace(sql, @"\bgetdate\(\)", "datetime('now','localtime')");
        sql = Replace(sql, @"\bSCOPE_IDENTITY\(\)", "last_insert_rowid()");
        sql = Replace(sql, @"\bint\s+IDENTITY\s*(\(\s*\d+\s*,\s*\d+\s*\))?\s+PRIMARY\s+KEY", "INTEGER PRIMARY KEY AUTOINCREMENT");
        if (Regex.IsMatch(sql, @"^\s*CREATE\s+TABLE", I))
            sql = Replace(sql, @"\bn?(var)?char\s*\(\s*\d+\s*\)", "$0 COLLATE NOCASE");   // the default collation ignores case
        sql = Regex.Replace(sql, @"@\w+", m => ParameterName(m.Value));
        sql = Replace(sql, @"\s+(?=(insert|update|delete)\s)", ";");   // statements that T-SQL runs with nothing between
        return Regex.Split(sql, @";(?=(?:[^']*'[^']*')*[^']*$)").Where(s => s.Trim().Length > 0).ToList();
    }

    /// <summary>Parameter names match without regard to case or trailing spaces.</summary>
    public static string ParameterName(string name) => name.Trim().ToLowerInvariant();

    public static bool SameName(string a, string b) => ParameterName(a) == ParameterName(b);

    /// <summary>The statement kind a DONE token carries: INSERT, DELETE, UPDATE or other.</summary>
    public static ushort Kind(string statement) => Regex.Match(statement, @"^\s*(\w+)").Groups[1].Value.ToUpperInvariant() switch
    {
        "INSERT" => 0xC3, "DELETE" => 0xC4, "UPDATE" => 0xC5, _ => 0
    };
}
