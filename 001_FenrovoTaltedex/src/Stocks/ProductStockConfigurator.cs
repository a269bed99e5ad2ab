/*
 * Configures the stock document detail list with a single editable row type. It holds the view
 * weakly and reaches both the search text and the presenter through it. Both lookups return null
 * once the view has been collected.
 */
using Android.Views;
using System;
using System.Collections.Generic;
using Fenrovo.CompactFramework.UI;
using Fenrovo.CompactFramework.UI.Controls;
using Fenrovo.Taltedex.Presenters.Stocks;

namespace Fenrovo.Taltedex.Stocks
{
    internal class ProductStockConfigurator : TabularDataControlConfigurator
    {
        private readonly WeakReference<IMakeStockDocumentView> _makeStockDocumentWeakRef;
        private readonly KeyboardHandler _keyboardHandler;

        public ProductStockConfigurator(IMakeStockDocumentView makeStockDocumentView, KeyboardHandler keyboardHandler)
        {
            _makeStockDocumentWeakRef = new WeakReference<IMakeStockDocumentView>(makeStockDocumentView);
            _keyboardHandler = keyboardHandler;
        }

        public override string SearchText
        {
            get
            {
                if (_makeStockDocumentWeakRef.TryGetTarget(out IMakeStockDocumentView makeStockDocumentView))
                {
                    // The search text is read live from the view's search bar on each access.
                    return makeStockDocumentView.SearchBarText;
                }
                return null;
            }
        }

        /// <summary>
        /// A single row info means every row uses this layout and holder.
        /// </summary>
        protected override IList<TabularDataRowInfo> ProvideListRowsInfo()
        {
            return new[]
            {
                new TabularDataRowInfo(Resource.Layout.Editable_EmployeeProductStockRowItem, typeof(EditableEmployeeProductStockRowItemHolder)),
            };
        }

        public override TabularDataRowViewHolder CreateRowViewHolder(TabularDataRowInfo rowInfo, View rowView)
        {
            if (_makeStockDocumentWeakRef.TryGetTarget(out IMakeStockDocumentView makeStockDocumentView))
            {
                // The as cast passes null to the holder if the view's presenter is of another
                // type, instead of throwing.
                return new EditableEmployeeProductStockRowItemHolder(rowView, makeStockDocumentView.Presenter as MakeStockDocumentPresenter)
                {
                    KeyboardHandler = _keyboardHandler
                };
            }
            return null;
        }
    }
}
