/*
 * Supplies the product list on the mark-out discounts screen with a single row layout. Each row
 * gets a DiscountProductRowItemHolder bound to the presenter, which is held weakly here.
 */
namespace Fenrovo.Taltedex.Prices
{
    using Fenrovo.CompactFramework.UI.Controls;
    using Fenrovo.Taltedex.Presenters.Prices;
    using System;
    using Android.Views;
    using Android.Widget;
    using System.Collections.Generic;

    internal class DiscountProductListConfigurator :
        TabularDataControlConfigurator
    {
        private readonly WeakReference<MarkOutDiscountsPresenter> _presenterRef;

        public DiscountProductListConfigurator(MarkOutDiscountsPresenter presenter)
        {
            _presenterRef = new WeakReference<MarkOutDiscountsPresenter>(presenter);
        }

        protected override IList<TabularDataRowInfo> ProvideListRowsInfo()
        {
            return new[]
            {
                new TabularDataRowInfo(Resource.Layout.prices_lvxl_markout_discount_product_item, typeof(DiscountProductRowItemHolder))
            };
        }

        public override TabularDataRowViewHolder CreateRowViewHolder(TabularDataRowInfo rowInfo, View rowView)
        {
            // Returns null instead of a holder once the presenter has been collected.
            return (_presenterRef.TryGetTarget(out MarkOutDiscountsPresenter presenter)) ?
                new DiscountProductRowItemHolder(rowView, presenter) : null;
        }
    }
}
