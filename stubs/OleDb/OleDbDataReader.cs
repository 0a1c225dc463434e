// Stand-in for the Jet OLE DB provider over SQLite: reads rows, typed as Jet types them.
using System;
using System.Collections;
using System.Data.Common;
using System.Globalization;
using Mono.Data.Sqlite;

namespace System.Data.OleDb
{
    /// <summary>
    /// Rows of a query. Columns of a table have the .NET type of their declared type
    /// (VARCHAR/TEXT string, INT Int32, DECIMAL decimal, DATETIME DateTime, BIT bool); a
    /// computed integer such as COUNT(*) is an Int32, as Jet's Long.
    /// </summary>
    public sealed class OleDbDataReader : DbDataReader
    {
        private readonly SqliteDataReader reader;
        private readonly SqliteCommand command;
        private readonly OleDbConnection closeWithReader;
        private bool closed;

        internal OleDbDataReader(SqliteDataReader reader, SqliteCommand command, OleDbConnection closeWithReader)
        {
            this.reader = reader;
            this.command = command;
            this.closeWithReader = closeWithReader;
        }

        public override void Close()
        {
            if (closed)
                return;
            closed = true;
            reader.Close();
            command.Dispose();
            if (closeWithReader != null)
                closeWithReader.Close();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
                Close();
            base.Dispose(disposing);
        }

        public override bool Read()
        {
            try
            {
                return reader.Read();
            }
            catch (SqliteException ex)
            {
                throw OleDbException.FromSqlite(ex);
            }
        }

        public override bool NextResult()
        {
            return reader.NextResult();
        }

        public override int Depth
        {
            get { return 0; }
        }

        public override int FieldCount
        {
            get { return reader.FieldCount; }
        }

        public override bool HasRows
        {
            get { return reader.HasRows; }
        }

        public override bool IsClosed
        {
            get { return closed; }
        }

        public override int RecordsAffected
        {
            get { return reader.RecordsAffected; }
        }

        public override string GetName(int ordinal)
        {
            return reader.GetName(ordinal);
        }

        public override int GetOrdinal(string name)
        {
            return reader.GetOrdinal(name);
        }

        public override string GetDataTypeName(int ordinal)
        {
            return reader.GetDataTypeName(ordinal);
        }

        /// <summary>True for a computed column (no declared type) whose SQLite value is an integer.</summary>
        private bool ComputedInteger(int ordinal)
        {
            return string.IsNullOrEmpty(reader.GetDataTypeName(ordinal)) && reader.GetFieldType(ordinal) == typeof(long);
        }

        public override Type GetFieldType(int ordinal)
        {
            return ComputedInteger(ordinal) ? typeof(int) : reader.GetFieldType(ordinal);
        }

        public override object GetValue(int ordinal)
        {
            object v;
            try
            {
                v = reader.GetValue(ordinal);
            }
            catch (FormatException)
            {
                // A Date/Time column holding text the SQLite reader cannot parse.
                string text = reader.GetString(ordinal);
                DateTime d;
                return JetSql.TryParseDateText(text, out d) ? (object)d : text;
            }
            if (v is long && ComputedInteger(ordinal))
            {
                long l = (long)v;
                if (l >= int.MinValue && l <= int.MaxValue)
                    return (int)l;
            }
            return v;
        }

        public override int GetValues(object[] values)
        {
            int n = Math.Min(values.Length, FieldCount);
            for (int i = 0; i < n; i++)
                values[i] = GetValue(i);
            return n;
        }

        public override bool IsDBNull(int ordinal)
        {
            return reader.IsDBNull(ordinal);
        }

        public override object this[int ordinal]
        {
            get { return GetValue(ordinal); }
        }

        public override object this[string name]
        {
            get { return GetValue(GetOrdinal(name)); }
        }

        /// <summary>
        /// This getter and the other typed getters below convert the value with Convert, so, for
        /// example, GetInt32 on a Double column or on a text column holding "12" succeeds; the
        /// library's OleDbDataReader throws InvalidCastException when the column's type is not the
        /// one asked for.
        /// </summary>
        public override bool GetBoolean(int ordinal)
        {
            return Convert.ToBoolean(GetValue(ordinal), CultureInfo.InvariantCulture);
        }

        public override byte GetByte(int ordinal)
        {
            return Convert.ToByte(GetValue(ordinal), CultureInfo.InvariantCulture);
        }

        public override long GetBytes(int ordinal, long dataOffset, byte[] buffer, int bufferOffset, int length)
        {
            return reader.GetBytes(ordinal, dataOffset, buffer, bufferOffset, length);
        }

        public override char GetChar(int ordinal)
        {
            return Convert.ToChar(GetValue(ordinal), CultureInfo.InvariantCulture);
        }

        public override long GetChars(int ordinal, long dataOffset, char[] buffer, int bufferOffset, int length)
        {
            return reader.GetChars(ordinal, dataOffset, buffer, bufferOffset, length);
        }

        public override DateTime GetDateTime(int ordinal)
        {
            return Convert.ToDateTime(GetValue(ordinal), CultureInfo.InvariantCulture);
        }

        public override decimal GetDecimal(int ordinal)
        {
            return Convert.ToDecimal(GetValue(ordinal), CultureInfo.InvariantCulture);
        }

        public override double GetDouble(int ordinal)
        {
            return Convert.ToDouble(GetValue(ordinal), CultureInfo.InvariantCulture);
        }

        public override float GetFloat(int ordinal)
        {
            return Convert.ToSingle(GetValue(ordinal), CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// A text value is parsed into a Guid here; the library's reader throws
        /// InvalidCastException for a column that does not hold a Guid.
        /// </summary>
        public override Guid GetGuid(int ordinal)
        {
            object v = GetValue(ordinal);
            return v is Guid ? (Guid)v : new Guid(v.ToString());
        }

        public override short GetInt16(int ordinal)
        {
            return Convert.ToInt16(GetValue(ordinal), CultureInfo.InvariantCulture);
        }

        public override int GetInt32(int ordinal)
        {
            return Convert.ToInt32(GetValue(ordinal), CultureInfo.InvariantCulture);
        }

        public override long GetInt64(int ordinal)
        {
            return Convert.ToInt64(GetValue(ordinal), CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// For a null column Convert.ToString gives an empty string, whereas the library's reader
        /// throws rather than return a value.
        /// </summary>
        public override string GetString(int ordinal)
        {
            return Convert.ToString(GetValue(ordinal), CultureInfo.InvariantCulture);
        }

        public override DataTable GetSchemaTable()
        {
            DataTable schema = reader.GetSchemaTable();
            if (schema != null && schema.Columns.Contains("DataType"))
            {
                for (int i = 0; i < schema.Rows.Count && i < FieldCount; i++)
                    schema.Rows[i]["DataType"] = GetFieldType(i);
            }
            return schema;
        }

        public override IEnumerator GetEnumerator()
        {
            return new DbEnumerator(this);
        }
    }
}
