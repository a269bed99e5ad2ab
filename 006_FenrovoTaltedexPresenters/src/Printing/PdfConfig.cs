/*
 * Models a PDF layout as a list of named areas, each holding positioned items that pair a property
 * name with a label, optional fixed text and a data member. PdfDocumentConfiguration finds areas
 * by name, and PdfArea finds items by property name. Both replace or update entries in place by
 * matching that name, and do nothing when no entry matches. The lists passed to the constructors
 * are stored as given, so callers holding them see every in-place change. PdfItem also derives a
 * default width and a numeric flag from its property name.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Fenrovo.Taltedex.Presenters.Printing
{
    public class PdfItem
    {
        private int _position;
        private string _label;
        private String _fixedText;
        readonly string _propertyName;

        public PdfItem(string propertyName, int position, string label, string fixedText = null)
        {
            _propertyName = propertyName;
            _position = position;
            _label = label;
            _fixedText = fixedText;
            this.DataMember = null;
        }

        public int Position => _position;

        public string Label => _label;

        public String FixedText => _fixedText;

        public string PropertyName => _propertyName;

        public string DataMember { get; set; }

        public void UpdateLabel(string newLabel)
        {
            _label = newLabel;
        }

        /// <summary>
        /// Merges only the values that are set: a null label, a null fixed text, or a position of
        /// zero or less keeps the current value. PropertyName and DataMember are never copied. For
        /// example, with a current label "Qty" at position 3 and an incoming null label at position
        /// 0, the values differ so the block runs, but "Qty" and 3 are kept.
        /// </summary>
        public void UpdateFrom(PdfItem item)
        {
            if (item.Label != _label || item.FixedText != _fixedText || item.Position != _position)
            {
                _label = item.Label ?? _label;
                _position = item.Position > 0 ? item.Position : _position;
                _fixedText = item.FixedText ?? _fixedText;
            }
        }

        /// <summary>
        /// Gives a width for each detail column property name. Any other name, including header
        /// area items, yields 0.
        /// </summary>
        public int GetDefaultWidth()
        {
            switch (_propertyName)
            {
                case "pdfDetailsLineNo":
                    return 20;
                case "pdfDetailsProductName":
                    return 140;
                case "pdfDetailsProductCode":
                case "pdfDetailsPrice":
                case "pdfDetailsDiscountedPrice":
                case "pdfDetailsQuantity":
                case "pdfDetailsMeasureUnit":
                case "pdfDetailsFormattedQuantity":
                    return 65;
                case "pdfDetailsDiscount":
                    return 60;
                case "pdfDetailsValue":
                case "pdfDetailsVATValue":
                case "pdfDetailsTotalValue":
                    return 85;
                default:
                    return 0;
            }
        }

        /// <summary>
        /// Product name, product code and measure unit are text columns and return false, as does
        /// any name not listed.
        /// </summary>
        public bool IsNumeric()
        {
            switch (_propertyName)
            {
                case "pdfDetailsLineNo":
                case "pdfDetailsPrice":
                case "pdfDetailsDiscount":
                case "pdfDetailsDiscountedPrice":
                case "pdfDetailsQuantity":
                case "pdfDetailsFormattedQuantity":
                case "pdfDetailsValue":
                case "pdfDetailsVATValue":
                case "pdfDetailsTotalValue":
                    return true;
                default:
                    return false;
            }
        }

        
    }


    public class PdfArea
    {
        readonly string _areaName;
        readonly string _bindedObjectName;
        readonly string _areaTitle;
        bool _hasBorders;
        readonly Tuple<int, int> _areaPosition;
        readonly List<PdfItem> _pdfItems;

        public PdfArea(string areaName, string objectName, Tuple<int, int> position, List<PdfItem> pdfItems, string title = null, bool borders = false)
        {
            _areaName = areaName;
            _bindedObjectName = objectName;
            _areaPosition = position;
            _areaTitle = title;
            _hasBorders = borders;
            _pdfItems = pdfItems;
        }

        public string BindedObjectName => _bindedObjectName;

        public Tuple<int, int> AreaPosition => _areaPosition;

        public string Title => _areaTitle;

        public bool HasBorders => _hasBorders;

        public List<PdfItem> AreaItems => _pdfItems;

        public string AreaName => _areaName;

        /// <summary>
        /// Maps each of the four configurable header areas to the name of its title entry. These
        /// are the same four names IsConfigurableHeaderArea accepts. Any other area yields an empty
        /// string.
        /// </summary>
        public string AreaTitleName
        {
            get
            {
                switch (_areaName)
                {
                    case "pdfCustomerArea":
                        return "pdfCustomerTitle";
                    case "pdfEmployeeArea":
                        return "pdfEmployeeTitle";
                    case "pdfSupplierArea":
                        return "pdfSupplierTitle";
                    case "pdfDocumentArea":
                        return "pdfDocumentTitle";
                    default:
                        return string.Empty;
                }
            }
        }
        
        public bool IsConfigurableHeaderArea => _areaName == "pdfCustomerArea" ||
               _areaName == "pdfDocumentArea" ||
               _areaName == "pdfSupplierArea" ||
               _areaName == "pdfEmployeeArea";

        public bool ContainsItem(string propertyName)
        {
            return _pdfItems.Any(item => item.PropertyName == propertyName);
        }

        public PdfItem GetItem(string propertyName)
        {
            // SingleOrDefault returns null when nothing matches. It throws
            // InvalidOperationException if two items share a property name, so property names must
            // be unique within an area.
            return _pdfItems.SingleOrDefault(item => item.PropertyName == propertyName);
        }

        /// <summary>
        /// The replacement keeps the old item's list position. An item whose property name is not
        /// already present is not added.
        /// </summary>
        public void ReplaceItem(PdfItem pdfItem)
        {
            int index = _pdfItems.FindIndex(i => i.PropertyName == pdfItem.PropertyName);
            if (index >= 0)
            {
                _pdfItems[index] = pdfItem;
            }
        }


        public void UpdateItemLabel(string propertyName, string label)
        {
            int index = _pdfItems.FindIndex(i => i.PropertyName == propertyName);
            if (index >= 0)
            {
                _pdfItems[index].UpdateLabel(label);
            }
        }

        /// <summary>
        /// Unlike ReplaceItem, this keeps the existing instance and its DataMember and merges
        /// values through UpdateFrom. Unmatched items are ignored.
        /// </summary>
        public void UpdateItem(PdfItem item)
        {
            int index=_pdfItems.FindIndex(i=>i.PropertyName==item.PropertyName);
            if (index >= 0)
            {
                _pdfItems[index].UpdateFrom(item);
            }
        }

        public void UpdateBorders(bool hasBorders)
        {
            _hasBorders = hasBorders;
        }
    }

    public class PdfDocumentConfiguration
    {

        private readonly List<PdfArea> _areas;

        public PdfDocumentConfiguration(List<PdfArea> documentAreas)
        {
            _areas = documentAreas;
        }

        public List<PdfArea> DocumentAreas => _areas;

        public bool ContainsArea(string areaName)
        {
            return _areas.Any(a => a.AreaName == areaName);
        }

        /// <summary>
        /// Returns null when the area is absent. Duplicate area names make SingleOrDefault throw.
        /// </summary>
        public PdfArea GetDocumentArea(string areaName)
        {
            if (ContainsArea(areaName))
            {
                return _areas.SingleOrDefault(a => a.AreaName == areaName);
            }

            return null;
        }

        /// <summary>
        /// Removes "Area" from each area name and tests whether the property name contains the
        /// rest. For example, "pdfCustomerArea" becomes "pdfCustomer", which is contained in
        /// "pdfCustomerName". The result is null when no area matches, and the call throws when
        /// several match, such as when one stem contains another. A null itemPropertyName also
        /// throws.
        /// </summary>
        public PdfArea GetMostProbableDocumentArea(string itemPropertyName)
        {
            return _areas.SingleOrDefault(a => itemPropertyName.Contains(a.AreaName.Replace("Area", "")));
        }

        public void ReplaceArea(PdfArea newArea)
        {
            int index = _areas.FindIndex(a => a.AreaName == newArea.AreaName);
            if (index >= 0)
            {
                _areas[index] = newArea;
            }
        }

        /// <summary>
        /// Returns null when either the area or the item within it is missing.
        /// </summary>
        public PdfItem GetItem(string areaName, string propertyName)
        {
            if (ContainsArea(areaName))
            {
                return this.GetDocumentArea(areaName).GetItem(propertyName);
            }
            return null;
        }
    }

}
