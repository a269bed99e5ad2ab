/*
 * Configures the serial number list of a product series view and supplies a view proxy for opening
 * ProductSeriesActivity. SerialNumberConfigurator reads the search text from the view's search
 * bar. It builds row holders that receive the view's presenter and a shared keyboard handler. The
 * view is held only weakly, so once it is collected SearchText and CreateRowViewHolder both return
 * null.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using Android.Content;
using Android.Views;
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.CompactFramework.UI;
using Fenrovo.CompactFramework.UI.Controls;
using Fenrovo.Taltedex.Operations;
using Fenrovo.Taltedex.Presenters.Orders;
using Fenrovo.Taltedex.Presenters.Products;
using Fenrovo.Taltedex.Properties;

#endregion

namespace Fenrovo.Taltedex.Products
{
    internal class SerialNumberConfigurator : TabularDataControlConfigurator
    {
        #region Fields

        /// <summary>
        /// Weak so that the configurator does not keep the product series view alive.
        /// </summary>
        private readonly WeakReference<IProductSeriesView> _productSeriesWeakRef;
        /// <summary>
        /// One handler is shared by every row holder that this configurator creates.
        /// </summary>
        private readonly KeyboardHandler _keyboardHandler;

        #endregion

        #region Constructors

        public SerialNumberConfigurator(IProductSeriesView productSeriesView, KeyboardHandler keyboardHandler)
        {
            _productSeriesWeakRef = new WeakReference<IProductSeriesView>(productSeriesView);
            _keyboardHandler = keyboardHandler;
        }

        #endregion

        #region Properties

        public override string SearchText
        {
            get
            {
                if (_productSeriesWeakRef.TryGetTarget(out IProductSeriesView productSeriesView))
                {
                    return productSeriesView.SearchBarText;
                }

                return null;
            }
        }

        #endregion

        #region Methods

        protected override IList<TabularDataRowInfo> ProvideListRowsInfo()
        {
            // Serial number lists use a single row layout and holder type.
            return new[]
            {
                new TabularDataRowInfo(
                    Resource.Layout.ItemSerialNumber,
                    typeof(ProductSerialNumberRowItemHolder)
                )
            };
        }

        public override TabularDataRowViewHolder CreateRowViewHolder(TabularDataRowInfo rowInfo, View rowView)
        {
            if (_productSeriesWeakRef.TryGetTarget(out IProductSeriesView productSeriesView))
            {
                // The view is cast to IView to reach its presenter. If that presenter is not a
                // ProductSeriesPresenter, the holder receives null.
                return new ProductSerialNumberRowItemHolder(rowView, ((IView)productSeriesView).Presenter as ProductSeriesPresenter)
                {
                    KeyboardHandler = _keyboardHandler
                };
            }

            return null;
        }

        #endregion
    }

    internal class ProductSeriesViewProxy : OperationViewProxy, IProductSeriesView
    {
        #region Constructors

        /// <summary>
        /// The base receives the activity type that is opened for this proxy.
        /// </summary>
        public ProductSeriesViewProxy() :
            base(typeof(ProductSeriesActivity))
        { }

        #endregion

        #region IProductSeriesView Members

        /// <summary>
        /// Explicit implementation with an empty body, so header buttons added through the proxy
        /// are dropped.
        /// </summary>
        void IProductSeriesView.AddHeaderButtonItem(CompactFramework.Presentation.DetailButtonItemDescriptor descriptor)
        {
        }

        #endregion
    }
}
