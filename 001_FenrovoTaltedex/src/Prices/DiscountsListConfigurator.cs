/*
 * Sets up a list of discount rows that all use one layout and one holder type. The presenter is
 * held by a weak reference, and each new row holder gets that presenter and the allowSelect flag
 * given at construction.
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

namespace Fenrovo.Taltedex.Prices
{
    internal class DiscountsListConfigurator : TabularDataControlConfigurator
    {
        /// <summary>
        /// Weak so the list configuration does not keep the presenter alive.
        /// </summary>
        readonly WeakReference<IViewPresenter> _viewPresenterRef;
        /// <summary>
        /// Set only in the constructor and passed unchanged to every row holder.
        /// </summary>
        bool _allowSelect;

        public DiscountsListConfigurator(IViewPresenter viewPresenter, bool allowSelect = true)
        {
            _viewPresenterRef = new WeakReference<IViewPresenter>(viewPresenter);
            _allowSelect = allowSelect;
        }

        protected override IList<TabularDataRowInfo> ProvideListRowsInfo()
        {
            return new TabularDataRowInfo[] {
                new TabularDataRowInfo(Resource.Layout.discount_info_row_layout, typeof(DiscountInfoRowItemHolder))
            };
        }

        public override TabularDataRowViewHolder CreateRowViewHolder(TabularDataRowInfo rowInfo, View rowView)
        {
            IViewPresenter viewPresenter;

            if (_viewPresenterRef.TryGetTarget(out viewPresenter))
            {
                // Returns null instead when the presenter has already been collected.
                return new DiscountInfoRowItemHolder(rowView, viewPresenter, _allowSelect);
            }

            return null;
        }
    }
}
