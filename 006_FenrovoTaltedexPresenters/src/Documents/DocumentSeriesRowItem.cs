/*
 * Wraps a DocumentSeries as a list row with read-only views of its fields and a Selected flag set
 * by the presenter. Number and FormattedSeries turn the stored start number and counter into the
 * series text that is shown and searched.
 */
using System;
using System.Text;
using Fenrovo.CompactFramework.BusinessObjects;
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.Taltedex.Business.Model;
using Fenrovo.Taltedex.Business.Model.Documents;
using Fenrovo.Taltedex.Business.Model.Printing;

namespace Fenrovo.Taltedex.Presenters.Documents
{
    public class DocumentSeriesRowItem : RowItem<DocumentSeriesRowItem, DocumentSeries>, ISelectableObject
    {
        private bool _selected;

        public DocumentSeriesRowItem()
        {
        }

        public DocumentSeriesRowItem(DocumentSeries documentSeries) : base(documentSeries)
        {
            // The layout name is looked up once at construction and is empty when the series has
            // no layout ID.
            PrintLayout = base.BusinessObject.PrintLayoutID.HasValue ? PrintLayoutInfo.GetByID(base.BusinessObject.PrintLayoutID.Value).Name : string.Empty;
        }

        public const string IsConsumedProperty = "IsConsumed";
        public const string SelectedProperty = "Selected";
        public const string PrintLayoutProperty = "PrintLayout";
        public const string PrefixProperty = "Prefix";
        public const string NumberProperty = "Number";
        public const string SuffixProperty = "Suffix";

        public bool Selected
        {
            get
            {
                return _selected;
            }
            set
            {
                // Unchanged values are ignored, and OnPropertyChanging gets the value by reference
                // and can stop the change, in which case no notification is raised.
                if (_selected != value && OnPropertyChanging(SelectedProperty, ref value))
                {
                    _selected = value;
                    OnPropertyChanged(SelectedProperty);
                }
            }
        }

        public string PrintLayout { get; }

        public string Prefix
        {
            get { return base.BusinessObject.Prefix; }
        }

        public string Number
        {
            get
            {
                // The next number keeps the width of StartNumber: "00100" with Counter 5 gives
                // 105, whose three digits replace the last three characters, giving "00105". A
                // result wider than StartNumber is used as is, so "99" with Counter 5 gives "104".
                int num = Convert.ToInt32(base.BusinessObject.StartNumber) + base.BusinessObject.Counter;
                StringBuilder buffer;

                if (base.BusinessObject.StartNumber.Length > num.ToString().Length)
                {
                    buffer = new StringBuilder(base.BusinessObject.StartNumber);
                    buffer.Remove(buffer.Length - num.ToString().Length, num.ToString().Length);
                    buffer.Append(num.ToString());
                }
                else
                {
                    buffer = new StringBuilder(num.ToString());
                }

                return buffer.ToString();
            }
        }

        public string Suffix
        {
            get { return base.BusinessObject.Suffix; }
        }

        public bool IsConsumed
        {
            get { return base.BusinessObject.IsConsumed; }
        }

        public DocumentType DocumentType
        {
            get { return base.BusinessObject.DocumentType; }
        }

        public string FormattedSeries
        {
            get
            {
                // Dots are added only next to a non-empty prefix or suffix: prefix "A", number
                // "00105" and no suffix give "A.00105".
                return (string.IsNullOrEmpty(Prefix) ? string.Empty : Prefix + ".") + Number + (string.IsNullOrEmpty(Suffix) ? string.Empty : "." + Suffix);
            }
        }
    }
}
