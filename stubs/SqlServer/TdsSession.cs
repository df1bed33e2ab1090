// Stand-in for Microsoft SQL Server: speaks TDS 7.4 to SqlClient and hands each statement to PostgreSQL through Npgsql.
using System.Buffers.Binary;
using System.Data;
using System.Globalization;
using System.Net.Sockets;
using System.Numerics;
using System.Text;
using Npgsql;
using NpgsqlTypes;

namespace SqlServerStandIn;

sealed class TdsSession
{
    const byte Done = 0xFD, DoneProc = 0xFE, DoneInProc = 0xFF;
    const ushort More = 0x01, Failed = 0x02, Count = 0x10, Attention = 0x20;
    static readonly byte[] Collation = [0x09, 0x04, 0xD0, 0x00, 0x34];
    static readonly CultureInfo Inv = CultureInfo.InvariantCulture;
    enum Kind { Int, Long, Decimal, Float, Bit, DateTime, Text }

    readonly TcpClient client;
    readonly NetworkStream net;
    readonly MemoryStream buf = new();
    readonly BinaryWriter w;
    NpgsqlConnection? pg;
    int packetSize = 4096, lastDone = -1;
    byte packetId;

    public TdsSession(TcpClient client)
    {
        this.client = client;
        client.NoDelay = true;
        net = client.GetStream();
        w = new BinaryWriter(buf);
    }

    public void Run()
    {
        try
        {
            while (ReadMessage() is (var type, var data))
            {
                switch (type)
                {
                    case 0x12: PreLogin(); break;
                    case 0x10: Login(data); break;
                    case 0x01: Batch(data); break;
                    case 0x03: Rpc(data); break;
                    case 0x06: WriteDone(Done, Attention, 0, 0); break;
                    default: Error($"TDS message type {type} is not supported."); WriteDone(Done, Failed, 0, 0); break;
                }
                Send();
            }
        }
        catch (Exception e) when (e is IOException or SocketException or ObjectDisposedException) { }
        catch (Exception e) { Console.Error.WriteLine(e); }
        finally
        {
            pg?.Dispose();
            client.Dispose();
        }
    }

    (byte Type, byte[] Data)? ReadMessage()
    {
        var body = new MemoryStream();
        var header = new byte[8];
        do
        {
            if (net.ReadAtLeast(header, 8, false) < 8) return null;
            var part = new byte[(header[2] << 8 | header[3]) - 8];
            if (net.ReadAtLeast(part, part.Length, false) < part.Length) return null;
            body.Write(part);
        } while ((header[1] & 1) == 0);
        return (header[0], body.ToArray());
    }

    void Send()
    {
        if (buf.Length == 0) return;
        var data = buf.GetBuffer();
        int total = (int)buf.Length, offset = 0;
        var packet = new byte[packetSize];
        do
        {
            int n = Math.Min(packetSize - 8, total - offset);
            packet[0] = 4;
            packet[1] = (byte)(offset + n >= total ? 1 : 0);
            packet[2] = (byte)((n + 8) >> 8);
            packet[3] = (byte)(n + 8);
            packet[6] = ++packetId;
            Array.Copy(data, offset, packet, 8, n);
            net.Write(packet, 0, n + 8);
            offset += n;
        } while (offset < total);
        buf.SetLength(0);
        lastDone = -1;
    }

    void Ucs(string s) => w.Write(Encoding.Unicode.GetBytes(s));
    void BVarChar(string s) { s = s.Length > 255 ? s[..255] : s; w.Write((byte)s.Length); Ucs(s); }
    long Begin(byte token) { w.Write(token); w.Write((ushort)0); return buf.Position; }

    void End(long start)
    {
        long end = buf.Position;
        buf.Position = start - 2;
        w.Write((ushort)(end - start));
        buf.Position = end;
    }

    void WriteDone(byte token, ushort status, ushort command, long rows)
    {
        w.Write(token);
        lastDone = (int)buf.Position;
        w.Write(status);
        w.Write(command);
        w.Write(rows);
    }

    void EnvChange(byte type, string now, string before)
    {
        var p = Begin(0xE3);
        w.Write(type);
        BVarChar(now);
        BVarChar(before);
        End(p);
    }

    /// <summary>
    /// Errors reach the client with number 50000 unless another number is passed, and with
    /// PostgreSQL's message text, not the number and wording SQL Server would give for the same
    /// fault.
    /// </summary>
    void Error(string message, int number = 50000, byte severity = 16)
    {
        var p = Begin(0xAA);
        w.Write(number);
        w.Write((byte)1);
        w.Write(severity);
        message = message.Length > 4000 ? message[..4000] : message;
        w.Write((ushort)message.Length);
        Ucs(message);
        BVarChar("SQLSTANDIN");
        BVarChar("");
        w.Write(1);
        End(p);
    }

    void PreLogin()
    {
        (byte Token, byte[] Value)[] options = [(0, [11, 0, 0x08, 0x34, 0, 0]), (1, [2]), (2, [0]), (3, []), (4, [0])];
        int offset = options.Length * 5 + 1;
        foreach (var (token, value) in options)
        {
            w.Write(token);
            w.Write(BinaryPrimitives.ReverseEndianness((ushort)offset));
            w.Write(BinaryPrimitives.ReverseEndianness((ushort)value.Length));
            offset += value.Length;
        }
        w.Write((byte)0xFF);
        foreach (var (_, value) in options) w.Write(value);
    }

    void Login(byte[] d)
    {
        // Only the requested packet size and database name are read. The user name and password
        // are never checked, so every login succeeds while PostgreSQL is reachable, unlike SQL
        // Server, which authenticates each login.
        int size = BitConverter.ToInt32(d, 8);
        int dbOffset = BitConverter.ToUInt16(d, 68), dbLength = BitConverter.ToUInt16(d, 70);
        var database = Encoding.Unicode.GetString(d, dbOffset, dbLength * 2);
        try
        {
            pg = Connect();
        }
        catch (Exception e)
        {
            Error($"Login failed: PostgreSQL is not reachable: {e.Message}", 18456, 14);
            WriteDone(Done, Failed, 0, 0);
            return;
        }
        // The database name is only reported back in an environment change. Every session works in
        // the single PostgreSQL database of the connection string, whereas SQL Server would switch
        // to the named database or fail the login.
        if (database == "") database = pg.Database;
        EnvChange(1, database, "master");
        var p = Begin(0xE3);
        w.Write((byte)7);
        w.Write((byte)Collation.Length);
        w.Write(Collation);
        w.Write((byte)0);
        End(p);
        EnvChange(2, "us_english", "");
        p = Begin(0xAD);
        w.Write((byte)1);
        w.Write([0x74, 0x00, 0x00, 0x04]);
        BVarChar("Microsoft SQL Server");
        w.Write([11, 0, 0x08, 0x34]);
        End(p);
        int negotiated = size == 0 ? 4096 : Math.Clamp(size, 512, 32767);
        EnvChange(4, negotiated.ToString(Inv), packetSize.ToString(Inv));
        WriteDone(Done, 0, 0, 0);
        Send();
        packetSize = negotiated;
    }

    static NpgsqlConnection Connect()
    {
        var c = new NpgsqlConnection(Program.PgConnectionString);
        c.Open();
        return c;
    }

    void Batch(byte[] d)
    {
        int headers = d.Length >= 4 ? BitConverter.ToInt32(d, 0) : 0;
        if (headers < 4 || headers > d.Length) headers = 0;
        bool ok = Run(Encoding.Unicode.GetString(d, headers, d.Length - headers), new Dictionary<string, object?>(), Done);
        if (ok && lastDone >= 0) buf.GetBuffer()[lastDone] &= unchecked((byte)~More);
        else WriteDone(Done, ok ? (ushort)0 : Failed, 0, 0);
    }

    void Rpc(byte[] d)
    {
        try
        {
            var r = new Reader(d, BitConverter.ToInt32(d, 0));
            while (r.More)
            {
                int length = r.U16();
                var name = length == 0xFFFF ? (r.U16() is var id && id == 10 ? "sp_executesql" : $"procedure id {id}") : r.Ucs(length);
                r.U16();
                var args = new List<(string Name, object? Value)>();
                while (r.More && r.Peek is not (0x80 or 0xFF))
                {
                    var pname = r.Ucs(r.U8());
                    // The parameter's status byte is skipped, so OUTPUT parameters are never sent
                    // back, while SQL Server returns their values after the call.
                    r.U8();
                    args.Add((pname.TrimStart('@'), ReadValue(r)));
                }
                if (r.More) r.U8();
                Call(Program.ProcName(name), args, r.More);
            }
        }
        catch (Exception e)
        {
            Error(e.Message);
            WriteDone(DoneProc, Failed, 0, 0);
        }
    }

    void Call(string name, List<(string Name, object? Value)> args, bool moreFollow)
    {
        var named = new Dictionary<string, object?>(StringComparer.OrdinalIgnoreCase);
        bool ok = true, procedure = false;
        if (name.Equals("sp_executesql", StringComparison.OrdinalIgnoreCase))
        {
            foreach (var (n, v) in args.Skip(2)) named[n] = v;
            ok = Run(args.Count > 0 ? args[0].Value as string ?? "" : "", named, DoneInProc);
        }
        else if (Program.TryGetProcedure(name, out var body))
        {
            foreach (var (n, v) in args) named[n] = v;
            ok = Run(body, named, DoneInProc);
            procedure = true;
        }
        else if (!name.Equals("sp_reset_connection", StringComparison.OrdinalIgnoreCase))
        {
            Error($"Could not find stored procedure '{name}'.", 2812);
            ok = false;
        }
        if (procedure)
        {
            w.Write((byte)0x79);
            w.Write(ok ? 0 : -6);
        }
        WriteDone(DoneProc, (ushort)((moreFollow ? More : 0) | (ok ? 0 : Failed)), 0xE0, 0);
    }

    bool Run(string sql, IReadOnlyDictionary<string, object?> args, byte doneToken)
    {
        foreach (var statement in SqlText.Split(sql))
        {
            var values = new List<object?>();
            var text = SqlText.Bind(SqlText.Rewrite(statement), args, values);
            if (Program.LogStatements) Console.Error.WriteLine($"SQL: {text}");
            long mark = buf.Length;
            try
            {
                if (pg is not { State: ConnectionState.Open }) { pg?.Dispose(); pg = Connect(); }
                using var cmd = new NpgsqlCommand(text, pg);
                foreach (var v in values) cmd.Parameters.Add(ToPg(v));
                using var watch = new Timer(_ => { if (AttentionPending()) cmd.Cancel(); }, null, 200, 200);
                using var r = cmd.ExecuteReader();
                bool results = false;
                do
                {
                    if (r.FieldCount == 0) continue;
                    WriteResult(r, doneToken);
                    results = true;
                } while (r.NextResult());
                r.Close();
                if (!results)
                {
                    var code = SqlText.CommandCode(text);
                    bool counted = r.RecordsAffected >= 0 && code != 0xC1;
                    WriteDone(doneToken, (ushort)(More | (counted ? Count : 0)), code, counted ? r.RecordsAffected : 0);
                }
            }
            catch (Exception e)
            {
                buf.SetLength(mark);
                var message = e is PostgresException pe ? pe.MessageText : e.Message;
                Console.Error.WriteLine($"Error: {message}\n  in: {text}");
                Error(message);
                return false;
            }
        }
        return true;
    }

    bool AttentionPending()
    {
        try
        {
            var first = new byte[1];
            return client.Available > 0 && client.Client.Receive(first, SocketFlags.Peek) == 1 && first[0] == 6;
        }
        catch (Exception) { return false; }
    }

    static NpgsqlParameter ToPg(object? v) => v switch
    {
        null => new() { Value = DBNull.Value, NpgsqlDbType = NpgsqlDbType.Unknown },
        string s => new() { Value = s, NpgsqlDbType = NpgsqlDbType.Unknown },
        _ => new() { Value = v },
    };

    static Kind KindOf(Type t) =>
        t == typeof(short) || t == typeof(int) || t == typeof(byte) || t == typeof(sbyte) ? Kind.Int
        : t == typeof(long) || t == typeof(uint) ? Kind.Long
        : t == typeof(decimal) ? Kind.Decimal
        : t == typeof(float) || t == typeof(double) ? Kind.Float
        : t == typeof(bool) ? Kind.Bit
        : t == typeof(DateTime) || t == typeof(DateOnly) ? Kind.DateTime
        : Kind.Text;

    void WriteResult(NpgsqlDataReader r, byte doneToken)
    {
        int n = r.FieldCount;
        var kinds = Enumerable.Range(0, n).Select(i => KindOf(r.GetFieldType(i))).ToArray();
        var rows = new List<object?[]>();
        while (r.Read())
        {
            var row = new object?[n];
            for (int i = 0; i < n; i++)
            {
                var v = r.IsDBNull(i) ? null : r.GetValue(i);
                // Byte arrays go out as hex text such as 0x0A1B, and other unmatched types as
                // invariant text, where SQL Server would send binary columns as binary.
                row[i] = kinds[i] != Kind.Text || v is null or string ? v : v is byte[] b ? "0x" + Convert.ToHexString(b) : Convert.ToString(v, Inv);
            }
            rows.Add(row);
        }
        // Decimal scale and text width come from the values, not from a declared column type, so
        // every row is read before the column list is written. For example, 12345.6 and 1.25 give
        // scale 2, and any text over 4000 characters switches the column to the unlimited form.
        // The same query can therefore report different column types from one call to the next,
        // unlike SQL Server.
        var scales = new int[n];
        w.Write((byte)0x81);
        w.Write((ushort)n);
        for (int i = 0; i < n; i++)
        {
            w.Write(0);
            w.Write((ushort)1);
            switch (kinds[i])
            {
                case Kind.Int: w.Write([0x26, 4]); break;
                case Kind.Long: w.Write([0x26, 8]); break;
                case Kind.Float: w.Write([0x6D, 8]); break;
                case Kind.Bit: w.Write([0x68, 1]); break;
                case Kind.DateTime: w.Write([0x6F, 8]); break;
                case Kind.Decimal:
                    scales[i] = DecimalScale(rows, i);
                    w.Write([0x6A, 17, 38, (byte)scales[i]]);
                    break;
                default:
                    scales[i] = rows.Any(row => row[i] is string { Length: > 4000 }) ? -1 : 0;
                    w.Write((byte)0xE7);
                    w.Write((ushort)(scales[i] < 0 ? 0xFFFF : 8000));
                    w.Write(Collation);
                    break;
            }
            BVarChar(r.GetName(i));
        }
        foreach (var row in rows)
        {
            w.Write((byte)0xD1);
            for (int i = 0; i < n; i++) WriteValue(kinds[i], scales[i], row[i]);
        }
        WriteDone(doneToken, More | Count, 0xC1, rows.Count);
    }

    static int DecimalScale(List<object?[]> rows, int i)
    {
        int scale = 0, digits = 1;
        foreach (var row in rows)
        {
            if (row[i] is not decimal d) continue;
            scale = Math.Max(scale, d.Scale);
            digits = Math.Max(digits, Math.Truncate(Math.Abs(d)).ToString(Inv).Length);
        }
        return Math.Max(0, Math.Min(scale, 28 - digits));
    }

    void WriteValue(Kind kind, int scale, object? v)
    {
        if (kind == Kind.Text)
        {
            var bytes = v is string s ? Encoding.Unicode.GetBytes(s) : null;
            if (scale >= 0) { w.Write((ushort)(bytes?.Length ?? 0xFFFF)); w.Write(bytes ?? []); return; }
            w.Write(bytes == null ? ulong.MaxValue : (ulong)bytes.Length);
            if (bytes == null) return;
            if (bytes.Length > 0) { w.Write(bytes.Length); w.Write(bytes); }
            w.Write(0);
            return;
        }
        if (v == null) { w.Write((byte)0); return; }
        switch (kind)
        {
            case Kind.Int: w.Write((byte)4); w.Write(Convert.ToInt32(v)); break;
            case Kind.Long: w.Write((byte)8); w.Write(Convert.ToInt64(v)); break;
            case Kind.Float: w.Write((byte)8); w.Write(Convert.ToDouble(v)); break;
            case Kind.Bit: w.Write((byte)1); w.Write((bool)v ? (byte)1 : (byte)0); break;
            case Kind.DateTime:
                var dt = v is DateOnly date ? date.ToDateTime(TimeOnly.MinValue) : (DateTime)v;
                if (dt.Kind == DateTimeKind.Utc) dt = dt.ToLocalTime();
                int days = (dt.Date - new DateTime(1900, 1, 1)).Days;
                long ticks = (long)Math.Round(dt.TimeOfDay.Ticks * 300.0 / TimeSpan.TicksPerSecond);
                if (ticks >= 300L * 86400) { days++; ticks = 0; }
                w.Write((byte)8);
                w.Write(days);
                w.Write((uint)ticks);
                break;
            case Kind.Decimal:
                var m = Math.Round((decimal)v, scale);
                var bits = decimal.GetBits(m);
                var magnitude = ((new BigInteger((uint)bits[2]) << 64) | (new BigInteger((uint)bits[1]) << 32) | (uint)bits[0])
                    * BigInteger.Pow(10, scale - m.Scale);
                var raw = magnitude.ToByteArray(isUnsigned: true);
                w.Write([17, (byte)(m < 0 ? 0 : 1)]);
                w.Write(raw);
                w.Write(new byte[16 - raw.Length]);
                break;
        }
    }

    static object? ReadValue(Reader r)
    {
        byte t = r.U8();
        switch (t)
        {
            case 0x1F: return null;
            case 0x30: return (int)r.U8();
            case 0x32: return r.U8() != 0 ? 1 : 0;
            case 0x34: return (int)(short)r.U16();
            case 0x38: return r.I32();
            case 0x7F: return r.I64();
            case 0x3B: return (double)BitConverter.ToSingle(r.Bytes(4));
            case 0x3E: return BitConverter.ToDouble(r.Bytes(8));
            case 0x3C: case 0x7A: return Money(r, t == 0x3C ? 8 : 4);
            case 0x3D: case 0x3A: return SqlDateTime(r, t == 0x3D ? 8 : 4);
            case 0x28: return r.U8() == 0 ? null : Date(r);
            case 0x29: case 0x2A: case 0x2B:
            {
                int scale = r.U8(), n = r.U8();
                if (n == 0) return null;
                int timeLength = n - (t == 0x29 ? 0 : 3) - (t == 0x2B ? 2 : 0);
                var raw = new byte[8];
                r.Bytes(timeLength).CopyTo(raw, 0);
                var time = TimeSpan.FromTicks(BitConverter.ToInt64(raw) * (long)Math.Pow(10, 7 - scale));
                if (t == 0x29) return time;
                var dt = Date(r) + time;
                return t == 0x2B ? dt.AddMinutes((short)r.U16()) : dt;
            }
            case 0x24: case 0x26: case 0x68: case 0x6D: case 0x6E: case 0x6F: case 0x6A: case 0x6C: case 0x37: case 0x3F:
            {
                r.U8();
                int scale = t is 0x6A or 0x6C or 0x37 or 0x3F ? r.Bytes(2)[1] : 0;
                int n = r.U8();
                if (n == 0) return null;
                switch (t)
                {
                    case 0x24: return new Guid(r.Bytes(16));
                    case 0x26: return n switch { 1 => (int)r.U8(), 2 => (int)(short)r.U16(), 4 => r.I32(), _ => (object)r.I64() };
                    case 0x68: return r.U8() != 0 ? 1 : 0;
                    case 0x6D: return n == 4 ? BitConverter.ToSingle(r.Bytes(4)) : BitConverter.ToDouble(r.Bytes(8));
                    case 0x6E: return Money(r, n);
                    case 0x6F: return SqlDateTime(r, n);
                }
                bool negative = r.U8() == 0;
                var m = new byte[16];
                r.Bytes(n - 1).CopyTo(m, 0);
                return new decimal(BitConverter.ToInt32(m, 0), BitConverter.ToInt32(m, 4), BitConverter.ToInt32(m, 8), negative, (byte)scale);
            }
            case 0xA5: case 0xA7: case 0xAD: case 0xAF: case 0xE7: case 0xEF: case 0x22: case 0x23: case 0x63:
            {
                bool isLong = t is 0x22 or 0x23 or 0x63;
                int max = isLong ? r.I32() : r.U16();
                if (t is not (0xA5 or 0xAD or 0x22)) r.Bytes(5);
                byte[]? bytes;
                if (!isLong && max == 0xFFFF) bytes = r.Plp();
                else
                {
                    int n = isLong ? r.I32() : r.U16();
                    bytes = n == -1 || (!isLong && n == 0xFFFF) ? null : r.Bytes(n);
                }
                if (bytes == null) return null;
                if (t is 0xE7 or 0xEF or 0x63) return Encoding.Unicode.GetString(bytes);
                return t is 0xA7 or 0xAF or 0x23 ? Encoding.GetEncoding(1252).GetString(bytes) : bytes;
            }
            default: throw new NotSupportedException($"Parameter type 0x{t:X2} is not supported by the SQL Server stand-in.");
        }
    }

    static decimal Money(Reader r, int n) => (n == 4 ? r.I32() : (long)r.I32() << 32 | (uint)r.I32()) / 10000m;

    static DateTime SqlDateTime(Reader r, int n) => n == 4
        ? new DateTime(1900, 1, 1).AddDays(r.U16()).AddMinutes(r.U16())
        : new DateTime(1900, 1, 1).AddDays(r.I32()).AddTicks((long)Math.Round((uint)r.I32() * (double)TimeSpan.TicksPerSecond / 300));

    static DateTime Date(Reader r)
    {
        var b = r.Bytes(3);
        return DateTime.MinValue.AddDays(b[0] | b[1] << 8 | b[2] << 16);
    }
}

sealed class Reader(byte[] data, int position)
{
    int p = position;
    public bool More => p < data.Length;
    public byte Peek => data[p];
    public byte U8() => data[p++];
    public byte[] Bytes(int n) { p += n; return data[(p - n)..p]; }
    public ushort U16() => BitConverter.ToUInt16(Bytes(2));
    public int I32() => BitConverter.ToInt32(Bytes(4));
    public long I64() => BitConverter.ToInt64(Bytes(8));
    public string Ucs(int chars) => Encoding.Unicode.GetString(Bytes(chars * 2));

    public byte[]? Plp()
    {
        if ((ulong)I64() == ulong.MaxValue) return null;
        var ms = new MemoryStream();
        for (int n; (n = I32()) != 0;) ms.Write(Bytes(n));
        return ms.ToArray();
    }
}
