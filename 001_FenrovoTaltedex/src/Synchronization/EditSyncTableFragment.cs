/*
 * Shows the sync tables as a card-style list whose rows are bound by TestSyncTableRowItemHolder,
 * each holder given the presenter. It also lets the presenter ask for a date through a single
 * reused DateTimePickerDialog, returning the chosen date or null.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Android.Content;
using Android.OS;
using Android.Support.V4.App;
using Android.Support.V7.App;
using Android.Views;
using Android.Widget;
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.CompactFramework.UI;
using Fenrovo.CompactFramework.UI.Controls;
using Fenrovo.Taltedex.Presenters.Synchronization;

namespace Fenrovo.Taltedex.Synchronization
{
    public class EditSyncTableFragment : ListFragment<EditSyncTablePresenter>, IEditSyncTableView
    {
        /// <summary>
        /// Created on first use and kept for the fragment's lifetime, so only its Value changes
        /// between calls.
        /// </summary>
        private DateTimePickerDialog _dateTimePickerDialog;
        //
        protected override void InitializeFromArguments(Bundle args)
        {
        }
        //
        protected override void InitializeWidgets(View view)
        {
            base.InitializeWidgets(view);
            // Closing the screen with the close button reports Cancel.
            CloseButtonDefaultViewResult = ViewResult.Cancel;
            ListView.HeaderVisible = true;
            ListView.ConfigureCardsStyle();
        }
        //
        public override void OnDestroyView()
        {
            base.OnDestroyView();
        }

        protected override IList<TabularDataRowInfo> ProvideListRowsInfo()
        {
            return new[]
            {
                new TabularDataRowInfo(Resource.Layout.TestSyncTableRowItem, typeof(TestSyncTableRowItemHolder) )
            };
        }


        public override TabularDataRowViewHolder CreateRowViewHolder(TabularDataRowInfo rowInfo, Android.Views.View rowView)
        {
            // The presenter is passed so row holders can act on it.
            return new TestSyncTableRowItemHolder(rowView, Presenter);
        }

        public async Task<DateTime?> ShowDatePickerDialog(DateTime? value)
        {
            if (_dateTimePickerDialog == null)
            {
                _dateTimePickerDialog = new DateTimePickerDialog();
                _dateTimePickerDialog.PickerStyle = DateTimePickerStyle.Date;
                _dateTimePickerDialog.Title = "Alege o data";
            }
            //
            _dateTimePickerDialog.Value = value;
            var viewResult = await _dateTimePickerDialog.ShowAsync(Activity.SupportFragmentManager);
            // Only Yes or OK return the picked date; for example, tapping Cancel gives No and
            // dismissing gives Cancel, both returning null.
            return (viewResult == ViewResult.Yes || viewResult == ViewResult.OK) ? _dateTimePickerDialog.Value : null;
        }
    }
}
