// Stand-in for SQL Server: one client connection. Speaks the TDS 7.4 messages that SqlClient sends
// (PRELOGIN, LOGIN7, SQL batch, RPC, attention) and answers with the token stream it reads
// (LOGINACK, ENVCHANGE, COLMETADATA, ROW, DONE*, RETURNSTATUS, RETURNVALUE, ERROR), running the
// statements on one MariaDB connection of its own.
using System.Collections.Concurrent;
using System.Globalization;
using System.Numerics;
using System.Net.Sockets;
using System.Text;
using MySqlConnector;

sealed class Session(TcpClient client, string cs, int spid)
{
    // Chinese_PRC_CI_AS: the code page (936) SqlClient uses for varchar parameters.
    static readonly byte[] Collation = { 0x04, 0x08, 0xD0, 0x00, 0x00 };
    static readonly Encoding Ansi = Encoding.GetEncoding(936);
    static readonly ConcurrentDictionary<string, List<(string Name, string Mode)>> Procs = new();
    const string SqlMode = "NO_BACKSLASH_ESCAPES,NO_ENGINE_SUBSTITUTION";

    enum Kind { Bit, Int, Dec, Flt, Date, NStr, AStr, Bin }
    // Len: bytes of the value (Int, Flt, Date) or the maximum bytes of a string (0xFFFF for MAX).
    record Col(Kind Kind, int Len, string Name = "", byte Prec = 0, byte Scale = 0);
    sealed class Param { public string Name = ""; public bool Output; public Col Type = null!; public object Value = DBNull.Value; }

    readonly NetworkStream net = client.GetStream();
    readonly MemoryStream o = new();
    readonly BlockingCollection<(byte Type, byte[] Data)> queue = new();
    volatile bool attention;
    volatile MySqlCommand? running;
    MySqlConnection? db;
    string database = "";
    int packetSize = 4096;
    byte packetId = 1;

    public void Run()
    {
        client.NoDelay = true;
        new Thread(Receive) { IsBackground = true }.Start();
        try
        {
            // The reset-connection bit that pooled connections set needs nothing here: each request
            // runs on its own, and the code opens no transactions.
            foreach (var (type, data) in queue.GetConsumingEnumerable())
            {
                switch (type)
                {
                    case 0x12: PreLogin(); break;
                    case 0x10: Login(data); break;
                    case 0x01: Batch(Encoding.Unicode.GetString(data, Headers(data), data.Length - Headers(data))); break;
                    case 0x03: Rpc(data); break;
                    case 0x06: if (attention) Send(true); break; // not yet acknowledged at the end of a request
                    default: Error(0, "Unsupported TDS message " + type, 20); Done(0xFD, 0x02, 0, 0); Send(true); break;
                }
            }
        }
        catch (Exception e) when (e is not (IOException or SocketException or ObjectDisposedException))
        {
            Console.Error.WriteLine($"[{spid}] connection dropped: {e}");
        }
        catch (Exception) { }
        finally { db?.Dispose(); client.Dispose(); }
    }

    // Reads the client's messages; an attention (cancel) stops the running statement at once.
    void Receive()
    {
        try
        {
            while (ReadMessage() is { } msg)
            {
                if (msg.Type == 0x06)
                {
                    attention = true;
                    try { running?.Cancel(); } catch (Exception) { }
                }
                queue.Add(msg);
            }
        }
        catch (Exception) { }
        queue.CompleteAdding();
    }

    // ---- packets ----

    (byte Type, byte[] Data)? ReadMessage()
    {
        var body = new MemoryStream();
        var h = new byte[8];
        while (true)
        {
            try { net.ReadExactly(h); } catch (EndOfStreamException) { return null; }
            var part = new byte[(h[2] << 8 | h[3]) - 8];
            net.ReadExactly(part);
            body.Write(part);
            if ((h[1] & 1) != 0) return (h[0], body.ToArray());
        }
    }

    // Sends the buffered tokens as packets of type 4; unless final, keeps a partial packet back.
    // A final send after an attention answers only with DONE(ATTN), which ends the request.
    void Send(bool final)
    {
        if (final && attention)
        {
            attention = false;
            o.SetLength(0);
            Done(0xFD, 0x20, 0, 0);
        }
        byte[] buf = o.GetBuffer();
        int len = (int)o.Length, pos = 0, max = packetSize - 8;
        var packets = new MemoryStream();
        while (len - pos > max || final)
        {
            int n = Math.Min(max, len - pos);
            bool last = final && pos + n == len;
            packets.Write([4, (byte)(last ? 1 : 0), (byte)((n + 8) >> 8), (byte)(n + 8), (byte)(spid >> 8), (byte)spid, packetId++, 0]);
            packets.Write(buf, pos, n);
            pos += n;
            if (last) break;
        }
        net.Write(packets.GetBuffer(), 0, (int)packets.Length);
        var rest = buf[pos..len];
        o.SetLength(0);
        o.Write(rest);
        if (final) packetId = 1;
    }

    static int Headers(byte[] d) => d.Length >= 4 && BitConverter.ToInt32(d, 0) is int n && n >= 4 && n <= d.Length ? n : 0;

    // ---- token writing ----

    void B(int v) => o.WriteByte((byte)v);
    void U16(int v) { B(v); B(v >> 8); }
    void I32(int v) => o.Write(BitConverter.GetBytes(v));
    void I64(long v) => o.Write(BitConverter.GetBytes(v));
    void BStr(string s) { B(s.Length); o.Write(Encoding.Unicode.GetBytes(s)); }
    void UStr(string s) { U16(s.Length); o.Write(Encoding.Unicode.GetBytes(s)); }

    // A token with a USHORT length after its type byte.
    void Token(int type, Action body)
    {
        B(type);
        long at = o.Position;
        U16(0);
        body();
        long end = o.Position;
        o.Position = at;
        U16((int)(end - at - 2));
        o.Position = end;
    }

    void Done(int token, int status, int cmd, long rows) { B(token); U16(status); U16(cmd); I64(rows); }

    void Error(int number, string msg, int cls = 16) => Token(0xAA, () =>
    {
        I32(number); B(1); B(cls); UStr(msg); BStr("127.0.0.1"); BStr(""); I32(1);
    });

    void EnvChange(int type, string now, string was) => Token(0xE3, () => { B(type); BStr(now); BStr(was); });

    // ---- login ----

    void PreLogin()
    {
        // VERSION 11.0, ENCRYPTION = not supported (2), INSTOPT, MARS off.
        o.Write([0, 0, 21, 0, 6, 1, 0, 27, 0, 1, 2, 0, 28, 0, 1, 4, 0, 29, 0, 1, 0xFF, 11, 0, 0, 0, 0, 0, 2, 0, 0]);
        Send(true);
    }

    void Login(byte[] d)
    {
        int Us(int p) => d[p] | d[p + 1] << 8;
        database = Encoding.Unicode.GetString(d, Us(68), Us(70) * 2);
        int size = Math.Clamp(BitConverter.ToInt32(d, 8), 512, 32767);
        try
        {
            Connect();
        }
        catch (Exception e)
        {
            Error(4060, "Cannot open database \"" + database + "\": " + e.Message, 14);
            Done(0xFD, 0x02, 0, 0);
            Send(true);
            return;
        }
        Token(0xAD, () =>
        {
            B(1); o.Write([0x74, 0, 0, 4]); BStr("SQL Server stand-in"); o.Write([11, 0, 0, 0]);
        });
        EnvChange(1, database, "master");
        Token(0xE3, () => { B(7); B(5); o.Write(Collation); B(0); });
        EnvChange(4, size.ToString(), "4096");
        Done(0xFD, 0, 0, 0);
        Send(true);
        packetSize = size;
    }

    void Connect()
    {
        var b = new MySqlConnectionStringBuilder(cs);
        if (database != "") b.Database = database;
        database = b.Database;
        db?.Dispose();
        db = new MySqlConnection(b.ConnectionString);
        db.Open();
        using var cmd = new MySqlCommand("SET SESSION sql_mode='" + SqlMode + "'", db);
        cmd.ExecuteNonQuery();
    }

    // ---- requests ----

    void Batch(string sql)
    {
        try
        {
            sql = Rewriter.Rewrite(sql);
            if (db?.State != System.Data.ConnectionState.Open) Connect();
            long rows = Execute(sql, null, false);
            // Unlike SQL Server, which ends each statement with its own DONE, a batch here ends
            // with one DONE whose count is the reader's RecordsAffected over all its statements;
            // each result set still gets its own DONE.
            Done(0xFD, rows >= 0 ? 0x10 : 0, 0xC5, Math.Max(rows, 0));
        }
        catch (Exception e) when (e is not IOException)
        {
            Report(e, sql);
            Done(0xFD, 0x02, 0, 0);
        }
        Send(true);
    }

    void Report(Exception e, string sql)
    {
        Console.Error.WriteLine($"[{spid}] {e.Message}\n    {sql.Replace("\n", " ")}");
        // Error numbers are MariaDB's, or 50000 for other failures, not SQL Server's, and these
        // errors all have class 16, so callers testing for SQL Server error numbers will not find
        // them.
        Error(e is MySqlException m ? m.Number : 50000, e.Message);
    }

    // Runs the SQL, sending every result set; returns the rows that its statements changed.
    long Execute(string sql, List<MySqlParameter>? ps, bool inProc)
    {
        using var cmd = new MySqlCommand(sql, db);
        if (ps != null) cmd.Parameters.AddRange(ps.ToArray());
        running = cmd;
        try
        {
            using var r = cmd.ExecuteReader();
            do
            {
                if (r.FieldCount == 0 || attention) continue;
                var cols = r.GetColumnSchema().Select(Map).ToArray();
                B(0x81);
                U16(cols.Length);
                // Every column is sent as nullable, with no other flags, whatever MariaDB reports
                // about it.
                foreach (var c in cols) { I32(0); U16(0x01); TypeInfo(c); BStr(c.Name); }
                long count = 0;
                while (!attention && r.Read())
                {
                    B(0xD1);
                    for (int i = 0; i < cols.Length; i++) Value(cols[i], r.GetValue(i));
                    count++;
                    if (o.Length > 32768) Send(false);
                }
                Done(inProc ? 0xFF : 0xFD, 0x11, 0xC1, count);
            } while (r.NextResult());
            return r.RecordsAffected;
        }
        finally { running = null; }
    }

    void Rpc(byte[] d)
    {
        int p = Headers(d);
        int nl = d[p] | d[p + 1] << 8;
        string name = nl == 0xFFFF ? (d[p + 2] == 10 ? "sp_executesql" : "#" + d[p + 2]) : Encoding.Unicode.GetString(d, p + 2, nl * 2);
        p += nl == 0xFFFF ? 4 : 2 + nl * 2;
        p += 2; // option flags
        try
        {
            var ps = new List<Param>();
            while (p < d.Length && d[p] != 0x80 && d[p] != 0xFF) ps.Add(ReadParam(d, ref p));
            if (db?.State != System.Data.ConnectionState.Open) Connect();
            var outs = new List<(int Ordinal, Param P, object Value)>();
            long rows;
            if (name.Equals("sp_executesql", StringComparison.OrdinalIgnoreCase))
                rows = Execute(Rewriter.Rewrite(Convert.ToString(ps[0].Value)!), ps.Skip(2).Select(x => new MySqlParameter(x.Name, x.Value)).ToList(), true);
            else
                rows = Call(name, ps, outs);
            // The return status is always 0, unlike SQL Server, which reports the value a
            // procedure returns.
            B(0x79); I32(0);
            foreach (var (ordinal, prm, value) in outs)
            {
                B(0xAC); U16(ordinal); BStr(prm.Name); B(1); I32(0); U16(0x01);
                TypeInfo(prm.Type); Value(prm.Type, value);
            }
            Done(0xFE, rows >= 0 ? 0x10 : 0, 0xE0, Math.Max(rows, 0));
        }
        catch (Exception e) when (e is not IOException)
        {
            Procs.Clear();
            Report(e, name);
            Done(0xFE, 0x02, 0xE0, 0);
        }
        Send(true);
    }

    // CALLs a MariaDB procedure with the named T-SQL parameters put in its positional order;
    // OUT/INOUT parameters go through session variables and are read back afterwards.
    long Call(string name, List<Param> ps, List<(int, Param, object)> outs)
    {
        string proc = name.Split('.')[^1].Trim('[', ']');
        var defs = Procs.GetOrAdd(database.ToLowerInvariant() + "." + proc.ToLowerInvariant(), _ =>
        {
            var list = new List<(string, string)>();
            using var cmd = new MySqlCommand("SELECT PARAMETER_NAME, PARAMETER_MODE FROM information_schema.PARAMETERS WHERE SPECIFIC_SCHEMA = DATABASE() AND SPECIFIC_NAME = @n AND ROUTINE_TYPE = 'PROCEDURE' AND ORDINAL_POSITION > 0 ORDER BY ORDINAL_POSITION", db);
            cmd.Parameters.AddWithValue("@n", proc);
            using var r = cmd.ExecuteReader();
            while (r.Read()) list.Add((r.GetString(0), r.GetString(1)));
            return list;
        });
        static string Norm(string s) => s.Trim('@', '`').ToLowerInvariant();
        var args = new List<string>();
        var sets = new List<string>();
        var vars = new Dictionary<Param, string>();
        var mps = new List<MySqlParameter>();
        for (int i = 0; i < defs.Count; i++)
        {
            string n = Norm(defs[i].Name);
            // Parameters bind by name to the procedure's definitions. A sent parameter that
            // matches no definition is dropped, and a definition with nothing sent gets NULL; SQL
            // Server refuses both unless the procedure gives a default.
            var sent = ps.FirstOrDefault(x => Norm(x.Name) is var s && (s == n || "p_" + s == n || "_" + s == n));
            mps.Add(new MySqlParameter("@p" + i, sent?.Value ?? DBNull.Value));
            if (defs[i].Mode == "IN") { args.Add("@p" + i); continue; }
            sets.Add("@_o" + i + " = @p" + i);
            args.Add("@_o" + i);
            if (sent != null) vars[sent] = "@_o" + i;
        }
        string sql = (sets.Count > 0 ? "SET " + string.Join(", ", sets) + "; " : "") + "CALL `" + proc + "`(" + string.Join(", ", args) + ")";
        long rows = Execute(sql, mps, true);
        var outParams = ps.Select((x, i) => (Ordinal: i, P: x)).Where(x => x.P.Output).ToList();
        if (outParams.Count == 0) return rows;
        var values = new Dictionary<string, object>();
        if (vars.Count > 0)
        {
            using var cmd = new MySqlCommand("SELECT " + string.Join(", ", vars.Values), db);
            using var r = cmd.ExecuteReader();
            r.Read();
            for (int i = 0; i < r.FieldCount; i++) values[vars.Values.ElementAt(i)] = r.GetValue(i);
        }
        foreach (var (ordinal, x) in outParams)
            outs.Add((ordinal, x, vars.TryGetValue(x, out var v) ? values[v] : x.Value));
        return rows;
    }

    // ---- types ----

    static Col Map(System.Data.Common.DbColumn c)
    {
        string n = c.ColumnName;
        int size = c.ColumnSize ?? 0;
        return ((c as MySqlDbColumn)?.ProviderType ?? MySqlDbType.VarChar) switch
        {
            MySqlDbType.Bool => new Col(Kind.Bit, 1, n),
            MySqlDbType.Bit when size <= 1 => new Col(Kind.Bit, 1, n),
            MySqlDbType.UByte => new Col(Kind.Int, 1, n),
            MySqlDbType.Byte or MySqlDbType.Int16 => new Col(Kind.Int, 2, n),
            MySqlDbType.UInt16 or MySqlDbType.Int24 or MySqlDbType.UInt24 or MySqlDbType.Int32 or MySqlDbType.Year => new Col(Kind.Int, 4, n),
            MySqlDbType.UInt32 or MySqlDbType.Int64 or MySqlDbType.UInt64 or MySqlDbType.Bit => new Col(Kind.Int, 8, n),
            MySqlDbType.Decimal or MySqlDbType.NewDecimal => new Col(Kind.Dec, 17, n, (byte)Math.Clamp(c.NumericPrecision ?? 18, 1, 38), (byte)Math.Min(c.NumericScale ?? 0, 28)),
            MySqlDbType.Float => new Col(Kind.Flt, 4, n),
            MySqlDbType.Double => new Col(Kind.Flt, 8, n),
            MySqlDbType.DateTime or MySqlDbType.Date or MySqlDbType.Timestamp or MySqlDbType.Newdate => new Col(Kind.Date, 8, n),
            MySqlDbType.Binary or MySqlDbType.VarBinary or MySqlDbType.TinyBlob or MySqlDbType.Blob or MySqlDbType.MediumBlob or MySqlDbType.LongBlob
                => new Col(Kind.Bin, size is > 0 and <= 8000 ? 8000 : 0xFFFF, n),
            _ => new Col(Kind.NStr, size is > 0 and <= 4000 ? 8000 : 0xFFFF, n),
        };
    }

    void TypeInfo(Col c)
    {
        switch (c.Kind)
        {
            case Kind.Bit: B(0x68); B(1); break;
            case Kind.Int: B(0x26); B(c.Len); break;
            case Kind.Dec: B(0x6A); B(17); B(c.Prec); B(c.Scale); break;
            case Kind.Flt: B(0x6D); B(c.Len); break;
            case Kind.Date: B(0x6F); B(c.Len); break;
            case Kind.NStr: B(0xE7); U16(c.Len); o.Write(Collation); break;
            case Kind.AStr: B(0xA7); U16(c.Len); o.Write(Collation); break;
            case Kind.Bin: B(0xA5); U16(c.Len); break;
        }
    }

    void Value(Col c, object v)
    {
        bool nul = v is DBNull || v == null;
        switch (c.Kind)
        {
            case Kind.Bit:
                if (nul) B(0); else { B(1); B(Convert.ToInt64(v, CultureInfo.InvariantCulture) != 0 ? 1 : 0); }
                break;
            case Kind.Int:
                if (nul) { B(0); break; }
                long l = Convert.ToInt64(v, CultureInfo.InvariantCulture);
                B(c.Len);
                o.Write(BitConverter.GetBytes(l), 0, c.Len);
                break;
            case Kind.Dec:
                if (nul) { B(0); break; }
                decimal m = Convert.ToDecimal(v, CultureInfo.InvariantCulture);
                int[] bits = decimal.GetBits(m);
                int e = bits[3] >> 16 & 0xFF;
                var big = new BigInteger((uint)bits[0]) | new BigInteger((uint)bits[1]) << 32 | new BigInteger((uint)bits[2]) << 64;
                big = c.Scale >= e ? big * BigInteger.Pow(10, c.Scale - e) : (big + 5 * BigInteger.Pow(10, e - c.Scale - 1)) / BigInteger.Pow(10, e - c.Scale);
                var mag = new byte[16];
                big.ToByteArray(true).AsSpan(0, Math.Min(16, big.GetByteCount(true))).CopyTo(mag);
                B(17); B(m < 0 ? 0 : 1); o.Write(mag);
                break;
            case Kind.Flt:
                if (nul) { B(0); break; }
                B(c.Len);
                o.Write(c.Len == 4 ? BitConverter.GetBytes(Convert.ToSingle(v, CultureInfo.InvariantCulture)) : BitConverter.GetBytes(Convert.ToDouble(v, CultureInfo.InvariantCulture)));
                break;
            case Kind.Date:
                if (nul) { B(0); break; }
                var t = v is DateTime dt ? dt : DateTime.Parse(Convert.ToString(v, CultureInfo.InvariantCulture)!, CultureInfo.InvariantCulture);
                if (t.Year < 1753) t = new DateTime(1900, 1, 1); // MariaDB's zero date; '' is 1900-01-01 in T-SQL
                int days = (t.Date - new DateTime(1900, 1, 1)).Days;
                B(c.Len);
                if (c.Len == 4) { U16(days); U16((int)t.TimeOfDay.TotalMinutes); break; }
                long ticks = (long)Math.Round(t.TimeOfDay.TotalMilliseconds * 0.3);
                if (ticks >= 300L * 86400) { days++; ticks = 0; }
                I32(days); I32((int)ticks);
                break;
            default:
                byte[]? data = nul ? null : c.Kind == Kind.Bin ? (v as byte[] ?? Encoding.UTF8.GetBytes(Convert.ToString(v, CultureInfo.InvariantCulture)!))
                    : (c.Kind == Kind.AStr ? Ansi : Encoding.Unicode).GetBytes(v is byte[] raw ? Encoding.UTF8.GetString(raw) : Convert.ToString(v, CultureInfo.InvariantCulture)!);
                if (c.Len != 0xFFFF)
                {
                    if (data == null) { U16(0xFFFF); break; }
                    int n = Math.Min(data.Length, c.Len);
                    U16(n); o.Write(data, 0, n);
                }
                else if (data == null) I64(-1);
                else
                {
                    I64(data.Length);
                    if (data.Length > 0) { I32(data.Length); o.Write(data); }
                    I32(0);
                }
                break;
        }
    }

    // Reads one RPC parameter: name, status, TYPE_INFO and value.
    static Param ReadParam(byte[] d, ref int p)
    {
        int at = p;
        int U8() => d[at++];
        int Us() { at += 2; return d[at - 2] | d[at - 1] << 8; }
        byte[] Bytes(int n) { at += n; return d[(at - n)..at]; }
        var prm = new Param();
        int nl = U8();
        prm.Name = Encoding.Unicode.GetString(Bytes(nl * 2));
        prm.Output = (U8() & 1) != 0;
        int type = U8();
        object v = DBNull.Value;
        switch (type)
        {
            case 0x26 or 0x68 or 0x6D or 0x6F:
            {
                int len = U8(), n = U8();
                var b = Bytes(n);
                prm.Type = type switch { 0x26 => new Col(Kind.Int, len), 0x68 => new Col(Kind.Bit, 1), 0x6D => new Col(Kind.Flt, len), _ => new Col(Kind.Date, len) };
                if (n == 0) break;
                v = type switch
                {
                    0x26 => n switch { 1 => (object)b[0], 2 => BitConverter.ToInt16(b), 4 => BitConverter.ToInt32(b), _ => BitConverter.ToInt64(b) },
                    0x68 => b[0] != 0,
                    0x6D => n == 4 ? BitConverter.ToSingle(b) : BitConverter.ToDouble(b),
                    _ => n == 4 ? new DateTime(1900, 1, 1).AddDays(BitConverter.ToUInt16(b)).AddMinutes(BitConverter.ToUInt16(b, 2))
                                : new DateTime(1900, 1, 1).AddDays(BitConverter.ToInt32(b)).AddMilliseconds(Math.Round(BitConverter.ToUInt32(b, 4) / 0.3)),
                };
                break;
            }
            case 0x6A or 0x6C:
            {
                U8();
                byte prec = (byte)U8(), scale = (byte)U8();
                prm.Type = new Col(Kind.Dec, 17, "", prec, scale);
                int n = U8();
                if (n == 0) break;
                int sign = U8();
                var mag = new byte[16];
                Bytes(n - 1).CopyTo(mag, 0);
                v = new decimal(BitConverter.ToInt32(mag, 0), BitConverter.ToInt32(mag, 4), BitConverter.ToInt32(mag, 8), sign == 0, scale);
                break;
            }
            case 0xA7 or 0xAF or 0xE7 or 0xEF or 0xA5 or 0xAD:
            {
                int max = Us();
                bool text = type != 0xA5 && type != 0xAD;
                if (text) at += 5;
                Kind k = !text ? Kind.Bin : type is 0xE7 or 0xEF ? Kind.NStr : Kind.AStr;
                prm.Type = new Col(k, max);
                byte[]? b;
                if (max != 0xFFFF) { int n = Us(); b = n == 0xFFFF ? null : Bytes(n); }
                else
                {
                    long total = BitConverter.ToInt64(d, at); at += 8;
                    if (total == -1) b = null;
                    else
                    {
                        var ms = new MemoryStream();
                        for (int n; (n = BitConverter.ToInt32(d, at)) != 0; at += 4 + n) ms.Write(d, at + 4, n);
                        at += 4;
                        b = ms.ToArray();
                    }
                }
                if (b != null) v = k == Kind.Bin ? b : (k == Kind.NStr ? Encoding.Unicode : Ansi).GetString(b);
                break;
            }
            case 0x23 or 0x63 or 0x22:
            {
                at += 4;
                if (type != 0x22) at += 5;
                Kind k = type == 0x22 ? Kind.Bin : type == 0x63 ? Kind.NStr : Kind.AStr;
                prm.Type = new Col(k, 0xFFFF);
                int n = BitConverter.ToInt32(d, at); at += 4;
                if (n >= 0) { var b = Bytes(n); v = k == Kind.Bin ? b : (k == Kind.NStr ? Encoding.Unicode : Ansi).GetString(b); }
                break;
            }
            default:
                // Other types, such as uniqueidentifier or money, are refused here, though SQL
                // Server accepts them.
                throw new NotSupportedException("Unsupported parameter type 0x" + type.ToString("X2") + " for " + prm.Name);
        }
        prm.Value = v;
        p = at;
        return prm;
    }
}
