/*
 * Shows two selectable lists for the mark-out discounts screen. One is mark-out entries whose
 * discounts can be revealed; the other is discount products that can be grouped. Presenter flags
 * decide whether each list allows multiple selection. Selecting a mark-out row sends that row to
 * the presenter. The operation and item limit come from the argument bundle, and the presenter
 * supplies both data sources through SetDataBinding.
 */
using Android.App;
using Android.OS;
using Android.Views;
using Newtonsoft.Json;
using Fenrovo.CompactFramework.UI;
using Fenrovo.CompactFramework.UI.Controls;
using Fenrovo.CompactFramework.Utils;
using Fenrovo.Taltedex.Business.Model;
using Fenrovo.Taltedex.Presenters.Prices;

namespace Fenrovo.Taltedex.Prices
{
    public class MarkOutDiscountsFragment : BaseFragment<MarkOutDiscountsPresenter>, IMarkOutDiscountsView
    {

        private DataListView _listEntities;
        private DataListView _listDiscountProducts;

        protected override int FragmentLayoutId => Resource.Layout.MarkOutDiscountsFragment;

        protected override void InitializeFromArguments(Bundle args)
        {
            // A missing key reads as 0 from the Bundle, which gives Operation's zero value and a
            // limit of 0.
            Operation = (Operation)args.GetInt("Operation");
            MaxAllowedItems = args.GetInt("MaxAllowedItems");
        }

        protected override void InitializeWidgets(View view)
        {
            // Markout info
            _listEntities = view.FindViewById<DataListView>(Resource.Id.ListMarkOutInfo);
            _listEntities.Configurator = new MarkOutInfoListConfigurator(Presenter);
            // The presenter flags are read once, here. A later change to CanRevealDiscounts or
            // CanGroupDiscounts does not change an existing list.
            _listEntities.SelectionMode = Presenter.CanRevealDiscounts
                ? CompactFramework.Presentation.SelectionMode.MultipleSelection
                : CompactFramework.Presentation.SelectionMode.NoSelection;
            _listEntities.HeaderVisible = true;
            _listEntities.HeaderText = Properties.Resources.MarkOutDiscountsView_RevealDiscounts;
            _listEntities.RowSelecting += _listEntities_RowSelecting;
            // Discount products
            _listDiscountProducts = view.FindViewById<DataListView>(Resource.Id.ListDiscountProducts);
            _listDiscountProducts.Configurator = new DiscountProductListConfigurator(Presenter);
            // Clicking a discount product row selects it, without needing a checkbox.
            _listDiscountProducts.AllowRowClickSelection = true;
            _listDiscountProducts.SelectionMode = Presenter.CanGroupDiscounts
                ? CompactFramework.Presentation.SelectionMode.MultipleSelection
                : CompactFramework.Presentation.SelectionMode.NoSelection;
            _listDiscountProducts.HeaderVisible = true;
            _listDiscountProducts.HeaderText = Properties.Resources.MarkOutDiscountsView_GroupByDiscountProducts;
        }

        public override void OnDestroyView()
        {
            // The handler is detached before disposal so the disposed list keeps no reference to
            // this fragment. The null check keeps a second call from failing.
            if (_listEntities != null)
            {
                _listEntities.RowSelecting -= _listEntities_RowSelecting;
                DisposeHelper.DisposeAndNullify(ref _listEntities);
            }
            DisposeHelper.DisposeAndNullify(ref _listDiscountProducts);
   
            base.OnDestroyView();
        }

        public Operation Operation { get; set; }

        public int MaxAllowedItems { get; set; }

        /// <summary>
        /// The list fields are assigned in InitializeWidgets, so this must be called after that.
        /// </summary>
        public void SetDataBinding(System.ComponentModel.IBindingListView entities, System.ComponentModel.IBindingListView discountProducts)
        {
            _listEntities.DataSource = entities;
            _listDiscountProducts.DataSource = discountProducts;
        }

        private void _listEntities_RowSelecting(object sender, RowSelectingEventArgs e)
        {
            // The deferral stays open while the presenter updates usage and is disposed even if
            // the update throws.
            using (e.GetDeferral())
            {
                // A row that is not a MarkOutInfoRowItem becomes null and is passed to the
                // presenter as null.
                MarkOutInfoRowItem markOutInfo = _listEntities.GetItem(e.RowIndex) as MarkOutInfoRowItem;
                Presenter.UpdateMarkOutUsage(markOutInfo);
            }
        }
    }
}
