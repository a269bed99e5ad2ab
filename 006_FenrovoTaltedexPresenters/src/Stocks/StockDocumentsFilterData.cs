/*
 * Holds the stock document list's single filter criterion, the document type ID, where 0 means no
 * type is selected. Setting the ID raises a property-change notification, GetFilterKey turns the
 * current choice into a key, and GetStockDocumentTypes supplies the choices, with the All entry
 * mapped to that same 0.
 */
using Fenrovo.CompactFramework.BusinessObjects;
using Fenrovo.CompactFramework.Utils;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Fenrovo.Taltedex.Presenters.Stocks
{
    internal class StockDocumentsFilterData : FilterDataObject<StockDocumentsFilterData>
    {
        public override int GetFilterKey()
        {
            int result = 0;

            // A key of 0 stands for no filter; the ID is folded into it only when a type is
            // chosen, so a reset filter gives back 0.
            if (this.DocumentTypeID != 0) {
                result = HashHelper.GetHashCode(result, this.DocumentTypeID);
            }

            return result;
        }

        protected override void OnResetFilters()
        {
            this.DocumentTypeID = 0;
        }


        #region Properties

        private int _documentTypeID;
        public int DocumentTypeID
        {
            get { return _documentTypeID; }
            set
            {
                // Notifies only on a real change, so assigning the same ID twice raises no event.
                if (_documentTypeID != value) {
                    _documentTypeID = value;
                    this.OnPropertyChanged(DocumentTypeIDProperty);
                }
            }
        }
        public const string DocumentTypeIDProperty = "DocumentTypeID";

        #endregion



        public static List<Business.Model.NamedItem> GetStockDocumentTypes()
        {
            return (new List<Business.Model.NamedItem>()
            { 
                CreateItem(Business.Model.StockDocumentTypes.All),
                CreateItem(Business.Model.StockDocumentTypes.StockNote), 
                CreateItem(Business.Model.StockDocumentTypes.StockRequest),
                CreateItem(Business.Model.StockDocumentTypes.UnloadingNote),
                CreateItem(Business.Model.StockDocumentTypes.StockAdjustment)
            });
        }


        private static Business.Model.NamedItem CreateItem(Business.Model.StockDocumentTypes documentType)
        {
            // All gets ID 0 to match the reset value rather than its own enum number; every other
            // type uses its enum integer and friendly name.
            if (documentType == Business.Model.StockDocumentTypes.All) { 
                return (new Business.Model.NamedItem(0, "(" + Presenters.Properties.Resources.CommonTexts_All + ")"));
            }
            else {
                return (new Business.Model.NamedItem(Convert.ToInt32(documentType), 
                    TypeHelper.GetEnumFriendlyName(typeof(Business.Model.StockDocumentTypes), documentType)));
            }
        }
        

    }
}
