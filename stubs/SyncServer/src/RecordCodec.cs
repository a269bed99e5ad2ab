// Stand-in for the sync server (stubs/SyncServer): the binary form of one table row as the device
// reads and writes it in the Data of a record item.
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Text;
using Fenrovo.CompactFramework.Synchronization.Core;

namespace SyncServer
{
    /// <summary>
    /// A record is a null bitmap (one bit per column, low bit first, ceil(n/8) bytes) followed by
    /// the values of the non-null columns in column order: a string as a 2-byte length and its
    /// bytes in the code page, Int16/Int32 in 2/4 big-endian bytes, a bool or byte in 1 byte, a
    /// double in 8 bytes, a date as the whole seconds since 1904-01-01 in 4 bytes, a blob as a
    /// 2-byte length and its bytes, a decimal as a BinDecimal with the column's scale.
    /// </summary>
    public class RecordCodec
    {
        private static readonly DateTime TimeOrigin = new DateTime(1904, 1, 1);

        private static readonly string[] DateFormats =
        {
            "yyyy-MM-dd HH:mm:ss", "yyyy-MM-dd HH:mm:ss.FFFFFFF", "yyyy-MM-ddTHH:mm:ss", "yyyy-MM-ddTHH:mm:ss.FFFFFFF", "yyyy-MM-dd HH:mm", "yyyy-MM-dd"
        };

        private readonly int _codePage;

        public RecordCodec(int codePage)
        {
            _codePage = codePage;
        }

        /// <summary>
        /// Values are in column order; null or DBNull marks a null column.
        /// </summary>
        public byte[] Encode(IList<ColumnInfo> columns, IList<object> values)
        {
            using (MemoryStream buff = new MemoryStream())
            {
                byte[] bitmap = new byte[(columns.Count - 1) / 8 + 1];
                buff.Write(bitmap, 0, bitmap.Length);
                for (int i = 0; i < columns.Count; i++)
                {
                    object value = values[i];
                    if (value == null || value is DBNull)
                        bitmap[i / 8] |= (byte)(1 << (i % 8));
                    else
                        WriteValue(buff, value, columns[i]);
                }
                byte[] bytes = buff.ToArray();
                bitmap.CopyTo(bytes, 0);
                return bytes;
            }
        }

        /// <summary>
        /// Reads a record sent by the device; a record that ends early leaves its last columns
        /// null. The values come back as SQLite stores them (text, integer, real, blob).
        /// </summary>
        public object[] Decode(IList<ColumnInfo> columns, byte[] data)
        {
            object[] values = new object[columns.Count];
            int pos = (columns.Count - 1) / 8 + 1;
            for (int i = 0; i < columns.Count; i++)
            {
                bool isNull = ((data[i / 8] >> (i % 8)) & 1) == 1;
                if (isNull || pos >= data.Length)
                    values[i] = DBNull.Value;
                else
                    values[i] = ReadValue(data, columns[i], ref pos);
            }
            return values;
        }

        private void WriteValue(Stream stream, object value, ColumnInfo column)
        {
            byte[] buff;
            switch (column.DbType)
            {
                case DbType.String:
                    byte[] chars = StringUtils.StringToASCIIArray(_codePage, Convert.ToString(value, CultureInfo.InvariantCulture));
                    stream.Write(TypeUtil.HostToNetUInt16((ushort)chars.Length), 0, 2);
                    stream.Write(chars, 0, chars.Length);
                    break;
                case DbType.Int16:
                    buff = TypeUtil.HostToNetInt16(Convert.ToInt16(value, CultureInfo.InvariantCulture));
                    stream.Write(buff, 0, buff.Length);
                    break;
                case DbType.Int32:
                    buff = TypeUtil.HostToNetInt32(Convert.ToInt32(value, CultureInfo.InvariantCulture));
                    stream.Write(buff, 0, buff.Length);
                    break;
                case DbType.Boolean:
                    stream.WriteByte(ToBoolean(value) ? (byte)1 : (byte)0);
                    break;
                case DbType.Byte:
                    stream.WriteByte(Convert.ToByte(value, CultureInfo.InvariantCulture));
                    break;
                case DbType.Double:
                    buff = TypeUtil.HostToNetDouble(Convert.ToDouble(value, CultureInfo.InvariantCulture));
                    stream.Write(buff, 0, buff.Length);
                    break;
                case DbType.DateTime:
                    buff = TypeUtil.HostToNetUInt32((uint)(ToDateTime(value, column) - TimeOrigin).TotalSeconds);
                    stream.Write(buff, 0, buff.Length);
                    break;
                case DbType.Object:
                    byte[] blob = value as byte[] ?? Encoding.UTF8.GetBytes(Convert.ToString(value, CultureInfo.InvariantCulture));
                    if (blob.Length > 65535)
                        throw new InvalidOperationException(string.Format("Column {0}: a blob of {1} bytes is larger than a record can carry (65535)", column.Name, blob.Length));
                    stream.Write(TypeUtil.HostToNetUInt16((ushort)blob.Length), 0, 2);
                    stream.Write(blob, 0, blob.Length);
                    break;
                case DbType.Decimal:
                    buff = new BinDecimal(Convert.ToDecimal(value, CultureInfo.InvariantCulture), (byte)column.Scale).GetBytes();
                    stream.Write(buff, 0, buff.Length);
                    break;
            }
        }

        private object ReadValue(byte[] buffer, ColumnInfo column, ref int pos)
        {
            switch (column.DbType)
            {
                case DbType.String:
                {
                    int size = TypeUtil.NetToHostUInt16(buffer, pos);
                    pos += 2;
                    string text = StringUtils.ASCIIArrayToString(_codePage, buffer, pos, size);
                    pos += size;
                    return text;
                }
                case DbType.Int16:
                {
                    long value = TypeUtil.NetToHostInt16(buffer, pos);
                    pos += 2;
                    return value;
                }
                case DbType.Int32:
                {
                    long value = TypeUtil.NetToHostInt32(buffer, pos);
                    pos += 4;
                    return value;
                }
                case DbType.Boolean:
                    return buffer[pos++] != 0 ? 1L : 0L;
                case DbType.Byte:
                    return (long)buffer[pos++];
                case DbType.Double:
                {
                    double value = TypeUtil.NetToHostDouble(buffer, pos);
                    pos += 8;
                    return value;
                }
                case DbType.DateTime:
                {
                    uint secs = TypeUtil.NetToHostUInt32(buffer, pos);
                    pos += 4;
                    return TimeOrigin.AddSeconds(secs).ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
                }
                case DbType.Object:
                {
                    int size = TypeUtil.NetToHostUInt16(buffer, pos);
                    pos += 2;
                    byte[] blob = new byte[size];
                    Array.Copy(buffer, pos, blob, 0, size);
                    pos += size;
                    return blob;
                }
                case DbType.Decimal:
                {
                    BinDecimal value = new BinDecimal(buffer, pos);
                    pos += value.Length;
                    return value.ToDecimal().ToString(CultureInfo.InvariantCulture);
                }
                default:
                    return DBNull.Value;
            }
        }

        private static bool ToBoolean(object value)
        {
            string text = value as string;
            if (text != null)
                return text == "1" || text.Equals("true", StringComparison.OrdinalIgnoreCase);
            return Convert.ToBoolean(value, CultureInfo.InvariantCulture);
        }

        private static DateTime ToDateTime(object value, ColumnInfo column)
        {
            if (value is DateTime)
                return (DateTime)value;
            string text = Convert.ToString(value, CultureInfo.InvariantCulture);
            DateTime result;
            if (DateTime.TryParseExact(text, DateFormats, CultureInfo.InvariantCulture, DateTimeStyles.None, out result)
                || DateTime.TryParse(text, CultureInfo.InvariantCulture, DateTimeStyles.None, out result))
            {
                if (result < TimeOrigin)
                    throw new InvalidOperationException(string.Format("Column {0}: the date {1} is before 1904-01-01, which a record cannot carry", column.Name, text));
                return result;
            }
            throw new InvalidOperationException(string.Format("Column {0}: '{1}' is not a date", column.Name, text));
        }
    }
}
