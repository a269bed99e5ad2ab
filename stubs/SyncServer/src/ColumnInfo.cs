// Stand-in for the sync server (stubs/SyncServer): one column of a served table and the type the
// device is told to create for it.
using System;
using System.Data;
using System.Text.RegularExpressions;

namespace SyncServer
{
    /// <summary>
    /// A column of a served table. The declared SQLite type is turned into one of the type names
    /// the device understands when it builds the table (String, Bool, DateTime, Byte, Short,
    /// Double, ByteArray, Decimal, int), and the device reads the values of that column as the
    /// matching DbType, so the records are written with it too.
    /// </summary>
    public class ColumnInfo
    {
        public const int DefaultStringLength = 4000;
        public const int DefaultDecimalPrecision = 19;
        public const int DefaultDecimalScale = 6;

        private static readonly Regex SizeRegex = new Regex(@"\(\s*(\d+)\s*(?:,\s*(\d+)\s*)?\)");

        public ColumnInfo(string name, string declaredType, bool notNull, bool isKey)
        {
            Name = name;
            DeclaredType = declaredType ?? string.Empty;
            NotNull = notNull;
            IsKey = isKey;

            string type = DeclaredType.ToUpperInvariant();
            Match size = SizeRegex.Match(type);
            int? first = size.Success ? int.Parse(size.Groups[1].Value) : (int?)null;
            int? second = size.Success && size.Groups[2].Success ? int.Parse(size.Groups[2].Value) : (int?)null;

            if (type.Contains("CHAR") || type.Contains("CLOB") || type.Contains("TEXT") || type.Contains("STRING") || type.Contains("GUID") || type.Length == 0)
            {
                WireType = "String";
                DbType = DbType.String;
                // The device takes a length above 8000 for a binary column.
                Length = first.HasValue && first.Value > 0 && first.Value <= 8000 ? first.Value : DefaultStringLength;
            }
            else if (type.StartsWith("BIT") || type.StartsWith("BOOL"))
            {
                WireType = "Bool";
                DbType = DbType.Boolean;
            }
            else if (type.Contains("DATE") || type.Contains("TIME"))
            {
                WireType = "DateTime";
                DbType = DbType.DateTime;
            }
            else if (type.StartsWith("TINYINT"))
            {
                WireType = "Byte";
                DbType = DbType.Byte;
            }
            else if (type.StartsWith("SMALLINT"))
            {
                WireType = "Short";
                DbType = DbType.Int16;
            }
            else if (type.Contains("INT"))
            {
                WireType = "int";
                DbType = DbType.Int32;
            }
            else if (type.Contains("REAL") || type.Contains("FLOA") || type.Contains("DOUB"))
            {
                WireType = "Double";
                DbType = DbType.Double;
            }
            else if (type.StartsWith("DEC") || type.StartsWith("NUMERIC") || type.Contains("MONEY"))
            {
                WireType = "Decimal";
                DbType = DbType.Decimal;
                Length = first ?? DefaultDecimalPrecision;
                Scale = second ?? (first.HasValue ? 0 : DefaultDecimalScale);
            }
            else if (type.Contains("BLOB") || type.Contains("BINARY") || type.Contains("IMAGE"))
            {
                WireType = "ByteArray";
                DbType = DbType.Object;
            }
            else
            {
                WireType = "String";
                DbType = DbType.String;
                Length = DefaultStringLength;
            }
        }

        public string Name { get; private set; }

        public string DeclaredType { get; private set; }

        public bool NotNull { get; private set; }

        /// <summary>
        /// Part of the table's primary key.
        /// </summary>
        public bool IsKey { get; private set; }

        /// <summary>
        /// The type name sent to the device in the table structure.
        /// </summary>
        public string WireType { get; private set; }

        /// <summary>
        /// How the device reads and writes the values of this column in a record.
        /// </summary>
        public DbType DbType { get; private set; }

        public int Length { get; private set; }

        public int Scale { get; private set; }
    }
}
