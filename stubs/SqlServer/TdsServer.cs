// Stand-in for SQL Server, used because no SQL Server runs here: a small TDS 7.4 server (MS-TDS) on
// 127.0.0.1 that answers PRELOGIN (no encryption), LOGIN7, SQL batches and sp_executesql RPCs from StandInData.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace SqlServerStandIn
{
    /// <summary>
    /// Listens on 127.0.0.1:port and serves each connection in a background thread.
    /// </summary>
    public class TdsServer
    {
        private const byte PreLogin = 0x12, Login7 = 0x10, SqlBatch = 0x01, Rpc = 0x03, Attention = 0x06, Reply = 0x04;
        private const ushort DoneMore = 0x01, DoneError = 0x02, DoneCount = 0x10, DoneAttention = 0x20;
        private const byte Done = 0xFD, DoneProc = 0xFE, DoneInProc = 0xFF;

        private readonly StandInData data;
        private readonly int port;
        private readonly List<TcpClient> clients = new List<TcpClient>();
        private TcpListener listener;
        private int nextSpid = 51;

        public TdsServer(string dataFile, int port)
        {
            data = new StandInData(dataFile);
            this.port = port;
        }

        /// <summary>
        /// Where to write one line per login and statement (none when null).
        /// </summary>
        public TextWriter Log { get; set; }

        public int Port => port;

        /// <summary>
        /// Starts listening; returns once the port is open.
        /// </summary>
        public void Start()
        {
            // Only the loopback address is bound, so unlike a SQL Server instance this cannot be
            // reached from other machines.
            listener = new TcpListener(IPAddress.Loopback, port);
            listener.Server.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReuseAddress, true);
            listener.Start();
            new Thread(AcceptLoop) { IsBackground = true, Name = "TdsServer accept" }.Start();
        }

        /// <summary>
        /// Stops listening and closes the open connections.
        /// </summary>
        public void Stop()
        {
            listener?.Stop();
            lock (clients)
            {
                clients.ForEach(c => c.Close());
                clients.Clear();
            }
        }

        private void AcceptLoop()
        {
            while (true)
            {
                TcpClient client;
                try
                {
                    client = listener.AcceptTcpClient();
                }
                catch (Exception)
                {
                    return;
                }
                lock (clients)
                {
                    clients.Add(client);
                }
                new Thread(() => Serve(client)) { IsBackground = true, Name = "TdsServer connection" }.Start();
            }
        }

        private void Serve(TcpClient client)
        {
            int spid = Interlocked.Increment(ref nextSpid);
            int packetSize = 4096;
            Session session = null;
            try
            {
                Stream stream = client.GetStream();
                while (true)
                {
                    int type = ReadMessage(stream, out byte[] payload, out bool reset);
                    if (type < 0)
                    {
                        return;
                    }
                    var tokens = new Tokens();
                    if (type == PreLogin)
                    {
                        Send(stream, PreLoginReply(), packetSize, spid);
                        continue;
                    }
                    if (type == Login7)
                    {
                        session = HandleLogin(payload, tokens, ref packetSize);
                        Send(stream, tokens.ToArray(), packetSize, spid);
                        if (session == null)
                        {
                            return;
                        }
                        continue;
                    }
                    if (session == null)
                    {
                        return;
                    }
                    if (reset)
                    {
                        // A reset connection only returns to the login database here, while SQL
                        // Server also clears temporary tables, SET options and other session
                        // state.
                        session.Database = session.LoginDatabase;
                        tokens.EnvChange(18, "", "");
                    }
                    if (type == SqlBatch)
                    {
                        string sql = Encoding.Unicode.GetString(payload, BitConverter.ToInt32(payload, 0), payload.Length - BitConverter.ToInt32(payload, 0));
                        Run(session, sql, new Dictionary<string, string>(), tokens, false);
                    }
                    else if (type == Rpc)
                    {
                        HandleRpc(session, payload, tokens);
                    }
                    else if (type == Attention)
                    {
                        tokens.Done(Done, DoneAttention, 0, 0);
                    }
                    else
                    {
                        tokens.Error(new SqlError(50000, 16, $"TDS message type 0x{type:X2} not supported by the SQL Server stand-in."));
                        tokens.Done(Done, DoneError, 0, 0);
                    }
                    Send(stream, tokens.ToArray(), packetSize, spid);
                }
            }
            catch (Exception e) when (e is IOException || e is SocketException || e is ObjectDisposedException)
            {
                // The client went away or the server stops.
            }
            finally
            {
                lock (clients)
                {
                    clients.Remove(client);
                }
                client.Close();
            }
        }

        /// <summary>
        /// Checks LOGIN7 and writes LOGINACK and ENVCHANGEs, or the login errors; null when the login failed.
        /// </summary>
        private Session HandleLogin(byte[] login, Tokens tokens, ref int packetSize)
        {
            // Only the user, password, database and packet size fields of LOGIN7 are read; the
            // option flags and the Windows-integrated (SSPI) login data are not read.
            string Field(int at) => Encoding.Unicode.GetString(login, BitConverter.ToUInt16(login, at), BitConverter.ToUInt16(login, at + 2) * 2);
            string user = Field(40);
            var password = new byte[BitConverter.ToUInt16(login, 46) * 2];
            for (int i = 0; i < password.Length; i++)
            {
                int b = login[BitConverter.ToUInt16(login, 44) + i] ^ 0xA5;
                password[i] = (byte)(((b << 4) | (b >> 4)) & 0xFF);
            }
            string database = Field(68);
            try
            {
                Session session = data.Login(user, Encoding.Unicode.GetString(password), database);
                Log?.WriteLine($"login {user} database {session.Database} (TDS version 0x{BitConverter.ToUInt32(login, 4):X8})");
                packetSize = Math.Max(512, Math.Min(32767, BitConverter.ToInt32(login, 8)));
                tokens.EnvChange(1, session.Database, "master");
                tokens.EnvChangeCollation();
                // LOGINACK always reports TDS 7.4, whatever version the client asked for.
                tokens.LoginAck(data.ProductVersion);
                tokens.EnvChange(4, packetSize.ToString(), "4096");
                tokens.Done(Done, 0, 0, 0);
                return session;
            }
            catch (SqlError e)
            {
                Log?.WriteLine($"login {user} database {database}: {e.Message}");
                tokens.Error(e);
                if (e.Number != 18456)
                {
                    tokens.Error(new SqlError(18456, 14, $"Login failed for user '{user}'."));
                }
                tokens.Done(Done, DoneError, 0, 0);
                return null;
            }
        }

        /// <summary>
        /// Runs an RPC request; only sp_executesql (procedure id 10) is known.
        /// </summary>
        private void HandleRpc(Session session, byte[] rpc, Tokens tokens)
        {
            int pos = BitConverter.ToInt32(rpc, 0);
            int nameLength = BitConverter.ToUInt16(rpc, pos);
            pos += 2;
            string procedure = nameLength == 0xFFFF ? "#" + BitConverter.ToUInt16(rpc, pos) : Encoding.Unicode.GetString(rpc, pos, nameLength * 2);
            pos += nameLength == 0xFFFF ? 4 : nameLength * 2 + 2;
            var values = new List<KeyValuePair<string, string>>();
            try
            {
                while (pos < rpc.Length && rpc[pos] < 0x80)
                {
                    string name = Encoding.Unicode.GetString(rpc, pos + 1, rpc[pos] * 2);
                    pos += rpc[pos] * 2 + 2; // name and status flags
                    values.Add(new KeyValuePair<string, string>(name, ReadValue(rpc, ref pos)));
                }
                // Only sp_executesql is run; any other stored procedure gets error 50000, where
                // SQL Server would execute it, and output parameters are never returned.
                if (procedure != "#10" && !procedure.Equals("sp_executesql", StringComparison.OrdinalIgnoreCase))
                {
                    throw new SqlError(50000, 16, $"Procedure {procedure} not supported by the SQL Server stand-in.");
                }
            }
            catch (SqlError e)
            {
                tokens.Error(e);
                tokens.Done(DoneProc, DoneError, 0, 0);
                return;
            }
            var parameters = values.Skip(2).ToDictionary(v => v.Key, v => v.Value, StringComparer.OrdinalIgnoreCase);
            Run(session, values[0].Value, parameters, tokens, true);
        }

        /// <summary>
        /// Runs one statement and writes its result, ending with DONE (batch) or DONEINPROC, RETURNSTATUS and DONEPROC (RPC).
        /// </summary>
        private void Run(Session session, string sql, Dictionary<string, string> parameters, Tokens tokens, bool inProc)
        {
            try
            {
                StatementResult result = data.Execute(session, sql, parameters);
                Log?.WriteLine($"{session.Login}@{session.Database}: {sql} [{string.Join(", ", parameters.Select(p => p.Key + "=" + p.Value))}] -> {result.RowCount?.ToString() ?? "no count"}");
                if (result.ColumnNames != null)
                {
                    tokens.Columns(result);
                    result.Rows.ForEach(row => tokens.Row(result, row));
                }
                ushort status = (ushort)((result.RowCount.HasValue ? DoneCount : 0) | (inProc ? DoneMore : 0));
                tokens.Done(inProc ? DoneInProc : Done, status, result.Command, result.RowCount ?? 0);
                if (inProc)
                {
                    tokens.ReturnStatus(0);
                    tokens.Done(DoneProc, 0, 0xE0, 0);
                }
            }
            catch (SqlError e)
            {
                Log?.WriteLine($"{session.Login}@{session.Database}: {sql} -> error {e.Number}: {e.Message}");
                tokens.Error(e);
                tokens.Done(inProc ? DoneProc : Done, DoneError, 0, 0);
            }
        }

        /// <summary>
        /// Reads one RPC parameter value (TYPE_INFO then data) as text; the types SqlClient uses for strings, integers and GUIDs.
        /// </summary>
        private static string ReadValue(byte[] p, ref int pos)
        {
            byte type = p[pos++];
            int length;
            switch (type)
            {
                case 0x30: case 0x32: case 0x34: case 0x38: case 0x7F: // INT1, BIT, INT2, INT4, INT8
                    length = type == 0x30 || type == 0x32 ? 1 : type == 0x34 ? 2 : type == 0x38 ? 4 : 8;
                    break;
                case 0x26: case 0x68: case 0x24: // INTN, BITN, GUID
                    pos++;
                    length = p[pos++];
                    break;
                case 0xE7: case 0xEF: case 0xA7: case 0xAF: // NVARCHAR, NCHAR, VARCHAR, CHAR
                    bool max = BitConverter.ToUInt16(p, pos) == 0xFFFF;
                    pos += 7;
                    byte[] bytes = max ? ReadPlp(p, ref pos) : ReadBytes(p, ref pos, 2);
                    return bytes == null ? null : type >= 0xE7 ? Encoding.Unicode.GetString(bytes) : Encoding.GetEncoding(28591).GetString(bytes);
                case 0x63: // NTEXT
                    pos += 9;
                    byte[] text = ReadBytes(p, ref pos, 4);
                    return text == null ? null : Encoding.Unicode.GetString(text);
                default:
                    throw new SqlError(50000, 16, $"Parameter type 0x{type:X2} not supported by the SQL Server stand-in.");
            }
            if (length == 0)
            {
                return null;
            }
            pos += length;
            if (type == 0x24)
            {
                return new Guid(p.Skip(pos - length).Take(16).ToArray()).ToString();
            }
            long value = 0;
            for (int i = length - 1; i >= 0; i--)
            {
                value = (value << 8) | p[pos - length + i];
            }
            return (length == 4 ? (int)value : length == 2 ? (short)value : value).ToString();
        }

        /// <summary>
        /// Reads a length-prefixed byte string (prefix of 2 or 4 bytes, all bits set for NULL).
        /// </summary>
        private static byte[] ReadBytes(byte[] p, ref int pos, int size)
        {
            long length = size == 2 ? BitConverter.ToUInt16(p, pos) : BitConverter.ToUInt32(p, pos);
            pos += size;
            if (length == (size == 2 ? 0xFFFF : 0xFFFFFFFF))
            {
                return null;
            }
            pos += (int)length;
            return p.Skip(pos - (int)length).Take((int)length).ToArray();
        }

        /// <summary>
        /// Reads a partially length-prefixed value (8-byte total length, then chunks of 4-byte length up to a 0 chunk).
        /// </summary>
        private static byte[] ReadPlp(byte[] p, ref int pos)
        {
            ulong total = BitConverter.ToUInt64(p, pos);
            pos += 8;
            if (total == ulong.MaxValue)
            {
                return null;
            }
            var bytes = new MemoryStream();
            for (int chunk; (chunk = BitConverter.ToInt32(p, pos)) != 0; pos += chunk)
            {
                pos += 4;
                bytes.Write(p, pos, chunk);
            }
            pos += 4;
            return bytes.ToArray();
        }

        /// <summary>
        /// The PRELOGIN answer: VERSION, ENCRYPTION = ENCRYPT_NOT_SUP, INSTOPT, MARS off.
        /// </summary>
        private byte[] PreLoginReply()
        {
            // ENCRYPTION is always answered with ENCRYPT_NOT_SUP, so no TLS is set up and a client
            // that requires encryption cannot go on, where SQL Server would negotiate it.
            Version v = Version.Parse(data.ProductVersion);
            return new byte[]
            {
                0, 0, 21, 0, 6, 1, 0, 27, 0, 1, 2, 0, 28, 0, 1, 4, 0, 29, 0, 1, 0xFF,
                (byte)v.Major, (byte)v.Minor, (byte)(v.Build >> 8), (byte)v.Build, 0, 0,
                2, 0, 0,
            };
        }

        /// <summary>
        /// Reads one message (its packets up to end-of-message); returns its type, or -1 when the client closed.
        /// </summary>
        private static int ReadMessage(Stream stream, out byte[] payload, out bool reset)
        {
            var body = new MemoryStream();
            var header = new byte[8];
            int type = -1;
            reset = false;
            payload = null;
            do
            {
                if (!ReadExactly(stream, header))
                {
                    return -1;
                }
                if (type < 0)
                {
                    type = header[0];
                    reset = (header[1] & 0x18) != 0;
                }
                var chunk = new byte[((header[2] << 8) | header[3]) - 8];
                if (!ReadExactly(stream, chunk))
                {
                    return -1;
                }
                body.Write(chunk, 0, chunk.Length);
            }
            while ((header[1] & 0x01) == 0);
            payload = body.ToArray();
            return type;
        }

        private static bool ReadExactly(Stream stream, byte[] buffer)
        {
            for (int read = 0, n; read < buffer.Length; read += n)
            {
                if ((n = stream.Read(buffer, read, buffer.Length - read)) == 0)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Sends a reply message split into packets of at most packetSize bytes.
        /// </summary>
        private static void Send(Stream stream, byte[] payload, int packetSize, int spid)
        {
            int offset = 0;
            byte packetId = 1;
            do
            {
                int n = Math.Min(packetSize - 8, payload.Length - offset);
                var packet = new byte[n + 8];
                packet[0] = Reply;
                packet[1] = (byte)(offset + n == payload.Length ? 1 : 0);
                packet[2] = (byte)((n + 8) >> 8);
                packet[3] = (byte)(n + 8);
                packet[4] = (byte)(spid >> 8);
                packet[5] = (byte)spid;
                packet[6] = packetId++;
                Buffer.BlockCopy(payload, offset, packet, 8, n);
                stream.Write(packet, 0, packet.Length);
                offset += n;
            }
            while (offset < payload.Length);
        }

        /// <summary>
        /// Writes TDS tokens (little-endian) into a reply.
        /// </summary>
        private class Tokens
        {
            private static readonly byte[] Collation = { 0x09, 0x04, 0xD0, 0x00, 0x34 }; // SQL_Latin1_General_CP1_CI_AS
            private readonly MemoryStream buffer = new MemoryStream();
            private readonly BinaryWriter w;

            public Tokens()
            {
                w = new BinaryWriter(buffer);
            }

            public byte[] ToArray() => buffer.ToArray();

            public void EnvChange(byte type, string newValue, string oldValue)
            {
                Token(0xE3, t => { t.Write(type); BVarChar(t, newValue); BVarChar(t, oldValue); });
            }

            public void EnvChangeCollation()
            {
                Token(0xE3, t => { t.Write((byte)7); t.Write((byte)Collation.Length); t.Write(Collation); t.Write((byte)0); });
            }

            public void LoginAck(string productVersion)
            {
                Version v = Version.Parse(productVersion);
                Token(0xAD, t =>
                {
                    t.Write(new byte[] { 1, 0x74, 0, 0, 4 });
                    BVarChar(t, "Microsoft SQL Server");
                    t.Write(new[] { (byte)v.Major, (byte)v.Minor, (byte)(v.Build >> 8), (byte)v.Build });
                });
            }

            public void Error(SqlError e)
            {
                Token(0xAA, t =>
                {
                    t.Write(e.Number);
                    // The state is always 1, the line number always 1 and the procedure name
                    // empty, whatever statement failed.
                    t.Write((byte)1);
                    t.Write(e.Severity);
                    t.Write((ushort)e.Message.Length);
                    t.Write(Encoding.Unicode.GetBytes(e.Message));
                    BVarChar(t, Environment.MachineName);
                    BVarChar(t, "");
                    t.Write(1);
                });
            }

            public void Columns(StatementResult result)
            {
                w.Write((byte)0x81);
                w.Write((ushort)result.ColumnNames.Length);
                for (int i = 0; i < result.ColumnNames.Length; i++)
                {
                    // Columns report only nullable INTN or NVARCHAR(4000) with user type 0,
                    // whatever the stored data looks like.
                    w.Write(0u);
                    w.Write((ushort)0x0001); // nullable
                    if (result.IntColumns[i])
                    {
                        w.Write(new byte[] { 0x26, 4 }); // INTN(4)
                    }
                    else
                    {
                        w.Write((byte)0xE7); // NVARCHAR(4000)
                        w.Write((ushort)8000);
                        w.Write(Collation);
                    }
                    BVarChar(w, result.ColumnNames[i]);
                }
            }

            public void Row(StatementResult result, object[] row)
            {
                w.Write((byte)0xD1);
                for (int i = 0; i < row.Length; i++)
                {
                    if (result.IntColumns[i])
                    {
                        w.Write((byte)(row[i] == null ? 0 : 4));
                        if (row[i] != null)
                        {
                            w.Write((int)row[i]);
                        }
                    }
                    else if (row[i] == null)
                    {
                        w.Write((ushort)0xFFFF);
                    }
                    else
                    {
                        byte[] text = Encoding.Unicode.GetBytes((string)row[i]);
                        w.Write((ushort)text.Length);
                        w.Write(text);
                    }
                }
            }

            public void ReturnStatus(int value)
            {
                w.Write((byte)0x79);
                w.Write(value);
            }

            public void Done(byte token, ushort status, ushort command, long rowCount)
            {
                w.Write(token);
                w.Write(status);
                w.Write(command);
                w.Write(rowCount);
            }

            private void Token(byte type, Action<BinaryWriter> body)
            {
                var part = new MemoryStream();
                body(new BinaryWriter(part));
                w.Write(type);
                w.Write((ushort)part.Length);
                w.Write(part.ToArray());
            }

            private static void BVarChar(BinaryWriter t, string s)
            {
                t.Write((byte)s.Length);
                t.Write(Encoding.Unicode.GetBytes(s));
            }
        }
    }
}
