// Stand-in for SQL Server: this file speaks TDS 7.4 to System.Data.SqlClient.
// PRELOGIN (no encryption), LOGIN7 (any user), SQL batches, RPC sp_executesql, and attention.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Sockets;
using System.Numerics;
using System.Text;
using Microsoft.Data.Sqlite;

namespace SqlServerStandIn
{
    // Builds a stream of response tokens.
    class TokenWriter
    {
        public const ushort DoneMore = 0x01, DoneError = 0x02, DoneCount = 0x10, DoneAttn = 0x20;
        public const ushort CmdSelect = 0xC1, CmdInsert = 0xC3, CmdDelete = 0xC4, CmdUpdate = 0xC5;

        // SQL_Latin1_General_CP1_CI_AS
        public static readonly byte[] Collation = { 0x09, 0x04, 0xD0, 0x00, 0x34 };

        readonly MemoryStream ms = new MemoryStream();
        long lastDone = -1;

        public byte[] ToArray() { return ms.ToArray(); }

        public void Byte(int b) { ms.WriteByte((byte)b); }
        public void UShort(int v) { Byte(v); Byte(v >> 8); }
        public void Int(int v) { UShort(v); UShort(v >> 16); }
        public void Long(long v) { Int((int)v); Int((int)(v >> 32)); }
        public void Bytes(byte[] b) { ms.Write(b, 0, b.Length); }

        public void BVarChar(string s) { Byte(s.Length); Bytes(Encoding.Unicode.GetBytes(s)); }
        public void UsVarChar(string s) { UShort(s.Length); Bytes(Encoding.Unicode.GetBytes(s)); }

        // DONE in a batch, DONEINPROC inside sp_executesql.
        public void Done(bool inProc, ushort status, ushort curCmd, long count)
        {
            Byte(inProc ? 0xFF : 0xFD);
            lastDone = ms.Position;
            UShort(status);
            UShort(curCmd);
            Long(count);
        }

        public void DoneProc(ushort status)
        {
            Byte(0xFE);
            UShort(status);
            UShort(0);
            Long(0);
        }

        // The batch's last DONE ends the response: clear its DONE_MORE bit, or add a final DONE.
        public void FinishBatch()
        {
            if (lastDone < 0) { Done(false, 0, 0, 0); return; }
            long end = ms.Position;
            ms.Position = lastDone;
            int status = ms.ReadByte() | (ms.ReadByte() << 8);
            ms.Position = lastDone;
            UShort(status & ~DoneMore);
            ms.Position = end;
        }

        public void ReturnStatus(int v) { Byte(0x79); Int(v); }

        public void Error(int number, string message, int cls)
        {
            if (message.Length > 4000) message = message.Substring(0, 4000);
            byte[] msg = Encoding.Unicode.GetBytes(message);
            byte[] server = Encoding.Unicode.GetBytes("SqlServerStandIn");
            Byte(0xAA);
            UShort(4 + 1 + 1 + 2 + msg.Length + 1 + server.Length + 1 + 4);
            Int(number);
            Byte(1);        // state
            Byte(cls);
            UShort(message.Length);
            Bytes(msg);
            Byte(server.Length / 2);
            Bytes(server);
            Byte(0);        // procedure name
            Int(1);         // line
        }

        public void EnvChange(int type, string newValue, string oldValue)
        {
            byte[] nv = Encoding.Unicode.GetBytes(newValue), ov = Encoding.Unicode.GetBytes(oldValue);
            Byte(0xE3);
            UShort(1 + 1 + nv.Length + 1 + ov.Length);
            Byte(type);
            Byte(newValue.Length); Bytes(nv);
            Byte(oldValue.Length); Bytes(ov);
        }

        public void EnvCollation()
        {
            Byte(0xE3);
            UShort(1 + 1 + Collation.Length + 1);
            Byte(7);
            Byte(Collation.Length); Bytes(Collation);
            Byte(0);
        }

        public void LoginAck()
        {
            string prog = "Microsoft SQL Server";
            Byte(0xAD);
            UShort(1 + 4 + 1 + prog.Length * 2 + 4);
            Byte(1);                                   // SQL_TSQL
            Byte(0x74); Byte(0x00); Byte(0x00); Byte(0x04);   // TDS 7.4
            BVarChar(prog);
            Byte(11); Byte(0); Byte(0x0C); Byte(0x38);        // 11.0.3128
        }

        public void ColMetadata(Column[] cols)
        {
            Byte(0x81);
            UShort(cols.Length);
            foreach (Column c in cols)
            {
                Int(0);         // user type
                // Every column is marked nullable, even one declared NOT NULL, which SQL Server
                // would mark as not nullable.
                UShort(0x0001); // nullable
                switch (c.Type)
                {
                    case CT.Int1: Byte(0x26); Byte(1); break;
                    case CT.Int2: Byte(0x26); Byte(2); break;
                    case CT.Int4: Byte(0x26); Byte(4); break;
                    case CT.Int8: Byte(0x26); Byte(8); break;
                    // Precision is always 38 whatever the column declares, where SQL Server sends
                    // the declared precision.
                    case CT.Dec: Byte(0x6A); Byte(17); Byte(38); Byte(c.Scale); break;
                    case CT.Flt: Byte(0x6D); Byte(8); break;
                    case CT.DateTime: Byte(0x6F); Byte(8); break;
                    // Strings are always nvarchar of 8000 bytes or max, not the column's declared
                    // length.
                    default: Byte(0xE7); UShort(c.Max ? 0xFFFF : 8000); Bytes(Collation); break;
                }
                BVarChar(c.Name);
            }
        }

        public void Row(Column[] cols, object[] values)
        {
            Byte(0xD1);
            for (int i = 0; i < cols.Length; i++)
            {
                object v = values[i];
                Column c = cols[i];
                if (c.Type == CT.NVarChar)
                {
                    if (c.Max)
                    {
                        if (v == null) { Long(-1); continue; }
                        byte[] b = Encoding.Unicode.GetBytes((string)v);
                        Long(b.Length);
                        if (b.Length > 0) { Int(b.Length); Bytes(b); }
                        Int(0);
                    }
                    else
                    {
                        if (v == null) { UShort(0xFFFF); continue; }
                        byte[] b = Encoding.Unicode.GetBytes((string)v);
                        UShort(b.Length);
                        Bytes(b);
                    }
                    continue;
                }
                if (v == null) { Byte(0); continue; }
                switch (c.Type)
                {
                    case CT.Int1: Byte(1); Byte((byte)v); break;
                    case CT.Int2: Byte(2); UShort((short)v); break;
                    case CT.Int4: Byte(4); Int((int)v); break;
                    case CT.Int8: Byte(8); Long((long)v); break;
                    case CT.Flt: Byte(8); Long(BitConverter.DoubleToInt64Bits((double)v)); break;
                    case CT.DateTime: Byte(8); DateTimeValue((DateTime)v); break;
                    case CT.Dec: DecimalValue((decimal)v, c.Scale); break;
                }
            }
        }

        void DateTimeValue(DateTime d)
        {
            var epoch = new DateTime(1900, 1, 1);
            int days = (int)(d.Date - epoch).TotalDays;
            long ticks = (long)Math.Round(d.TimeOfDay.Ticks / 10000.0 * 0.3);
            if (ticks >= 25920000) { days++; ticks = 0; }
            Int(days);
            Int((int)ticks);
        }

        void DecimalValue(decimal v, int scale)
        {
            int[] bits = decimal.GetBits(v);
            int sc = (bits[3] >> 16) & 0xFF;
            BigInteger m = ((BigInteger)(uint)bits[2] << 64) | ((BigInteger)(uint)bits[1] << 32) | (uint)bits[0];
            if (sc < scale) m *= BigInteger.Pow(10, scale - sc);
            else if (sc > scale) m /= BigInteger.Pow(10, sc - scale);
            byte[] mag = m.ToByteArray(true, false);
            Byte(17);
            Byte(bits[3] < 0 ? 0 : 1);
            var b = new byte[16];
            Array.Copy(mag, b, Math.Min(16, mag.Length));
            Bytes(b);
        }
    }

    // One client connection.
    class TdsSession
    {
        readonly TcpClient client;
        readonly NetworkStream net;
        int packetSize = 4096;
        byte packetId;
        SqliteConnection db;

        public TdsSession(TcpClient client)
        {
            this.client = client;
            net = client.GetStream();
        }

        public void Run()
        {
            try
            {
                while (true)
                {
                    int type, status;
                    byte[] msg = ReadMessage(out type, out status);
                    if (msg == null) break;
                    switch (type)
                    {
                        case 0x12: Prelogin(); break;
                        case 0x10: Login(msg); break;
                        case 0x01: Batch(msg); break;
                        case 0x03: Rpc(msg); break;
                        // A message is read only after the one before it has been answered, so an
                        // attention cancels nothing and just gets DONE_ATTN, where SQL Server
                        // would stop the running batch.
                        case 0x06:
                            var w = new TokenWriter();
                            w.Done(false, TokenWriter.DoneAttn, 0, 0);
                            Send(w.ToArray());
                            break;
                        // Any other message type, such as the transaction manager request that
                        // SqlConnection.BeginTransaction sends, gets an error instead of being
                        // carried out.
                        default:
                            var e = new TokenWriter();
                            e.Error(50000, "The SQL Server stand-in does not take TDS messages of type " + type + ".", 16);
                            e.Done(false, TokenWriter.DoneError, 0, 0);
                            Send(e.ToArray());
                            break;
                    }
                }
            }
            catch (IOException) { }
            catch (SocketException) { }
            catch (Exception ex) { Console.Error.WriteLine("session ended: " + ex); }
            finally
            {
                if (db != null) db.Dispose();
                client.Close();
            }
        }

        byte[] ReadMessage(out int type, out int status)
        {
            type = 0;
            status = 0;
            var body = new MemoryStream();
            var header = new byte[8];
            bool first = true;
            while (true)
            {
                if (!ReadFull(header, 8)) return null;
                if (first) { type = header[0]; status = header[1]; first = false; }
                int len = (header[2] << 8) | header[3];
                var data = new byte[Math.Max(0, len - 8)];
                if (!ReadFull(data, data.Length)) return null;
                body.Write(data, 0, data.Length);
                if ((header[1] & 0x01) != 0) return body.ToArray();
            }
        }

        bool ReadFull(byte[] buf, int count)
        {
            int off = 0;
            while (off < count)
            {
                int n = net.Read(buf, off, count - off);
                if (n <= 0) return false;
                off += n;
            }
            return true;
        }

        void Send(byte[] data, int type = 0x04)
        {
            int max = packetSize - 8;
            int off = 0;
            do
            {
                int len = Math.Min(max, data.Length - off);
                bool last = off + len >= data.Length;
                var p = new byte[len + 8];
                p[0] = (byte)type;
                p[1] = (byte)(last ? 1 : 0);
                p[2] = (byte)((len + 8) >> 8);
                p[3] = (byte)(len + 8);
                p[4] = 0; p[5] = 0x33;          // SPID
                p[6] = ++packetId;
                p[7] = 0;
                Array.Copy(data, off, p, 8, len);
                net.Write(p, 0, p.Length);
                off += len;
            } while (off < data.Length);
            net.Flush();
        }

        /// <summary>
        /// ENCRYPTION is answered NOT_SUP, so all traffic, the login included, goes unencrypted,
        /// and a client that requires encryption fails, where SQL Server would start TLS.
        /// </summary>
        void Prelogin()
        {
            // VERSION, ENCRYPTION = NOT_SUP, INSTOPT, THREADID, MARS; each option: token, offset, length.
            var opts = new List<Tuple<byte, byte[]>>
            {
                Tuple.Create((byte)0, new byte[] { 11, 0, 0x0C, 0x38, 0, 0 }),
                Tuple.Create((byte)1, new byte[] { 2 }),
                Tuple.Create((byte)2, new byte[] { 0 }),
                Tuple.Create((byte)3, new byte[0]),
                Tuple.Create((byte)4, new byte[] { 0 }),
            };
            var ms = new MemoryStream();
            int offset = opts.Count * 5 + 1;
            foreach (var o in opts)
            {
                ms.WriteByte(o.Item1);
                ms.WriteByte((byte)(offset >> 8)); ms.WriteByte((byte)offset);
                ms.WriteByte((byte)(o.Item2.Length >> 8)); ms.WriteByte((byte)o.Item2.Length);
                offset += o.Item2.Length;
            }
            ms.WriteByte(0xFF);
            foreach (var o in opts) ms.Write(o.Item2, 0, o.Item2.Length);
            Send(ms.ToArray());
        }

        void Login(byte[] msg)
        {
            int requested = BitConverter.ToInt32(msg, 8);
            string database = "master";
            int dbOff = BitConverter.ToUInt16(msg, 68), dbLen = BitConverter.ToUInt16(msg, 70);
            if (dbLen > 0 && dbOff + dbLen * 2 <= msg.Length) database = Encoding.Unicode.GetString(msg, dbOff, dbLen * 2);

            // User name and password are never read, so any login succeeds; the requested database
            // is only echoed in the ENVCHANGE, and every session works on the same SQLite file.
            db = Program.OpenDatabase();

            var w = new TokenWriter();
            w.EnvChange(1, database, "master");
            w.EnvCollation();
            w.LoginAck();
            int size = requested >= 512 && requested <= 32767 ? requested : 4096;
            w.EnvChange(4, size.ToString(), packetSize.ToString());
            w.Done(false, 0, 0, 0);
            Send(w.ToArray());
            packetSize = size;
        }

        static int SkipAllHeaders(byte[] msg)
        {
            if (msg.Length < 4) return 0;
            int total = BitConverter.ToInt32(msg, 0);
            return total >= 4 && total <= msg.Length ? total : 0;
        }

        void Batch(byte[] msg)
        {
            int off = SkipAllHeaders(msg);
            string text = Encoding.Unicode.GetString(msg, off, msg.Length - off);
            var w = new TokenWriter();
            if (Execute(text, null, w, false)) w.FinishBatch();
            else w.Done(false, TokenWriter.DoneError, 0, 0);
            Send(w.ToArray());
        }

        bool Execute(string text, Dictionary<string, object> prms, TokenWriter w, bool inProc)
        {
            try
            {
                // The first error stops the rest of the batch, and statements already run stay
                // applied, while SQL Server goes on after many statement errors, such as a key
                // violation.
                lock (Program.DbLock) new Executor(db, prms, w, inProc).RunBatch(text);
                return true;
            }
            catch (Exception ex)
            {
                Console.Error.WriteLine("error: " + ex.Message + "\n  in: " + text);
                // Every failure is error 50000 of class 16 with the exception's message, so
                // clients cannot tell errors apart by number as they can with SQL Server's own
                // numbers.
                w.Error(50000, ex.Message, 16);
                return false;
            }
        }

        void Rpc(byte[] msg)
        {
            var w = new TokenWriter();
            var r = new RpcReader(msg, SkipAllHeaders(msg));
            string proc;
            int nameLen = r.UShort();
            if (nameLen == 0xFFFF)
            {
                int id = r.UShort();
                proc = id == 10 ? "sp_executesql" : "#" + id;
            }
            else proc = r.Chars(nameLen);
            r.UShort(); // option flags

            // Only sp_executesql runs; a call to any other procedure, such as a command of type
            // StoredProcedure, gets error 2812.
            if (!proc.Equals("sp_executesql", StringComparison.OrdinalIgnoreCase))
            {
                w.Error(2812, "Could not find stored procedure '" + proc + "'.", 16);
                w.DoneProc(TokenWriter.DoneError);
                Send(w.ToArray());
                return;
            }
            string text = null;
            var prms = new Dictionary<string, object>();
            int index = 0;
            try
            {
                while (!r.End)
                {
                    string name = r.BVarChar();
                    // The status byte is ignored, so output parameters never get a value back, and
                    // the second parameter, the declaration list, is skipped, so declared types
                    // play no part.
                    r.Byte(); // status
                    object value = r.TypedValue();
                    if (index == 0) text = value as string;
                    else if (index >= 2) prms[name.ToLowerInvariant()] = value;
                    index++;
                }
            }
            catch (Exception ex) when (ex is NotSupportedException || ex is IndexOutOfRangeException || ex is ArgumentException)
            {
                w.Error(50000, ex.Message, 16);
                w.DoneProc(TokenWriter.DoneError);
                Send(w.ToArray());
                return;
            }
            if (Execute(text ?? "", prms, w, true))
            {
                w.ReturnStatus(0);
                w.DoneProc(0);
            }
            else w.DoneProc(TokenWriter.DoneError);
            Send(w.ToArray());
        }
    }

    // Reads an RPC request's parameters and turns each value into what SQLite stores.
    class RpcReader
    {
        readonly byte[] b;
        int pos;

        public RpcReader(byte[] b, int pos) { this.b = b; this.pos = pos; }

        public bool End { get { return pos >= b.Length; } }

        public int Byte() { return b[pos++]; }
        public int UShort() { int v = b[pos] | (b[pos + 1] << 8); pos += 2; return v; }
        public int Int() { int v = BitConverter.ToInt32(b, pos); pos += 4; return v; }
        public string Chars(int n) { string s = Encoding.Unicode.GetString(b, pos, n * 2); pos += n * 2; return s; }
        public string BVarChar() { return Chars(Byte()); }

        byte[] Take(int n) { var r = new byte[n]; Array.Copy(b, pos, r, 0, n); pos += n; return r; }

        // SqlClient sends each parameter as a nullable type: here int/tinyint (INTN), decimal (NUMERICN) and nvarchar.
        public object TypedValue()
        {
            // Only INTN, decimal or numeric and nvarchar are read; a bit, float, datetime,
            // uniqueidentifier or varbinary parameter raises NotSupportedException, where SQL
            // Server would take it.
            int type = Byte();
            switch (type)
            {
                case 0x26:
                {
                    Byte(); // max length
                    int len = Byte();
                    if (len == 0) return null;
                    byte[] v = Take(len);
                    if (len == 1) return (long)v[0];
                    if (len == 2) return (long)BitConverter.ToInt16(v, 0);
                    if (len == 4) return (long)BitConverter.ToInt32(v, 0);
                    return BitConverter.ToInt64(v, 0);
                }
                case 0x6A: case 0x6C:
                {
                    Byte();
                    Byte(); // precision
                    int scale = Byte();
                    int len = Byte();
                    if (len == 0) return null;
                    byte[] v = Take(len);
                    var mag = new BigInteger(v.AsSpan(1), true, false);
                    decimal d = (decimal)mag;
                    for (int i = 0; i < scale; i++) d /= 10;
                    // A decimal parameter becomes a double, so digits beyond a double's precision
                    // are lost, while SQL Server keeps the exact value.
                    return (double)(v[0] == 1 ? d : -d);
                }
                case 0xE7:
                {
                    int max = UShort();
                    Take(5); // collation
                    byte[] data;
                    if (max == 0xFFFF)
                    {
                        long total = BitConverter.ToInt64(b, pos);
                        pos += 8;
                        if (total == -1) return null;
                        var ms = new MemoryStream();
                        while (true)
                        {
                            int chunk = Int();
                            if (chunk == 0) break;
                            ms.Write(b, pos, chunk);
                            pos += chunk;
                        }
                        data = ms.ToArray();
                    }
                    else
                    {
                        int len = UShort();
                        if (len == 0xFFFF) return null;
                        data = Take(len);
                    }
                    return Encoding.Unicode.GetString(data);
                }
            }
            throw new NotSupportedException("The SQL Server stand-in does not take parameters of TDS type 0x" + type.ToString("X2") + ".");
        }
    }
}
