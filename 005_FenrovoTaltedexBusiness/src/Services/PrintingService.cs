using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using Fenrovo.CompactFramework;
using Fenrovo.CompactFramework.Logging;
using Fenrovo.CompactFramework.BusinessObjects;
using Fenrovo.CompactFramework.ComponentModel;
using Fenrovo.CompactFramework.Printing;
using Fenrovo.CompactFramework.Runtime;
using Fenrovo.CompactFramework.Utils;
using Fenrovo.CompactFramework.Collections;
using Fenrovo.Taltedex.Business.Common;
using Fenrovo.Taltedex.Business.Data;
using Fenrovo.Taltedex.Business.Model;
using Fenrovo.Taltedex.Business.Model.Printing;
using Fenrovo.Taltedex.Business.Model.Prices;
using Fenrovo.Taltedex.Business.Properties;

namespace Fenrovo.Taltedex.Business.Services
{
    /// <summary>
    /// The default implementation of <see cref="IPrintingService"/> interface.
    /// </summary>
    internal class PrintingService : IPrintingService, IDisposable
    {
        /// <summary>
        /// The printer object were initialized.
        /// </summary>
        private IPrinter _printer;

        /// <summary>
        /// The print mode.
        /// </summary>
        private PrintMode _printMode;

        /// <summary>
        /// The file name with company logo image for printing.
        /// </summary>
        public const string LogoImageFile = "logo.png";

        /// <summary>
        /// The file name with company stamp image for printing.
        /// </summary>
        public const string StampImageFile = "stamp.png";

        /// <summary>
        /// Initializes a new instance of the <see cref="PrintingService"/> class.
        /// </summary>
        public PrintingService()
        {
        }

        #region Dispose patter members

        /// <summary>
        /// Finalizes an instance of the <see cref="PrintingService"/> class.
        /// </summary>
        ~PrintingService()
        {
            OnDispose(false);
        }

        /// <summary>
        /// Implements Dispose pattern.
        /// </summary>
        /// <param name="disposing">Whether unsafe resources have to be disposed.</param>
        private void OnDispose(Boolean disposing)
        {
            // The finalizer path leaves the printer alone, because it may already have been
            // finalized. Only an explicit Dispose releases it.
            if (disposing)
            {
                Printer = null;
            }
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the printer object were initialized.
        /// </summary>
        /// <value>The printer object were initialized.</value>
        protected IPrinter Printer
        {
            get { return _printer; }
            set
            {
                // Setting a different printer disposes the old one. Setting the same instance
                // again does nothing.
                if (_printer != value)
                {
                    if (_printer != null)
                        _printer.Dispose();

                    _printer = value;
                }
            }
        }

        #endregion

        #region IPrintingService Members

        /// <summary>
        /// Initializes printing services.
        /// </summary>
        /// <param name="connectionString">The database connection string.</param>
        public void Initialize(String connectionString)
        {
            PrintMode printMode = ApplicationContext.Current.GetSetting<PrintMode>("PrintMode", false);
            Initialize(connectionString, printMode);
        }

        /// <summary>
        /// Initializes printing services.
        /// </summary>
        /// <param name="connectionString">The database connection string.</param>
        /// <param name="printMode">The print mode.</param>
        public void Initialize(String connectionString, PrintMode printMode)
        {
            Guard.ArgumentNullOrEmpty(connectionString, "connectionString");

            switch (printMode)
            {
                case PrintMode.TextFile:
                    Printer = Device.Current.GetPrinter(PrinterType.File);
                    break;

                case PrintMode.Bluetooth:
                    Printer = Device.Current.GetPrinter(PrinterType.Bluetooth);
                    break;

                default:
                    throw new BugCheckException("Cannot create a printer device.");
            }

            // The mode is stored only after a printer was obtained. An unknown mode throws, and
            // the previous mode stays in place.
            _printMode = printMode;

            Printer.Connect(connectionString);
        }

        /// <summary>
        /// Prints a test page.
        /// </summary>
        public bool TestPage(Int32 mobilePrinterID)
        {
            PrinterInfo printerInfo = PrinterInfo.GetByID(mobilePrinterID);

            // The printer is configured before the null check, so calling this before Initialize
            // fails inside ConfigurePrinter instead of with the BugCheckException below.
            ConfigurePrinter(printerInfo);

            if (Printer == null)
            {
                throw new BugCheckException("Printer service was not initialized.");
            }

            Printer.BeginPrint();

            if (printerInfo.LinesBefore > 0)
            {
                Printer.SendNewLines(printerInfo.LinesBefore);
            }

            // Box-drawing frame: 8 spaces, then a corner, 18 dashes and a corner. The 17-character
            // title inside is padded by bold on/off and sits within the 18-character span.
            if ((printerInfo.PropertiesMask & PrinterProperties.DosBoxChars) == PrinterProperties.DosBoxChars)
            {
                Printer.SendSpaces(8);
                Printer.SendCharBox("┌", 1);
                Printer.SendCharBox("─", 18);
                Printer.SendCharBox("┐", 1);
                Printer.SendNewLine();
                Printer.SendSpaces(8);
                Printer.SendCharBox("│", 1);
                Printer.SetTextStyle(true, false);
                Printer.SendString("Printer Test Page");
                Printer.SetTextStyle(false, false);
                Printer.SendCharBox("│", 1);
                Printer.SendNewLine();
                Printer.SendSpaces(8);
                Printer.SendCharBox("└", 1);
                Printer.SendCharBox("─", 18);
                Printer.SendCharBox("┘", 1);
            }
            else
            {
                Printer.SendSpaces(9);
                Printer.SendString("Printer Test Page");
            }

            Printer.SendNewLines(1);

            if (SendLogoImage(printerInfo))
            {
                Printer.SendNewLines(3);
            }

            Printer.SendString("This page is designed to test whether or not you can successfully print");
            Printer.SendNewLine();
            Printer.SetTextStyle(true, false);
            Printer.SendString("  This text is bold  ");
            Printer.SendNewLine();
            Printer.SetTextStyle(false, true);
            Printer.SendString("  This text is italic  ");
            Printer.SendNewLines(1);

            Printer.SendSpaces(6);
            // The stamp is placed at column 15 here, which is below every stamp line-break
            // threshold except the 20/25 models' thresholds are not reached either, so no break is
            // sent first.
            if (SendStampImage(printerInfo, 15))
            {
                Printer.SendNewLines(3);
            }

            if (printerInfo.LinesAfter > 0)
            {
                Printer.SendNewLines(printerInfo.LinesAfter);
            }

            Printer.EndPrint();
            // The test page disconnects the printer after printing. Print does not.
            Reset();
            return true;
        }

        /// <summary>
        /// Prints a document onto special mobile printer.
        /// </summary>
        /// <param name="document">The business document for printing.</param>
        public Boolean Print(IPrintDocument document)
        {
            return Print(document, 1);
        }

        /// <summary>
        /// Prints a document onto special mobile printer.
        /// </summary>
        /// <param name="document">The business document for printing.</param>
        /// <param name="numberCopies">The number of copies will be printed.</param>
        public Boolean Print(IPrintDocument document, Byte numberCopies)
        {
            Guard.ArgumentNull(document, "document");
            Guard.ArgumentOutOfRange(numberCopies, "numberCopies", 1, 20);

            if (Printer == null)
            {
                throw new BugCheckException("Printer service was not initialized.");
            }

            IBusinessObject[] otherPrintObjects = document.ProvideOtherPrintObjects();

            PrinterInfo printerInfo = PrinterInfo.GetByID(document.PrintTemplate.PrinterID);
            ConfigurePrinter(printerInfo);

            IList<PrintTemplateLineInfo> templateLineCollection = document.PrintTemplate.GetTemplateLines();

            if (document.DocumentType == DocumentType.Report)
            {
                IEnumerable<PrintTemplateLineInfo> selectTemplateLineCollection = null;
                IBusinessObjectCollection selectDetailsCollection = null;

                PrintTemplateLineInfo detailsPrintLine = templateLineCollection.FirstOrDefault(p => !String.IsNullOrEmpty(p.DetailsCollection));

                String detailKey = detailsPrintLine != null ? detailsPrintLine.DetailsCollection : null;

                if (!String.IsNullOrEmpty(detailKey))
                {
                    selectTemplateLineCollection = templateLineCollection.Where(p => p.DetailsCollection == detailKey);
                    selectDetailsCollection = document.GetPropertyValue<IBusinessObjectCollection>(detailKey);
                }

                if (selectDetailsCollection != null && selectTemplateLineCollection.FirstOrDefault() != null)
                {
                    PrintingDetailsInfo detailsInfo = new PrintingDetailsInfo(detailKey, selectDetailsCollection, selectTemplateLineCollection);

                    // Shift every template line below the detail block down so the block gets room
                    // for DetailsNo rows. With StartLine 10, DetailsNo 5 and 2 lines per detail,
                    // the last detail line is 10 + 5*2 - 1 = 19. If EndLine is 25, offset is 6,
                    // and lines after 19 move down by 6.
                    int lastDetailLine = detailsInfo.StartLine + document.PrintTemplate.DetailsNo * detailsInfo.NoLinesPerOneDetail - 1;
                    int offset = detailsInfo.EndLine - lastDetailLine;
                    // Only a positive offset moves lines. A detail block that already ends at or
                    // before the computed last line leaves the template unchanged.
                    if (offset > 0)
                    {
                        foreach (PrintTemplateLineInfo line in templateLineCollection)
                        {
                            // This changes the LineNo of the template line objects themselves.
                            // Every lookup built below depends on the shifted numbers, so this
                            // must run before them.
                            if (line.LineNo > lastDetailLine)
                            {
                                line.LineNo += offset;
                            }
                        }
                    }
                }
            }

            var detailsCollection = new List<PrintingDetailsInfo>();
            var detailsLookup = templateLineCollection
                .Where(line => !String.IsNullOrEmpty(line.DetailsCollection))
                .ToLookup(line => line.DetailsCollection);

            var templateLineLookup = templateLineCollection
                .ToLookup(p => p.LineNo);

            // Max throws on an empty template, so a print template needs at least one line.
            int lastLineToPrint = templateLineCollection.Max(p => p.LineNo);

            var linesToPrint = new List<Int32>();

            foreach (var group in detailsLookup)
            {
                var collection = document.GetPropertyValue<IBusinessObjectCollection>(group.Key);
                // Detail collections other than "Details" print one row per object. "Details"
                // prints exactly DetailsNo rows, and those past the collection's count are blank.
                int countToPrint = collection.Count;

                PrintingDetailsInfo detailsInfo = null;
                // Only the "Details" collection is padded to the template's DetailsNo, and only it
                // can have its empty rows skipped.
                if (group.Key == "Details")
                {
                    countToPrint = document.PrintTemplate.DetailsNo;
                    detailsInfo = new PrintingDetailsInfo(group.Key, collection, group, countToPrint);

                    if ((printerInfo.PropertiesMask & PrinterProperties.SkipEmptyDetails) == PrinterProperties.SkipEmptyDetails)
                    {
                        // The last line holding real data: StartLine + Count * linesPerDetail - 1.
                        // With StartLine 10, 3 details and 2 lines each, that is line 15.
                        int lastDetailLine = detailsInfo.StartLine + collection.Count * detailsInfo.NoLinesPerOneDetail - 1;

                        // Trailing lines in the block that hold constant or object-info items must
                        // still print, so the cut-off moves past them. Only the lines after the
                        // last of these are dropped.
                        for (int i = lastDetailLine + 1; i <= detailsInfo.EndLine; i++)
                        {
                            var templateLine = templateLineLookup[i].FirstOrDefault();

                            if (templateLine != null && templateLine.HasConstantOrObjetInfoItem())
                            {
                                lastDetailLine = i;
                            }
                        }

                        if (lastDetailLine < detailsInfo.EndLine)
                        {
                            // linesToPrint holds the line numbers to skip. It stays in ascending
                            // order because the printing loop walks through it with one
                            // forward-moving index.
                            if (linesToPrint.Count == 0)
                            {
                                // The loop condition increments before it compares, so this adds
                                // lastDetailLine + 1 through EndLine inclusive.
                                for (int i = lastDetailLine; ++i <= detailsInfo.EndLine; )
                                {
                                    linesToPrint.Add(i);
                                }
                            }
                            else
                            {
                                // This merges the range lastDetailLine+1..EndLine into the sorted
                                // list without creating duplicates. Each pass moves past smaller
                                // entries, steps over entries already present, then inserts the
                                // missing numbers in order.
                                int j = lastDetailLine + 1;
                                int i = 0;
                                while (j <= detailsInfo.EndLine)
                                {
                                    while (i < linesToPrint.Count && linesToPrint[i] < j)
                                    {
                                        i++;
                                    }

                                    while (i < linesToPrint.Count && linesToPrint[i] == j)
                                    {
                                        j++;
                                        i++;
                                    }

                                    // The insert happens at index i, which keeps the list sorted.
                                    // j stops at EndLine, so no number beyond the block gets in.
                                    while ((i >= linesToPrint.Count || linesToPrint[i] > j) && j <= detailsInfo.EndLine)
                                    {
                                        linesToPrint.Insert(i, j);
                                        j++;
                                    }
                                }
                            }
                        }
                    }
                }

                if (detailsInfo == null)
                {
                    detailsInfo = new PrintingDetailsInfo(group.Key, collection, group, countToPrint);
                }

                // A detail block can reach past the last template line, for example when DetailsNo
                // rows need more lines than the template lists, so the print range grows to cover
                // it.
                if (lastLineToPrint < detailsInfo.EndLine)
                {
                    lastLineToPrint = detailsInfo.EndLine;
                }

                detailsCollection.Add(detailsInfo);
            }

            var lastPrintedPairLines = new List<Pair<PrintTemplateItemInfo, IBusinessObject>>();

            // A sentinel one past the last line keeps linesToPrint[printIndex] in range for every
            // lineNo in the loop below. Without it the while loop would run off the end of the
            // list. It is added after the skip ranges are built, so the list stays sorted.
            linesToPrint.Add(lastLineToPrint + 1);

            // The copy counter is a Byte and numberCopies is at most 20, so i <= numberCopies
            // always ends the loop without wrapping.
            for (Byte i = 1; i <= numberCopies; i++)
            {
                // On printers that need it, the app waits 5 seconds between copies. The first copy
                // starts right away.
                if (i > 1 && (printerInfo.PropertiesMask & PrinterProperties.Pause5Seconds) == PrinterProperties.Pause5Seconds)
                {
                    Thread.Sleep(5000);
                }

                // The document's copy counter goes up once per printed copy, before that copy's
                // content is laid out.
                document.CurrentCopyNumber++;
                Printer.BeginPrint();

                if (printerInfo.LinesBefore > 0)
                {
                    Printer.SendNewLines(printerInfo.LinesBefore);
                }

                SendLogoImage(printerInfo);

                Int32 columnNo = 0;
                Int32 printIndex = 0;

                for (int lineNo = 0; lineNo <= lastLineToPrint; lineNo++)
                {
                    // Moves the skip index forward to the first skipped line at or after lineNo.
                    // The sentinel stops it.
                    while (lineNo > linesToPrint[printIndex])
                    {
                        printIndex++;
                    }

                    // A line equal to a skipped line number is dropped completely, including its
                    // newline.
                    if (lineNo != linesToPrint[printIndex])
                    {
                        PrintTemplateLineInfo templateLineInfo = templateLineLookup[lineNo].FirstOrDefault();
                        lastPrintedPairLines.Clear();

                        foreach (var detailInfo in detailsCollection)
                        {
                            Pair<PrintTemplateLineInfo, IBusinessObject> pairLineInfo = detailInfo.GetPrintPairLine(lineNo);

                            if (pairLineInfo != null)
                            {
                                IEnumerable<PrintTemplateItemInfo> pair = pairLineInfo.First.GetTemplateDetailItems();
                                // A detail row with no object behind it prints only its
                                // box-drawing characters. This keeps table borders intact on
                                // padded rows.
                                if (pairLineInfo.Second == null)
                                {
                                    pair = pair.Where(p => p.Category == PrintItemCategory.SpecialCharBox);
                                }

                                lastPrintedPairLines.AddRange(pair.Select(p => new Pair<PrintTemplateItemInfo, IBusinessObject>(p, pairLineInfo.Second)));
                            }
                        }

                        columnNo = 0;

                        if (templateLineInfo != null)
                        {
                            IList<PrintTemplateItemInfo> items = templateLineInfo.GetTemplateItems();

                            // When detail items and fixed items share the same line, they are
                            // merged and printed in one ColumnNo order. Otherwise the fixed items
                            // print first, and then the detail items print after them.
                            if (lastPrintedPairLines.Count > 0 && items.Count > 0)
                            {
                                lastPrintedPairLines.AddRange(items.Select(p => new Pair<PrintTemplateItemInfo, IBusinessObject>(p, null)));
                            }
                            else
                            {
                                foreach (PrintTemplateItemInfo item in items.OrderBy(p => p.ColumnNo))
                                {
                                    PrintItem(ref columnNo, document, otherPrintObjects, null, item);
                                }
                            }
                        }

                        if (lastPrintedPairLines.Count > 0)
                        {
                            foreach (var pair in lastPrintedPairLines.OrderBy(p => p.First.ColumnNo))
                            {
                                PrintItem(ref columnNo, document, otherPrintObjects, pair.Second, pair.First);
                            }
                        }


                        // No newline is sent after the last line. The stamp uses columnNo from
                        // that line to decide whether it needs a line break first.
                        if (lineNo < lastLineToPrint)
                        {
                            Printer.SendNewLine();
                        }
                    }
                }

                // For this printer ID on Honeywell devices, the wait grows by 80 ms for each line
                // counted from printIndex to the last line. With 40 lines and printIndex 0, that
                // is 3.2 seconds.
                if (printerInfo.ID == 93 && Device.Current.Model.StartsWith("HONEYWELL ", true, CultureInfo.InvariantCulture))
                {
                    // Honeywell/HSM needs extra pause print
                    // on each new line.
                    Thread.Sleep((lastLineToPrint - printIndex) * 80);
                }

                switch (document.PrintOperation)
                {
                    case PrintOperation.FreeTextPrint:
                    case PrintOperation.FreeTextPrintWithImage:
                        // No stamp image in this case
                        break;

                    default:
                        SendStampImage(printerInfo, columnNo);
                        break;
                }

                if (document.HasProperty("PrintQRCode"))
                {
                    Printer.SendNewLines(1);
                    SendQRCode(printerInfo, document.GetPropertyValue<String>("PrintQRCode"));
                }

                if (printerInfo.LinesAfter > 0)
                {
                    Printer.SendNewLines(printerInfo.LinesAfter);
                }

                Printer.EndPrint();
            }

            return true;
        }

        /// <summary>
        /// Resets printer services.
        /// </summary>
        public void Reset()
        {
            if (Printer != null)
            {
                Printer.Disconnect();
            }
        }

        /// <summary>
        /// Releases unsafe resources.
        /// </summary>
        public void Dispose()
        {
            OnDispose(true);
            GC.SuppressFinalize(this);
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// The Common application Logger.
        /// </summary>
        private static ILog Log = LogManager.GetLogger(typeof(PrintingService));

        /// <summary>
        /// Configure <see cref="IPrinter"/> object.
        /// </summary>
        /// <param name="printerInfo">The mobile printer entity.</param>
        private void ConfigurePrinter(PrinterInfo printerInfo)
        {
            IDictionary<PrinterEscapeSequence, Byte[]> escapeSequences = new Dictionary<PrinterEscapeSequence, Byte[]>(6);
            escapeSequences.Add(PrinterEscapeSequence.Initialize, printerInfo.GetInitializeBytes());
            escapeSequences.Add(PrinterEscapeSequence.Finalize, printerInfo.GetFinalizeBytes());
            escapeSequences.Add(PrinterEscapeSequence.NewLine, printerInfo.GetNewLineBytes());
            escapeSequences.Add(PrinterEscapeSequence.BoldSelected, printerInfo.GetBoldSelectBytes());
            escapeSequences.Add(PrinterEscapeSequence.BoldUnselected, printerInfo.GetBoldUnselectBytes());
            escapeSequences.Add(PrinterEscapeSequence.ItalicSelected, printerInfo.GetItalicSelectBytes());
            escapeSequences.Add(PrinterEscapeSequence.ItalicUnselected, printerInfo.GetItalicUnselectBytes());

            IDictionary<Char, Char> charMappings = PrinterInfo.GetCharMappings(printerInfo.ID);

            // Send mode priority: SendComplete beats SendLine, and Default is used when neither flag
            // is set.
            PrinterSendMode sendMode = PrinterSendMode.Default;

            if ((printerInfo.PropertiesMask & PrinterProperties.SendComplete) == PrinterProperties.SendComplete)
            {
                sendMode = PrinterSendMode.Complete;
            }
            else if ((printerInfo.PropertiesMask & PrinterProperties.SendLine) == PrinterProperties.SendLine)
            {
                sendMode = PrinterSendMode.Line;
            }

            Printer.Initialize(printerInfo.CodePage, sendMode, escapeSequences, charMappings);
        }

        /// <summary>
        /// Sets current printer text style, move to correct column and 
        /// send template item to printer.
        /// </summary>
        /// <param name="columnNo">The current column number.</param>
        /// <param name="document">The print document.</param>
        /// <param name="otherObjects">The other business objects to print.</param>
        /// <param name="detail">The current detail object to print.</param>
        /// <param name="item">The template item to print.</param>
        private void PrintItem(ref Int32 columnNo, IPrintDocument document, IBusinessObject[] otherObjects, IBusinessObject detail, PrintTemplateItemInfo item)
        {
            Printer.SetTextStyle(item.StyleBold, item.StyleItalic);

            // The cursor only moves right. An item whose ColumnNo is left of the current column
            // prints where the cursor is, and the line shifts.
            if (item.ColumnNo > columnNo)
            {
                Printer.SendSpaces(item.ColumnNo - columnNo);
                columnNo = item.ColumnNo;
            }

            if (item.Category == PrintItemCategory.SpecialCharBox)
            {
                Printer.SendCharBox(item.Item, item.Length);
                columnNo += item.Length;
                return;
            }

            String text = String.Empty;
            switch (item.Category)
            {
                case PrintItemCategory.Constant:
                    text = item.Item;
                    break;

                case PrintItemCategory.ObjectInfo:
                    {
                        IBusinessObject businessObject = null;
                        if (document.GetType().Name == item.ValueObjectName)
                        {
                            businessObject = document;
                        }
                        else if (otherObjects != null)
                        {
                            businessObject = otherObjects.FirstOrDefault(p => p.GetType().Name == item.ValueObjectName);
                        }

                        if (businessObject != null)
                        {
                            text = GetTemplateItemTextToPrint(item, businessObject);
                        }
                        else
                        {
                            throw new PrintingException(String.Format(Resources.Printing_ErrorObjectType, item.ValueObjectName));
                        }
                    }
                    break;

                case PrintItemCategory.ObjectDetailInfo:
                    if (detail != null)
                    {
                        text = GetTemplateItemTextToPrint(item, detail);
                    }
                    else
                    {
                        throw new PrintingException(String.Format(Resources.Printing_ErrorObjectType, item.ValueObjectName));
                    }
                    break;
            }

            if (String.IsNullOrEmpty(text))
            {
                Printer.SendSpaces(item.Length);
                columnNo += item.Length;
            }
            else
            {
                // Trims text to the window that starts at StartFrom and is Length long. A
                // StartFrom past the end gives empty text, which is then padded with spaces.
                if (item.StartFrom < text.Length)
                {
                    // Text that ends exactly at StartFrom + Length is not cut here. With StartFrom
                    // 0, text of 12 and Length 10, the text is cut to 10. With text of exactly 10,
                    // it stays whole.
                    if (item.StartFrom + item.Length < text.Length)
                    {
                        text = text.Substring(item.StartFrom, item.Length);
                    }
                    else if (item.StartFrom > 0)
                    {
                        text = text.Substring(item.StartFrom);
                    }
                }
                else
                {
                    text = String.Empty;
                }

                Int32 start = 0;
                // Text longer than Length makes start or end negative. How negative values are
                // handled is up to SendSpaces.
                Int32 end = item.Length - text.Length;

                switch (item.ItemAlign)
                {
                    case PrintItemAlign.Left:
                        start = 0;
                        end = item.Length - text.Length;
                        break;

                    case PrintItemAlign.Center:
                        // Center puts the odd extra space on the right. With Length 10 and text 7,
                        // start is 1 and end is 2.
                        start = (item.Length - text.Length)/2;
                        end = item.Length - start - text.Length;
                        break;

                    case PrintItemAlign.Right:
                        start = item.Length - text.Length;
                        end = 0;
                        break;
                }

                Printer.SendSpaces(start);
                Printer.SendString(text);
                Printer.SendSpaces(end);

                // The column moves by the field width whatever the text length was, so the next
                // item's spacing is measured from the field's end.
                columnNo += item.Length;
            }
        }

        /// <summary>
        /// Wrapper for send information from one template line.
        /// </summary>
        /// <param name="document">The print document.</param>
        /// <param name="detail">The current detail to print.</param> 
        /// <param name="otherObjects">The current other objects to print.</param> 
        /// <param name="lineInfo">The template line to print.</param>
        private void PrintDetailLine(IPrintDocument document, IBusinessObject detail, IBusinessObject[] otherObjects, PrintTemplateLineInfo lineInfo)
        {
            IList<PrintTemplateItemInfo> itemList = lineInfo.GetTemplateItems();
            Int32 startColumnNo = 0;

            foreach (PrintTemplateItemInfo item in itemList.OrderBy(p => p.ColumnNo))
            {
                Printer.SetTextStyle(item.StyleBold, item.StyleItalic);

                if (item.ColumnNo > startColumnNo)
                {
                    Printer.SendSpaces(item.ColumnNo - startColumnNo);
                    startColumnNo = item.ColumnNo;
                }

                if (item.Category == PrintItemCategory.SpecialCharBox)
                {
                    Printer.SendCharBox(item.Item, item.Length);
                    startColumnNo += item.Length;
                    continue;
                }

                // A detail line without a detail object prints only its box characters. This check
                // runs after them, so the borders stay in place.
                if (lineInfo.DetailsCollection != null && detail == null)
                {
                    continue;
                }

                String text = String.Empty;
                switch (item.Category)
                {
                    case PrintItemCategory.Constant:
                        text = item.Item;
                        break;

                    case PrintItemCategory.ObjectInfo:
                        {
                            IBusinessObject businessObject = null;
                            if (document.GetType().Name == item.ValueObjectName)
                            {
                                businessObject = document;
                            }
                            else if (otherObjects != null)
                            {
                                businessObject = otherObjects.FirstOrDefault(p => p.GetType().Name == item.ValueObjectName);
                            }

                            if (businessObject != null)
                            {
                                text = GetTemplateItemTextToPrint(item, businessObject);
                            }
                            else
                            {
                                throw new PrintingException(String.Format(Resources.Printing_ErrorObjectType, item.ValueObjectName));
                            }
                        }
                        break;

                    case PrintItemCategory.ObjectDetailInfo:
                        if (detail.GetType().Name == item.ValueObjectName)
                        {
                            text = GetTemplateItemTextToPrint(item, detail);
                        }
                        else
                        {
                            throw new PrintingException(String.Format(Resources.Printing_ErrorObjectType, item.ValueObjectName));
                        }
                        break;
                }

                if (String.IsNullOrEmpty(text))
                {
                    Printer.SendSpaces(item.Length);
                    startColumnNo += item.Length;
                }
                else
                {
                    // Unlike PrintItem, an out-of-range StartFrom leaves the text whole here, and
                    // a window ending exactly at the text's end is cut.
                    if (item.StartFrom >= 0 && item.StartFrom < text.Length)
                    {
                        if (item.StartFrom + item.Length <= text.Length)
                        {
                            text = text.Substring(item.StartFrom, item.Length);
                        }
                        else if (item.StartFrom > 0)
                        {
                            text = text.Substring(item.StartFrom);
                        }
                    }

                    Int32 start = 0;
                    Int32 end = item.Length - text.Length;

                    switch (item.ItemAlign)
                    {
                        case PrintItemAlign.Left:
                            start = 0;
                            end = item.Length - text.Length;
                            break;
                        case PrintItemAlign.Center:
                            start = (item.Length - text.Length)/2;
                            end = item.Length - start - text.Length;
                            break;
                        case PrintItemAlign.Right:
                            start = item.Length - text.Length;
                            end = 0;
                            break;
                    }

                    Printer.SendSpaces(start);
                    Printer.SendString(text);
                    Printer.SendSpaces(end);

                    startColumnNo += item.Length;
                }
            }
        }

        /// <summary>
        /// Get the template item text to print.
        /// </summary>
        /// <param name="item">The template item to get text for printing from.</param>
        /// <param name="source">The source object to get value property.</param>
        /// <returns>The text to print.</returns>
        private String GetTemplateItemTextToPrint(PrintTemplateItemInfo item, IBusinessObject source)
        {
            String text = String.Empty;

            Object value;
            IValueComponent valueComponent;

            try
            {
                value = source.GetPropertyValue(item.ValueProperyName);
                valueComponent = value as IValueComponent;

                // An empty value component prints as blank field padding, the same as a null
                // value.
                if (valueComponent != null && valueComponent.IsEmpty)
                {
                    return text;
                }

                if (value == null)
                {
                    return String.Empty;
                }

                switch (item.Type)
                {
                    case "S":
                    case "s":
                        if (valueComponent != null)
                        {
                            text = valueComponent.ToString();
                        }
                        else
                        {
                            text = (String) TypeHelper.ConvertValue(value, typeof (String));
                        }
                        break;

                    case "t":
                        DateTime datetime = (DateTime) TypeHelper.ConvertValue(value, typeof (DateTime));
                        // DateTime.MinValue stands for an unset date and prints blank.
                        if (datetime != DateTime.MinValue)
                        {
                            text = datetime.ToString(item.GetDateTimeFormat());
                        }
                        break;

                    case "P":
                    case "p":
                        var format = item.GetDateTimeFormat();
                        var timePeriod = (TimePeriod) TypeHelper.ConvertValue(value, typeof (TimePeriod));
                        if (!timePeriod.IsUndefined)
                        {
                            text = String.Format("{0} - {1}", timePeriod.Start.ToString(format), timePeriod.End.ToString(format));
                        }
                        break;

                    case "D":
                    case "d":
                        Decimal decimValue = (Decimal) TypeHelper.ConvertValue(value, typeof (Decimal));
                        Int32 decimalPlaces = 2;
                        Boolean isCurrency = false;
                        Boolean isPercent = false;
                        Boolean isMetric = false;

                        item.ParseDecimalFormat(out decimalPlaces, out isCurrency, out isPercent, out isMetric);
                        if (isCurrency)
                        {
                            var currencyInfo = ApplicationContext.Current.DefaultCurrency;
                            // Currency fields use the source object's own CurrencyID when it can
                            // be read. Any failure falls back to the default currency.
                            if (item.ValueProperyName.Contains("Currency"))
                            {
                                // Try to get a subject particular currency info.
                                try
                                {
                                    var currencyID = (Int32)TypeHelper.ConvertValue(source.GetPropertyValue("CurrencyID"), typeof(Int32));
                                    currencyInfo = CurrencyInfo.GetByID(currencyID);
                                }
                                catch { }
                            }

                            text = Utilities.FormatCurrencyValue(decimValue, decimalPlaces, currencyInfo.Code);
                        }
                        else if (isPercent)
                        {
                            text = Utilities.FormatPercentValue(decimValue, decimalPlaces, isMetric);
                        }
                        else
                        {
                            text = Utilities.FormatDecimalValue(decimValue, decimalPlaces);
                        }
                        break;

                    case "l":
                    case "L":
                        Int32 intValue = (Int32) TypeHelper.ConvertValue(value, typeof (Int32));
                        text = intValue.ToString();
                        break;

                    case "B":
                        Byte byteValue = (Byte) TypeHelper.ConvertValue(value, typeof (Byte));
                        text = byteValue.ToString();
                        break;

                    case "b":
                        Boolean bValue = (Boolean) TypeHelper.ConvertValue(value, typeof (Boolean));
                        text = Convert.ToBoolean(bValue) ? Resources.CommonTexts_Yes : Resources.CommonTexts_No;
                        break;
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, String.Format(Resources.Printing_ErrorGettingPropertyValue, item.ValueProperyName, item.ValueObjectName));
                return String.Empty;
            }

            return text;
        }

        /// <summary>
        /// Prints a defined logo image before printing a document.
        /// </summary>
        /// <param name="printerInfo">The print device information.</param>
        /// <returns><c>True</c> if an image was successfully printed.</returns>
        private Boolean SendLogoImage(PrinterInfo printerInfo)
        {
            // Text-file output has no image support, so no logo is sent and no extra spacing
            // follows.
            if (_printMode == PrintMode.TextFile)
            {
                return false;
            }

            Boolean imageSent = false;

            switch (printerInfo.ID)
            {
                // iMZ220 - A4	
                // iMZ220 - A6	
                case 129:
                case 131:
                case 132:
                    // Logo for iMZ220 printer
                    imageSent = SendImageZebraiMZ220("logo.pcx");
                    break;

                // RZ400 - RZ400 Printer	
                // RW420 - RW420 Printer	
                case 137:
                case 139:
                    imageSent = SendImageZebraiMZ220("logo.pcx");
                    break;

                case 141:
                case 143:
                    imageSent = SendImageZebra(String.Empty, "logo.pcx");
                    break;

                case 145:
                case 147:
                    imageSent = SendImageZebra(String.Empty, "logo.pcx");
                    break;

                // -- Rego --

                case 91:    // Rego Power M80-V
                case 92:    // Rego Power M80-D
                case 93:    // Rego Power M80-Q
                case 94:    // Rego Power M80-V
                case 95:    // Rego Power M80-D
                case 96:    // Rego Power M80-Q
                case 97:    // Rego Power M80 H PW-V
                case 98:    // Rego Power M80 H PW-D
                case 101:   // Rego Power M80 H PW-V
                case 102:   // Rego Power M80 H PW-D
                case 103:   // Rego Power M80 H PW-Q
                case 104:   // Rego Power M80 H PW-V
                case 117:   // Rego PowerM 80 HD PW-VM
                case 118:   // Rego PowerM 80 HD PW-DM
                case 121:   // Rego PowerM 80 HD PW-VM
                case 122:   // Rego PowerM 80 HD PW-DM
                case 123:   // Rego PowerM 80 HD PW-QM
                case 124:   // Rego PowerM 80 HD PW-VM
                    imageSent = SendImageRego(LogoImageFile, PrintItemAlign.Center);
                    break;

                case 127:   // Rego M80 H Std
                case 128:   // Rego Power M80 H PW-O
                    imageSent = SendImageRego(LogoImageFile);
                    break;

                // -- DATECS --
                case 69: // DPP-250
                case 70: // DPP-250BT
                case 71: // DPP-255
                case 72: // DPP-255BT
                case 73: // DPP-350
                case 74: // DPP-350BT
                case 75: // DPP-450
                case 76: // DPP-450BT
                case 77: // DPP-450USB
                case 78: // DPP-350USB
                    imageSent = SendImageDatecs(LogoImageFile);
                    break;

                // -- Zebra  --		
                case 12:   // Zebra ZQ110
                case 67:   // Zebra ZQ110
                case 68: // Zebra ZQ110
                    imageSent = SendImageZebraZQ110(LogoImageFile);
                    break;

                case 21:   // Zebra QL220
                case 22:   // Zebra QL220
                case 158:  // Zebra ZQ620
                case 159:  // Zebra ZQ620
                    imageSent = SendImageZebraZQ110(LogoImageFile, PrintItemAlign.Center);
                    break;

                    // -- Zebra  --
                case 11: // Zebra iMZ220
                case 61: //Zebra iMZ320
                case 140: // Zebra RZ400
                case 144: // Zebra RW420
                    imageSent = SendImageZebraCPCL(LogoImageFile);
                    break;

                case 134: //Zebra ZQ510
                case 135:
                case 148:
                case 149:
                    imageSent = SendImageCPCL2EG(LogoImageFile, PrintItemAlign.Center);
                    // These models get a 300 ms pause after the image is sent.
                    Thread.Sleep(300);
                    break;

                case 136: // ZQ520
                case 160:
                case 161:
                    imageSent = SendImageCPCL2EG(LogoImageFile, PrintItemAlign.Center);
                    break;

                case 119:
                case 120:
                case 125:
                case 126:
                case 162:
                case 163:
                case 180:
                case 181:
                case 201:
                case 202:
                    imageSent = SendImageLineByLineEscPos(LogoImageFile, PrintItemAlign.Center);
                    break;
            }

            return imageSent;
        }

        /// <summary>
        /// Prints a defined stamp image after printing a document.
        /// </summary>
        /// <param name="printerInfo">The print device information.</param>
        /// <param name="columnNo">The current column number.</param>
        /// <returns><c>True</c> if an image was successfully printed.</returns>
        private Boolean SendStampImage(PrinterInfo printerInfo, Int32 columnNo)
        {
            if (_printMode == PrintMode.TextFile)
            {
                return false;
            }

            Boolean imageSent = false;

            switch (printerInfo.ID)
            {
                // -- Zebra --
                // iMZ220 - A4
                case 130:
                    // The stamp goes on the current line only if that line ends before the
                    // threshold column. Past it, the stamp starts on a fresh line.
                    if (columnNo > 25) Printer.SendNewLine();
                    imageSent = SendImageZebraiMZ220("stamp.pcx");
                    break;
                    
                // iMZ220 - A6	
                case 131:
                    if (columnNo > 25) Printer.SendNewLine();
                    imageSent = SendImageZebraiMZ220("stamp.pcx");
                    break;

                // iMZ220 - LTRQ / A5	
                // iMZ220 - LTRE / A5	
                case 132:
                    if (columnNo > 20) Printer.SendNewLine();
                    imageSent = SendImageZebraiMZ220("stamp.pcx");
                    break;
                
                // RZ400 - RZ400 Printer		
                // RW420 - RW420 Printer		
                case 138:
                case 139:
                    if (columnNo > 50) Printer.SendNewLine();
                    imageSent = SendImageZebraiMZ220("stamp.pcx");
                    break;

                // RZ400 - RZ400 Printer2	
                case 142:
                case 143:
                    if (columnNo > 50) Printer.SendNewLine();
                    imageSent = SendImageZebra(String.Empty, "stamp.pcx");
                    Printer.SendNewLines(3);
                    break;

                // RW420 - RW420 Printer2
                case 146:
                case 147:
                    if (columnNo > 30) Printer.SendNewLine();
                    imageSent = SendImageZebra(String.Empty, "stamp.pcx");
                    break;

                // -- Zebra  --
                case 12:    // Zebra ZQ110
                case 67:    // Zebra ZQ110
                case 68:    // Zebra ZQ110
                    imageSent = SendImageZebraZQ110(StampImageFile);
                    break;

                case 21:    // Zebra QL220
                case 22:    // Zebra QL220
                case 158:   // Zebra ZQ620
                case 159:   // Zebra ZQ620
                    imageSent = SendImageZebraZQ110(StampImageFile);
                    break;

                // -- Rego --

                case 91:    // Rego Power M80-V
                case 92:    // Rego Power M80-D
                case 93:    // Rego Power M80-Q
                case 94:    // Rego Power M80-V
                case 95:    // Rego Power M80-D
                case 96:    // Rego Power M80-Q
                case 97:    // Rego Power M80 H PW-V
                case 98:    // Rego Power M80 H PW-D
                case 101:   // Rego Power M80 H PW-V
                case 102:   // Rego Power M80 H PW-D
                case 103:   // Rego Power M80 H PW-Q
                case 104:   // Rego Power M80 H PW-V
                case 117:   // Rego PowerM 80 HD PW-VM
                case 118:   // Rego PowerM 80 HD PW-DM
                case 121:   // Rego PowerM 80 HD PW-VM
                case 122:   // Rego PowerM 80 HD PW-DM
                case 127:   // Rego M80 H Std
                case 128:   // Rego Power M80 H PW-O
                    imageSent = SendImageRego(StampImageFile);
                    break;

                case 123:   // Rego PowerM 80 HD PW-QM
                case 124:   // Rego PowerM 80 HD PW-VM
                    Printer.SendNewLine();
                    imageSent = SendImageRego(StampImageFile);
                    break;

                // Datecs
                case 69: // DPP-250
                case 70: // DPP-250BT
                case 71: // DPP-255
                case 72: // DPP-255BT
                case 73: // DPP-350
                case 74: // DPP-350BT
                case 75: // DPP-450
                case 76: // DPP-450BT
                case 77: // DPP-450USB
                case 78: // DPP-350USB
                    imageSent = SendImageDatecs(StampImageFile);
                    break;

                // -- Zebra  --
                case 11: // Zebra iMZ220
                case 61: //Zebra iMZ320
                case 140: //Zebra RZ400
                case 144:
                    Printer.SendNewLine();
                    imageSent = SendImageZebraCPCL(StampImageFile);
                    break;

                case 134: // Zebra ZQ510
                case 135:
                case 148:
                case 149:
                    Printer.SendNewLine();
                    imageSent = SendImageCPCL2EG(StampImageFile);
                    Thread.Sleep(300);
                    break;

                case 136: // Zebra ZQ 520
                case 160:
                case 161:
                    Printer.SendNewLine();
                    imageSent = SendImageCPCL2EG(StampImageFile);
                    break;

                case 119:
                case 120:
                case 125:
                case 126:
                case 162:
                case 163:
                case 180:
                case 181:
                case 201:
                case 202:
                    imageSent = SendImageLineByLineEscPos(StampImageFile);
                    break;

                // Printers with no stamp image still get one newline, which ends the last template
                // line that Print left open.
                default:
                    Printer.SendNewLine();
                    break;
            }

            return imageSent;
        }

        /// <summary>
        /// Send a QRCode after document printing.
        /// </summary>
        /// <param name="printerInfo">The print device information.</param>
        /// <param name="qrCode">The string value to encode to QR code image.</param>
        private void SendQRCode(PrinterInfo printerInfo, String qrCode)
        {
            // In text-file mode, the QR text is written between asterisk lines instead of as a
            // code.
            if (_printMode == PrintMode.TextFile)
            {
                Printer.SendNewLine();
                Printer.SendString("***************************");
                Printer.SendNewLine();
                Printer.SendString("****  " + qrCode + "  ****");
                Printer.SendNewLine();
                Printer.SendString("***************************");
                Printer.SendNewLine();
                return;
            }

            switch (printerInfo.ID)
            {
                // -- Zebra -- 

                case 129:
                case 130:
                case 131:
                case 132:
                case 144:
                case 145:
                case 146:
                case 147:
                case 160:
                case 161:
                    SendQRCodeCPCL(qrCode, PrintItemAlign.Center);
                    break;

                // -- Datecs --
                case 69: // DPP-250
                case 70: // DPP-250BT
                case 71: // DPP-255
                case 72: // DPP-255BT
                case 73: // DPP-350
                case 74: // DPP-350BT
                case 75: // DPP-450
                case 76: // DPP-450BT
                case 77: // DPP-450USB
                case 78: // DPP-350USB
                    SendQRCodeDatecs(qrCode, PrintItemAlign.Center);
                    break;

                // -- Rego --
                case 95:    // Rego Power M80-V
                case 96:    // Rego Power M80-D
                case 97:    // Rego Power M80-Q
                case 98:    // Rego Power M80-V
                case 101:   // Rego Power M80 H PW-V
                case 102:   // Rego Power M80 H PW-D
                case 103:   // Rego Power M80 H PW-Q
                case 104:   // Rego Power M80 H PW-V
                    SendQRCodeRego(qrCode, PrintItemAlign.Center);
                    break;

                case 91:    // Rego Power M80-V
                case 92:    // Rego Power M80-Q
                case 93:    // Rego Power M80-V
                case 94:    // Rego Power M80-Q
                    SendImageQRCodeRego(qrCode, PrintItemAlign.Center);
                    break;

                case 125:
                case 126:
                    SendImageQRCodeLineByLineEscPos(qrCode, PrintItemAlign.Center);
                    break;

                case 136:   // Zebra ZQ520 
                case 137:   // Zebra ZQ520 
                case 138:   // Zebra RZ400 Printer
                case 139:   // Zebra RW420 Printer
                case 140:   // Zebra RZ400 Printer2 
                case 141:   // Zebra RZ400 Printer2
                case 142:   // Zebra RW420 Printer2
                case 143:   // Zebra RW420 Printer2
                case 148:   // Zebra ZQ570
                case 149:   // Zebra ZQ570
                    SendImageQRCodeCPCL(qrCode, PrintItemAlign.Center);
                    break;
            }
        }

        /// <summary>
        /// Loads an image file of Zebra i-Mobile printer.
        /// </summary>
        /// <param name="image">The image file name to load.</param>
        /// <returns><c>True</c> if image was successfully loaded, <c>false</c> otherwise.</returns>
        private Boolean SendImageZebraiMZ220(String image)
        {
            String command = String.Format("! U1 PCX 0 0 !<E:{0}", image);
            Printer.SendString(command);
            Printer.SendNewLine();
            return true;
        }

        /// <summary>
        /// Loads an image file of Zebra i-Mobile printer.
        /// </summary>
        /// <param name="imageFile">The image file name to load.</param>
        /// <param name="itemAlign">The print item align.</param>
        /// <returns><c>True</c> if image was successfully loaded, <c>false</c> otherwise.</returns>
        private Boolean SendImageZebraCPCL(String imageFile, PrintItemAlign itemAlign = PrintItemAlign.Left)
        {
            var filePath = Path.Combine(DatabaseManager.GetCurrentDatabaseFolder(), imageFile);
            if (!File.Exists(filePath)) return false;

            ImageInfo image = PrintImageHelper.ProcessBitmapHorizontalBytes(filePath, false);
            if (image == null) return false;

            return SendImageZebraCPCL(image, itemAlign);
        }

        /// <summary>
        /// Loads an image file of Zebra i-Mobile printer.
        /// </summary>
        /// <param name="imageInfo">The printing image information.</param>
        /// <param name="printItemAlign">The print item align.</param>
        /// <returns><c>True</c> if image was successfully loaded, <c>false</c> otherwise.</returns>
        private Boolean SendImageZebraCPCL(ImageInfo imageInfo, PrintItemAlign printItemAlign = PrintItemAlign.Left)
        {
            // Width is sent in bytes of 8 dots. The Byte cast wraps for images 2048 dots wide or
            // wider.
            Byte wl = (Byte)(imageInfo.Width / 8);
            Byte hl = (Byte)(imageInfo.Height / 8);

            switch (printItemAlign)
            {
                case PrintItemAlign.Center:
                    Printer.SendString("! U1 CENTER\r\n");
                    break;
                case PrintItemAlign.Right:
                    Printer.SendString("! U1 RIGHT\r\n");
                    break;
            }
            String command = String.Format("! U1 CG {0} {1} 10 10 ", wl, imageInfo.Height);

            Printer.SendString(command);
            Printer.SendBytes(imageInfo.ImageBytes);
            // The feed count is Height/32 lines. With a height of 128, that is 4 lines.
            Printer.SendNewLines((Byte)(hl / 4));

            // Alignment is set again to left so that later text is not centered.
            if (printItemAlign != PrintItemAlign.Left)
            {
                Printer.SendString("! U1 LEFT\r\n");
            }

            return true;
        }

        /// <summary>
        /// Loads an image file of Zebra i-Mobile printer.
        /// </summary>
        /// <param name="imageFile">The image file name to load.</param>
        /// <param name="itemAlign">The print item align.</param>
        /// <returns><c>True</c> if image was successfully loaded, <c>false</c> otherwise.</returns>
        private Boolean SendImageCPCL2EG(String imageFile, PrintItemAlign itemAlign = PrintItemAlign.Left)
        {
            var filePath = Path.Combine(DatabaseManager.GetCurrentDatabaseFolder(), imageFile);
            if (!File.Exists(filePath)) return false;

            ImageInfo image = PrintImageHelper.ProcessBitmapHorizontalBytes(filePath, false);
            if (image == null) return false;

            return SendImageCPCL2EG(image, itemAlign);
        }

        /// <summary>
        /// Loads an image file of Zebra i-Mobile printer.
        /// </summary>
        /// <param name="imageInfo">The printing image information.</param>
        /// <param name="itemAlign">The print item align.</param>
        /// <returns><c>True</c> if image was successfully loaded, <c>false</c> otherwise.</returns>
        private Boolean SendImageCPCL2EG(ImageInfo imageInfo, PrintItemAlign itemAlign = PrintItemAlign.Left)
        {
            Byte wl = (Byte)(imageInfo.Width / 8);
            String align = String.Empty;

            switch (itemAlign)
            {
                case PrintItemAlign.Center:
                    align = "CENTER\r\n";
                    break;
                case PrintItemAlign.Right:
                    align = "RIGHT\r\n";
                    break;
                case PrintItemAlign.Left:
                    align = "LEFT\r\n";
                    break;
            }

            // Placeholders: {0} is the height in dots, {1} is the width in bytes and {2} is the
            // alignment line. The image is sent as hexadecimal text, two ASCII characters for each
            // byte.
            var command = String.Format("! 0 200 200 {0} 1\r\n{2}EG {1} {0} 0 0 ", imageInfo.Height, wl, align);
            var img = BitConverter.ToString(imageInfo.ImageBytes).Replace("-", String.Empty);

            Printer.SendString(command);
            Printer.SendBytes(Encoding.ASCII.GetBytes(img));
            Printer.SendString("\r\nPRINT");
            Printer.SendNewLine();

            if (itemAlign != PrintItemAlign.Left)
            {
                Printer.SendString("! U1 LEFT\r\n");
            }

            return true;
        }

        /// <summary>
        /// Loads an image file of Zebra printer.
        /// </summary>
        /// <param name="imageFile">The image file name to load.</param>
        /// <param name="align">The image align.</param>
        /// <returns><c>True</c> if image was successfully loaded, <c>false</c> otherwise.</returns>
        private Boolean SendImageZebraZQ110(String imageFile, PrintItemAlign align = PrintItemAlign.Left)
        {
            var filePath = Path.Combine(DatabaseManager.GetCurrentDatabaseFolder(), imageFile);
            if (!File.Exists(filePath)) return false;

            ImageInfo image = PrintImageHelper.ProcessBitmapHorizontalBytes(filePath, true);
            if (image == null) return false;

            // Width and height are split into low and high bytes. For example, a width of 384
            // gives wl 128 and wh 1.
            Byte wh = (Byte)(image.Width / 256);
            Byte wl = (Byte)(image.Width % 256);
            Byte hh = (Byte)(image.Height / 256);
            Byte hl = (Byte)(image.Height % 256);
            // The block length covers the image bytes plus the 10 parameter bytes that follow pL
            // and pH. It is sent low byte first.
            Int32 dl = image.ImageBytes.Length + 10;
            Byte pl = (Byte)(dl % 256);
            Byte ph = (Byte)(dl / 256);

            Byte[] command = new Byte[] {0x1d, 0x28, 0x4c, pl, ph, 0x30, 0x70, 0x30, 0x01, 0x01, 0x31,
                wl, wh, hl, hh};

            Byte[] right = new Byte[] {0x1D, 0x28, 0x4C, 0x02, 0x00, 0x30, 0x32};
            Byte[] rightAlign = new Byte[] {0x1b, 0x61, 0x02};
            Byte[] centerAlign = new Byte[] { 0x1b, 0x61, 0x01 };
            Byte[] leftAlign = new Byte[] { 0x1b, 0x61, 0x00 };

            // Short pauses on both sides of the image, likely so the printer's buffer can keep up.
            Thread.Sleep(100);
            Printer.SendNewLine();

            if (align == PrintItemAlign.Center)
            {
                Printer.SendBytes(centerAlign);
            }
            else if (align == PrintItemAlign.Right)
            {
                Printer.SendBytes(rightAlign);
            }

            Printer.SendBytes(command);

            Printer.SendBytes(image.ImageBytes);
            Printer.SendBytes(right);

            if (align != PrintItemAlign.Left)
            {
                Printer.SendBytes(leftAlign);
            }

            Thread.Sleep(100);

            return true;
        }

        /// <summary>
        /// Loads an image file of Zebra printer.
        /// </summary>
        /// <param name="drive">The printer drive where picture image is saved.</param>
        /// <param name="image">The image file name to load.</param>
        /// <returns><c>True</c> if image was successfully loaded, <c>false</c> otherwise.</returns>
        private Boolean SendImageZebra(String drive, String image)
        {
            String command = String.Format("! U1 PCX 0 0 !<{0}{1}", drive, image);
            Printer.SendString(command);
            Printer.SendNewLine();
            return true;
        }


        /// <summary>
        /// Sends QR code to Rego printer as image.
        /// </summary>
        /// <param name="qrCode">The text for encoding as QR code image.</param>
        /// <param name="align">The QR code image align.</param>
        /// <returns><c>True</c> if QR code image was successfully sent.</returns>
        private Boolean SendImageQRCodeRego(String qrCode, PrintItemAlign align = PrintItemAlign.Left)
        {
            // The QR image size grows with text length: under 64 gives 160, under 128 gives 200,
            // and longer text gives 240.
            Int32 size = 240;
            if (qrCode.Length < 64)
            {
                size = 160;
            }
            else if (qrCode.Length < 128)
            {
                size = 200;
            }

            ImageInfo image = PrintImageHelper.BuildQRCodeImageVertical(qrCode, size);
            return SendImageRego(image, align);
        }

        /// <summary>
        /// Send image from printer memory to Rego printer.
        /// </summary>
        /// <param name="imageFile">The image file name to send.</param>
        /// <param name="align">The image align.</param>
        /// <returns><c>True</c> if image was successfully loaded, <c>false</c> otherwise.</returns>
        private Boolean SendImageRego(String imageFile, PrintItemAlign align = PrintItemAlign.Left)
        {
            var filePath = Path.Combine(DatabaseManager.GetCurrentDatabaseFolder(), imageFile);
            if (!File.Exists(filePath)) return false;

            ImageInfo image = PrintImageHelper.ProcessBitmapVerticalBytes(filePath);

            return SendImageRego(image, align);
        }

        /// <summary>
        /// Send image from printer memory to Rego printer.
        /// </summary>
        /// <param name="imageInfo">The printing image information.</param>
        /// <param name="align">The image align.</param>
        /// <returns><c>True</c> if image was successfully loaded, <c>false</c> otherwise.</returns>
        private Boolean SendImageRego(ImageInfo imageInfo, PrintItemAlign align)
        {
            // This check also covers ProcessBitmapVerticalBytes returning null in the file
            // overload.
            if (imageInfo == null) return false;

            Byte wl = (Byte)(imageInfo.Width / 8);
            Byte hl = (Byte)(imageInfo.Height / 8);

            // All Height/8 rows are rearranged into column-major order in one buffer for the
            // single bitmap command.
            Byte[] imageBytes = RearrangementVertical(imageInfo, 0, hl);

            Byte[] setupCommand = new Byte[] {0x1d, 0x2a, wl, hl};
            Byte[] printCommand = new Byte[] {0x1d, 0x2f, 0x00};

            Byte[] rightAlign = new Byte[] {0x1b, 0x61, 0x02};
            Byte[] centerAlign = new Byte[] { 0x1b, 0x61, 0x01 };
            Byte[] leftAlign = new Byte[] { 0x1b, 0x61, 0x00 };

            Printer.SendBytes(setupCommand);
            Printer.SendBytes(imageBytes);
            Printer.SendNewLine();

            if (align == PrintItemAlign.Center)
            {
                Printer.SendBytes(centerAlign);
            }
            else if (align == PrintItemAlign.Right)
            {
                Printer.SendBytes(rightAlign);
            }

            Printer.SendBytes(printCommand);

            if (align != PrintItemAlign.Left)
            {
                Printer.SendBytes(leftAlign);
            }

            // A fixed one-second wait follows each Rego image.
            Thread.Sleep(1000);

            return true;
        }

        /// <summary>
        /// Loads an image file of Datecs printer.
        /// </summary>
        /// <param name="imageFile">The image file name to load.</param>
        /// <returns><c>True</c> if image was successfully loaded, <c>false</c> otherwise.</returns>
        private Boolean SendImageDatecs(String imageFile)
        {
            var filePath = Path.Combine(DatabaseManager.GetCurrentDatabaseFolder(), imageFile);
            if (!File.Exists(filePath)) return false;

            ImageInfo image = PrintImageHelper.ProcessBitmapHorizontalBytes(filePath, false);
            if (image == null) return false;

            Byte wl = (Byte)(image.Width / 8);
            // Images over 248 dots high, over 127 bytes wide, or over 16000 bytes in total are
            // skipped, and false is returned.
            if (image.Height > 248 || wl > 127 || (image.Height * wl > 16000))
            {
                // Image is don't compatible with printers
                return false;
            }

            Byte[] bufferBitmap = new Byte[] {
                0x1D, 0x2A, wl, (Byte)image.Height};
            // Stores the image "Logo" in RAM memory

            Byte[] cmdPrintFromRam = new Byte[] {
                0x1D, 0x2F, 0x00 };
            // Prints image located in RAM

            Printer.SendBytes(bufferBitmap);
            Printer.SendBytes(image.ImageBytes);
            Printer.SendNewLine();

            Printer.SendBytes(cmdPrintFromRam);
            Thread.Sleep(1000);

            return true;
        }

        /// <summary>
        /// Sends QR code to ESC/POS printer as image.
        /// </summary>
        /// <param name="qrCode">The text for encoding as image.</param>
        /// <param name="align">The QR code image align.</param>
        /// <returns><c>True</c> if QR code image was successfully sent.</returns>
        private Boolean SendImageQRCodeLineByLineEscPos(String qrCode, PrintItemAlign align = PrintItemAlign.Left)
        {
            Int32 size = 400;
            if (qrCode.Length < 64)
            {
                size = 160;
            }
            else if (qrCode.Length < 128)
            {
                size = 240;
            }
            else if (qrCode.Length < 256)
            {
                size = 320;
            }

            ImageInfo image = PrintImageHelper.BuildQRCodeImageVertical(qrCode, size);
            return SendImageLineByLineEscPos(image, align);
        }

        /// <summary>
        /// Sends line by line image to ESC/POS printer.
        /// </summary>
        /// <param name="imageFile">The image file name to send.</param>
        /// <param name="align">The image align.</param>
        /// <returns><c>True</c> if image was successfully loaded, <c>false</c> otherwise.</returns>
        private Boolean SendImageLineByLineEscPos(String imageFile, PrintItemAlign align = PrintItemAlign.Left)
        {
            var filePath = Path.Combine(DatabaseManager.GetCurrentDatabaseFolder(), imageFile);
            if (!File.Exists(filePath)) return false;

            ImageInfo image = PrintImageHelper.ProcessBitmapVerticalBytes(filePath);
            if (image == null) return false;

            return SendImageLineByLineEscPos(image, align);
        }

        /// <summary>
        /// Sends line by line image to ESC/POS printer.
        /// </summary>
        /// <param name="imageInfo">The printing image information.</param>
        /// <param name="align">The image align.</param>
        /// <returns><c>True</c> if image was successfully loaded, <c>false</c> otherwise.</returns>
        private Boolean SendImageLineByLineEscPos(ImageInfo imageInfo, PrintItemAlign align = PrintItemAlign.Left)
        {
            Byte[] rightAlign = new Byte[] {0x1b, 0x61, 0x02};
            Byte[] centerAlign = new Byte[] { 0x1b, 0x61, 0x01 };
            Byte[] leftAlign = new Byte[] { 0x1b, 0x61, 0x00 };
            Byte[] fontZero = new Byte[] {0x1B, 0x33, 0x00 };
            Byte[] reset = new Byte[] {0x1B, 0x32 };

            if (align == PrintItemAlign.Center)
            {
                Printer.SendBytes(centerAlign);
            }
            else if (align == PrintItemAlign.Right)
            {
                Printer.SendBytes(rightAlign);
            }
            // Line spacing is set to zero so that the bands print without gaps. The reset command
            // afterward restores the default spacing.
            Printer.SendBytes(fontZero);

            // Bands are 24 dots high, which is 3 byte-rows each. With a height of 100, height is
            // 12, so 4 bands print. Leftover dots below a multiple of 8 are dropped.
            Int32 height = imageInfo.Height / 8;

            Byte wl = (Byte)(imageInfo.Width % 256);
            Byte wh = (Byte)(imageInfo.Width / 256);

            Printer.SendNewLine();

            for (Int32 i = 0; i * 3 < height; i++)
            { 
                Byte[] setCommand = new Byte[] {0x1b, 0x2a, 33, wl, wh};
                Byte[] lineBytes = RearrangementVertical(imageInfo, i * 3, 3);

                Printer.SendBytes(setCommand);
                Printer.SendBytes(lineBytes);
                Printer.SendNewLine();
            }

            Printer.SendBytes(reset);

            if (align != PrintItemAlign.Left)
            {
                Printer.SendBytes(leftAlign);
            }

            return true;
        }

        /// <summary>
        /// Rearrangement for vertical print mode.
        /// </summary>
        /// <param name="image">The source image information.</param>
        /// <param name="yPos">The start print position.</param>
        /// <param name="height">The height to print.</param>
        /// <returns>Array with rearranged data.</returns>
        private Byte[] RearrangementVertical(ImageInfo image, Int32 yPos, Int32 height)
        {
            // Output is column-major: byte (x, y) lands at index height*x + y. Rows past the end
            // of the source are left as zero.
            Byte[] result = new Byte[height * image.Width];

            for (Int32 y = 0; y < height; y++)
            {
                // Stops when a whole source row would run past the byte array, so a short last
                // band is padded with zeros.
                if ((y + yPos + 1) * image.Width > image.ImageBytes.Length)
                {
                    // Go out of range break.
                    break;
                }

                for (Int32 x = 0; x < image.Width; x++)
                {
                    result[height * x + y] = image.ImageBytes[(y + yPos) * image.Width + x];
                }
            }

            return result;
        }

        /// <summary>
        /// Sends QR code to CPCL printer.
        /// </summary>
        /// <param name="qrCode">The text for encoding as QR code.</param>
        /// <param name="itemAlign">The QR code align.</param>
        private void SendQRCodeCPCL(String qrCode, PrintItemAlign itemAlign = PrintItemAlign.Left)
        {
            Int32 size = 240;

            // Text over 128 characters is printed as a CPCL image instead of as a native QR
            // barcode.
            if (qrCode.Length > 128)
            {
                SendImageQRCodeCPCL(qrCode, itemAlign);
                return;
            }

            if (qrCode.Length > 64)
            {
                size = 320;
            }

            String align = String.Empty;
            switch (itemAlign)
            {
                case PrintItemAlign.Center:
                    align = "CENTER\r\n";
                    break;
                case PrintItemAlign.Right:
                    align = "RIGHT\r\n";
                    break;
                case PrintItemAlign.Left:
                    align = "LEFT\r\n";
                    break;
            }

            var command = String.Format("! 0 200 200 {0} 1\r\n", size) + align + "BARCODE QR 0 0\r\nMA," + qrCode + "\r\nENDQR\r\nPRINT";

            Byte[] QRcode = Encoding.ASCII.GetBytes(command);

            Printer.SendBytes(QRcode);
            Printer.SendNewLine();

            if (itemAlign != PrintItemAlign.Left)
            {
                Printer.SendString("! U1 LEFT\r\n");
            }
        }

        /// <summary>
        /// Sends QR code to Rego printer as QR code.
        /// </summary>
        /// <param name="codeQR">The text for encoding as QR code.</param>
        /// <param name="itemAlign">The QR code align.</param>
        private void SendQRCodeRego(String codeQR, PrintItemAlign itemAlign = PrintItemAlign.Left)
        {
            // Selection of dot size command - Select 36 square pixels
            Byte[] bufferQR = new Byte[] { 0x1D, 0x5A, 0x02 };

            // Selection of mode command
            Byte[] bufferQR2 = new Byte[] { 0x1B, 0x5A, 0x00, 0x02, 0x04 };
            Byte[] rightAlign = new Byte[] { 0x1b, 0x61, 0x02 };
            Byte[] centerAlign = new Byte[] { 0x1b, 0x61, 0x01 };
            Byte[] leftAlign = new Byte[] { 0x1b, 0x61, 0x00 };

            // Non-ASCII characters become '?' under ASCII encoding. The length is sent low byte
            // first.
            Byte[] bytesCodeQR = Encoding.ASCII.GetBytes(codeQR);
            Byte[] bufferQR3 = new Byte[] 
            {
                //Selection of QR code length
                (Byte)(bytesCodeQR.Length % 256), 
                (Byte)(bytesCodeQR.Length / 256)
            };

            switch (itemAlign)
            {
                case PrintItemAlign.Center:
                    Printer.SendBytes(centerAlign);
                    break;
                case PrintItemAlign.Right:
                    Printer.SendBytes(rightAlign);
                    break;
            }

            Printer.SendBytes(bufferQR);
            Printer.SendBytes(bufferQR2);
            Printer.SendBytes(bufferQR3);
            Printer.SendBytes(bytesCodeQR);

            if (itemAlign != PrintItemAlign.Left)
            {
                Printer.SendBytes(leftAlign);
            }
        }

        /// <summary>
        /// Sends QR code to ESC/POS printer as QR code.
        /// </summary>
        /// <param name="codeQR">The text for encoding as QR code.</param>
        private void SendQRCodeEscPos(String codeQR)
        {
            // Set the number of stores of the symbol data.
            // GS(k pL pH cn fn n1 n2  # 1 <= k[nL + (nH × 256)] <= 7089 

            //Cn = 49 (Specify QR Code) 
            //fn = 65 Specify Model
            //cn = 49 fn = 67 (Specify the module size)
            //cn = 49, fn = 69 (Specify Error correction level)
            Byte[] printSetting3 = new Byte[] { 0x1D, 0x28, 0x6B, 0x04, 0x00, 0x31, 0x41, 0x32, 0x00 };
            Byte[] printSetting1 = new Byte[] { 0x1D, 0x28, 0x6B, 0x03, 0x00, 0x31, 0x45, 0x30 };

            //Cn = 49, fn = 80 (Store symbol data) 
            //nL = Rest of the parameter length (low-order)
            //nH = Rest of the parameter length (high-order) 

            Byte[] encodedData = Encoding.ASCII.GetBytes(codeQR);
            // The length counts the data plus the three bytes cn, fn and m that follow pL and pH.
            Int32 dataLength = encodedData.Length + 3;
            Byte lengthLow = (Byte)(dataLength % 256);
            Byte lengthHigh = (Byte)(dataLength / 256);

            Byte[] printSetting2 = new Byte[] { 0x1D, 0x28, 0x6B, lengthLow, lengthHigh, 0x31, 0x50, 0x30 };

            //Cn = 49, fn = 81 Model 
            //nL = Rest of the parameter length (low-order) 
            //nH = Rest of the parameter length (high-order) 
            //d1 … dk = Encode data

            Byte[] printSetting4 = new Byte[] { 0x1D, 0x28, 0x6B, 0x03, 0x00, 0x31, 0x51, 0x30 };

            Printer.SendBytes(printSetting3);
            Printer.SendBytes(printSetting1);
            Printer.SendBytes(printSetting2);
            Printer.SendBytes(encodedData);
            Printer.SendBytes(printSetting4);
        }

        /// <summary>
        /// Sends QR code to Datecs printer as QR code.
        /// </summary>
        /// <param name="qrCode">The text for encoding as QR code.</param>
        /// <param name="align">The QR code align.</param>
        private void SendQRCodeDatecs(String qrCode, PrintItemAlign align)
        {
            //align
            Byte[] leftAlign = new Byte[] { 0x1b, 0x61, 0x00 };
            Byte[] centerAlign = new Byte[] { 0x1b, 0x61, 0x01 };
            Byte[] rightAlign = new Byte[] { 0x1b, 0x61, 0x02 };

            switch (align)
            {
                case PrintItemAlign.Center:
                    Printer.SendBytes(centerAlign);
                    break;
                case PrintItemAlign.Right:
                    Printer.SendBytes(rightAlign);
                    break;
            }

            Byte[] print = new Byte[] { 0x1D, 0x53, 0x01 };
            Byte[] setting = new Byte[] { 0x1D, 0x51, 0x06, 0x00, 0x02 };

            Byte[] bytes = Encoding.ASCII.GetBytes(qrCode);
            Byte[] size = new Byte[] { (Byte) (bytes.Length % 256), (Byte) (bytes.Length / 256) };

            Printer.SendBytes(print);
            Printer.SendBytes(setting);
            Printer.SendBytes(size);
            Printer.SendBytes(bytes);

            if (align != PrintItemAlign.Left)
            {
                Printer.SendBytes(leftAlign);
            }
        }

        /// <summary>
        /// Sends QR code to CPCL printer as image.
        /// </summary>
        /// <param name="qrCode">The text for encoding as image.</param>
        /// <param name="align">The QR code image align.</param>
        private void SendImageQRCodeCPCL(String qrCode, PrintItemAlign align = PrintItemAlign.Left)
        {
            Int32 size = 560;

            // The image size steps by text length: under 256 gives 240, up to 560 for text of 1024
            // characters or more.
            if (qrCode.Length < 256)
            {
                size = 240;
            }
            else if (qrCode.Length < 512)
            {
                size = 320;
            }
            else if (qrCode.Length < 768)
            {
                size = 400;
            }
            else if (qrCode.Length < 1024)
            {
                size = 480;
            }

            var image = PrintImageHelper.BuildQRCodeImageHorizontal(qrCode, size);
            SendImageCPCL2EG(image, align);
        }

        #endregion
    }
}
