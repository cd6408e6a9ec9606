// A stand-in for SQL Server, for trying and testing the program here, where SQL Server can't be had.
// It speaks the TDS 7.4 that System.Data.SqlClient uses (PRELOGIN, LOGIN7, SQLBatch) on 127.0.0.1:1433
// and hands each login and each batch on to PostgreSQL on this machine, whose information_schema
// it shows the way SQL Server shows its own: the database's own schemas, with SQL Server's type names.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using Npgsql;

// Each accepted client gets its own background thread running Session.Serve, which keeps one
// PostgreSQL connection from login until the socket closes.
var listener = new TcpListener(IPAddress.Loopback, 1433);
listener.Start();
Console.WriteLine("SQL Server stand-in listening on 127.0.0.1:1433");
while (true)
{
  var client = listener.AcceptTcpClient();
  new Thread(() => Session.Serve(client)) { IsBackground = true }.Start();
}

static class Session
{
  // SQL Server's names for the types that PostgreSQL names otherwise
  static readonly Dictionary<string, string> TypeNames = new()
  {
    ["integer"] = "int",
    ["character varying"] = "varchar",
    ["character"] = "char",
    ["timestamp without time zone"] = "datetime",
  };

  public static void Serve(TcpClient client)
  {
    NpgsqlConnection db = null;
    try
    {
      var stream = client.GetStream();
      while (true)
      {
        var (type, body) = Read(stream);
        var reply = new MemoryStream();
        var w = new BinaryWriter(reply);
        // Any request type other than prelogin, login and batch gets no reply here. An RPC call or
        // an attention signal, which SQL Server answers, goes unanswered.
        if (type == 0x12)
          w.Write(new byte[] { 0, 0, 11, 0, 6, 1, 0, 17, 0, 1, 0xFF, 0x0F, 0, 0x07, 0xD0, 0, 0, 2 });
        else if (type == 0x10)
        {
          try
          {
            db = Login(body);
            Token(w, 0xAD, t => { t.Write((byte)1); t.Write(new byte[] { 0x74, 0, 0, 4 }); BVarChar(t, "SqlServer stand-in"); t.Write(new byte[] { 0x0F, 0, 0x07, 0xD0 }); });
            Done(w, 0, 0);
          }
          catch (NpgsqlException e)
          {
            Error(w, 18456, e.Message);
            Send(stream, reply.ToArray());
            return;
          }
        }
        else if (type == 0x01)
          Batch(w, db, body);
        else
          continue;
        Send(stream, reply.ToArray());
      }
    }
    catch (IOException) { }
    finally
    {
      db?.Dispose();
      client.Dispose();
    }
  }

  // One request: its packets up to the one whose status has the end-of-message bit
  static (byte, byte[]) Read(Stream stream)
  {
    var body = new MemoryStream();
    var head = new byte[8];
    do
    {
      stream.ReadExactly(head);
      var data = new byte[(head[2] << 8 | head[3]) - 8];
      stream.ReadExactly(data);
      body.Write(data);
    } while ((head[1] & 1) == 0);
    return (head[0], body.ToArray());
  }

  static void Send(Stream stream, byte[] data)
  {
    for (int at = 0; ; at += 4088)
    {
      int n = Math.Min(4088, data.Length - at);
      bool last = at + n == data.Length;
      stream.Write(new byte[] { 4, (byte)(last ? 1 : 0), (byte)((n + 8) >> 8), (byte)(n + 8), 0, 0, 1, 0 });
      stream.Write(data, at, n);
      if (last) return;
    }
  }

  // LOGIN7: user name, password and database, checked by PostgreSQL
  static NpgsqlConnection Login(byte[] b)
  {
    string Field(int at, bool password = false)
    {
      int offset = BitConverter.ToUInt16(b, at);
      var bytes = b[offset..(offset + BitConverter.ToUInt16(b, at + 2) * 2)];
      for (int i = 0; password && i < bytes.Length; i++)
      {
        int x = bytes[i] ^ 0xA5;
        bytes[i] = (byte)(x << 4 | x >> 4);
      }
      return Encoding.Unicode.GetString(bytes);
    }
    var db = new NpgsqlConnection(new NpgsqlConnectionStringBuilder
    {
      Host = "localhost", Username = Field(40), Password = Field(44, true), Database = Field(68), Pooling = false,
    }.ConnectionString);
    db.Open();
    return db;
  }

  // SQLBatch: the SQL text after ALL_HEADERS, run on PostgreSQL; every value comes back as NVARCHAR
  static void Batch(BinaryWriter w, NpgsqlConnection db, byte[] b)
  {
    int skip = BitConverter.ToInt32(b, 0);
    var sql = Regex.Replace(Encoding.Unicode.GetString(b, skip, b.Length - skip), @"information_schema\.(tables|columns)\b",
      "(select * from information_schema.$1 where table_schema not in ('pg_catalog', 'information_schema')) $1", RegexOptions.IgnoreCase);
    try
    {
      using var reader = new NpgsqlCommand(sql, db).ExecuteReader();
      long rows = Math.Max(reader.RecordsAffected, 0);
      if (reader.FieldCount > 0)
      {
        w.Write((byte)0x81);
        w.Write((ushort)reader.FieldCount);
        for (int i = 0; i < reader.FieldCount; i++)
        {
          w.Write(0);
          w.Write((ushort)1);
          w.Write((byte)0xE7);
          w.Write((ushort)8000);
          w.Write(new byte[] { 9, 4, 0xD0, 0, 0x34 });
          BVarChar(w, reader.GetName(i));
        }
        for (rows = 0; reader.Read(); rows++)
        {
          w.Write((byte)0xD1);
          for (int i = 0; i < reader.FieldCount; i++)
          {
            if (reader.IsDBNull(i))
            {
              w.Write((ushort)0xFFFF);
              continue;
            }
            var text = Convert.ToString(reader.GetValue(i), CultureInfo.InvariantCulture);
            // Only these four PostgreSQL type names are mapped. Any other data_type value, such as
            // text or boolean, reaches the client under PostgreSQL's name, which SQL Server would
            // not report.
            if (reader.GetName(i) == "data_type" && TypeNames.TryGetValue(text, out var name))
              text = name;
            var bytes = Encoding.Unicode.GetBytes(text);
            w.Write((ushort)bytes.Length);
            w.Write(bytes);
          }
        }
      }
      Done(w, 0x10, rows);
    }
    catch (NpgsqlException e)
    {
      w.BaseStream.SetLength(0);
      // Every failed batch reports number 50000 with severity 16, whereas SQL Server reports each
      // error's own number and severity.
      Error(w, 50000, (e as PostgresException)?.MessageText ?? e.Message);
    }
  }

  static void Error(BinaryWriter w, int number, string message)
  {
    Token(w, 0xAA, t =>
    {
      t.Write(number);
      t.Write((byte)1);
      t.Write((byte)16);
      t.Write((ushort)message.Length);
      t.Write(Encoding.Unicode.GetBytes(message));
      BVarChar(t, "SqlServer stand-in");
      BVarChar(t, "");
      t.Write(0);
    });
    Done(w, 2, 0);
  }

  static void Done(BinaryWriter w, ushort status, long rows)
  {
    w.Write((byte)0xFD);
    w.Write(status);
    w.Write((ushort)0xC1);
    w.Write(rows);
  }

  // A token with a 2-byte length before its body
  static void Token(BinaryWriter w, byte token, Action<BinaryWriter> fill)
  {
    var body = new MemoryStream();
    fill(new BinaryWriter(body));
    w.Write(token);
    w.Write((ushort)body.Length);
    w.Write(body.ToArray());
  }

  static void BVarChar(BinaryWriter w, string text)
  {
    w.Write((byte)text.Length);
    w.Write(Encoding.Unicode.GetBytes(text));
  }
}
