/*
 * Contract for a PDF that is being built. It exposes its file path, the optional header and footer
 * image paths, the page size and a collection of text styles. Its methods draw a title, blank
 * lines, tables, text, borders, lines and images onto the document. Because it is IDisposable,
 * whoever creates it must dispose it.
 */
using System;
using System.ComponentModel;
using Fenrovo.CompactFramework.BusinessObjects;
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.CompactFramework.UI;

namespace Fenrovo.CompactFramework.Pdf {

    public interface IPdfDocument : IDisposable {
        string FilePath { get; }
        string HeaderImageFilePath { get;}
        string FooterImageFilePath { get; }

        UXSizeF PageSize { get; }

        PdfTextStyleCollection Styles { get; }

        void DrawTitle(string title);
        void DrawEmptyLine();
        /// <summary>
        /// styleNameResolver turns each IBusinessObject into a style name string, so rows can be
        /// styled one by one.
        /// </summary>
        void DrawTable(PdfTableDescription tableDescription, IBindingListView dataSource, Func<IBusinessObject, string> styleNameResolver, bool hasBorder, bool drawCaption);
        void DrawText(string text, float width, float height, bool hasBorder, HorizontalAlignment alignment, PdfTextStyle style);
        void DrawBorder(int startLine, int endLine);
        void DrawLine(float width);
        void DrawImage(string imagePath, float width, float height, HorizontalAlignment alignment, bool deleteAfter, bool moveToNewLine);

    }

}
