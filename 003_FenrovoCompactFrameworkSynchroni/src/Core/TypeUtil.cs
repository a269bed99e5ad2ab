/*
 * Converts 16-, 32- and 64-bit integers and doubles to and from big-endian byte order, whatever
 * the byte order of the machine. Writers return a new array of the value's size. Readers take the
 * bytes at an offset in an existing buffer.
 */
using System;
using System.Buffers.Binary;

namespace Fenrovo.CompactFramework.Synchronization.Core
{
    /// <summary>
    /// Converts numbers to and from network byte order (big-endian), the order used for the values
    /// of a record sent through the protocol.
    /// </summary>
    public static class TypeUtil
    {
        public static byte[] HostToNetInt16(short value)
        {
            byte[] buffer = new byte[2];
            // 0x0102 always gives { 0x01, 0x02 }, on both little- and big-endian hosts.
            BinaryPrimitives.WriteInt16BigEndian(buffer, value);
            return buffer;
        }

        public static byte[] HostToNetUInt16(ushort value)
        {
            byte[] buffer = new byte[2];
            BinaryPrimitives.WriteUInt16BigEndian(buffer, value);
            return buffer;
        }

        public static byte[] HostToNetInt32(int value)
        {
            byte[] buffer = new byte[4];
            BinaryPrimitives.WriteInt32BigEndian(buffer, value);
            return buffer;
        }

        public static byte[] HostToNetUInt32(uint value)
        {
            byte[] buffer = new byte[4];
            BinaryPrimitives.WriteUInt32BigEndian(buffer, value);
            return buffer;
        }

        public static byte[] HostToNetInt64(long value)
        {
            byte[] buffer = new byte[8];
            BinaryPrimitives.WriteInt64BigEndian(buffer, value);
            return buffer;
        }

        public static byte[] HostToNetDouble(double value)
        {
            // The double travels as its IEEE 754 bit pattern in 8 bytes, so NetToHostDouble
            // restores it exactly, including NaN and -0.
            return HostToNetInt64(BitConverter.DoubleToInt64Bits(value));
        }

        public static short NetToHostInt16(byte[] buffer, int offset)
        {
            // The span needs 2 bytes from offset; a shorter buffer throws
            // ArgumentOutOfRangeException.
            return BinaryPrimitives.ReadInt16BigEndian(new ReadOnlySpan<byte>(buffer, offset, 2));
        }

        public static ushort NetToHostUInt16(byte[] buffer, int offset)
        {
            return BinaryPrimitives.ReadUInt16BigEndian(new ReadOnlySpan<byte>(buffer, offset, 2));
        }

        public static int NetToHostInt32(byte[] buffer, int offset)
        {
            return BinaryPrimitives.ReadInt32BigEndian(new ReadOnlySpan<byte>(buffer, offset, 4));
        }

        public static uint NetToHostUInt32(byte[] buffer, int offset)
        {
            return BinaryPrimitives.ReadUInt32BigEndian(new ReadOnlySpan<byte>(buffer, offset, 4));
        }

        public static long NetToHostInt64(byte[] buffer, int offset)
        {
            // Reads 8 bytes starting at offset; the same bounds rule applies with 8 instead of 2.
            return BinaryPrimitives.ReadInt64BigEndian(new ReadOnlySpan<byte>(buffer, offset, 8));
        }

        public static double NetToHostDouble(byte[] buffer, int offset)
        {
            return BitConverter.Int64BitsToDouble(NetToHostInt64(buffer, offset));
        }
    }
}
