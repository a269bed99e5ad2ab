/*
 * Promotions list screen that restores the selection mode and selected customer from the arguments
 * the activity builds. It declares one row layout plus one expandable details row, and creates the
 * matching holders bound to its presenter.
 */
using System.Collections.Generic;
using Android.OS;
using Fenrovo.CompactFramework.UI;
using Fenrovo.CompactFramework.UI.Controls;
using Fenrovo.Taltedex.Presenters.Prices;
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.Taltedex.Presenters.Customers;
using Fenrovo.CompactFramework.Serialization;

namespace Fenrovo.Taltedex.Prices
{
    public class PromotionsFragment : ListFragment<PromotionsPresenter>, IPromotionsView
    {
        #region Construction
        #endregion
        #region Public properties

        public CustomerRowItem SelectedCustomer
        {
            get;
            set;
        }
        #endregion
        #region ListFragment<T> implementation

        protected override void InitializeFromArguments(Bundle args)
        {
            // A missing key falls back to SelectionMode.None.
            SelectionMode = (SelectionMode)args.GetInt(PromotionsViewProxy.SelectionModeKey, (int)SelectionMode.None);

            // The activity writes this key only when a customer was selected on the proxy.
            SelectedCustomer = JsonHelper.DeserializeObject<CustomerRowItem>(args.GetString(PromotionsViewProxy.SelectedCustomerKey));
        }

        protected override IList<TabularDataRowInfo> ProvideListRowsInfo()
        {
            return new[] { new TabularDataRowInfo(Resource.Layout.item_promotion, typeof(PromotionInfoRowItemHolder)) };
        }

        protected override IDictionary<string, TabularDataRowInfo> ProvideListExpandedRowsInfo()
        {
            return new Dictionary<string, TabularDataRowInfo>
            {
                { nameof(PromotionDetailsHolder), new TabularDataRowInfo(Resource.Layout.item_promotion_details, typeof(PromotionDetailsHolder)) },
            };
        }

        /// <summary>
        /// Every row index gets the same single key, which must match the dictionary key declared
        /// in ProvideListExpandedRowsInfo.
        /// </summary>
        public override IList<string> GetExpandedRowsKeys(int rowIndex)
        {
            return new[] { nameof(PromotionDetailsHolder) };
        }

        /// <summary>
        /// Promotion rows get false for the operation-context flag, so their granted and pending
        /// counts can show; unknown holder types fall through to the base implementation.
        /// </summary>
        public override TabularDataRowViewHolder CreateRowViewHolder(TabularDataRowInfo rowInfo, Android.Views.View rowView)
        {
            if (rowInfo.ViewHolderType == typeof(PromotionDetailsHolder))
                return new PromotionDetailsHolder(rowView, Presenter);
            else if (rowInfo.ViewHolderType == typeof(PromotionInfoRowItemHolder))
                return new PromotionInfoRowItemHolder(rowView, Presenter, false);
            else
                return base.CreateRowViewHolder(rowInfo, rowView);
        }

        #endregion
    }
}
