// Stand-in for SQL Server, for machines that can't have it: speaks just the TDS 7.4 that the
// site's System.Data.SqlClient sends (prelogin without encryption, login, SQL batches and
// sp_executesql) on 127.0.0.1:1433, and hands every statement to an in-memory SQLite database
// through Microsoft.Data.Sqlite. It loads the scripts named on its command line at start.
// No T-SQL beyond what SQLite takes, no encryption and no check of the login.
using System.Net;
using System.Net.Sockets;
using System.Text;
using Microsoft.Data.Sqlite;

namespace SqlServerStandIn
{
    public static class Program
    {
        private static readonly SqliteConnection Db = new SqliteConnection("Data Source=:memory:");
        // SQL_Latin1_General_CP1_CI_AS, the collation of every string the stand-in sends.
        private static readonly byte[] Collation = { 0x09, 0x04, 0xD0, 0x00, 0x34 };

        public static void Main(string[] args)
        {
            Db.Open();
            foreach (string script in args)
            {
                using SqliteCommand cmd = Db.CreateCommand();
                cmd.CommandText = File.ReadAllText(script);
                cmd.ExecuteNonQuery();
            }
            TcpListener listener = new TcpListener(IPAddress.Loopback, 1433);
            listener.Start();
            Console.WriteLine("SQL Server stand-in listening on 127.0.0.1:1433");
            while (true)
            {
                TcpClient client = listener.AcceptTcpClient();
                new Thread(() => Serve(client)) { IsBackground = true }.Start();
            }
        }

        private static void Serve(TcpClient client)
        {
            using (client)
            {
                NetworkStream stream = client.GetStream();
                try
                {
                    while (true)
                    {
                        byte[] data = ReadMessage(stream, out byte type);
                        MemoryStream reply = new MemoryStream();
                        BinaryWriter w = new BinaryWriter(reply);
                        if (type == 0x12)
                        {
                            // PRELOGIN: VERSION and ENCRYPTION (not supported), so the client stays in clear text.
                            w.Write(new byte[] { 0, 0, 11, 0, 6, 1, 0, 17, 0, 1, 0xFF, 11, 0, 0, 0, 0, 0, 2 });
                        }
                        else if (type == 0x10)
                        {
                            Login(w, Encoding.Unicode.GetString(data, BitConverter.ToUInt16(data, 68), BitConverter.ToUInt16(data, 70) * 2));
                        }
                        else if (type == 0x01)
                        {
                            // SQL batch: ALL_HEADERS, then the statement in UTF-16.
                            int start = BitConverter.ToInt32(data, 0);
                            Execute(reply, w, Encoding.Unicode.GetString(data, start, data.Length - start), new List<(string, object)>());
                        }
                        else if (type == 0x03)
                        {
                            Rpc(reply, w, data);
                        }
                        else
                        {
                            // ATTENTION: acknowledged with the DONE_ATTN bit.
                            Done(w, 0x20, 0, 0);
                        }
                        Send(stream, reply.ToArray());
                    }
                }
                catch (IOException)
                {
                }
            }
        }

        // Joins the packets of one message; a pooled connection's reset flag needs nothing more.
        private static byte[] ReadMessage(Stream stream, out byte type)
        {
            MemoryStream message = new MemoryStream();
            byte[] header = new byte[8];
            do
            {
                stream.ReadExactly(header);
                byte[] body = new byte[(header[2] << 8 | header[3]) - 8];
                stream.ReadExactly(body);
                message.Write(body);
                type = header[0];
            } while ((header[1] & 1) == 0);
            return message.ToArray();
        }

        // Answers in tabular result packets of at most 4096 bytes, the least that a client takes.
        private static void Send(Stream stream, byte[] data)
        {
            int offset = 0;
            do
            {
                int length = Math.Min(4088, data.Length - offset);
                byte last = (byte)(offset + length == data.Length ? 1 : 0);
                stream.Write(new byte[] { 0x04, last, (byte)((length + 8) >> 8), (byte)(length + 8), 0, 0, 1, 0 });
                stream.Write(data, offset, length);
                offset += length;
            } while (offset < data.Length);
        }

        private static void Login(BinaryWriter w, string database)
        {
            // ENVCHANGE database, ENVCHANGE collation, LOGINACK for TDS 7.4, DONE.
            Token(w, 0xE3, Concat(new byte[] { 1 }, VarChar(database), new byte[] { 0 }));
            Token(w, 0xE3, Concat(new byte[] { 7, 5 }, Collation, new byte[] { 0 }));
            Token(w, 0xAD, Concat(new byte[] { 1, 0x74, 0, 0, 4 }, VarChar("SQL Server stand-in"), new byte[] { 11, 0, 0, 0 }));
            Done(w, 0, 0, 0);
        }

        // RPC: only sp_executesql (proc id 10): the statement, the declarations, then the parameters.
        private static void Rpc(MemoryStream reply, BinaryWriter w, byte[] data)
        {
            int pos = BitConverter.ToInt32(data, 0);
            int nameLength = BitConverter.ToUInt16(data, pos);
            int procId = nameLength == 0xFFFF ? BitConverter.ToUInt16(data, pos + 2) : 0;
            pos += 2 + (nameLength == 0xFFFF ? 2 : nameLength * 2) + 2;
            List<(string, object)> values = new List<(string, object)>();
            while (pos < data.Length)
            {
                string name = Encoding.Unicode.GetString(data, pos + 1, data[pos] * 2);
                pos += 1 + data[pos] * 2 + 1;
                byte type = data[pos++];
                object value;
                if (type == 0x26)
                {
                    // INTN: max length, length, value.
                    int length = data[pos + 1];
                    pos += 2;
                    value = length == 0 ? DBNull.Value : length == 4 ? BitConverter.ToInt32(data, pos) : BitConverter.ToInt64(data, pos);
                    pos += length;
                }
                else if (type == 0xE7)
                {
                    // NVARCHAR: max length, collation, length, UTF-16 text.
                    int length = BitConverter.ToUInt16(data, pos + 7);
                    pos += 9;
                    value = length == 0xFFFF ? DBNull.Value : Encoding.Unicode.GetString(data, pos, length);
                    pos += length == 0xFFFF ? 0 : length;
                }
                else
                {
                    Error(w, "The SQL Server stand-in takes no parameter of type 0x" + type.ToString("X2") + ".");
                    return;
                }
                values.Add((name, value));
            }
            if (procId != 10 || values.Count < 2)
            {
                Error(w, "The SQL Server stand-in runs no procedure but sp_executesql.");
                return;
            }
            Execute(reply, w, (string)values[0].Item2, values.Skip(2).ToList());
        }

        // Runs the SQL on SQLite: COLMETADATA, a ROW per row and DONE, or DONE with the rows
        // affected, or an ERROR for what SQLite refuses.
        private static void Execute(MemoryStream reply, BinaryWriter w, string sql, List<(string, object)> parameters)
        {
            lock (Db)
            {
                try
                {
                    using SqliteCommand cmd = Db.CreateCommand();
                    cmd.CommandText = sql;
                    foreach ((string name, object value) in parameters)
                    {
                        cmd.Parameters.AddWithValue(name, value);
                    }
                    using SqliteDataReader reader = cmd.ExecuteReader();
                    if (reader.FieldCount == 0)
                    {
                        Done(w, 0x10, 0, reader.RecordsAffected);
                        return;
                    }
                    bool[] isInt = new bool[reader.FieldCount];
                    w.Write((byte)0x81);
                    w.Write((ushort)reader.FieldCount);
                    for (int i = 0; i < reader.FieldCount; i++)
                    {
                        isInt[i] = reader.GetFieldType(i) == typeof(long);
                        w.Write(0);
                        w.Write((ushort)1);
                        w.Write(isInt[i] ? new byte[] { 0x26, 4 } : Concat(new byte[] { 0xE7, 0x40, 0x1F }, Collation));
                        w.Write(VarChar(reader.GetName(i)));
                    }
                    long rows = 0;
                    while (reader.Read())
                    {
                        w.Write((byte)0xD1);
                        for (int i = 0; i < reader.FieldCount; i++)
                        {
                            byte[] value = reader.IsDBNull(i) ? null
                                : isInt[i] ? BitConverter.GetBytes(reader.GetInt32(i)) : Encoding.Unicode.GetBytes(reader.GetString(i));
                            if (isInt[i])
                            {
                                w.Write((byte)(value?.Length ?? 0));
                            }
                            else
                            {
                                w.Write((ushort)(value?.Length ?? 0xFFFF));
                            }
                            w.Write(value ?? new byte[0]);
                        }
                        rows++;
                    }
                    Done(w, 0x10, 0xC1, rows);
                }
                catch (SqliteException e)
                {
                    reply.SetLength(0);
                    Error(w, e.Message);
                }
            }
        }

        // ERROR of class 16, which the client raises as a SqlException, and DONE with the error bit.
        private static void Error(BinaryWriter w, string message)
        {
            byte[] text = Encoding.Unicode.GetBytes(message);
            Token(w, 0xAA, Concat(BitConverter.GetBytes(50000), new byte[] { 1, 16 }, BitConverter.GetBytes((ushort)message.Length),
                text, VarChar("."), VarChar(""), BitConverter.GetBytes(1)));
            Done(w, 0x02, 0, 0);
        }

        private static void Done(BinaryWriter w, ushort status, ushort command, long rows)
        {
            w.Write((byte)0xFD);
            w.Write(status);
            w.Write(command);
            w.Write(rows);
        }

        private static void Token(BinaryWriter w, byte token, byte[] body)
        {
            w.Write(token);
            w.Write((ushort)body.Length);
            w.Write(body);
        }

        // B_VARCHAR: a length in characters, then UTF-16.
        private static byte[] VarChar(string text)
        {
            return Concat(new byte[] { (byte)text.Length }, Encoding.Unicode.GetBytes(text));
        }

        private static byte[] Concat(params byte[][] parts)
        {
            return parts.SelectMany(part => part).ToArray();
        }
    }
}
