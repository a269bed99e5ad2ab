/*
 * Shows campaigns as a tabbed list whose rows each expand into a details section, with a filter
 * spinner in the list header. The presenter fills the spinner through SetFilterComboBox. When the
 * user picks an entry, SelectedFilterID is stored and the list is reloaded, while a tab change
 * asks the presenter to reapply its filter. The spinner handler is attached in InitializeWidgets
 * and detached in OnDestroyView.
 */
using Android.OS;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Fenrovo.CompactFramework.ComponentModel;
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.CompactFramework.UI;
using Fenrovo.CompactFramework.UI.Controls;
using Fenrovo.CompactFramework.Utils;
using Fenrovo.Taltedex.Business.Model.Campaigns;
using Fenrovo.Taltedex.Business.Model.Common;
using Fenrovo.Taltedex.Presenters.Campaigns;

namespace Fenrovo.Taltedex.Campaigns
{
    public class CampaignsFragment : TabListFragment<CampaignsPresenter>, ICampaignsView
    {
        private AppCompatSpinner _filter1Spinner;

        public int? CustomerID { get; set; }
        public int? SelectedFilterID { get; set; }

        protected override void InitializeFromArguments(Android.OS.Bundle args)
        {
            Title = args.GetString("Title");
            // The customer key exists only when CampaignsActivity had a customer; otherwise
            // CustomerID is reset to null.
            if (args.ContainsKey("CustomerID"))
                CustomerID = args.GetInt("CustomerID");
            else
                CustomerID = null;
        }

        protected override void InitializeWidgets(View view)
        {
            base.InitializeWidgets(view);

            ListView.HeaderVisible = true;
            // The filter header is set up before the spinner inside it is looked up through the
            // list view.
            ListView.SetHeaderLayoutId(Resource.Layout.filter_list_header1, true);

            TabLayout.TabMode = global::Android.Support.Design.Widget.TabLayout.ModeFixed;
            TabLayout.TabGravity = global::Android.Support.Design.Widget.TabLayout.GravityCenter;

            _filter1Spinner = ListView.FindViewById<AppCompatSpinner>(Resource.Id.spinnerFilter1);
            _filter1Spinner.ItemSelected += OnFilter1Spinner_ItemSelected;

            Activity.Title = Title;
        }

        public void SetFilterComboBox(string caption, IList<CustomAttributeListItem> items)
        {
            // A null list hides the whole filter header, while an empty list keeps it visible with
            // no entries.
            if (items != null)
            {
                ListView.HeaderVisible = true;
                // The using block disposes only the managed wrapper of the label, not the view
                // inside the header.
                using (var lblFilter = ListView.Header.FindViewById<TextView>(Resource.Id.lblFilter1))
                {
                    lblFilter.Text = FormattingHelper.FormatLabelText(caption);
                }
                // The handler is detached while the adapter is swapped and the first item
                // selected, and SelectedFilterID is set here directly. With an empty list, the
                // previous SelectedFilterID is kept.
                _filter1Spinner.ItemSelected -= OnFilter1Spinner_ItemSelected;
                _filter1Spinner.Adapter = new SimpleSpinnerListAdapter<CustomAttributeListItem>(Activity, items);
                if (items.Count > 0)
                {
                    _filter1Spinner.SetSelection(0, false);
                    SelectedFilterID = items[0].ID;
                }
                _filter1Spinner.ItemSelected += OnFilter1Spinner_ItemSelected;
            }
            else
            {
                ListView.HeaderVisible = false;
            }
        }

        public override void OnDestroyView()
        {
            // The spinner wrapper is unhooked and disposed before the base tears the view down.
            if (_filter1Spinner != null)
            {
                _filter1Spinner.ItemSelected -= OnFilter1Spinner_ItemSelected;
                DisposeHelper.DisposeAndNullify(ref _filter1Spinner);
            }

            base.OnDestroyView();
        }

        private async void OnFilter1Spinner_ItemSelected(object sender, AdapterView.ItemSelectedEventArgs e)
        {
            var spinner = sender as Spinner;
            // The cast to the adapter type matters, because its GetItem hides ArrayAdapter's and
            // applies the empty-entry shift. That shift is off here, since SetFilterComboBox never
            // enables it.
            var selectedStatus = (spinner.Adapter as SimpleSpinnerListAdapter<CustomAttributeListItem>).GetItem(e.Position);
            SelectedFilterID = selectedStatus.ID;
            // The chosen ID is stored before the presenter reloads the list.
            await Presenter.LoadListDataAsync();
        }

        #region ListFragment

        protected override IList<TabularDataRowInfo> ProvideListRowsInfo()
        {
            return new TabularDataRowInfo[]
            {
                new TabularDataRowInfo(Resource.Layout.campaign_list_row,
                    typeof(CampaignInfoRowItemHolder))
            };
        }

        protected override IDictionary<string, TabularDataRowInfo> ProvideListExpandedRowsInfo()
        {
            var result = new Dictionary<string, TabularDataRowInfo>();

            // This key must match the one GetExpandedRowsKeys returns.
            result.Add("CampaignDetailsHolder",
                new TabularDataRowInfo(Resource.Layout.campaign_details_row,
                    typeof(CampaignDetailsHolder)));

            return result;
        }

        public override IList<string> GetExpandedRowsKeys(int rowIndex)
        {
            // Every row returns the same key, so each row expands into one campaign details
            // section.
            return new string[] { "CampaignDetailsHolder" };
        }

        public override TabularDataRowViewHolder CreateRowViewHolder(TabularDataRowInfo rowInfo, View rowView)
        {
            // Both holders receive the presenter; any other row type falls through to the base.
            if (rowInfo.ViewHolderType == typeof(CampaignDetailsHolder))
                return new CampaignDetailsHolder(rowView, Presenter);
            else if (rowInfo.ViewHolderType == typeof(CampaignInfoRowItemHolder))
                return new CampaignInfoRowItemHolder(rowView, Presenter);
            else
                return base.CreateRowViewHolder(rowInfo, rowView);
        }

        #endregion

        #region ITabView implementation

        protected override Task HandleTabSelectedAsync()
        {
            // A tab change asks the presenter to apply its filter again.
            return Presenter.ApplyFilterAsync();
        }

        #endregion
    }
}
