// Part of the Xfinium.Pdf stand-in (a commercial PDF library): PDFsharp finds fonts through a
// font resolver; this one serves the TrueType files that PdfUnicodeTrueTypeFont read, each under
// a family name of its own, and leaves bold to PDFsharp's simulation.
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using PdfSharp.Fonts;

namespace Xfinium.Pdf.Graphics
{
    internal sealed class TrueTypeFontResolver : IFontResolver
    {
        private static readonly object Sync = new object();
        private static readonly Dictionary<string, byte[]> Faces = new Dictionary<string, byte[]>(StringComparer.OrdinalIgnoreCase);
        private static bool _installed;

        /// <summary>Records a font's bytes and gives the family name to create XFonts with.</summary>
        internal static string Register(byte[] data)
        {
            string name = "XfFont" + Convert.ToHexString(SHA1.HashData(data)).Substring(0, 16);
            lock (Sync)
            {
                if (!_installed)
                {
                    GlobalFontSettings.FontResolver = new TrueTypeFontResolver();
                    _installed = true;
                }
                Faces[name] = data;
            }
            return name;
        }

        public FontResolverInfo ResolveTypeface(string familyName, bool bold, bool italic)
        {
            lock (Sync)
            {
                if (!Faces.ContainsKey(familyName))
                    return null;
            }
            return new FontResolverInfo(familyName, bold, italic);
        }

        public byte[] GetFont(string faceName)
        {
            lock (Sync)
            {
                byte[] data;
                return Faces.TryGetValue(faceName, out data) ? data : null;
            }
        }
    }
}
