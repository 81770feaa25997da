/*
 * Adapts a Sage IGenericReader so that one object can be used both as a GarsavanDataReader and as
 * an IGenericReader. The constructor stores the wrapped reader in R, and most public members
 * forward their call to R with the same column name or index. The name-based getters required by
 * IGenericRecord are implemented explicitly and answer from the GarsavanDataReader base class, not
 * from R directly. The wrapper keeps no state of its own beyond R.
 */
using System;
using Sagede.OfficeLine.Data;
using Sagede.OfficeLine.Data.Entities.Columns;
using Sagede.OfficeLine.Data.Schema;
using Sagede.OfficeLine.Wawi.Tools;
using Sagede.Core.Tools;
using garsavan.Basics.Core.Data;

namespace garsavan.Basics.Sage.Data {


    /// <summary>
    /// Stellt einen Sage-DataReader dual dar.
    /// </summary>
    /// <remarks>Man kann mit diesem Adapter, der von 
    /// garsavan.Basics.Core.Data.GarsavanDataReader abgeleitet ist, sowohl
    /// auf Sage-Typ IGenericReader, als auch allgemein
    /// auf garsaVan-Typ GarsavanDataReader zugreifen.</remarks>
    public class GarsavanDataReaderIGenericReader : GarsavanDataReader, IGenericReader
    {
        /// <summary>
        /// Stores the reader that every forwarding member reads through; no null check is made, so
        /// a null r makes each forwarding call throw NullReferenceException.
        /// </summary>
        public GarsavanDataReaderIGenericReader(IGenericReader r) {
            R = r;
        }
        /// <summary>
        /// Row presence and column lookup come straight from the wrapped reader, so their results
        /// match R exactly.
        /// </summary>
        public bool HasRows { get { return R.HasRows; } }
        public bool Contains(string name) { return R.Contains(name); }
        
        /// <summary>
        /// Each value type has a by-name and a by-index overload, and both pass their argument
        /// unchanged to the matching method of R.
        /// </summary>
        public byte[] GetBytes(string name) { return R.GetBytes(name); }
        public byte[] GetBytes(int i) { return R.GetBytes(i); }
        public ColumnInfo[] GetColumnInfo() { return R.GetColumnInfo(); }

        public bool GetDBBoolean(string name) { return R.GetDBBoolean(name); }
        public bool GetDBBoolean(int i) { return R.GetDBBoolean(i); }
        public FixDigitsNumber GetFixDigitsNumber(string name) { return R.GetFixDigitsNumber(name); }
        public FixDigitsNumber GetFixDigitsNumber(int i) { return R.GetFixDigitsNumber(i); }
        /// <summary>
        /// The caller's array goes to R as is, and R's return value is passed back without change.
        /// </summary>
        public int GetNames(string[] names) { return R.GetNames(names); }

        /// <summary>
        /// The nullable getters forward in the same way, so how a database null becomes null is
        /// decided entirely by R; this class adds no conversion or defaulting.
        /// </summary>
        public bool? GetNullableBoolean(string name) { return R.GetNullableBoolean(name); }
        public bool? GetNullableBoolean(int i) { return R.GetNullableBoolean(i); }
        public byte? GetNullableByte(string name) { return R.GetNullableByte(name); }
        public byte? GetNullableByte(int i) { return R.GetNullableByte(i); }
        public DateTime? GetNullableDateTime(string name) { return R.GetNullableDateTime(name); }
        public DateTime? GetNullableDateTime(int i) { return R.GetNullableDateTime(i); }
        public bool? GetNullableDBBoolean(string name) { return R.GetNullableDBBoolean(name); }
        public bool? GetNullableDBBoolean(int i) { return R.GetNullableDBBoolean(i); }
        public decimal? GetNullableDecimal(string name) { return R.GetNullableDecimal(name); }
        public decimal? GetNullableDecimal(int i) { return R.GetNullableDecimal(i); }
        public double? GetNullableDouble(string name) { return R.GetNullableDouble(name); }
        public double? GetNullableDouble(int i) { return R.GetNullableDouble(i); }
        public FixDigitsNumber? GetNullableFixDigitsNumber(string name) { return R.GetNullableFixDigitsNumber(name); }
        public FixDigitsNumber? GetNullableFixDigitsNumber(int i) { return R.GetNullableFixDigitsNumber(i); }
        public float? GetNullableFloat(string name) { return R.GetNullableFloat(name); }
        public float? GetNullableFloat(int i) { return R.GetNullableFloat(i); }
        public short? GetNullableInt16(string name) { return R.GetNullableInt16(name); }
        public short? GetNullableInt16(int i) { return R.GetNullableInt16(i); }
        public int? GetNullableInt32(string name) { return R.GetNullableInt32(name); }
        public int? GetNullableInt32(int i) { return R.GetNullableInt32(i); }
        public long? GetNullableInt64(string name) { return R.GetNullableInt64(name); }
        public long? GetNullableInt64(int i) { return R.GetNullableInt64(i); }
        public string GetNullableString(string name) { return R.GetNullableString(name); }
        public string GetNullableString(int i) { return R.GetNullableString(i); }

        // Implementierung expliziter Interface-Methoden
        #region Explizite-Implementierung
        bool IGenericRecord.GetBoolean(string name) {
            return base.GetBoolean(name); 
        }
        byte IGenericRecord.GetByte(string name) {
            return base.GetByte(name);
        }
        DateTime IGenericRecord.GetDateTime(string name) {
            return base.GetDateTime(name);
        }
        decimal IGenericRecord.GetDecimal(string name) {
            return base.GetDecimal(name);
        }
        double IGenericRecord.GetDouble(string name) {
            return base.GetDouble(name);
        }
        float IGenericRecord.GetFloat(string name) {
            return base.GetFloat(name);
        }
        short IGenericRecord.GetInt16(string name) {
            return base.GetInt16(name);
        }
        int IGenericRecord.GetInt32(string name) {
            return base.GetInt32(name);
        }
        long IGenericRecord.GetInt64(string name) {
            return base.GetInt64(name);
        }
        string IGenericRecord.GetString(string name) {
            return base.GetString(name);
        }
        /// <summary>
        /// GetValue follows the same route as the typed getters and returns whatever the base class
        /// returns for the name.
        /// </summary>
        object IGenericRecord.GetValue(string name) {
            return base.GetValue(name);
        }
        /// <summary>
        /// IsDBNull by name is also answered by the base class, so a null check and a later read
        /// through R use two different paths.
        /// </summary>
        bool IGenericRecord.IsDBNull(string name) {
            return base.IsDBNull(name);
        }
        #endregion
    }
}
