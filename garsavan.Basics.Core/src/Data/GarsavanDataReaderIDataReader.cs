/*
 * Lets an existing IDataReader be used as a GarsavanDataReader that still satisfies IDataReader.
 * The schema, byte, char-array, nested-reader and status members forward straight to the reader
 * given to the constructor. The char and Guid getters instead go through the base class's GetValue
 * and GetOrdinal.
 */
using System;
using System.Data;
using System.Text;

namespace garsavan.Basics.Core.Data
{
    public class GarsavanDataReaderIDataReader : GarsavanDataReader, IDataReader
    {
        public GarsavanDataReaderIDataReader(IDataReader r)
        {
            // The reader is stored without a null check, so a null argument fails only when a
            // member is first used.
            this.R = r;
        }

        public int Depth => R.Depth;

        public bool IsClosed => R.IsClosed;

        public int RecordsAffected => R.RecordsAffected;

        public long GetBytes(int i, long fieldOffset, byte[] buffer, int bufferoffset, int length)
        {
            return R.GetBytes(i, fieldOffset, buffer, bufferoffset, length);
        }

        public char GetChar(int i)
        {
            // This is an unboxing cast, so it succeeds only when GetValue returns a boxed char. A
            // string or DBNull throws InvalidCastException.
            return (char)GetValue(i);
        }

        public char GetChar(string column)
        {
            // The column name is turned into an ordinal first, then read like the index overload.
            return (char)GetValue(GetOrdinal(column));
        }

        public long GetChars(int i, long fieldoffset, char[] buffer, int bufferoffset, int length)
        {
            return R.GetChars(i, fieldoffset, buffer, bufferoffset, length);
        }

        public IDataReader GetData(int i)
        {
            return R.GetData(i);
        }

        public string GetDataTypeName(int i)
        {
            return R.GetDataTypeName(i);
        }

        public Type GetFieldType(int i)
        {
            return R.GetFieldType(i);
        }

        public Guid GetGuid(int i)
        {
            // This unboxes too, so the stored value must already be a Guid and not, for example,
            // its string form.
            return (Guid)GetValue(i);
        }

        public Guid GetGuid(string column)
        {
            return (Guid)GetValue(GetOrdinal(column));
        }

        public DataTable GetSchemaTable()
        {
            return R.GetSchemaTable();
        }
    }
}
