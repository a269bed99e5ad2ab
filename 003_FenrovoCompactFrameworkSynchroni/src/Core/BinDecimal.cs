using System;
using System.Numerics;

namespace Fenrovo.CompactFramework.Synchronization.Core
{
    /// <summary>
    /// The wire form of a decimal value in a record: one byte with the scale (low 5 bits) and the
    /// sign (bit 7), one byte with the count n of magnitude bytes, then the unscaled magnitude in n
    /// big-endian bytes. 12.50 with scale 2 is 02 01 04E2 read as 1250 / 10^2.
    /// </summary>
    public class BinDecimal
    {
        private const byte NegativeFlag = 0x80;
        private const byte ScaleMask = 0x1F;

        private readonly bool _negative;
        private readonly byte _scale;
        private readonly BigInteger _magnitude;
        private readonly int _length;

        /// <summary>
        /// Rounds the value to the given number of decimals (half away from zero). When the
        /// unscaled value would not fit a decimal, the scale is lowered until it does.
        /// </summary>
        public BinDecimal(decimal value, byte scale)
        {
            if (scale > 28)
                scale = 28;
            decimal rounded = Math.Round(value, scale, MidpointRounding.AwayFromZero);
            int[] bits = decimal.GetBits(rounded);
            int currentScale = (bits[3] >> 16) & 0xFF;
            BigInteger magnitude = ToMagnitude(bits);
            BigInteger max = ToMagnitude(decimal.GetBits(decimal.MaxValue));
            while (currentScale < scale && magnitude * 10 <= max)
            {
                magnitude *= 10;
                currentScale++;
            }
            _negative = rounded < 0;
            _scale = (byte)currentScale;
            _magnitude = magnitude;
            _length = 2 + MagnitudeBytes(magnitude).Length;
        }

        /// <summary>
        /// Reads a value written by GetBytes at the given position.
        /// </summary>
        public BinDecimal(byte[] buffer, int offset)
        {
            byte head = buffer[offset];
            int count = buffer[offset + 1];
            _negative = (head & NegativeFlag) != 0;
            _scale = (byte)(head & ScaleMask);
            BigInteger magnitude = BigInteger.Zero;
            for (int i = 0; i < count; i++)
                magnitude = (magnitude << 8) | buffer[offset + 2 + i];
            _magnitude = magnitude;
            _length = 2 + count;
        }

        /// <summary>
        /// The number of bytes the value takes on the wire.
        /// </summary>
        public int Length
        {
            get { return _length; }
        }

        public byte[] GetBytes()
        {
            byte[] magnitude = MagnitudeBytes(_magnitude);
            byte[] result = new byte[2 + magnitude.Length];
            result[0] = (byte)(_scale | (_negative ? NegativeFlag : 0));
            result[1] = (byte)magnitude.Length;
            Array.Copy(magnitude, 0, result, 2, magnitude.Length);
            return result;
        }

        public decimal ToDecimal()
        {
            byte[] little = _magnitude.ToByteArray();
            int[] parts = new int[3];
            for (int i = 0; i < 12 && i < little.Length; i++)
                parts[i / 4] |= little[i] << (8 * (i % 4));
            return new decimal(parts[0], parts[1], parts[2], _negative, _scale);
        }

        private static BigInteger ToMagnitude(int[] bits)
        {
            return ((BigInteger)(uint)bits[2] << 64) | ((BigInteger)(uint)bits[1] << 32) | (uint)bits[0];
        }

        private static byte[] MagnitudeBytes(BigInteger magnitude)
        {
            if (magnitude.IsZero)
                return new byte[0];
            return magnitude.ToByteArray(true, true);
        }
    }
}
