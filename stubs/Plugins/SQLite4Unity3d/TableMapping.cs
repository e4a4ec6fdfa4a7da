// Stand-in for SQLite4Unity3d's table mapping: which properties of a record type are columns,
// their SQL types, and the conversions between property values and stored values.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;

namespace SQLite4Unity3d
{
    internal class TableMapping
    {
        internal const string DateTimeTextFormat = "yyyy'-'MM'-'dd'T'HH':'mm':'ss'.'fffffff";

        public readonly Type MappedType;
        public readonly string TableName;
        public readonly Column[] Columns;
        public readonly Column PK;

        /// <summary>
        /// Unlike the library, this constructor takes no create flags, so a property named Id never
        /// becomes an implicit primary key.
        /// </summary>
        public TableMapping(Type type)
        {
            MappedType = type;
            var table = (TableAttribute)type.GetCustomAttributes(typeof(TableAttribute), true).FirstOrDefault();
            TableName = table != null ? table.Name : type.Name;

            var columns = new List<Column>();
            foreach (var p in type.GetProperties(BindingFlags.Public | BindingFlags.Instance))
            {
                if (!p.CanRead || !p.CanWrite || p.GetIndexParameters().Length != 0)
                    continue;
                if (Attribute.IsDefined(p, typeof(IgnoreAttribute), true))
                    continue;
                if (columns.Any(c => c.Name == p.Name))
                    continue;
                columns.Add(new Column(p));
            }
            Columns = columns.ToArray();
            PK = Columns.FirstOrDefault(c => c.IsPK);
        }

        public bool HasAutoIncPK => PK != null && PK.IsAutoInc;

        public Column FindColumn(string name)
        {
            return Columns.FirstOrDefault(c => string.Equals(c.Name, name, StringComparison.OrdinalIgnoreCase));
        }

        internal class Column
        {
            readonly PropertyInfo _prop;

            /// <summary>
            /// This is always the property's own name, whereas the library lets a Column attribute
            /// give the column another name.
            /// </summary>
            public string Name => _prop.Name;
            public Type ColumnType => _prop.PropertyType;
            public bool IsPK { get; }
            public bool IsAutoInc { get; }

            public Column(PropertyInfo prop)
            {
                _prop = prop;
                IsPK = Attribute.IsDefined(prop, typeof(PrimaryKeyAttribute), true);
                IsAutoInc = Attribute.IsDefined(prop, typeof(AutoIncrementAttribute), true);
            }

            public object GetValue(object obj)
            {
                return _prop.GetValue(obj);
            }

            public void SetValue(object obj, object value)
            {
                _prop.SetValue(obj, value);
            }

            /// <summary>
            /// Double quotes inside the name are doubled here, which the library's declaration does
            /// not do.
            /// </summary>
            public string SqlDeclaration(bool storeDateTimeAsTicks)
            {
                var decl = "\"" + Name.Replace("\"", "\"\"") + "\" " + SqlType(ColumnType, storeDateTimeAsTicks);
                if (IsPK)
                    decl += " primary key";
                if (IsAutoInc)
                    decl += " autoincrement";
                if (IsPK)
                    decl += " not null";
                return decl;
            }
        }

        /// <summary>
        /// Unlike the library, uint maps to integer rather than bigint, strings get varchar with no
        /// length, and Guid throws instead of giving varchar(36).
        /// </summary>
        static string SqlType(Type t, bool storeDateTimeAsTicks)
        {
            if (t == typeof(bool) || t == typeof(byte) || t == typeof(sbyte) || t == typeof(short)
                || t == typeof(ushort) || t == typeof(int) || t == typeof(uint) || t.IsEnum)
                return "integer";
            if (t == typeof(long) || t == typeof(ulong))
                return "bigint";
            if (t == typeof(float) || t == typeof(double) || t == typeof(decimal))
                return "float";
            if (t == typeof(string))
                return "varchar";
            if (t == typeof(DateTime))
                return storeDateTimeAsTicks ? "bigint" : "datetime";
            if (t == typeof(byte[]))
                return "blob";
            throw new NotSupportedException("Don't know about " + t);
        }

        // Property value -> value bound as an SQL parameter.
        internal static object ToStored(object value, bool storeDateTimeAsTicks)
        {
            if (value == null)
                return DBNull.Value;
            if (value is string || value is byte[])
                return value;
            if (value is bool b)
                return b ? 1L : 0L;
            if (value is Enum)
                return Convert.ToInt64(value, CultureInfo.InvariantCulture);
            if (value is float || value is double || value is decimal)
                return Convert.ToDouble(value, CultureInfo.InvariantCulture);
            if (value is DateTime dt)
                return storeDateTimeAsTicks ? (object)dt.Ticks : dt.ToString(DateTimeTextFormat, CultureInfo.InvariantCulture);
            return Convert.ToInt64(value, CultureInfo.InvariantCulture);
        }

        // Stored value (long, double, string, byte[] or DBNull) -> value of the property's type.
        internal static object FromStored(object value, Type t)
        {
            if (value == null || value is DBNull)
                return t.IsValueType ? Activator.CreateInstance(t) : null;
            if (t == typeof(string))
                return value as string ?? Convert.ToString(value, CultureInfo.InvariantCulture);
            if (t == typeof(byte[]))
                return value as byte[];
            if (t == typeof(bool))
                return value is string sb ? sb != "0" && sb.Length != 0 : Convert.ToInt64(value, CultureInfo.InvariantCulture) != 0;
            if (t.IsEnum)
                return value is string se ? Enum.Parse(t, se, true) : Enum.ToObject(t, Convert.ToInt64(value, CultureInfo.InvariantCulture));
            if (t == typeof(DateTime))
                return value is string sd ? DateTime.Parse(sd, CultureInfo.InvariantCulture) : new DateTime(Convert.ToInt64(value, CultureInfo.InvariantCulture));
            return Convert.ChangeType(value, t, CultureInfo.InvariantCulture);
        }
    }
}
