// Stand-in for SQL Server, which no machine here runs: a small TDS server on 127.0.0.1 that serves
// a SQLite file through Mono.Data.Sqlite. It speaks only what SqlClient needs for ContactDB's calls:
// PRELOGIN (no encryption), LOGIN7 (any login is taken), SQL batches and sp_executesql with
// NVARCHAR or NULL parameters; results come back as BIGINT, FLOAT and NVARCHAR columns.
// Start: mono SqlServer.exe PORT DATABASE.db
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Mono.Data.Sqlite;

public class SqlServerStandIn
{
    const int PacketSize = 4096;
    static readonly byte[] Collation = { 0x09, 0x04, 0xD0, 0x00, 0x34 }; // Latin1, code page 1252
    readonly string databasePath;

    public static void Main(string[] args)
    {
        new SqlServerStandIn(int.Parse(args[0]), args[1]);
        Console.WriteLine("SQL Server stand-in on 127.0.0.1," + args[0] + " serving " + args[1]);
        Thread.Sleep(Timeout.Infinite);
    }

    public SqlServerStandIn(int port, string databasePath)
    {
        this.databasePath = databasePath;
        var listener = new TcpListener(IPAddress.Loopback, port);
        listener.Start();
        new Thread(() => { while (true) Start(listener.AcceptTcpClient()); }) { IsBackground = true }.Start();
    }

    void Start(TcpClient client)
    {
        // A client that drops its connection ends only its own thread.
        new Thread(() => { try { using (client) Serve(client.GetStream()); } catch (IOException) { } }) { IsBackground = true }.Start();
    }

    void Serve(NetworkStream stream)
    {
        using (var sqlite = new SqliteConnection("Data Source=" + databasePath))
        {
            sqlite.Open();
            byte type;
            byte[] message;
            while ((message = ReadMessage(stream, out type)) != null)
            {
                var reply = new BinaryWriter(new MemoryStream());
                if (type == 0x12) // PRELOGIN: VERSION, then ENCRYPTION = not supported
                    reply.Write(new byte[] { 0, 0, 11, 0, 6, 1, 0, 17, 0, 1, 0xFF, 11, 0, 0, 0, 0, 0, 2 });
                else if (type == 0x10) Login(reply);
                else if (type == 0x01 || type == 0x03)
                {
                    var request = new BinaryReader(new MemoryStream(message));
                    request.ReadBytes(request.ReadInt32() - 4); // ALL_HEADERS
                    using (var command = new SqliteCommand(sqlite))
                    try
                    {
                        if (type == 0x01) command.CommandText = Encoding.Unicode.GetString(request.ReadBytes(message.Length));
                        else ReadExecuteSql(request, command);
                        Execute(command, reply);
                    }
                    catch (Exception ex)
                    {
                        Token(reply, 0xAA, error =>
                        {
                            error.Write(50000); error.Write((byte)1); error.Write((byte)16);
                            error.Write((ushort)ex.Message.Length); error.Write(Encoding.Unicode.GetBytes(ex.Message));
                            error.Write((byte)0); error.Write((byte)0); error.Write(1);
                        });
                        Done(reply, 0x02, 0);
                    }
                }
                else if (type == 0x06) Done(reply, 0x20, 0); // attention
                Send(stream, ((MemoryStream)reply.BaseStream).ToArray());
            }
        }
    }

    static byte[] ReadMessage(Stream stream, out byte type)
    {
        var message = new MemoryStream();
        byte[] header;
        do
        {
            header = ReadExactly(stream, 8);
            byte[] payload = header == null ? null : ReadExactly(stream, (header[2] << 8 | header[3]) - 8);
            if (payload == null) { type = 0; return null; }
            message.Write(payload, 0, payload.Length);
        } while ((header[1] & 1) == 0);
        type = header[0];
        return message.ToArray();
    }

    static byte[] ReadExactly(Stream stream, int count)
    {
        var buffer = new byte[count];
        for (int read = 0, n; read < count; read += n)
            if ((n = stream.Read(buffer, read, count - read)) == 0) return null;
        return buffer;
    }

    static void Send(Stream stream, byte[] payload)
    {
        int offset = 0;
        do
        {
            int length = Math.Min(PacketSize - 8, payload.Length - offset);
            bool last = offset + length == payload.Length;
            stream.Write(new byte[] { 0x04, (byte)(last ? 1 : 0), (byte)((length + 8) >> 8), (byte)(length + 8), 0, 0, 1, 0 }, 0, 8);
            stream.Write(payload, offset, length);
            offset += length;
        } while (offset < payload.Length);
    }

    static void Login(BinaryWriter reply)
    {
        Token(reply, 0xE3, change => { change.Write((byte)7); change.Write((byte)5); change.Write(Collation); change.Write((byte)0); });
        Token(reply, 0xE3, change => { change.Write((byte)4); BVarChar(change, PacketSize.ToString()); BVarChar(change, PacketSize.ToString()); });
        Token(reply, 0xAD, ack =>
        {
            ack.Write((byte)1); ack.Write(new byte[] { 0x74, 0, 0, 4 }); // TDS 7.4
            BVarChar(ack, "SQL Server stand-in"); ack.Write(new byte[] { 11, 0, 0, 0 });
        });
        Done(reply, 0, 0);
    }

    // sp_executesql: @stmt, @params, then the named NVARCHAR parameters, bound by name in SQLite.
    static void ReadExecuteSql(BinaryReader request, SqliteCommand command)
    {
        if (request.ReadUInt16() != 0xFFFF || request.ReadUInt16() != 10) throw new NotSupportedException("Only sp_executesql is served.");
        request.ReadUInt16();
        var values = new List<SqliteParameter>();
        while (request.BaseStream.Position < request.BaseStream.Length)
        {
            string name = Encoding.Unicode.GetString(request.ReadBytes(request.ReadByte() * 2));
            request.ReadByte();
            if (request.ReadByte() != 0xE7) throw new NotSupportedException("Only NVARCHAR parameters are served.");
            request.ReadBytes(7);
            int length = request.ReadUInt16();
            object value = length == 0xFFFF ? (object)DBNull.Value : Encoding.Unicode.GetString(request.ReadBytes(length));
            values.Add(new SqliteParameter(name, value));
        }
        command.CommandText = (string)values[0].Value;
        for (int i = 2; i < values.Count; i++) command.Parameters.Add(values[i]);
    }

    static void Execute(SqliteCommand command, BinaryWriter reply)
    {
        using (var reader = command.ExecuteReader())
        {
            long rows = 0;
            var kinds = new TypeCode[reader.FieldCount];
            if (reader.FieldCount > 0)
            {
                reply.Write((byte)0x81);
                reply.Write((ushort)reader.FieldCount);
                for (int i = 0; i < kinds.Length; i++)
                {
                    TypeCode code = Type.GetTypeCode(reader.GetFieldType(i));
                    // Each column is sent as a nullable 8-byte integer, an 8-byte float or an
                    // 8000-byte NVARCHAR, chosen from the .NET type SQLite reports, so SqlClient
                    // fills Int64, Double and String columns where SQL Server would send the
                    // column's declared type, such as Int32 for an int column.
                    kinds[i] = code >= TypeCode.Boolean && code <= TypeCode.UInt64 ? TypeCode.Int64 : code >= TypeCode.Single && code <= TypeCode.Decimal ? TypeCode.Double : TypeCode.String;
                    reply.Write(0); reply.Write((ushort)1); // user type; nullable
                    if (kinds[i] == TypeCode.String) { reply.Write((byte)0xE7); reply.Write((ushort)8000); reply.Write(Collation); }
                    else { reply.Write(kinds[i] == TypeCode.Int64 ? (byte)0x26 : (byte)0x6D); reply.Write((byte)8); }
                    BVarChar(reply, reader.GetName(i));
                }
            }
            for (; reader.Read(); rows++)
            {
                reply.Write((byte)0xD1);
                for (int i = 0; i < kinds.Length; i++)
                {
                    if (reader.IsDBNull(i)) reply.Write(kinds[i] == TypeCode.String ? new byte[] { 0xFF, 0xFF } : new byte[] { 0 });
                    else if (kinds[i] == TypeCode.Int64) { reply.Write((byte)8); reply.Write(reader.GetInt64(i)); }
                    else if (kinds[i] == TypeCode.Double) { reply.Write((byte)8); reply.Write(reader.GetDouble(i)); }
                    else { var text = Encoding.Unicode.GetBytes(Convert.ToString(reader.GetValue(i))); reply.Write((ushort)text.Length); reply.Write(text); }
                }
            }
            Done(reply, 0x10, reader.FieldCount > 0 ? rows : reader.RecordsAffected);
        }
    }

    static void Done(BinaryWriter reply, ushort status, long rows)
    {
        reply.Write((byte)0xFD); reply.Write(status); reply.Write((ushort)0xC1); reply.Write(rows);
    }

    static void BVarChar(BinaryWriter writer, string text)
    {
        writer.Write((byte)text.Length); writer.Write(Encoding.Unicode.GetBytes(text));
    }

    // A token with a USHORT length before its body.
    static void Token(BinaryWriter reply, byte token, Action<BinaryWriter> body)
    {
        var content = new BinaryWriter(new MemoryStream());
        body(content);
        var bytes = ((MemoryStream)content.BaseStream).ToArray();
        reply.Write(token); reply.Write((ushort)bytes.Length); reply.Write(bytes);
    }
}
