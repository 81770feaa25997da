// Stands in for Sage 100 (Office Line), Sagede.OfficeLine.Data: the host's data access (devices,
// generic connection, commands, readers, recordsets, lookups). Everything is handed on to a real
// SqlConnection; readers hold the rows they read, so the connection is free for the next command.
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using System.Linq;
using System.Text.RegularExpressions;
using Sagede.Core.Tools;
using Sagede.OfficeLine.Data.Entities.Columns;
using Sagede.OfficeLine.Data.Schema;

namespace Sagede.OfficeLine.Data.Entities.Columns
{
    /// <summary>A decimal with its fixed number of digits after the point.</summary>
    public struct FixDigitsNumber
    {
        public decimal Value { get; }
        public FixDigitsNumber(decimal value) { Value = value; }
        public static implicit operator decimal(FixDigitsNumber n) => n.Value;
        public override string ToString() => Value.ToString(System.Globalization.CultureInfo.InvariantCulture);
    }
}

namespace Sagede.OfficeLine.Data.Schema
{
    public class ColumnInfo
    {
        public string Name { get; set; }
        public Type DataType { get; set; }
    }
}

namespace Sagede.OfficeLine.Data
{
    [Flags]
    public enum GenericReaderBehaviour
    {
        Default = 0, SingleResult = 1, SchemaOnly = 2, KeyInfo = 4, SingleRow = 8, SequentialAccess = 16,
        OneRowAtTheTime = 32, KeepConnectionAlive = 64, NextResult = 128, Optimize = 256,
    }

    public enum GenericCommandType { Text, Sql = Text, SingleStatement = Text, StoredProcedure }

    /// <summary>One row: values by name and by position.</summary>
    public interface IGenericRecord
    {
        object this[string name] { get; }
        object this[int i] { get; }
        int FieldCount { get; }
        bool GetBoolean(string name);
        byte GetByte(string name);
        DateTime GetDateTime(string name);
        decimal GetDecimal(string name);
        double GetDouble(string name);
        float GetFloat(string name);
        short GetInt16(string name);
        int GetInt32(string name);
        long GetInt64(string name);
        string GetString(string name);
        object GetValue(string name);
        bool IsDBNull(string name);
    }

    public interface IGenericReader : IGenericRecord, IDisposable
    {
        bool HasRows { get; }
        bool Read();
        bool NextResult();
        void Close();
        bool Contains(string name);
        string GetName(int i);
        int GetOrdinal(string name);
        int GetValues(object[] values);
        int GetNames(string[] names);
        ColumnInfo[] GetColumnInfo();
        bool GetBoolean(int i);
        byte GetByte(int i);
        byte[] GetBytes(string name);
        byte[] GetBytes(int i);
        DateTime GetDateTime(int i);
        bool GetDBBoolean(string name);
        bool GetDBBoolean(int i);
        decimal GetDecimal(int i);
        double GetDouble(int i);
        FixDigitsNumber GetFixDigitsNumber(string name);
        FixDigitsNumber GetFixDigitsNumber(int i);
        float GetFloat(int i);
        short GetInt16(int i);
        int GetInt32(int i);
        long GetInt64(int i);
        string GetString(int i);
        object GetValue(int i);
        bool IsDBNull(int i);
        bool? GetNullableBoolean(string name);
        bool? GetNullableBoolean(int i);
        byte? GetNullableByte(string name);
        byte? GetNullableByte(int i);
        DateTime? GetNullableDateTime(string name);
        DateTime? GetNullableDateTime(int i);
        bool? GetNullableDBBoolean(string name);
        bool? GetNullableDBBoolean(int i);
        decimal? GetNullableDecimal(string name);
        decimal? GetNullableDecimal(int i);
        double? GetNullableDouble(string name);
        double? GetNullableDouble(int i);
        FixDigitsNumber? GetNullableFixDigitsNumber(string name);
        FixDigitsNumber? GetNullableFixDigitsNumber(int i);
        float? GetNullableFloat(string name);
        float? GetNullableFloat(int i);
        short? GetNullableInt16(string name);
        short? GetNullableInt16(int i);
        int? GetNullableInt32(string name);
        int? GetNullableInt32(int i);
        long? GetNullableInt64(string name);
        long? GetNullableInt64(int i);
        string GetNullableString(string name);
        string GetNullableString(int i);
    }

    /// <summary>Rows read at once, walked with a current row that can be changed and written back.</summary>
    public interface IGenericRecordset : IGenericRecord, IDisposable
    {
        new object this[string name] { get; set; }
        bool EOF { get; }
        bool BOF { get; }
        bool Read();
        void MoveNext();
        void MovePrevious();
        void MoveLast();
        void Update();
        bool GetDBBoolean(string name);
        DateTime? GetNullableDateTime(string name);
        decimal? GetNullableDecimal(string name);
    }

    public interface IGenericCommand : IDisposable
    {
        string CommandText { get; set; }
        void AppendInParameter(string name, Type type, object value);
        void AppendInParameter(string name, Type type, int size, object value);
        IGenericReader ExecuteReader();
        int ExecuteNonQuery();
        object ExecuteScalar();
    }

    /// <summary>The rows of a table (one result set) with a current position.</summary>
    public class GenericRecord
    {
        protected readonly DataTable Table;
        protected int Position = -1;
        public GenericRecord(DataTable table) { Table = table; }

        protected DataRow Row => Position >= 0 && Position < Table.Rows.Count ? Table.Rows[Position] : throw new InvalidOperationException("No current row.");
        private object Raw(int i) => Row[i];
        private object Raw(string name) => Row[Table.Columns.Contains(name) ? Table.Columns[name].Ordinal : throw new IndexOutOfRangeException(name)];
        private static T? N<T>(object v, Func<object, T> f) where T : struct => v is DBNull || v == null ? (T?)null : f(v);

        public object this[int i] => Raw(i);
        public int FieldCount => Table.Columns.Count;
        public bool HasRows => Table.Rows.Count > 0;
        public bool Contains(string name) => Table.Columns.Contains(name);
        public string GetName(int i) => Table.Columns[i].ColumnName;
        public int GetOrdinal(string name) => Table.Columns[name].Ordinal;
        public int GetValues(object[] values) { int n = Math.Min(values.Length, FieldCount); for (int i = 0; i < n; i++) values[i] = Raw(i); return n; }
        public int GetNames(string[] names) { int n = Math.Min(names.Length, FieldCount); for (int i = 0; i < n; i++) names[i] = GetName(i); return n; }
        public ColumnInfo[] GetColumnInfo() => Table.Columns.Cast<DataColumn>().Select(c => new ColumnInfo { Name = c.ColumnName, DataType = c.DataType }).ToArray();

        public object GetValue(string name) => Raw(name);
        public object GetValue(int i) => Raw(i);
        public bool IsDBNull(string name) => Raw(name) is DBNull;
        public bool IsDBNull(int i) => Raw(i) is DBNull;
        public bool GetBoolean(string name) => ConversionHelper.ToBoolean(Raw(name));
        public bool GetBoolean(int i) => ConversionHelper.ToBoolean(Raw(i));
        public bool GetDBBoolean(string name) => ConversionHelper.ToInt32(Raw(name)) != 0;
        public bool GetDBBoolean(int i) => ConversionHelper.ToInt32(Raw(i)) != 0;
        public byte GetByte(string name) => (byte)ConversionHelper.ToInt32(Raw(name));
        public byte GetByte(int i) => (byte)ConversionHelper.ToInt32(Raw(i));
        public byte[] GetBytes(string name) => Raw(name) as byte[];
        public byte[] GetBytes(int i) => Raw(i) as byte[];
        public DateTime GetDateTime(string name) => ConversionHelper.ToDateTime(Raw(name));
        public DateTime GetDateTime(int i) => ConversionHelper.ToDateTime(Raw(i));
        public decimal GetDecimal(string name) => ConversionHelper.ToDecimal(Raw(name));
        public decimal GetDecimal(int i) => ConversionHelper.ToDecimal(Raw(i));
        public double GetDouble(string name) => ConversionHelper.ToDouble(Raw(name));
        public double GetDouble(int i) => ConversionHelper.ToDouble(Raw(i));
        public float GetFloat(string name) => ConversionHelper.ToSingle(Raw(name));
        public float GetFloat(int i) => ConversionHelper.ToSingle(Raw(i));
        public short GetInt16(string name) => ConversionHelper.ToInt16(Raw(name));
        public short GetInt16(int i) => ConversionHelper.ToInt16(Raw(i));
        public int GetInt32(string name) => ConversionHelper.ToInt32(Raw(name));
        public int GetInt32(int i) => ConversionHelper.ToInt32(Raw(i));
        public long GetInt64(string name) => Convert.ToInt64(ConversionHelper.ToDecimal(Raw(name)));
        public long GetInt64(int i) => Convert.ToInt64(ConversionHelper.ToDecimal(Raw(i)));
        public string GetString(string name) => ConversionHelper.ToString(Raw(name));
        public string GetString(int i) => ConversionHelper.ToString(Raw(i));
        public FixDigitsNumber GetFixDigitsNumber(string name) => new FixDigitsNumber(GetDecimal(name));
        public FixDigitsNumber GetFixDigitsNumber(int i) => new FixDigitsNumber(GetDecimal(i));

        public bool? GetNullableBoolean(string name) => N(Raw(name), ConversionHelper.ToBoolean);
        public bool? GetNullableBoolean(int i) => N(Raw(i), ConversionHelper.ToBoolean);
        public byte? GetNullableByte(string name) => N(Raw(name), v => (byte)ConversionHelper.ToInt32(v));
        public byte? GetNullableByte(int i) => N(Raw(i), v => (byte)ConversionHelper.ToInt32(v));
        public DateTime? GetNullableDateTime(string name) => N(Raw(name), ConversionHelper.ToDateTime);
        public DateTime? GetNullableDateTime(int i) => N(Raw(i), ConversionHelper.ToDateTime);
        public bool? GetNullableDBBoolean(string name) => N(Raw(name), v => ConversionHelper.ToInt32(v) != 0);
        public bool? GetNullableDBBoolean(int i) => N(Raw(i), v => ConversionHelper.ToInt32(v) != 0);
        public decimal? GetNullableDecimal(string name) => N(Raw(name), ConversionHelper.ToDecimal);
        public decimal? GetNullableDecimal(int i) => N(Raw(i), ConversionHelper.ToDecimal);
        public double? GetNullableDouble(string name) => N(Raw(name), ConversionHelper.ToDouble);
        public double? GetNullableDouble(int i) => N(Raw(i), ConversionHelper.ToDouble);
        public FixDigitsNumber? GetNullableFixDigitsNumber(string name) => N(Raw(name), v => new FixDigitsNumber(ConversionHelper.ToDecimal(v)));
        public FixDigitsNumber? GetNullableFixDigitsNumber(int i) => N(Raw(i), v => new FixDigitsNumber(ConversionHelper.ToDecimal(v)));
        public float? GetNullableFloat(string name) => N(Raw(name), ConversionHelper.ToSingle);
        public float? GetNullableFloat(int i) => N(Raw(i), ConversionHelper.ToSingle);
        public short? GetNullableInt16(string name) => N(Raw(name), ConversionHelper.ToInt16);
        public short? GetNullableInt16(int i) => N(Raw(i), ConversionHelper.ToInt16);
        public int? GetNullableInt32(string name) => N(Raw(name), ConversionHelper.ToInt32);
        public int? GetNullableInt32(int i) => N(Raw(i), ConversionHelper.ToInt32);
        public long? GetNullableInt64(string name) => N(Raw(name), v => Convert.ToInt64(v));
        public long? GetNullableInt64(int i) => N(Raw(i), v => Convert.ToInt64(v));
        public string GetNullableString(string name) => Raw(name) is DBNull ? null : GetString(name);
        public string GetNullableString(int i) => Raw(i) is DBNull ? null : GetString(i);
        public void Dispose() { }
        public void Close() { }
    }

    public class GenericReader : GenericRecord, IGenericReader
    {
        private readonly Queue<DataTable> next;
        public GenericReader(Queue<DataTable> results) : base(results.Dequeue()) { next = results; }
        public object this[string name] => GetValue(name);
        public bool Read() => ++Position < Table.Rows.Count;
        /// <summary>
        /// Always false in this stub, though Load puts every result set of the batch into the queue
        /// held in next and only the first is ever read. A reader that follows the ADO.NET data
        /// reader, as the host's does, moves on to the next result set and returns true while one
        /// is left.
        /// </summary>
        public bool NextResult() => false;
    }

    public class GenericRecordset : GenericRecord, IGenericRecordset
    {
        private readonly GenericConnection connection;
        private readonly string table;
        private bool started;
        public GenericRecordset(DataTable rows, GenericConnection conn, string sql) : base(rows)
        {
            connection = conn;
            table = Regex.Match(sql, @"\bFROM\s+(\[?[\w.]+\]?)", RegexOptions.IgnoreCase).Groups[1].Value;
            Position = 0;
        }
        public object this[string name] { get => GetValue(name); set => Row[name] = value ?? DBNull.Value; }
        public bool EOF => Position >= Table.Rows.Count;
        public bool BOF => Position < 0;
        /// <summary>Reader style: the first call stays on the first row, each next one moves on.</summary>
        public bool Read() { if (started) Position++; started = true; return !EOF; }
        public void MoveNext() => Position++;
        public void MovePrevious() => Position--;
        public void MoveLast() => Position = Table.Rows.Count - 1;

        /// <summary>Writes the changed columns of the current row back, finding it by its values as read.</summary>
        public void Update()
        {
            var row = Row;
            var changed = Table.Columns.Cast<DataColumn>().Where(c => !Equals(row[c, DataRowVersion.Original], row[c, DataRowVersion.Current])).ToList();
            if (changed.Count == 0) return;
            var cmd = connection.CreateSqlStringCommand();
            var where = new List<string>();
            foreach (DataColumn c in Table.Columns)
            {
                var old = row[c, DataRowVersion.Original];
                if (old is DBNull) { where.Add($"[{c.ColumnName}] IS NULL"); continue; }
                where.Add($"[{c.ColumnName}] = @o{c.Ordinal}");
                cmd.AppendInParameter("o" + c.Ordinal, c.DataType, old);
            }
            foreach (var c in changed) cmd.AppendInParameter("n" + c.Ordinal, c.DataType, row[c]);
            cmd.CommandText = $"UPDATE {table} SET {string.Join(", ", changed.Select(c => $"[{c.ColumnName}] = @n{c.Ordinal}"))} WHERE {string.Join(" AND ", where)}";
            cmd.ExecuteNonQuery();
            row.AcceptChanges();
        }
    }

    public class GenericCommand : IGenericCommand
    {
        private readonly GenericConnection connection;
        private readonly List<SqlParameter> parameters = new List<SqlParameter>();
        public string CommandText { get; set; }
        public GenericCommand(GenericConnection conn, string sql) { connection = conn; CommandText = sql; }

        public void AppendInParameter(string name, Type type, object value) => AppendInParameter(name, type, 0, value);
        public void AppendInParameter(string name, Type type, int size, object value)
        {
            var p = new SqlParameter("@" + name, value ?? DBNull.Value);
            if (type == typeof(string)) { p.SqlDbType = SqlDbType.NVarChar; if (size > 0) p.Size = size; }
            parameters.Add(p);
        }

        private SqlCommand Build()
        {
            var cmd = connection.Command(CommandText);
            foreach (var p in parameters) cmd.Parameters.Add(((ICloneable)p).Clone());
            return cmd;
        }

        public IGenericReader ExecuteReader() { using (var cmd = Build()) return new GenericReader(GenericConnection.Load(cmd)); }
        public int ExecuteNonQuery() { using (var cmd = Build()) return cmd.ExecuteNonQuery(); }
        public object ExecuteScalar() { using (var cmd = Build()) return cmd.ExecuteScalar(); }
        public void Dispose() { }
    }

    /// <summary>Single values looked up by field, table and condition.</summary>
    public class Lookup
    {
        private readonly GenericConnection connection;
        public Lookup(GenericConnection conn) { connection = conn; }

        private object Get(string field, string table, string where)
        {
            using (var cmd = connection.Command($"SELECT TOP 1 {field} FROM {table}" + (string.IsNullOrEmpty(where) ? "" : " WHERE " + where)))
            {
                var v = cmd.ExecuteScalar();
                return v is DBNull ? null : v;
            }
        }

        public bool RowExists(string field, string table, string where) =>
            connection.Command($"SELECT CASE WHEN EXISTS (SELECT {field} FROM {table} WHERE {where}) THEN 1 ELSE 0 END").ExecuteScalar() is var v && Convert.ToInt32(v) == 1;
        public string GetString(string field, string table, string where, string defaultValue = "") => Get(field, table, where) is object v ? ConversionHelper.ToString(v) : defaultValue;
        public bool GetBoolean(string field, string table, string where, bool defaultValue = false) => Get(field, table, where) is object v ? ConversionHelper.ToBoolean(v) : defaultValue;
        public int GetInt32(string field, string table, string where, int defaultValue = 0) => Get(field, table, where) is object v ? ConversionHelper.ToInt32(v) : defaultValue;
        public short GetInt16(string field, string table, string where, short defaultValue = 0) => Get(field, table, where) is object v ? ConversionHelper.ToInt16(v) : defaultValue;
        public decimal GetDecimal(string field, string table, string where, decimal defaultValue = 0) => Get(field, table, where) is object v ? ConversionHelper.ToDecimal(v) : defaultValue;
        public DateTime GetDateTime(string field, string table, string where, DateTime defaultValue = default) => Get(field, table, where) is object v ? ConversionHelper.ToDateTime(v) : defaultValue;
    }

    /// <summary>The connection of a device: a real SqlConnection, opened on first use, with its open transaction.</summary>
    public class GenericConnection
    {
        private readonly string connectionString;
        private SqlConnection real;
        public GenericConnection(string connectionString) { this.connectionString = connectionString; Lookup = new Lookup(this); }

        internal SqlConnection RealConnection
        {
            get
            {
                if (real == null) { real = new SqlConnection(connectionString); real.Open(); }
                return real;
            }
        }
        internal SqlTransaction RealTransaction { get; private set; }
        public Lookup Lookup { get; }

        internal SqlCommand Command(string sql) => new SqlCommand(sql, RealConnection, RealTransaction);

        internal static Queue<DataTable> Load(SqlCommand cmd)
        {
            var results = new Queue<DataTable>();
            using (var r = cmd.ExecuteReader())
                do { var t = new DataTable(); t.Load(r); results.Enqueue(t); } while (!r.IsClosed);
            return results;
        }

        public DbConnection CloneRealConnection() { var c = new SqlConnection(connectionString); c.Open(); return c; }
        public IGenericCommand CreateSqlStringCommand(string sql = null, bool prepare = false) => new GenericCommand(this, sql);
        /// <summary>
        /// The command type and the prepare flag are ignored in this stub. Every command, a
        /// StoredProcedure one included, goes to SqlCommand with its default CommandType.Text, so a
        /// procedure is never set up as a stored procedure call.
        /// </summary>
        public IGenericCommand CreateCommand(GenericCommandType type, string sql, bool prepare = false) => new GenericCommand(this, sql);
        public IGenericReader ExecuteReader(string sql, GenericReaderBehaviour behaviour = GenericReaderBehaviour.Default) => CreateSqlStringCommand(sql).ExecuteReader();
        public int ExecuteNonQuery(string sql) { using (var cmd = Command(sql)) return cmd.ExecuteNonQuery(); }
        public IGenericRecordset OpenRecordset(string sql, bool readOnly)
        {
            using (var cmd = Command(sql)) return new GenericRecordset(Load(cmd).Dequeue(), this, sql);
        }
        public void BeginTransaction() => RealTransaction = RealConnection.BeginTransaction();
        public void CommitTransaction() { RealTransaction?.Commit(); RealTransaction = null; }
        public void RollbackTransaction() { RealTransaction?.Rollback(); RealTransaction = null; }
        public void Close() { RealTransaction = null; real?.Dispose(); real = null; }
    }

    public class DeviceConnections
    {
        public GenericConnection AdoNet { get; internal set; }
    }

    /// <summary>A database of the host (the client's, the application's or the global one).</summary>
    public class GenericDevice
    {
        private static readonly Dictionary<string, int> tans = new Dictionary<string, int>();
        public GenericDevice(string connectionString)
        {
            GenericConnection = new GenericConnection(connectionString);
            Connection = new DeviceConnections { AdoNet = GenericConnection };
        }
        public GenericConnection GenericConnection { get; }
        public GenericConnection ConnectionAdoNet => GenericConnection;
        public GenericConnection ConnectionAdoCom => GenericConnection;
        public DeviceConnections Connection { get; }
        public Lookup Lookup => GenericConnection.Lookup;
        public bool IsConnected => true;
        /// <summary>The host's own second connection for reads beside an open transaction; one connection serves here.</summary>
        public bool Use2ndConnection { get; set; }

        /// <summary>The next handle of a table for a client (counted in this process).</summary>
        public int GetTan(string table, short mandant)
        {
            lock (tans)
            {
                var key = table + "/" + mandant;
                if (!tans.TryGetValue(key, out var last))
                    last = ConversionHelper.ToInt32(GenericConnection.Lookup.GetInt32("COUNT(*)", table, "Mandant = " + mandant));
                return tans[key] = last + 1;
            }
        }
    }
}

namespace Sagede.OfficeLine.Data.Devices.Main
{
    /// <summary>The client's database, with its entity sets.</summary>
    public class MainDevice : GenericDevice
    {
        public MainDevice(string connectionString) : base(connectionString) { Entities = new Sagede.OfficeLine.Data.Entities.Devices.Main.MainEntities(GenericConnection); }
        public Sagede.OfficeLine.Data.Entities.Devices.Main.MainEntities Entities { get; }
    }
}
