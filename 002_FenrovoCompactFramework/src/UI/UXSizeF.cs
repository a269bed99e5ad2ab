/*
 * Holds a width and height: UXSizeF in float units the caller chooses, UXSize in whole pixels.
 * Both count as empty only when both sides are zero. Both compare by exact field equality and hash
 * the two fields together.
 */
using System;

namespace Fenrovo.CompactFramework.UI {

    /// <summary>
    /// A width and height in units the caller decides (points for PDF pages).
    /// </summary>
    public struct UXSizeF : IEquatable<UXSizeF> {

        public static readonly UXSizeF Empty = default(UXSizeF);

        public UXSizeF(float width, float height) {
            Width = width;
            Height = height;
        }

        public float Width { get; set; }

        public float Height { get; set; }

        /// <summary>
        /// A size with one zero side, such as 0 by 5, is not empty.
        /// </summary>
        public bool IsEmpty { get { return Width == 0f && Height == 0f; } }

        public bool Equals(UXSizeF other) {
            // Exact float comparison, so 0.1f + 0.2f and 0.3f may compare unequal.
            return Width == other.Width && Height == other.Height;
        }

        public override bool Equals(object obj) {
            return obj is UXSizeF && Equals((UXSizeF)obj);
        }

        public override int GetHashCode() {
            // HashCode.Combine is seeded per process, so these hashes are not stable across runs.
            return HashCode.Combine(Width, Height);
        }

        public override string ToString() {
            return string.Format("{{Width={0}, Height={1}}}", Width, Height);
        }
    }

    /// <summary>
    /// A width and height in whole pixels.
    /// </summary>
    public struct UXSize : IEquatable<UXSize> {

        public static readonly UXSize Empty = default(UXSize);

        public UXSize(int width, int height) {
            Width = width;
            Height = height;
        }

        public int Width { get; set; }

        public int Height { get; set; }

        /// <summary>
        /// Same rule as UXSizeF: only 0 by 0 is empty.
        /// </summary>
        public bool IsEmpty { get { return Width == 0 && Height == 0; } }

        public bool Equals(UXSize other) {
            return Width == other.Width && Height == other.Height;
        }

        public override bool Equals(object obj) {
            return obj is UXSize && Equals((UXSize)obj);
        }

        public override int GetHashCode() {
            return HashCode.Combine(Width, Height);
        }

        public override string ToString() {
            return string.Format("{{Width={0}, Height={1}}}", Width, Height);
        }
    }
}
