/*
 * Adapts an IDataReader to the GarsavanDataReader base class by storing it in the base's R and
 * forwarding the IDataReader members to it. Because the stored reader is dynamic, the forwarded
 * calls are bound at run time against whatever reader object was passed in.
 */
using System;
using System.Data;
using System.Text;
using garsavan.Basics.Core.Data;

namespace garsavan.Basics.Core
{
    public class GarsavanDataReaderIDataReader : GarsavanDataReader, IDataReader
    {
        // the wrapped reader, which the base class holds as R
        private dynamic r { get => R; set => R = value; }

        public GarsavanDataReaderIDataReader(IDataReader r)
        {
            this.r = r;
        }

        public int Depth
        {
            get { return r.Depth; }
        }

        public bool IsClosed
        {
            get { return r.IsClosed; }
        }

        public int RecordsAffected
        {
            get { return r.RecordsAffected; }
        }

        public long GetBytes(int i, long fieldOffset, byte[] buffer, int bufferoffset, int length)
        {
            return r.GetBytes(i, fieldOffset, buffer, bufferoffset, length);
        }

        /// <summary>
        /// Goes through GetValue and unboxes, so any value that is not a boxed char makes the cast
        /// throw InvalidCastException.
        /// </summary>
        public char GetChar(int i)
        {
            return (char)GetValue(i);
        }

        /// <summary>
        /// Resolves the column name to an ordinal first, then casts the same way as GetChar(int).
        /// </summary>
        public char GetChar(string column)
        {
            return (char)GetValue(GetOrdinal(column));
        }

        public long GetChars(int i, long fieldoffset, char[] buffer, int bufferoffset, int length)
        {
            return r.GetChars(i, fieldoffset, buffer, bufferoffset, length);
        }

        public IDataReader GetData(int i)
        {
            return r.GetData(i);
        }

        public string GetDataTypeName(int i)
        {
            return r.GetDataTypeName(i);
        }

        public Type GetFieldType(int i)
        {
            return r.GetFieldType(i);
        }

        /// <summary>
        /// Same cast rule as GetChar: only a boxed Guid succeeds.
        /// </summary>
        public Guid GetGuid(int i)
        {
            return (Guid)GetValue(i);
        }

        public Guid GetGuid(string column)
        {
            return (Guid)GetValue(GetOrdinal(column));
        }

        public DataTable GetSchemaTable()
        {
            return r.GetSchemaTable();
        }
    }
}
