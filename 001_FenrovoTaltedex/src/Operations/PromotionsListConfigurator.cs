/*
 * Describes the rows of the promotions list: one row layout for each promotion plus one expandable
 * details row, with every view holder bound to the presenter. The presenter is held through a weak
 * reference, so the configurator does not keep it alive. Once the presenter is collected, no
 * holders are created and the search text is null.
 */
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Views;
using Fenrovo.CompactFramework.ComponentModel;
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.CompactFramework.UI;
using Fenrovo.CompactFramework.UI.Controls;
using Fenrovo.Taltedex.Business.Common;
using Fenrovo.Taltedex.Business.Model;
using Fenrovo.Taltedex.Presenters.Operations;
using Fenrovo.Taltedex.Presenters.Prices;
using Fenrovo.Taltedex.Prices;
using Fenrovo.Taltedex.Properties;

namespace Fenrovo.Taltedex.Operations
{
    internal class PromotionsListConfigurator : TabularDataControlConfigurator
    {
        readonly WeakReference<IOperationPromotionsPresenter> _presenterRef;

        public PromotionsListConfigurator(IOperationPromotionsPresenter presenter)
        {
            _presenterRef = new WeakReference<IOperationPromotionsPresenter>(presenter);
        }

        #region Tabular Data Control Configuration
        protected override IList<TabularDataRowInfo> ProvideListRowsInfo()
        {
            return new TabularDataRowInfo[]
            {
                new TabularDataRowInfo(
                    Resource.Layout.PromotionInfoRowView, typeof(PromotionInfoRowItemHolder))
            };
        }

        protected override IDictionary<string, TabularDataRowInfo> ProvideListExpandedRowsInfo()
        {
            var dictionary = new Dictionary<string, TabularDataRowInfo>();
            // This key must match the one returned by GetExpandedRowsKeys.
            dictionary.Add("PromotionDetailsHolder", 
                new TabularDataRowInfo(
                    Resource.Layout.PromotionDetailsRow, typeof(PromotionDetailsHolder)));

            return dictionary;
        }

        public override IList<string> GetExpandedRowsKeys(int rowIndex)
        {
            // Every row offers the same details expansion, whatever its index.
            return new string[] { "PromotionDetailsHolder" };
        }

        #endregion

        public override TabularDataRowViewHolder CreateRowViewHolder(TabularDataRowInfo rowInfo, View rowView)
        {
            // Null is returned when the presenter is no longer alive or when the holder type is
            // not one of the two known types.
            if (_presenterRef.TryGetTarget(out var presenter))
            {
                if (rowInfo.ViewHolderType == typeof(PromotionDetailsHolder))
                {
                    return new PromotionDetailsHolder(rowView, presenter);
                }
                else if (rowInfo.ViewHolderType == typeof(PromotionInfoRowItemHolder))
                {
                    return new PromotionInfoRowItemHolder(rowView, presenter, true);
                }
            }
            return null;
        }

        #region IListDataService implementation
        public override string SearchText
        {
            get
            {
                if (_presenterRef.TryGetTarget(out var presenter))
                {
                    // The search text comes from the presenter's view when that view is an
                    // operation view; any other view yields null.
                    return (presenter.View as IBaseOperationView)?.SearchBarText;
                }
                return null;
            }
        }

        #endregion
    }
}
