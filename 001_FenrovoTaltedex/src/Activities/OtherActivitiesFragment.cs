/*
 * Lists other activities in two row layouts, one for activity entries and one for a no-activity
 * entry, and routes taps and Delete actions to the presenter. Both handlers ignore input when the
 * fragment is closing or the lock cannot be taken. They release the lock in finally, and they pass
 * any exception from the presenter call to HandleExceptionAsync.
 */
using System;
using System.Collections.Generic;
using Android.Content;
using Android.OS;
using Android.Views;
using Fenrovo.CompactFramework.UI;
using Fenrovo.CompactFramework.UI.Controls;
using Fenrovo.Taltedex.Presenters.Activities;

namespace Fenrovo.Taltedex.Activities
{
    public class OtherActivitiesFragment : ListFragment<OtherActivitiesPresenter>, IOtherActivitiesView
    {
        #region Overriden Methods

        protected override void InitializeFromArguments(Bundle args)
        {
        }

        protected override void InitializeWidgets(View view)
        {
            base.InitializeWidgets(view);

            ListView.RowClick += OnListRowClick;
            ListView.RowActionClick += OnListRowActionClick;
        }

        public override void OnDestroyView()
        {
            if (ListView != null)
            {

                ListView.RowClick -= OnListRowClick;
                ListView.RowActionClick -= OnListRowActionClick;
            }
            base.OnDestroyView();
        }

        protected override IList<TabularDataRowInfo> ProvideListRowsInfo()
        {
            // Order matters, because GetRowInfoIndex returns positions in this array: 0 for the
            // activity layout and 1 for the no-activity layout.
            return new[]
            {
                new TabularDataRowInfo(Resource.Layout.activity_info_row_item, typeof(ActivityInfoRowItemHolder),
                        itemView => new ActivityInfoRowItemHolder(itemView)),                                            
                new TabularDataRowInfo(Resource.Layout.no_activity_row_item, typeof(NoActivityRowItemHolder),
                        itemView => new NoActivityRowItemHolder(itemView)),
            };
        }
        
        public override int GetRowInfoIndex(int rowIndex)
        {
            ActivityInfoRowItem rowItem = GetRowItem<ActivityInfoRowItem>(rowIndex);
            // For example, an item whose Source is None is drawn with the no-activity layout at
            // index 1, and every other source uses index 0.
            if (rowItem.Source == Business.Model.ActivityInfoSource.None)
                return 1;

            return 0;
        }

        public override IList<TabularDataRowAction> GetRowActions(TabularDataRowInfo rowInfo)
        {
            // Only activity rows get a Delete action; no-activity rows return null for their
            // actions.
            if (rowInfo.RowLayoutId == Resource.Layout.activity_info_row_item)
            {
                // The name Delete must match the check in OnListRowActionClick, which ignores
                // actions with any other name.
                return new[] { TabularDataRowAction.CreateDeleteAction("Delete", null) };
            }

            return null;
        }

        #endregion


        #region Private methods

        private async void OnListRowClick(object sender, RowClickEventArgs e)
        {
            // The lock stays held across the awaited presenter call, so a tap that arrives while
            // it is still held is dropped here.
            if (IsClosing || !AquireLock(true))
                return;

            try
            {
                ActivityInfoRowItem rowItem = GetRowItem<ActivityInfoRowItem>(e.RowIndex);
                if (rowItem != null)
                {
                    await Presenter.HandleActivityInfoAsync(rowItem);
                }
            }
            catch (Exception ex)
            {
                await HandleExceptionAsync(ex);
            }
            finally
            {
                ReleaseLock();
            }
        }

        private async void OnListRowActionClick(object sender, RowActionClickEventArgs e)
        {
            // Checked before locking, so actions with other names never take the lock.
            if (e.Action.Name != "Delete")
                return;

            if (IsClosing || !AquireLock(true))
                return;

            try
            {
                ActivityInfoRowItem rowItem = GetRowItem<ActivityInfoRowItem>(e.RowIndex);
                if (rowItem != null)
                {
                    await Presenter.DeleteActivityInfoAsync(rowItem);
                }
            }
            catch (Exception ex)
            {
                await HandleExceptionAsync(ex);
            }
            finally
            {
                ReleaseLock();
            }
        }

        #endregion
    }
}
