using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using Fenrovo.CompactFramework.BusinessObjects;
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

        [Fact]
        public void EachTableRowStartsANewLineWithoutAGap()
        {
            string folder = Path.Combine(Path.GetTempPath(), "fenrovo-pdf-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            try
            {
                var rows = new BusinessObjectCollection<Cell>(new BindingList<Cell> { new Cell { Text = "a", Other = "b" }, new Cell { Text = "c", Other = "d" } });
                // A table of fixed widths, and one whose last column runs to the right margin.
                foreach (float lastWidth in new[] { 100f, -1f })
                {
                    var document = new LineRecordingDocument(Path.Combine(folder, "table.pdf"));
                    var table = new PdfTableDescription();
                    table.AddColumnDescription(new PdfColumnDescription(nameof(Cell.Text), "Text", 100));
                    table.AddColumnDescription(new PdfColumnDescription(nameof(Cell.Other), "Other", lastWidth));
                    document.DrawTable(table, rows, null, false, false);
                    document.DrawLine(-1);

                    // Each row stands one row height below the one before, and the rule after the
                    // table on the next line, at the left margin.
                    float first = document.CellYs[0], row = document.CellHeight;
                    Assert.Equal(new[] { first, first, first + row, first + row }, document.CellYs);
                    Assert.Equal(BasePdfDocument.HorizontalMargin, document.LineStart);
                    Assert.Equal(first + 2 * row, document.LineY);
                }
            }
            finally
            {
                Directory.Delete(folder, true);
            }
        }

        public class Cell : BusinessObject<Cell>
        {
            public string Text { get; set; }

            public string Other { get; set; }
        }

        private class LineRecordingDocument : PdfDocument
        {
            public LineRecordingDocument(string filePath) : base(filePath)
            {
            }

            public float LineStart { get; private set; }

            public float LineY { get; private set; }

            public List<float> CellYs { get; } = new List<float>();

            public float CellHeight { get; private set; }

            // Text is measured and drawn without fonts: only where each cell stands is kept.
            protected override float GetTextHeight(string text, float maxWidth, PdfTextStyle style) => 0;

            protected override void DrawText(float x, float y, float width, float height, string text, HorizontalAlignment alignment, PdfTextStyle style, bool wrapText)
            {
                CellYs.Add(y - style.Padding);
                CellHeight = height + 2 * style.Padding;
            }

            protected override void DrawLine(float x1, float y1, float x2, float y2)
            {
                LineStart = x1;
                LineY = y1;
                base.DrawLine(x1, y1, x2, y2);
            }
        }
    }
}
