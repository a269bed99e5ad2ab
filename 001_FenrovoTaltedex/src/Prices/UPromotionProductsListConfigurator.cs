/*
 * Supplies row holders for the product list of a promotion. It declares one row layout and, for
 * each row, builds the condition or bonus holder that matches the presenter's current row item
 * type, handing each holder the keyboard handler. The presenter is held weakly, so once it is gone
 * no holder is made and search text is null.
 */
using Android.Views;
using System;
using System.Collections.Generic;
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.CompactFramework.UI;
using Fenrovo.CompactFramework.UI.Controls;
using Fenrovo.CompactFramework.Utils;
using Fenrovo.Taltedex.Business.Model.Prices;
using Fenrovo.Taltedex.Business.Model.Products;
using Fenrovo.Taltedex.Common;
using Fenrovo.Taltedex.Presenters.Operations;
using Fenrovo.Taltedex.Presenters.Prices;

namespace Fenrovo.Taltedex.Prices
{
    internal class UPromotionProductsListConfigurator : TabularDataControlConfigurator
    {
        private readonly WeakReference<IPromotionProductsHolder> _presenterRef;

        public UPromotionProductsListConfigurator(IPromotionProductsHolder presenter)
        {
            _presenterRef = new WeakReference<IPromotionProductsHolder>(presenter);
        }

        protected override IList<TabularDataRowInfo> ProvideListRowsInfo()
        {
            // Only one layout is registered; CreateRowViewHolder ignores the holder type given
            // here and decides from the presenter instead.
            return new[] { new TabularDataRowInfo(Resource.Layout.item_upromotionproduct, typeof(UPromotionConditionProductRowItemHolder)) };
        }

        public override TabularDataRowViewHolder CreateRowViewHolder(TabularDataRowInfo rowInfo, View rowView)
        {
            // IMPORTANT
            // some views have limited capabilities to handle data update 
            // (binds are not updated when control moves to other item due to recycling behavior)
            // we need to set view capabilities and detect move to adjust presenter related properties
            if (_presenterRef.TryGetTarget(out var presenter))
            {
                if (presenter.RowItemType == typeof(UPromotionConditionProductRowItem))
                    return new UPromotionConditionProductRowItemHolder(rowView, presenter) { KeyboardHandler = KeyboardHandler };
                else if (presenter.RowItemType == typeof(UPromotionBonusProductRowItem))
                    return new UPromotionBonusProductRowItemHolder(rowView, presenter) { KeyboardHandler = KeyboardHandler };
            }
            // Reached when the presenter has been collected or lists a row type other than
            // condition or bonus products.
            return null;
        }

        /// <summary>
        /// Search text comes from the presenter's view only when that view is an operation view;
        /// otherwise it is null.
        /// </summary>
        public override string SearchText => (_presenterRef.TryGetTarget(out var presenter) && presenter.View is IBaseOperationView view) ? view.SearchBarText : null;

        /// <summary>
        /// Each holder receives the value held here at its creation; assigning a new handler later
        /// does not reach holders already built.
        /// </summary>
        public KeyboardHandler KeyboardHandler
        {
            get;
            set;
        }
    }
}
