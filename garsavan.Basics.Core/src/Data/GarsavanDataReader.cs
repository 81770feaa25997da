/*
 * Wraps a dynamically typed underlying reader held in R and forwards each call to it, so a
 * subclass must set R before any member is used. The typed getters go through GetValue, which
 * turns DBNull into null, and then use a direct cast. The stored value must therefore already be
 * exactly the requested type. Get<T> instead converts with Convert.ChangeType and returns default
 * when the value is missing. Dispose closes and disposes R only once.
 */
using System;

namespace garsavan.Basics.Core.Data {

    /// <summary>
    /// Because Microsoft decided to make their own custom class of DataReader the return can only be type generic 
    /// which means a class or interface.  
    /// This is a class which is the X-Platform version of that.
    /// </summary>
    public abstract class GarsavanDataReader : IDisposable {

        /// <summary>
        /// Because R is dynamic, member calls bind at run time, so a member R lacks fails only when
        /// it is called.
        /// </summary>
        protected dynamic R;

        public object this[string name] {
            // The name is resolved to an ordinal on R and then read through GetValue, so DBNull
            // comes back as null, just as with the integer indexer.
            get { return GetValue(R.GetOrdinal(name)); }
        }

        public object this[Int32 i] {
            get { return GetValue(i); }
        }

        public Int32 FieldCount {
            get { return R.FieldCount; }
        }

        public void Close() {
            R.Close();
        }

        public bool GetBoolean(int i) {
            // This is an unboxing cast, so a boxed Int32 read as bool or byte throws
            // InvalidCastException, and a null from a DBNull column throws NullReferenceException.
            return ((bool)GetValue(i));
        }

        public bool GetBoolean(string column) {
            return ((bool)GetValue(GetOrdinal(column)));
        }

        public byte GetByte(int i) {
            return (byte)GetValue(i);
        }

        public byte GetByte(string column) {
            return ((byte)GetValue(GetOrdinal(column)));
        }

        public DateTime GetDateTime(int i) {
            return (DateTime)GetValue(i);
        }

        public DateTime GetDateTime(string column) {
            return (DateTime)GetValue(GetOrdinal(column));
        }

        public decimal GetDecimal(Int32 i) {
            return (Decimal)GetValue(i);
        }

        public decimal GetDecimal(string column) {
            return ((decimal)GetValue(GetOrdinal(column)));
        }

        public double GetDouble(int i) {
            return (double)GetValue(i);
        }

        public double GetDouble(string column) {
            return ((double)GetValue(GetOrdinal(column)));
        }

        public float GetFloat(int i) {
            return ((float)GetValue(i));
        }

        public float GetFloat(string column) {
            return ((float)GetValue(GetOrdinal(column)));
        }

        public short GetInt16(int i) {
            return (short)GetValue(i);
        }

        public short GetInt16(string column) {
            return ((short)GetValue(GetOrdinal(column)));
        }

        public Int32 GetInt32(int i) {
            return (Int32)GetValue(i);
        }

        public Int32 GetInt32(string column) {
            return ((Int32)GetValue(GetOrdinal(column)));
        }

        public Int64 GetInt64(int i) {
            return (long)GetValue(i);
        }

        public Int64 GetInt64(string column) {
            return ((long)GetValue(GetOrdinal(column)));
        }

        public string GetName(int i) {
            return (string)R.GetName(i);
        }

        public int GetOrdinal(string name) {
            return (Int32)R.GetOrdinal(name);
        }

        public string GetString(int i) {
            // Casting null to string succeeds, so a DBNull column yields null here rather than
            // throwing.
            return ((string)GetValue(i));
        }

        public string GetString(string column) {
            return (string)GetValue(GetOrdinal(column));
        }

        /// <summary>
        /// value can be null
        /// </summary>
        public object GetValue(int i) {
           object x = R.GetValue(i);
            // Callers test for null rather than for DBNull.Value.
            if (x is DBNull) {
                return null;
            }
            return x;
        }

        public object GetValue(string column) {
            return GetValue(GetOrdinal(column));
        }

        public int GetValues(Object[] values) {
            // This reads R directly, bypassing GetValue, so array entries keep DBNull.Value
            // instead of null.
            return R.GetValues(values);
        }

        public bool IsDBNull(int i) {
            // Asks R directly, so database nulls can still be detected even though GetValue hides
            // them.
            return ((bool)R.IsDBNull(i));
        }

        public bool IsDBNull(string column) {
            return ((bool)R.IsDBNull(GetOrdinal(column)));
        }

        public bool NextResult() {
            return ((Boolean)R.NextResult());
        }

        public bool Read() {
            return ((Boolean)R.Read());
        }

        public TReturnType Get<TReturnType>(string column) {
            return Get<TReturnType>(GetOrdinal(column));
        }

        /// <summary>
        /// Utility function used to reduce the data reader code bloat
        /// </summary>
        public TReturnType Get<TReturnType>(int index) {
            var x = this[index];

            if (x == null || x is DBNull) {
                // A missing value gives null for reference and Nullable types and zero for numeric
                // types such as int.
                return default(TReturnType);
            }

            // Convert.ChangeType cannot target Nullable<T>, so the value is converted to the
            // underlying type first. For example, Get<int?> on a boxed long 5 converts it to int
            // 5, and the cast then wraps it as int?.
            if (Nullable.GetUnderlyingType(typeof(TReturnType)) != null) {
                return (TReturnType)System.Convert.ChangeType(x, Nullable.GetUnderlyingType(typeof(TReturnType)));
            }
            // Convert applies rounding, so a decimal 3.7 requested as int becomes 4. A value that
            // is not IConvertible throws InvalidCastException.
            return (TReturnType)System.Convert.ChangeType(x, typeof(TReturnType));
        }

        #region IDisposable Support

        private bool _disposedValue = false; // To detect redundant calls

        protected virtual void Dispose(bool disposing) {
            // Later calls to Dispose are no-ops once the flag is set.
            if (!_disposedValue) {
                // R is closed and disposed only on the Dispose() path, so a subclass calling
                // Dispose(false) leaves R untouched.
                if (disposing) {
                    R.Close();
                    R.Dispose();
                }

                _disposedValue = true;
            }
        }

        public void Dispose() {
            Dispose(true);
        }

        #endregion IDisposable Support
    }

}
