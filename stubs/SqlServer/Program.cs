// Stand-in for SQL Server, which these machines lack; not SQL Server itself. It listens on
// 127.0.0.1, speaks the part of TDS 7.4 that System.Data.SqlClient uses (no TLS, no login check)
// and hands the SQL, turned into SQLite's dialect by TSql, to one SQLite database file.
// Use: SqlServer PORT DATABASE-FILE [SCHEMA-FILE]; a new database file is made from the schema.
using System.Net;
using System.Net.Sockets;
using System.Text;
using Microsoft.Data.Sqlite;

namespace SqlServerStandIn;

public class Server
{
    record Procedure(List<(string Name, string Type)> Params, string Body);

    readonly string connStr;
    readonly Dictionary<string, string> tableTypes = new(StringComparer.OrdinalIgnoreCase);
    readonly Dictionary<string, Procedure> procedures = new(StringComparer.OrdinalIgnoreCase);

    public static void Main(string[] args)
    {
        var server = new Server(args[1], args.Length > 2 ? args[2] : "src/dbDernekDesktop.sql");
        Console.WriteLine($"SQL Server stand-in on 127.0.0.1,{server.Start(int.Parse(args[0]))} with {args[1]}");
        Thread.Sleep(Timeout.Infinite);
    }

    /// <summary>Opens the database file, running the schema's batches when the file is new; table
    /// types and procedures are kept here, from the schema, on every start.</summary>
    public Server(string dbFile, string schemaFile)
    {
        bool isNew = !File.Exists(dbFile) || new FileInfo(dbFile).Length == 0;
        connStr = new SqliteConnectionStringBuilder { DataSource = dbFile }.ToString();
        using var db = new SqliteConnection(connStr);
        db.Open();
        foreach (string batch in TSql.Batches(File.ReadAllText(schemaFile)))
        {
            var type = TSql.CreateType.Match(batch);
            var proc = TSql.CreateProcedure.Match(batch);
            // Table types and procedures are read from the schema file on every start and kept
            // only in memory, where SQL Server stores them in the database. Every other batch of
            // the schema runs only into a new or empty file.
            if (type.Success)
                tableTypes[type.Groups[1].Value] = type.Groups[2].Value;
            else if (proc.Success)
                procedures[proc.Groups[1].Value] = new Procedure(TSql.Parameter.Matches(proc.Groups[2].Value)
                    .Select(m => (m.Groups[1].Value, m.Groups[2].Value)).ToList(), proc.Groups[3].Value);
            else if (isNew)
                Execute(db, new Tds(), batch, new(), 0xFD);
        }
    }

    /// <summary>Listens on 127.0.0.1 (port 0: a free one) and returns the port.</summary>
    public int Start(int port)
    {
        var listener = new TcpListener(IPAddress.Loopback, port);
        listener.Start();
        new Thread(() =>
        {
            while (true)
            {
                var client = listener.AcceptTcpClient();
                new Thread(() => Serve(client)) { IsBackground = true }.Start();
            }
        }) { IsBackground = true }.Start();
        return ((IPEndPoint)listener.LocalEndpoint).Port;
    }

    void Serve(TcpClient client)
    {
        client.NoDelay = true;
        using var stream = client.GetStream();
        using var db = new SqliteConnection(connStr);
        db.Open();
        try
        {
            while (Tds.ReadMessage(stream) is (byte type, byte[] data))
            {
                var tds = new Tds();
                var r = new TdsReader(data);
                try
                {
                    // LOGIN7 is acknowledged whatever the user name and password, where SQL Server
                    // rejects a wrong login; only the database name is read from it.
                    if (type == 0x12) tds.PreLogin();
                    else if (type == 0x10) tds.LoginAck(r.DatabaseOfLogin());
                    else if (type == 0x01) { r.SkipAllHeaders(); Execute(db, tds, r.Chars((data.Length - r.Pos) / 2), new(), 0xFD); }
                    else if (type == 0x03) Rpc(db, tds, r);
                    else return;
                }
                catch (Exception e) when (e is not IOException)
                {
                    // what SQLite or this stand-in refused: the client throws it as a SqlException
                    tds = new Tds();
                    // Every failure goes back as error number 50000 with the text from SQLite or
                    // this code, not SQL Server's own number and message for the same fault.
                    tds.Fail(50000, e.Message);
                }
                tds.Send(stream);
            }
        }
        catch (IOException) { }
        finally { client.Dispose(); }
    }

    /// <summary>sp_executesql, or a procedure of the schema called by name.</summary>
    void Rpc(SqliteConnection db, Tds tds, TdsReader r)
    {
        r.SkipAllHeaders();
        int nameLength = r.U16();
        string name = nameLength == 0xFFFF ? (r.U16() == 10 ? "sp_executesql" : "?") : r.Chars(nameLength);
        r.U16();
        var values = new List<(string Name, object Value)>();
        string missing = null;
        while (r.Pos < r.Length)
        {
            string paramName = r.BChars();
            byte status = r.U8();
            var value = r.Value(r.TypeInfo());
            if ((status & 0x02) != 0) missing ??= paramName;
            values.Add((paramName, value));
        }
        name = name.Replace("[", "").Replace("]", "").Replace("dbo.", "");
        if (name == "sp_executesql")
        {
            if (missing != null)
                tds.Fail(8178, $"The parameterized query '({values[1].Value})' expects the parameter '{missing}', which was not supplied.");
            else
                Execute(db, tds, (string)values[0].Value, values.Skip(2).ToList(), 0xFF);
        }
        else if (procedures.TryGetValue(name, out var proc))
            RunProcedure(db, tds, proc, values);
        else
            tds.Fail(2812, $"Could not find stored procedure '{name}'.");
        if (tds.Error == null)
        {
            // The return status is always 0 here, where SQL Server sends the value the procedure's
            // RETURN gives.
            tds.ReturnStatus(0);
            tds.Done(0xFE, 0, 0, 0);
        }
    }

    /// <summary>Table-valued parameters become temporary tables named tvp_NAME for the body.</summary>
    void RunProcedure(SqliteConnection db, Tds tds, Procedure proc, List<(string Name, object Value)> values)
    {
        string body = proc.Body;
        var scalars = new List<(string, object)>();
        var tables = new List<string>();
        try
        {
            foreach (var (name, type) in proc.Params)
            {
                object value = values.FirstOrDefault(v => TSql.SameName(v.Name, "@" + name)).Value;
                if (!tableTypes.TryGetValue(type, out string columns))
                {
                    // A parameter the call leaves out is bound as NULL, where SQL Server uses the
                    // declared default or raises an error for a parameter that has none.
                    scalars.Add(("@" + name, value ?? DBNull.Value));
                    continue;
                }
                string table = "tvp_" + name;
                tables.Add(table);
                body = TSql.Replace(body, "@" + name + @"\b", table);
                Run(db, $"CREATE TEMP TABLE {table} ({columns})");
                foreach (object[] row in (List<object[]>)value ?? new())
                    Run(db, $"INSERT INTO {table} VALUES ({string.Join(",", row.Select((_, i) => "@c" + i))})",
                        row.Select((v, i) => ("@c" + i, v)).ToList());
            }
            Execute(db, tds, body, scalars, 0xFF);
        }
        finally
        {
            foreach (string table in tables)
                Run(db, "DROP TABLE IF EXISTS temp." + table);
        }
    }

    static void Run(SqliteConnection db, string sql, List<(string, object)> values = null)
    {
        using var cmd = Command(db, sql, values ?? new());
        cmd.ExecuteNonQuery();
    }

    static SqliteCommand Command(SqliteConnection db, string sql, List<(string Name, object Value)> values)
    {
        var cmd = db.CreateCommand();
        cmd.CommandText = sql;
        foreach (var (name, value) in values)
            cmd.Parameters.AddWithValue(TSql.ParameterName(name), value ?? DBNull.Value);
        return cmd;
    }

    /// <summary>Runs a T-SQL batch statement by statement: a result set for each that returns rows,
    /// a done token with its row count and kind for each; a failure stops it.</summary>
    static void Execute(SqliteConnection db, Tds tds, string sql, List<(string, object)> values, byte doneToken)
    {
        foreach (string statement in TSql.Statements(sql))
        {
            using var cmd = Command(db, statement, values);
            using var reader = cmd.ExecuteReader();
            if (reader.FieldCount > 0)
                tds.Done(doneToken, 0x11, 0xC1, tds.ResultSet(reader));
            else
                tds.Done(doneToken, 0x11, TSql.Kind(statement), reader.RecordsAffected);
        }
        if (doneToken == 0xFD) tds.Done(0xFD, 0, 0, 0);
    }
}

/// <summary>Reads what the client sends: packets, LOGIN7, RPC parameters and their values.</summary>
class TdsReader(byte[] data)
{
    public int Pos;
    public int Length => data.Length;

    public byte U8() => data[Pos++];
    public ushort U16() { Pos += 2; return BitConverter.ToUInt16(data, Pos - 2); }
    public uint U32() { Pos += 4; return BitConverter.ToUInt32(data, Pos - 4); }
    public ulong U64() { Pos += 8; return BitConverter.ToUInt64(data, Pos - 8); }
    public byte[] Bytes(int n) { Pos += n; return data[(Pos - n)..Pos]; }
    public string Chars(int n) => Encoding.Unicode.GetString(Bytes(n * 2));
    public string BChars() => Chars(U8());
    public void SkipAllHeaders() => Pos += (int)BitConverter.ToUInt32(data, Pos);

    /// <summary>An unsigned number of n bytes, low byte first.</summary>
    long UInt(int n)
    {
        long value = 0;
        for (int i = n - 1; i >= 0; i--) value = value * 256 + data[Pos + i];
        Pos += n;
        return value;
    }

    public string DatabaseOfLogin()
    {
        Pos = 68;
        int offset = U16(), length = U16();
        Pos = offset;
        return Chars(length);
    }

    public record Type(byte Id, int Length, byte Scale, List<Type> Columns = null);

    public Type TypeInfo()
    {
        byte id = U8();
        switch (id)
        {
            case 0x26: case 0x68: case 0x6E: // INTN BITN MONEYN
                return new(id, U8(), 0);
            case 0x28: // DATEN
                return new(id, 3, 0);
            case 0x2A: // DATETIME2N, with its scale
                return new(id, 0, U8());
            case 0xE7: case 0xEF: // NVARCHAR NCHAR, with collation
                var type = new Type(id, U16(), 0);
                Pos += 5;
                return type;
            case 0xF3: // table-valued parameter: type name, columns, optional order tokens
                BChars(); BChars(); BChars();
                var columns = new List<Type>();
                int count = U16();
                for (int i = 0; count != 0xFFFF && i < count; i++)
                {
                    U32();
                    bool isDefault = (U16() & 0x0200) != 0;
                    var column = TypeInfo();
                    BChars();
                    columns.Add(isDefault ? column with { Id = 0 } : column);
                }
                for (byte token; (token = U8()) != 0;)
                    Pos += U16() * (token == 0x10 ? 3 : 2);
                return new(id, 0, 0, columns);
            default:
                // Any parameter type outside this list fails the whole call, where SQL Server
                // accepts every TDS type.
                throw new NotSupportedException($"TDS type 0x{id:X2} is not taken by this stand-in.");
        }
    }

    public object Value(Type type)
    {
        if (type.Id == 0xF3)
        {
            var rows = new List<object[]>();
            while (U8() == 0x01)
                rows.Add(type.Columns.Where(c => c.Id != 0).Select(Value).ToArray());
            return rows;
        }
        if (type.Id is 0xE7 or 0xEF)
        {
            if (type.Length != 0xFFFF)
            {
                int n = U16();
                return n == 0xFFFF ? DBNull.Value : Encoding.Unicode.GetString(Bytes(n));
            }
            if (U64() == ulong.MaxValue) return DBNull.Value;
            var text = new MemoryStream();
            for (uint n; (n = U32()) != 0;) text.Write(Bytes((int)n));
            return Encoding.Unicode.GetString(text.ToArray());
        }
        int length = U8();
        if (length == 0) return DBNull.Value;
        switch (type.Id)
        {
            case 0x26: return length == 4 ? (int)U32() : (long)U64();
            case 0x68: return U8() != 0;
            case 0x6E: return (((long)U32() << 32) | U32()) / 10000m;
            case 0x28: return Date();
            default: // DATETIME2N: the time in units of its scale, then the date
                long units = UInt(length - 3);
                return Date().AddTicks(units * (long)Math.Pow(10, 7 - type.Scale));
        }
    }

    DateTime Date() => new DateTime(1, 1, 1).AddDays(UInt(3));
}

/// <summary>Writes the server's tokens; Send puts them in packets of the agreed size.</summary>
class Tds
{
    /// <summary>
    /// The packet size is fixed here and reported in LoginAck whatever size the client asked for in
    /// LOGIN7, where SQL Server takes the client's requested size.
    /// </summary>
    const int PacketSize = 4096;
    static readonly byte[] Collation = { 0x09, 0x04, 0xD0, 0x00, 0x34 }; // Latin1_General, case-insensitive

    readonly MemoryStream ms = new();
    readonly BinaryWriter w;
    public string Error;

    public Tds() => w = new BinaryWriter(ms, Encoding.Unicode);

    public static (byte, byte[])? ReadMessage(Stream stream)
    {
        var message = new MemoryStream();
        byte[] header = new byte[8];
        do
        {
            if (!ReadExactly(stream, header)) return null;
            byte[] body = new byte[(header[2] << 8 | header[3]) - 8];
            if (!ReadExactly(stream, body)) return null;
            message.Write(body);
        } while ((header[1] & 0x01) == 0);
        return (header[0], message.ToArray());
    }

    static bool ReadExactly(Stream stream, byte[] buffer)
    {
        try { stream.ReadExactly(buffer); return true; }
        catch (EndOfStreamException) { return false; }
    }

    public void Send(Stream stream)
    {
        byte[] data = ms.ToArray();
        int offset = 0;
        do
        {
            int n = Math.Min(PacketSize - 8, data.Length - offset);
            bool last = offset + n == data.Length;
            stream.Write(new byte[] { 0x04, (byte)(last ? 1 : 0), (byte)((n + 8) >> 8), (byte)(n + 8), 0, 0, 1, 0 });
            stream.Write(data, offset, n);
            offset += n;
        } while (offset < data.Length);
    }

    /// <summary>Version 16.0, and no encryption: the client goes on without TLS.</summary>
    public void PreLogin() => w.Write(new byte[] { 0x00, 0, 11, 0, 6, 0x01, 0, 17, 0, 1, 0xFF, 16, 0, 0x0F, 0xA0, 0, 0, 0x02 });

    public void LoginAck(string database)
    {
        EnvChange(1, database, "master");
        WithLength(0xE3, () => { w.Write((byte)7); w.Write((byte)5); w.Write(Collation); w.Write((byte)0); });
        WithLength(0xAD, () => { w.Write((byte)1); w.Write(new byte[] { 0x74, 0, 0, 0x04 }); BVarChar("SqlServer stand-in"); w.Write(new byte[] { 16, 0, 0x0F, 0xA0 }); });
        EnvChange(4, PacketSize.ToString(), PacketSize.ToString());
        Done(0xFD, 0, 0, 0);
    }

    void EnvChange(byte type, string value, string old) => WithLength(0xE3, () => { w.Write(type); BVarChar(value); BVarChar(old); });

    void BVarChar(string s) { w.Write((byte)s.Length); w.Write(Encoding.Unicode.GetBytes(s)); }

    void WithLength(byte token, Action body)
    {
        w.Write(token);
        long start = ms.Position;
        w.Write((ushort)0);
        body();
        long end = ms.Position;
        ms.Position = start;
        w.Write((ushort)(end - start - 2));
        ms.Position = end;
    }

    public void Done(byte token, ushort status, ushort command, long count)
    {
        w.Write(token); w.Write(status); w.Write(command); w.Write(count);
    }

    public void ReturnStatus(int value) { w.Write((byte)0x79); w.Write(value); }

    /// <summary>An ERROR token of severity 16, which the client throws as a SqlException.</summary>
    public void Fail(int number, string message)
    {
        Error = message;
        WithLength(0xAA, () =>
        {
            w.Write(number); w.Write((byte)1); w.Write((byte)16);
            w.Write((ushort)message.Length); w.Write(Encoding.Unicode.GetBytes(message));
            BVarChar("SqlServer"); BVarChar(""); w.Write(1);
        });
        Done(0xFD, 0x02, 0, 0);
    }

    enum Kind { Int, BigInt, Bit, Money, Date, DateTime, Text }

    /// <summary>COLMETADATA and ROW tokens; each column's type follows its declared type, or the
    /// first value of an expression. Returns the number of rows.</summary>
    public int ResultSet(SqliteDataReader reader)
    {
        var declared = Enumerable.Range(0, reader.FieldCount).Select(i => reader.GetDataTypeName(i).ToUpperInvariant()).ToArray();
        var rows = new List<object[]>();
        while (reader.Read())
        {
            var row = new object[reader.FieldCount];
            reader.GetValues(row);
            rows.Add(row);
        }
        var kinds = new Kind[declared.Length];
        w.Write((byte)0x81);
        w.Write((ushort)kinds.Length);
        for (int i = 0; i < kinds.Length; i++)
        {
            object first = rows.Select(row => row[i]).FirstOrDefault(v => v != DBNull.Value);
            kinds[i] = KindOf(declared[i] != "BLOB" ? declared[i] : first is long ? "BIGINT" : "TEXT");
            w.Write(0); w.Write((ushort)0x0001);
            byte[] typeInfo = kinds[i] switch
            {
                Kind.Int => [0x26, 4], Kind.BigInt => [0x26, 8], Kind.Bit => [0x68, 1],
                Kind.Money => [0x6E, 8], Kind.Date => [0x28], Kind.DateTime => [0x6F, 8], _ => [0xE7, 0x40, 0x1F, .. Collation],
            };
            w.Write(typeInfo);
            BVarChar(reader.GetName(i));
        }
        foreach (var row in rows)
        {
            w.Write((byte)0xD1);
            for (int i = 0; i < row.Length; i++)
                WriteValue(kinds[i], row[i]);
        }
        return rows.Count;
    }

    static Kind KindOf(string declared) =>
        declared.Contains("BIGINT") ? Kind.BigInt : declared.Contains("INT") ? Kind.Int
        : declared.Contains("BIT") ? Kind.Bit : declared.Contains("MONEY") ? Kind.Money
        : declared.Contains("DATETIME") ? Kind.DateTime : declared.Contains("DATE") ? Kind.Date : Kind.Text;

    void WriteValue(Kind kind, object value)
    {
        if (value == DBNull.Value)
        {
            if (kind == Kind.Text) w.Write((ushort)0xFFFF); else w.Write((byte)0);
            return;
        }
        var culture = System.Globalization.CultureInfo.InvariantCulture;
        switch (kind)
        {
            case Kind.Int: w.Write((byte)4); w.Write(Convert.ToInt32(value)); break;
            case Kind.BigInt: w.Write((byte)8); w.Write(Convert.ToInt64(value)); break;
            case Kind.Bit: w.Write((byte)1); w.Write((byte)(Convert.ToInt64(value) != 0 ? 1 : 0)); break;
            case Kind.Money:
                long money = (long)Math.Round(Convert.ToDecimal(value, culture) * 10000);
                w.Write((byte)8); w.Write((int)(money >> 32)); w.Write((uint)money);
                break;
            case Kind.Date:
                int days = (int)(Convert.ToDateTime(value, culture).Date - DateTime.MinValue).TotalDays;
                w.Write((byte)3); w.Write((byte)days); w.Write((byte)(days >> 8)); w.Write((byte)(days >> 16));
                break;
            case Kind.DateTime:
                var since1900 = Convert.ToDateTime(value, culture) - new DateTime(1900, 1, 1);
                w.Write((byte)8); w.Write(since1900.Days);
                w.Write((uint)Math.Round((since1900 - TimeSpan.FromDays(since1900.Days)).TotalMilliseconds * 0.3));
                break;
            default:
                byte[] text = Encoding.Unicode.GetBytes(Convert.ToString(value, culture));
                w.Write((ushort)text.Length); w.Write(text);
                break;
        }
    }
}
