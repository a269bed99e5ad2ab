/*
 * Lays out a collection of detail objects over a block of print template lines that repeats once
 * per detail. The constructor copies the objects, sorts them in one case, numbers printable
 * details from 1, and derives the first line, the block height and the last line. GetPrintPairLine
 * then maps an absolute line number back to its template line and the detail object it belongs to.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Fenrovo.CompactFramework.BusinessObjects;
using Fenrovo.CompactFramework.Collections;
using Fenrovo.Taltedex.Business.Model;
using Fenrovo.Taltedex.Business.Model.Printing;
using Fenrovo.Taltedex.Business.Model.Offers;
using Fenrovo.Taltedex.Business.Model.Orders;
using Fenrovo.Taltedex.Business.Model.Stocks;

namespace Fenrovo.Taltedex.Business.Services
{
    internal class PrintingDetailsInfo
    {
        private int _startLine;
        private int _noLinesOneDetail;
        private int _noDetails;
        private int _endLine;
        private List<IBusinessObject>  _businessObjects;
        private List<PrintTemplateLineInfo> _lines;


        /// <summary>
        /// Reserves one block for each item in the collection.
        /// </summary>
        public PrintingDetailsInfo(string collectionName, IBusinessObjectCollection data, IEnumerable<PrintTemplateLineInfo> lines)
            : this(collectionName, data, lines, data.Count)
        {
        }

        public PrintingDetailsInfo(string collectionName, IBusinessObjectCollection data,
            IEnumerable<PrintTemplateLineInfo> lines, int noDetails)
        {
            this.CollectionName = collectionName;

            this._businessObjects = new List<IBusinessObject>(data.Count);
            for (int i = 0; i < data.Count; i++)
            {
                this._businessObjects.Add(data[i]);
            }
            
            //Avem nevoie de sortare doar la lista de produse din UnloadingNoteDetailCollection
            if (data is UnloadingNoteDetailCollection)
            {
                // Sorting by product name happens before numbering, so IndexNo follows the sorted
                // order.
                this._businessObjects.Sort(this.CompareBusineesObject);
            }

            for (int i = 0; i < this._businessObjects.Count; i++)
            {
                IPrintDocumentDetail detail = this._businessObjects[i] as IPrintDocumentDetail;
                if (detail != null)
                {
                    detail.IndexNo = i + 1;
                }
            }


            // lines must not be empty, because the first and last entries are read right after
            // sorting.
            this._lines = new List<PrintTemplateLineInfo>(lines.OrderBy(p => p.LineNo));
            this._startLine = this._lines[0].LineNo;
            this._noDetails = noDetails;
            this._noLinesOneDetail = this._lines[_lines.Count - 1].LineNo - this._startLine + 1;
            this._endLine = this._startLine + this._noDetails * this._noLinesOneDetail - 1;
        }

        public int CompareBusineesObject(IBusinessObject obj1, IBusinessObject obj2)
        {
            // Both objects must implement IDynamicObject. Names are compared case-insensitively
            // using the invariant culture, and a null name sorts before any other name.
            string first = ((IDynamicObject)obj1).GetPropertyValue<string>("Product.Name");
            string second = ((IDynamicObject)obj2).GetPropertyValue<string>("Product.Name");  
            return String.Compare(first, second, true, System.Globalization.CultureInfo.InvariantCulture);
        }
        
        public string CollectionName
        {
            get; 
            private set;
        }

        public int StartLine
        {
            get
            {
                return this._startLine;
            }
        }

        public int EndLine
        {
            get
            {
                return this._endLine;
            }
        }

        public int NoLinesPerOneDetail
        {
            get
            {
                return this._noLinesOneDetail;
            }
        }

        public Pair<PrintTemplateLineInfo, IBusinessObject> GetPrintPairLine(int line)
        {
            if (line < this.StartLine)
            {
                return null;
            }

            if (line > this.EndLine)
            {
                return null;
            }

            int indexData = (line - this._startLine) / this._noLinesOneDetail;

            var lineInfo = this._lines.FirstOrDefault(p => p.LineNo == line - indexData * this._noLinesOneDetail);
            // A gap in the template line numbers yields null for that line.
            if (lineInfo == null)
            {
                return null;
            }

            // When more blocks were reserved than there are objects, the pair carries the template
            // line with a null object.
            return new Pair<PrintTemplateLineInfo, IBusinessObject>(lineInfo,
                                     indexData < this._businessObjects.Count ? this._businessObjects[indexData] : null);
        }
     
    }
}
