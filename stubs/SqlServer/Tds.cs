// Stands in for SQL Server: the TDS wire protocol (packets, PRELOGIN, LOGIN7, tokens) as far as
// Mono's System.Data.SqlClient needs it.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Numerics;
using System.Text;

namespace SqlServerStandIn
{
    public enum SqlType { Int, BigInt, SmallInt, TinyInt, Bit, NVarChar, DateTime, Decimal, Money, Guid, VarBinary, Float, Real }

    public class Column
    {
        public string Name;
        public SqlType Type;
        public byte Precision = 18, Scale;
        public bool Max;
        public Column(string name, SqlType type, byte precision = 18, byte scale = 0) { Name = name; Type = type; Precision = precision; Scale = scale; }
    }

    public class ResultSet
    {
        public List<Column> Columns = new List<Column>();
        public List<object[]> Rows = new List<object[]>();
        public ResultSet Add(string name, SqlType type, byte precision = 18, byte scale = 0)
        {
            Columns.Add(new Column(name, type, precision, scale));
            return this;
        }
    }

    /// <summary>Error raised to the client as an ERROR token.</summary>
    public class SqlError : Exception
    {
        public int Number;
        public byte Class;
        public SqlError Next;
        public SqlError(int number, string message, byte cls = 16, SqlError next = null) : base(message) { Number = number; Class = cls; Next = next; }
    }

    /// <summary>Reads and writes TDS packets on one socket.</summary>
    public class TdsStream
    {
        private readonly Stream m_stream;
        public int PacketSize = 4096;
        public bool Reset;
        public TdsStream(Stream stream) { m_stream = stream; }

        /// <summary>Reads one message (all packets up to end-of-message); null on close.</summary>
        public byte[] ReadMessage(out byte type)
        {
            type = 0;
            var message = new MemoryStream();
            while (true)
            {
                var header = ReadExact(8);
                if (header == null) return null;
                if (message.Length == 0) Reset = (header[1] & 0x08) != 0;
                type = header[0];
                int length = (header[2] << 8) | header[3];
                var body = ReadExact(length - 8);
                if (body == null) return null;
                message.Write(body, 0, body.Length);
                if ((header[1] & 1) != 0) return message.ToArray();
            }
        }

        private byte[] ReadExact(int count)
        {
            var buffer = new byte[count];
            int read = 0;
            while (read < count)
            {
                int n = m_stream.Read(buffer, read, count - read);
                if (n <= 0) return null;
                read += n;
            }
            return buffer;
        }

        public void WriteMessage(byte type, byte[] data)
        {
            int chunk = PacketSize - 8, offset = 0;
            byte packetId = 1;
            do
            {
                int n = Math.Min(chunk, data.Length - offset);
                bool last = offset + n >= data.Length;
                var packet = new byte[n + 8];
                packet[0] = type;
                packet[1] = (byte)(last ? 1 : 0);
                packet[2] = (byte)((n + 8) >> 8);
                packet[3] = (byte)(n + 8);
                // Header bytes 4 and 5 (the SPID) and byte 7 always stay zero here, unlike SQL
                // Server, which puts the session's process ID in every packet it sends.
                packet[6] = packetId++;
                Buffer.BlockCopy(data, offset, packet, 8, n);
                m_stream.Write(packet, 0, packet.Length);
                offset += n;
            } while (offset < data.Length);
            m_stream.Flush();
        }
    }

    /// <summary>Builds a response message out of TDS tokens.</summary>
    public class TokenWriter
    {
        public const ushort DoneMore = 1, DoneError = 2, DoneCount = 0x10, DoneAttn = 0x20;
        private static readonly byte[] Collation = { 0x09, 0x04, 0xD0, 0x00, 0x34 };
        private readonly MemoryStream m_buffer = new MemoryStream();
        private readonly BinaryWriter w;
        public TokenWriter() { w = new BinaryWriter(m_buffer, Encoding.Unicode); }
        public byte[] ToArray() => m_buffer.ToArray();
        public bool Empty => m_buffer.Length == 0;

        private void BVarChar(string s)
        {
            s = s ?? "";
            w.Write((byte)s.Length);
            w.Write(Encoding.Unicode.GetBytes(s));
        }

        private void USVarChar(string s)
        {
            s = s ?? "";
            w.Write((ushort)s.Length);
            w.Write(Encoding.Unicode.GetBytes(s));
        }

        /// <summary>A token with a 2-byte length prefix, its body written by the callback.</summary>
        private void Sized(byte token, Action<BinaryWriter> body)
        {
            var ms = new MemoryStream();
            var bw = new BinaryWriter(ms, Encoding.Unicode);
            body(bw);
            w.Write(token);
            w.Write((ushort)ms.Length);
            w.Write(ms.ToArray());
        }

        public void EnvChange(byte type, string newValue, string oldValue)
        {
            Sized(0xE3, b =>
            {
                b.Write(type);
                foreach (var s in new[] { newValue, oldValue })
                {
                    b.Write((byte)s.Length);
                    b.Write(Encoding.Unicode.GetBytes(s));
                }
            });
        }

        public void EnvChangeBytes(byte type, byte[] newValue, byte[] oldValue)
        {
            Sized(0xE3, b =>
            {
                b.Write(type);
                b.Write((byte)newValue.Length); b.Write(newValue);
                b.Write((byte)oldValue.Length); b.Write(oldValue);
            });
        }

        public void Collations() => EnvChangeBytes(7, Collation, new byte[0]);

        public void LoginAck(Version version)
        {
            Sized(0xAD, b =>
            {
                b.Write((byte)1);
                b.Write(new byte[] { 0x74, 0x00, 0x00, 0x04 });
                const string name = "Microsoft SQL Server";
                b.Write((byte)name.Length);
                b.Write(Encoding.Unicode.GetBytes(name));
                b.Write((byte)version.Major);
                b.Write((byte)version.Minor);
                b.Write((byte)(version.Build >> 8));
                b.Write((byte)version.Build);
            });
        }

        public void Message(bool error, int number, byte cls, string text, string server, int line = 1)
        {
            Sized(error ? (byte)0xAA : (byte)0xAB, b =>
            {
                b.Write(number);
                b.Write((byte)1);
                b.Write(cls);
                b.Write((ushort)text.Length); b.Write(Encoding.Unicode.GetBytes(text));
                b.Write((byte)server.Length); b.Write(Encoding.Unicode.GetBytes(server));
                // The procedure name is always empty and the line number defaults to 1, unlike SQL
                // Server, which names the procedure when the message is raised inside one.
                b.Write((byte)0);
                b.Write(line);
            });
        }

        public void Done(byte token, ushort status, ushort curCmd, long rowCount)
        {
            w.Write(token);
            w.Write(status);
            w.Write(curCmd);
            w.Write(rowCount);
        }

        public void ReturnStatus(int value)
        {
            w.Write((byte)0x79);
            w.Write(value);
        }

        public void Results(ResultSet rs)
        {
            w.Write((byte)0x81);
            w.Write((ushort)rs.Columns.Count);
            foreach (var c in rs.Columns)
            {
                w.Write(0u);
                w.Write((ushort)0x09); // nullable, updatable unknown
                switch (c.Type)
                {
                    case SqlType.Int: w.Write((byte)0x26); w.Write((byte)4); break;
                    case SqlType.BigInt: w.Write((byte)0x26); w.Write((byte)8); break;
                    case SqlType.SmallInt: w.Write((byte)0x26); w.Write((byte)2); break;
                    case SqlType.TinyInt: w.Write((byte)0x26); w.Write((byte)1); break;
                    case SqlType.Bit: w.Write((byte)0x68); w.Write((byte)1); break;
                    case SqlType.Float: w.Write((byte)0x6D); w.Write((byte)8); break;
                    case SqlType.Real: w.Write((byte)0x6D); w.Write((byte)4); break;
                    case SqlType.Money: w.Write((byte)0x6E); w.Write((byte)8); break;
                    case SqlType.DateTime: w.Write((byte)0x6F); w.Write((byte)8); break;
                    case SqlType.Guid: w.Write((byte)0x24); w.Write((byte)16); break;
                    // Decimal columns always declare 17 bytes whatever their precision, unlike SQL
                    // Server, which declares 5, 9, 13 or 17 bytes depending on the precision.
                    case SqlType.Decimal: w.Write((byte)0x6A); w.Write((byte)17); w.Write(c.Precision); w.Write(c.Scale); break;
                    case SqlType.NVarChar:
                        // The length is chosen from the rows (max once any text exceeds 4000
                        // characters, else 8000 bytes) and not from the column's declared size,
                        // unlike SQL Server, which describes the column as declared.
                        c.Max = rs.Rows.Any(r => r[rs.Columns.IndexOf(c)] is string s && s.Length > 4000);
                        w.Write((byte)0xE7); w.Write(c.Max ? (ushort)0xFFFF : (ushort)8000); w.Write(Collation); break;
                    case SqlType.VarBinary:
                        c.Max = rs.Rows.Any(r => r[rs.Columns.IndexOf(c)] is byte[] s && s.Length > 8000);
                        w.Write((byte)0xA5); w.Write(c.Max ? (ushort)0xFFFF : (ushort)8000); break;
                }
                BVarChar(c.Name);
            }
            foreach (var row in rs.Rows)
            {
                w.Write((byte)0xD1);
                for (int i = 0; i < rs.Columns.Count; i++) Value(rs.Columns[i], row[i]);
            }
        }

        private void Value(Column c, object v)
        {
            if (v == null || v is DBNull)
            {
                if (c.Type == SqlType.NVarChar || c.Type == SqlType.VarBinary)
                {
                    if (c.Max) w.Write(ulong.MaxValue); else w.Write((ushort)0xFFFF);
                }
                else w.Write((byte)0);
                return;
            }
            switch (c.Type)
            {
                case SqlType.Int: w.Write((byte)4); w.Write(Convert.ToInt32(Values.ToLong(v))); break;
                case SqlType.BigInt: w.Write((byte)8); w.Write(Values.ToLong(v)); break;
                case SqlType.SmallInt: w.Write((byte)2); w.Write(Convert.ToInt16(Values.ToLong(v))); break;
                case SqlType.TinyInt: w.Write((byte)1); w.Write(Convert.ToByte(Values.ToLong(v))); break;
                case SqlType.Bit: w.Write((byte)1); w.Write((byte)(Values.ToLong(v) != 0 ? 1 : 0)); break;
                case SqlType.Float: w.Write((byte)8); w.Write(Convert.ToDouble(v, System.Globalization.CultureInfo.InvariantCulture)); break;
                case SqlType.Real: w.Write((byte)4); w.Write(Convert.ToSingle(v, System.Globalization.CultureInfo.InvariantCulture)); break;
                case SqlType.Money:
                    {
                        long m = (long)Math.Round(Values.ToDecimal(v) * 10000m);
                        w.Write((byte)8); w.Write((int)(m >> 32)); w.Write((uint)m);
                        break;
                    }
                case SqlType.DateTime:
                    {
                        var d = Values.ToDateTime(v);
                        var days = (d.Date - new DateTime(1900, 1, 1)).Days;
                        w.Write((byte)8); w.Write(days); w.Write((uint)Math.Round(d.TimeOfDay.TotalMilliseconds * 0.3));
                        break;
                    }
                case SqlType.Guid: w.Write((byte)16); w.Write(Values.ToGuid(v).ToByteArray()); break;
                case SqlType.Decimal:
                    {
                        var scaled = decimal.Round(Values.ToDecimal(v) * (decimal)Math.Pow(10, c.Scale));
                        var magnitude = BigInteger.Abs(new BigInteger(scaled)).ToByteArray();
                        var bytes = new byte[16];
                        Buffer.BlockCopy(magnitude, 0, bytes, 0, Math.Min(16, magnitude.Length));
                        w.Write((byte)17); w.Write((byte)(scaled < 0 ? 0 : 1)); w.Write(bytes);
                        break;
                    }
                case SqlType.NVarChar: Bytes(c, Encoding.Unicode.GetBytes(Values.ToText(v))); break;
                case SqlType.VarBinary: Bytes(c, v as byte[] ?? Encoding.UTF8.GetBytes(Values.ToText(v))); break;
            }
        }

        private void Bytes(Column c, byte[] data)
        {
            if (!c.Max) { w.Write((ushort)data.Length); w.Write(data); return; }
            w.Write((ulong)data.Length);
            if (data.Length > 0) { w.Write(data.Length); w.Write(data); }
            w.Write(0);
        }
    }

    /// <summary>Reads the parts of client messages: LOGIN7 fields and RPC parameter values.</summary>
    public class TdsReader
    {
        private readonly byte[] m_data;
        public int Pos;
        public TdsReader(byte[] data, int pos = 0) { m_data = data; Pos = pos; }
        public bool AtEnd => Pos >= m_data.Length;
        public byte Byte() => m_data[Pos++];
        public ushort UShort() { var v = BitConverter.ToUInt16(m_data, Pos); Pos += 2; return v; }
        public int Int() { var v = BitConverter.ToInt32(m_data, Pos); Pos += 4; return v; }
        public long Long() { var v = BitConverter.ToInt64(m_data, Pos); Pos += 8; return v; }
        public byte[] Bytes(int n) { var b = new byte[n]; Buffer.BlockCopy(m_data, Pos, b, 0, n); Pos += n; return b; }
        public string Unicode(int chars) => Encoding.Unicode.GetString(Bytes(chars * 2));
        public string BVarChar() => Unicode(Byte());
        public void SkipAllHeaders() { Pos += BitConverter.ToInt32(m_data, Pos); }

        /// <summary>A LOGIN7 string field, given its offset/length pair position in the fixed part.</summary>
        public string LoginField(int at, bool password = false)
        {
            int offset = BitConverter.ToUInt16(m_data, at), length = BitConverter.ToUInt16(m_data, at + 2);
            var bytes = new byte[length * 2];
            Buffer.BlockCopy(m_data, offset, bytes, 0, bytes.Length);
            if (password)
                for (int i = 0; i < bytes.Length; i++)
                {
                    var b = (byte)(bytes[i] ^ 0xA5);
                    bytes[i] = (byte)((b << 4) | (b >> 4));
                }
            return Encoding.Unicode.GetString(bytes);
        }

        /// <summary>Reads one TYPE_INFO followed by its value, as the client sends RPC parameters.</summary>
        public object TypedValue()
        {
            byte type = Byte();
            switch (type)
            {
                case 0x30: return (long)Byte();
                case 0x34: return (long)BitConverter.ToInt16(Bytes(2), 0);
                case 0x38: return (long)Int();
                case 0x7F: return Long();
                case 0x32: return (long)Byte();
                case 0x3E: return BitConverter.ToDouble(Bytes(8), 0);
                case 0x26: case 0x68: case 0x6D: case 0x6E: case 0x6F: case 0x24:
                    {
                        Byte();
                        int len = Byte();
                        if (len == 0) return null;
                        var b = Bytes(len);
                        switch (type)
                        {
                            case 0x26: return len == 1 ? b[0] : len == 2 ? BitConverter.ToInt16(b, 0) : len == 4 ? BitConverter.ToInt32(b, 0) : BitConverter.ToInt64(b, 0);
                            case 0x68: return (long)b[0];
                            case 0x6D: return len == 4 ? BitConverter.ToSingle(b, 0) : BitConverter.ToDouble(b, 0);
                            case 0x6E:
                                return len == 4 ? BitConverter.ToInt32(b, 0) / 10000m
                                    : (((long)BitConverter.ToInt32(b, 0) << 32) | BitConverter.ToUInt32(b, 4)) / 10000m;
                            case 0x6F:
                                {
                                    var day = new DateTime(1900, 1, 1).AddDays(len == 4 ? BitConverter.ToUInt16(b, 0) : BitConverter.ToInt32(b, 0));
                                    return len == 4 ? day.AddMinutes(BitConverter.ToUInt16(b, 2)) : day.AddMilliseconds(Math.Round(BitConverter.ToUInt32(b, 4) / 0.3));
                                }
                            default: return new Guid(b);
                        }
                    }
                case 0x6A: case 0x6C:
                    {
                        Byte(); Byte(); byte scale = Byte();
                        int len = Byte();
                        if (len == 0) return null;
                        bool positive = Byte() == 1;
                        var mag = new BigInteger(Bytes(len - 1).Concat(new byte[] { 0 }).ToArray());
                        var value = (decimal)mag / (decimal)Math.Pow(10, scale);
                        return positive ? value : -value;
                    }
                case 0x28: case 0x29: case 0x2A: case 0x2B:
                    {
                        byte scale = type == 0x28 ? (byte)0 : Byte();
                        int len = Byte();
                        if (len == 0) return null;
                        var b = Bytes(len);
                        int timeLen = type == 0x28 ? 0 : scale <= 2 ? 3 : scale <= 4 ? 4 : 5;
                        long units = 0;
                        for (int i = timeLen - 1; i >= 0; i--) units = (units << 8) | b[i];
                        int days = b[timeLen] | (b[timeLen + 1] << 8) | (b[timeLen + 2] << 16);
                        var time = TimeSpan.FromTicks(units * (long)Math.Pow(10, 7 - scale));
                        if (type == 0x29) return new DateTime(1900, 1, 1) + time;
                        var d = new DateTime(1, 1, 1).AddDays(days) + time;
                        return type == 0x2B ? d.AddMinutes(BitConverter.ToInt16(b, timeLen + 3)).ToLocalTime() : d;
                    }
                case 0xE7: case 0xEF: case 0xA7: case 0xAF: case 0xA5: case 0xAD:
                    {
                        bool text = type != 0xA5 && type != 0xAD;
                        ushort max = UShort();
                        if (text) Bytes(5);
                        byte[] data;
                        if (max == 0xFFFF)
                        {
                            long total = Long();
                            if (total == -1) return null;
                            var ms = new MemoryStream();
                            for (int chunk = Int(); chunk != 0; chunk = Int()) ms.Write(Bytes(chunk), 0, chunk);
                            data = ms.ToArray();
                        }
                        else
                        {
                            ushort len = UShort();
                            if (len == 0xFFFF) return null;
                            data = Bytes(len);
                        }
                        if (!text) return data;
                        return type == 0xE7 || type == 0xEF ? Encoding.Unicode.GetString(data) : Encoding.GetEncoding(1252).GetString(data);
                    }
                case 0x63: case 0x23: case 0x22:
                    {
                        Int();
                        if (type != 0x22) Bytes(5);
                        int ptr = Byte();
                        if (ptr == 0) return null;
                        Bytes(ptr + 8);
                        var data = Bytes(Int());
                        return type == 0x22 ? (object)data : type == 0x63 ? Encoding.Unicode.GetString(data) : Encoding.GetEncoding(1252).GetString(data);
                    }
                default:
                    throw new SqlError(8016, $"The incoming TDS RPC parameter type 0x{type:X2} is not supported by this server.");
            }
        }
    }

    /// <summary>Conversions between SQLite values, client values and TDS values.</summary>
    public static class Values
    {
        public const string DateFormat = "yyyy-MM-dd HH:mm:ss.fff";
        private static readonly System.Globalization.CultureInfo Inv = System.Globalization.CultureInfo.InvariantCulture;

        public static long ToLong(object v)
        {
            if (v is string s)
            {
                if (bool.TryParse(s, out var b)) return b ? 1 : 0;
                return (long)decimal.Parse(s, Inv);
            }
            if (v is bool x) return x ? 1 : 0;
            if (v is double d) return (long)d;
            return Convert.ToInt64(v, Inv);
        }

        public static decimal ToDecimal(object v) => v is string s ? decimal.Parse(s, System.Globalization.NumberStyles.Float, Inv) : Convert.ToDecimal(v, Inv);

        public static DateTime ToDateTime(object v)
        {
            if (v is DateTime d) return d;
            return DateTime.Parse(Convert.ToString(v, Inv), Inv);
        }

        public static Guid ToGuid(object v) => v is Guid g ? g : v is byte[] b ? new Guid(b) : Guid.Parse(Convert.ToString(v, Inv));

        public static string ToText(object v)
        {
            if (v is DateTime d) return d.ToString(DateFormat, Inv);
            if (v is byte[] b) return Encoding.UTF8.GetString(b);
            return Convert.ToString(v, Inv);
        }

        /// <summary>A client value as SQLite stores it (dates and guids as text, booleans as 0/1).</summary>
        public static object ToSqlite(object v)
        {
            switch (v)
            {
                case null: return DBNull.Value;
                case DateTime d: return d.ToString(DateFormat, Inv);
                case Guid g: return g.ToString().ToUpperInvariant();
                case bool b: return b ? 1L : 0L;
                // A decimal with a fraction is stored as a double, so digits beyond double
                // precision are lost, unlike a SQL Server decimal column, which keeps them
                // exactly.
                case decimal m: return decimal.Truncate(m) == m && Math.Abs(m) < long.MaxValue ? (object)(long)m : (double)m;
                case byte x: return (long)x;
                case short x: return (long)x;
                case int x: return (long)x;
                case float x: return (double)x;
                default: return v;
            }
        }

        /// <summary>A T-SQL type name (as declared) mapped to the TDS type it is sent as; null if unknown.</summary>
        public static Column TypeOf(string name, string declared)
        {
            var t = (declared ?? "").ToLowerInvariant();
            if (t.Length == 0) return null;
            var m = System.Text.RegularExpressions.Regex.Match(t, @"\((\d+)\s*(?:,\s*(\d+))?\)");
            if (t.StartsWith("bigint")) return new Column(name, SqlType.BigInt);
            if (t.StartsWith("smallint")) return new Column(name, SqlType.SmallInt);
            if (t.StartsWith("tinyint")) return new Column(name, SqlType.TinyInt);
            if (t.StartsWith("int")) return new Column(name, SqlType.Int);
            if (t.StartsWith("bit")) return new Column(name, SqlType.Bit);
            // Smallmoney also matches here and is sent as 8-byte money, unlike SQL Server, which
            // sends smallmoney as its own 4-byte type.
            if (t.Contains("money")) return new Column(name, SqlType.Money);
            if (t.StartsWith("decimal") || t.StartsWith("numeric"))
                return new Column(name, SqlType.Decimal, m.Success ? byte.Parse(m.Groups[1].Value) : (byte)18, m.Groups[2].Success ? byte.Parse(m.Groups[2].Value) : (byte)0);
            if (t.StartsWith("real")) return new Column(name, SqlType.Real);
            if (t.StartsWith("float") || t.StartsWith("double")) return new Column(name, SqlType.Float);
            // Rowversion goes out as varbinary, unlike SQL Server, which sends it as binary(8).
            if (t.StartsWith("timestamp") || t.StartsWith("rowversion")) return new Column(name, SqlType.VarBinary);
            // Every date or time type (date, time, smalldatetime, datetime2, datetimeoffset) is
            // sent as datetime, unlike SQL Server, which sends each as its own type, so extra
            // fractional precision and offsets do not survive.
            if (t.Contains("date") || t.StartsWith("time")) return new Column(name, SqlType.DateTime);
            if (t.StartsWith("uniqueidentifier")) return new Column(name, SqlType.Guid);
            if (t.Contains("binary") || t.StartsWith("image") || t.StartsWith("blob")) return new Column(name, SqlType.VarBinary);
            // Non-Unicode character types and xml are all sent as nvarchar, unlike SQL Server,
            // which sends varchar, char and text as non-Unicode types and xml as xml.
            if (t.Contains("char") || t.Contains("text") || t.StartsWith("sysname") || t.StartsWith("xml")) return new Column(name, SqlType.NVarChar);
            return null;
        }
    }
}
