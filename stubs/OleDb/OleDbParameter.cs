// Stand-in for the Jet OLE DB provider over SQLite: parameters, bound by position as Jet binds them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data.Common;
using System.Globalization;

namespace System.Data.OleDb
{
    /// <summary>The OLE DB types the program names (values as in OLE DB).</summary>
    public enum OleDbType
    {
        /// <summary>
        /// Only some OLE DB type codes are declared in this stub; the library's enum has many more,
        /// such as Single, TinyInt and VarChar, and those cannot be named here.
        /// </summary>
        Empty = 0,
        SmallInt = 2,
        Integer = 3,
        Double = 5,
        Currency = 6,
        Date = 7,
        Boolean = 11,
        Variant = 12,
        Decimal = 14,
        BigInt = 20,
        Guid = 72,
        DBDate = 133,
        DBTimeStamp = 135,
        VarWChar = 202,
        VarBinary = 204,
    }

    /// <summary>
    /// A parameter. The name is kept but not used for binding: the n-th parameter fills the
    /// n-th marker.
    /// </summary>
    public sealed class OleDbParameter : DbParameter
    {
        private string name = string.Empty;
        private object value;
        private DbType dbType = DbType.String;
        private bool dbTypeSet;
        private string sourceColumn = string.Empty;
        private DataRowVersion sourceVersion = DataRowVersion.Current;
        private ParameterDirection direction = ParameterDirection.Input;

        public OleDbParameter()
        {
        }

        public OleDbParameter(string name, object value)
        {
            this.name = name ?? string.Empty;
            this.value = value;
        }

        public override DbType DbType
        {
            get { return dbTypeSet ? dbType : Infer(value); }
            set { dbType = value; dbTypeSet = true; }
        }

        public OleDbType OleDbType
        {
            get { return ToOleDbType(DbType); }
            set { DbType = ToDbType(value); }
        }

        public override ParameterDirection Direction
        {
            get { return direction; }
            set { direction = value; }
        }

        public override bool IsNullable { get; set; }

        public override string ParameterName
        {
            get { return name; }
            set { name = value ?? string.Empty; }
        }

        public override int Size { get; set; }

        public override string SourceColumn
        {
            get { return sourceColumn; }
            set { sourceColumn = value ?? string.Empty; }
        }

        public override bool SourceColumnNullMapping { get; set; }

        public override DataRowVersion SourceVersion
        {
            get { return sourceVersion; }
            set { sourceVersion = value; }
        }

        public override object Value
        {
            get { return value; }
            set { this.value = value; }
        }

        public override void ResetDbType()
        {
            dbTypeSet = false;
        }

        /// <summary>
        /// The value as stored in SQLite: text for strings and dates, integers, reals, blobs.
        /// Values that do not convert to the parameter's type are passed as they are.
        /// </summary>
        internal object ValueForSqlite()
        {
            object v = value;
            if (v == null || v == DBNull.Value)
                return DBNull.Value;
            DbType t = DbType;
            try
            {
                switch (t)
                {
                    case DbType.Date:
                    case DbType.DateTime:
                    case DbType.DateTime2:
                    case DbType.DateTimeOffset:
                        if (v is DateTime)
                            return JetSql.FormatDate((DateTime)v);
                        if (v is DateTimeOffset)
                            return JetSql.FormatDate(((DateTimeOffset)v).DateTime);
                        DateTime d;
                        if (v is string && ((string)v).Trim().Length == 0)
                            return DBNull.Value;
                        if (v is string && JetSql.TryParseDateText((string)v, out d))
                            return JetSql.FormatDate(d);
                        return v;
                    case DbType.Boolean:
                        if (v is bool)
                            return (bool)v ? 1L : 0L;
                        if (v is string)
                        {
                            bool b;
                            if (bool.TryParse((string)v, out b))
                                return b ? 1L : 0L;
                        }
                        return v;
                    case DbType.Byte:
                    case DbType.SByte:
                    case DbType.Int16:
                    case DbType.Int32:
                    case DbType.Int64:
                    case DbType.UInt16:
                    case DbType.UInt32:
                    case DbType.UInt64:
                        if (v is bool)
                            return (bool)v ? 1L : 0L;
                        if (v is string && ((string)v).Trim().Length == 0)
                            return DBNull.Value;
                        return Convert.ToInt64(v, CultureInfo.CurrentCulture);
                    case DbType.Decimal:
                    case DbType.Currency:
                    case DbType.VarNumeric:
                    case DbType.Double:
                    case DbType.Single:
                        if (v is string && ((string)v).Trim().Length == 0)
                            return DBNull.Value;
                        return Convert.ToDouble(v, CultureInfo.CurrentCulture);
                    case DbType.Binary:
                        return v;
                    case DbType.Guid:
                        return v.ToString();
                    default:
                        if (v is DateTime)
                            return JetSql.FormatDate((DateTime)v);
                        if (v is byte[])
                            return v;
                        return Convert.ToString(v, CultureInfo.CurrentCulture);
                }
            }
            catch (FormatException)
            {
                return v;
            }
            catch (InvalidCastException)
            {
                return v;
            }
            catch (OverflowException)
            {
                return v;
            }
        }

        private static DbType Infer(object v)
        {
            if (v == null || v == DBNull.Value || v is string) return DbType.String;
            if (v is DateTime) return DbType.DateTime;
            if (v is int) return DbType.Int32;
            if (v is short) return DbType.Int16;
            if (v is long) return DbType.Int64;
            if (v is byte) return DbType.Byte;
            if (v is decimal) return DbType.Decimal;
            if (v is double) return DbType.Double;
            if (v is float) return DbType.Single;
            if (v is bool) return DbType.Boolean;
            if (v is Guid) return DbType.Guid;
            if (v is byte[]) return DbType.Binary;
            return DbType.Object;
        }

        /// <summary>
        /// Each DbType not listed, such as Byte, Single or AnsiString, reports VarWChar in this
        /// stub; the library maps these to their own OLE DB types (UnsignedTinyInt, Single and
        /// VarChar).
        /// </summary>
        private static OleDbType ToOleDbType(DbType t)
        {
            switch (t)
            {
                case DbType.Int16: return OleDbType.SmallInt;
                case DbType.Int32: return OleDbType.Integer;
                case DbType.Int64: return OleDbType.BigInt;
                case DbType.Double: return OleDbType.Double;
                case DbType.Currency: return OleDbType.Currency;
                case DbType.Decimal: return OleDbType.Decimal;
                case DbType.Boolean: return OleDbType.Boolean;
                case DbType.Date: return OleDbType.DBDate;
                case DbType.DateTime: return OleDbType.DBTimeStamp;
                case DbType.Guid: return OleDbType.Guid;
                case DbType.Binary: return OleDbType.VarBinary;
                case DbType.Object: return OleDbType.Variant;
                default: return OleDbType.VarWChar;
            }
        }

        private static DbType ToDbType(OleDbType t)
        {
            switch (t)
            {
                case OleDbType.SmallInt: return DbType.Int16;
                case OleDbType.Integer: return DbType.Int32;
                case OleDbType.BigInt: return DbType.Int64;
                case OleDbType.Double: return DbType.Double;
                case OleDbType.Currency: return DbType.Currency;
                case OleDbType.Decimal: return DbType.Decimal;
                case OleDbType.Boolean: return DbType.Boolean;
                case OleDbType.Date:
                case OleDbType.DBTimeStamp: return DbType.DateTime;
                case OleDbType.DBDate: return DbType.Date;
                case OleDbType.Guid: return DbType.Guid;
                case OleDbType.VarBinary: return DbType.Binary;
                case OleDbType.Variant:
                case OleDbType.Empty: return DbType.Object;
                default: return DbType.String;
            }
        }
    }

    /// <summary>The parameters of a command, in marker order.</summary>
    public sealed class OleDbParameterCollection : DbParameterCollection
    {
        private readonly List<OleDbParameter> items = new List<OleDbParameter>();

        internal OleDbParameterCollection()
        {
        }

        /// <summary>
        /// A null parameter is added as it is, and so is one already held by another collection;
        /// the library's collection throws ArgumentNullException for null and ArgumentException for
        /// a parameter that belongs to another collection.
        /// </summary>
        public OleDbParameter Add(OleDbParameter parameter)
        {
            items.Add(parameter);
            return parameter;
        }

        public OleDbParameter AddWithValue(string parameterName, object value)
        {
            return Add(new OleDbParameter(parameterName, value));
        }

        /// <summary>
        /// As in Add(OleDbParameter), null passes the cast and is stored, where the library throws
        /// ArgumentNullException; an object of another type fails the cast with
        /// InvalidCastException, which matches the library.
        /// </summary>
        public override int Add(object value)
        {
            items.Add((OleDbParameter)value);
            return items.Count - 1;
        }

        public override void AddRange(Array values)
        {
            foreach (object v in values)
                Add(v);
        }

        public override void Clear()
        {
            items.Clear();
        }

        public override bool Contains(object value)
        {
            return items.Contains(value as OleDbParameter);
        }

        public override bool Contains(string value)
        {
            return IndexOf(value) >= 0;
        }

        public override void CopyTo(Array array, int index)
        {
            ((ICollection)items).CopyTo(array, index);
        }

        public override int Count
        {
            get { return items.Count; }
        }

        public override IEnumerator GetEnumerator()
        {
            return items.GetEnumerator();
        }

        protected override DbParameter GetParameter(int index)
        {
            return items[index];
        }

        protected override DbParameter GetParameter(string parameterName)
        {
            return items[IndexOfName(parameterName)];
        }

        public override int IndexOf(object value)
        {
            return items.IndexOf(value as OleDbParameter);
        }

        public override int IndexOf(string parameterName)
        {
            for (int i = 0; i < items.Count; i++)
                if (string.Equals(items[i].ParameterName, parameterName, StringComparison.OrdinalIgnoreCase))
                    return i;
            return -1;
        }

        private int IndexOfName(string parameterName)
        {
            int i = IndexOf(parameterName);
            if (i < 0)
                throw new IndexOutOfRangeException("An OleDbParameter with ParameterName '" + parameterName + "' is not contained by this OleDbParameterCollection.");
            return i;
        }

        public override void Insert(int index, object value)
        {
            items.Insert(index, (OleDbParameter)value);
        }

        public override bool IsFixedSize
        {
            get { return false; }
        }

        public override bool IsReadOnly
        {
            get { return false; }
        }

        public override bool IsSynchronized
        {
            get { return false; }
        }

        /// <summary>
        /// List.Remove ignores a parameter that is not in the list; the library's collection throws
        /// ArgumentException when asked to remove a parameter it does not contain.
        /// </summary>
        public override void Remove(object value)
        {
            items.Remove((OleDbParameter)value);
        }

        public override void RemoveAt(int index)
        {
            items.RemoveAt(index);
        }

        public override void RemoveAt(string parameterName)
        {
            items.RemoveAt(IndexOfName(parameterName));
        }

        protected override void SetParameter(int index, DbParameter value)
        {
            items[index] = (OleDbParameter)value;
        }

        protected override void SetParameter(string parameterName, DbParameter value)
        {
            items[IndexOfName(parameterName)] = (OleDbParameter)value;
        }

        public override object SyncRoot
        {
            get { return ((ICollection)items).SyncRoot; }
        }
    }
}
