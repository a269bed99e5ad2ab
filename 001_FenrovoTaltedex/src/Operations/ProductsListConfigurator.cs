/*
 * Sets up the product list of an operation screen: which row layout to inflate, how each row's
 * holder is built, and what search text filters the list. It holds the operation view only through
 * a weak reference, so the configurator does not keep the view alive. Every member checks that
 * reference first. When the view has been collected it falls back to null or the default layout.
 */
using System;
using System.Collections.Generic;
using Android.Graphics;
using Android.Support.V7.Widget.Helper;
using Android.Views;
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.CompactFramework.UI.Controls;
using Fenrovo.CompactFramework.Utils;
using Fenrovo.CompactFramework.UI;
using Fenrovo.Taltedex.Presenters.Operations;
using Fenrovo.Taltedex.Business.Model;
using Fenrovo.Taltedex.Business.Services;

namespace Fenrovo.Taltedex.Operations
{
    internal class ProductsListConfigurator : TabularDataControlConfigurator
    {
        /// <summary>
        /// Weak so this configurator does not keep the operation view alive; each member must call
        /// TryGetTarget before use.
        /// </summary>
        readonly WeakReference<IOperationView> _operationViewRef;
        readonly KeyboardHandler _keyboardHandler;

        public ProductsListConfigurator(IOperationView operationView, KeyboardHandler keyboardHandler)
        {
            _operationViewRef = new WeakReference<IOperationView>(operationView);
            _keyboardHandler = keyboardHandler;
        }

        /// <summary>
        /// Returns the view's search bar text, or null once the view has been collected.
        /// </summary>
        public override string SearchText
        {
            get
            {
                IOperationView operationView;

                if (_operationViewRef.TryGetTarget(out operationView))
                {
                    return operationView.SearchBarText;
                }

                return null;
            }
        }

        protected override IList<TabularDataRowInfo> ProvideListRowsInfo()
        {
            // Defaults to the full product layout when the view is gone.
            bool useMinimalProductRowLayout = false;
            IOperationView operationView;

            if (_operationViewRef.TryGetTarget(out operationView))
            {
                // A direct cast: the view's presenter is expected to be an IOperationPresenter.
                useMinimalProductRowLayout = ((IOperationPresenter)operationView.Presenter).UseProductsMinimalLayout;
            }

            // Exactly one row type, so every row uses the layout chosen above with
            // UProductRowItemHolder.
            return new TabularDataRowInfo[] {
                new TabularDataRowInfo(useMinimalProductRowLayout
                                        ? Resource.Layout.u_product_minimal_item_layout
                                        : Resource.Layout.u_product_item_layout, typeof(UProductRowItemHolder))
            };
        }

        /// <summary>
        /// rowInfo is not consulted, as there is only one row type. Returns null when the view has
        /// been collected.
        /// </summary>
        public override TabularDataRowViewHolder CreateRowViewHolder(TabularDataRowInfo rowInfo, View rowView)
        {
            IOperationView operationView;

            if (_operationViewRef.TryGetTarget(out operationView))
            {
                // The "as" cast passes null if the presenter is not an IOperationPresenter; each
                // holder shares the one keyboard handler.
                return new UProductRowItemHolder(rowView, operationView.Presenter as IOperationPresenter) {
                    KeyboardHandler = _keyboardHandler
                };
            }

            return null;
        }
    }
}
