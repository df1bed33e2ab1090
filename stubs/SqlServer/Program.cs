// Stand-in for Microsoft SQL Server: speaks TDS 7.4 to SqlClient and hands each statement to PostgreSQL through Npgsql.
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using Npgsql;

namespace SqlServerStandIn;

static class Program
{
    public static string PgConnectionString = "";
    public static bool LogStatements;
    public static readonly Dictionary<string, string> Procedures = new(StringComparer.OrdinalIgnoreCase);

    static int Main(string[] args)
    {
        string Setting(string key, string env, string fallback)
        {
            for (int i = 0; i < args.Length; i++)
            {
                if (args[i] == "--" + key && i + 1 < args.Length) return args[i + 1];
                if (args[i].StartsWith("--" + key + "=")) return args[i][(key.Length + 3)..];
            }
            return Environment.GetEnvironmentVariable(env) is { Length: > 0 } v ? v : fallback;
        }
        Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
        var bind = Setting("bind", "SQLSTANDIN_BIND", "127.0.0.1");
        var port = int.Parse(Setting("port", "SQLSTANDIN_PORT", "1433"));
        var schema = Setting("schema", "SQLSTANDIN_SCHEMA", "");
        PgConnectionString = Setting("pg", "SQLSTANDIN_PG", "Host=127.0.0.1;Port=5433;Username=postgres;Database=project_monitor");
        LogStatements = Setting("log", "SQLSTANDIN_LOG", "0") is "1" or "true";
        try
        {
            if (schema != "") LoadSchema(schema);
        }
        catch (Exception e)
        {
            Console.Error.WriteLine($"Schema {schema} could not be loaded: {e.Message}");
            return 1;
        }
        var listener = new TcpListener(IPAddress.Parse(bind), port);
        listener.Start();
        Console.WriteLine($"SQL Server stand-in listening on {bind}:{port}, PostgreSQL: {PgConnectionString}");
        while (true)
        {
            var client = listener.AcceptTcpClient();
            new Thread(() => new TdsSession(client).Run()) { IsBackground = true }.Start();
        }
    }

    public static string ProcName(string name) => name.Replace("[", "").Replace("]", "").Split('.')[^1].Trim();

    static string schemaPath = "";
    static DateTime schemaTime;

    // The procedure bodies follow the schema file: they are read again when it changes.
    public static bool TryGetProcedure(string name, out string body)
    {
        lock (Procedures)
        {
            if (schemaPath != "" && File.GetLastWriteTimeUtc(schemaPath) != schemaTime) ReadSchema();
            return Procedures.TryGetValue(name, out body!);
        }
    }

    /// <summary>
    /// Procedure bodies are kept in memory, cut from the schema file between a CREATE PROCEDURE …
    /// AS line and the next GO, and they are read from that file again whenever its write time
    /// changes; SQL Server instead stores a procedure in the database when CREATE PROCEDURE runs.
    /// </summary>
    static string ReadSchema()
    {
        schemaTime = File.GetLastWriteTimeUtc(schemaPath);
        Procedures.Clear();
        var plain = new StringBuilder();
        var body = new StringBuilder();
        string? proc = null;
        foreach (var line in File.ReadAllLines(schemaPath))
        {
            var text = line.Trim();
            bool go = text.Equals("GO", StringComparison.OrdinalIgnoreCase);
            if (proc != null)
            {
                if (go) { Procedures[proc] = body.ToString(); proc = null; }
                else body.AppendLine(line);
            }
            else if (Regex.Match(text, @"^create\s+(?:or\s+alter\s+)?proc(?:edure)?\s+([^\s(]+).*\bas$", RegexOptions.IgnoreCase) is { Success: true } m)
            {
                proc = ProcName(m.Groups[1].Value);
                body.Clear();
            }
            else if (!go) plain.AppendLine(line);
        }
        if (proc != null) Procedures[proc] = body.ToString();
        return plain.ToString();
    }

    static void LoadSchema(string path)
    {
        schemaPath = path;
        var plain = ReadSchema();
        using var pg = new NpgsqlConnection(PgConnectionString);
        pg.Open();
        using var check = new NpgsqlCommand("select count(*) from information_schema.tables where table_schema = 'public'", pg);
        bool empty = (long)check.ExecuteScalar()! == 0;
        // The tables are created only when the public schema holds no table yet, so a later schema
        // change does not reach an existing database.
        if (empty)
        {
            using var create = new NpgsqlCommand(plain, pg) { CommandTimeout = 0 };
            create.ExecuteNonQuery();
        }
        Console.WriteLine($"Schema {path}: {Procedures.Count} procedures{(empty ? ", tables created" : "")}");
    }
}
