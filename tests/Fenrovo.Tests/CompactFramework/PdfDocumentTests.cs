using System;
using System.IO;
using Fenrovo.CompactFramework.Pdf;
using Fenrovo.CompactFramework.Presentation;
using Xunit;

namespace Fenrovo.Tests.CompactFramework
{
    /// <summary>
    /// Part 002's PDF document (over the Xfinium stand-in): where its cursor stands after an
    /// image, as a sale's or a printed document's signature is drawn.
    /// </summary>
    public class PdfDocumentTests
    {
        /// <summary>A 1×1 PNG.</summary>
        private const string Png = "iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAADUlEQVR42mP8z8BQDwAEhQGAhKmMIQAAAABJRU5ErkJggg==";

        [Fact]
        public void AnImageThatEndsItsLineSendsTheCursorBackToTheMargin()
        {
            string folder = Path.Combine(Path.GetTempPath(), "fenrovo-pdf-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            try
            {
                string signature = Path.Combine(folder, "signature.png");
                File.WriteAllBytes(signature, Convert.FromBase64String(Png));
                var document = new LineRecordingDocument(Path.Combine(folder, "document.pdf"));

                // A centred signature on a line of its own, then a rule across the next line.
                document.DrawImage(signature, 100, 70, HorizontalAlignment.Center, false, true);
                document.DrawLine(-1);
                Assert.Equal(BasePdfDocument.HorizontalMargin, document.LineStart);
            }
            finally
            {
                Directory.Delete(folder, true);
            }
        }

        private class LineRecordingDocument : PdfDocument
        {
            public LineRecordingDocument(string filePath) : base(filePath)
            {
            }

            public float LineStart { get; private set; }

            protected override void DrawLine(float x1, float y1, float x2, float y2)
            {
                LineStart = x1;
                base.DrawLine(x1, y1, x2, y2);
            }
        }
    }
}
