/*
 * Lists every TestTable record as a row paired with its visit info for the application's current
 * visit, lets the user append blank rows, and on save writes back changed records and their visit
 * links. ProvideListItems builds the rows, the AddNew navigation action adds a row with no visit
 * info, and SaveDataAsync walks Items. Records are saved before their visit links are updated.
 */
using System.Threading.Tasks;
using SP = Fenrovo.CompactFramework.Presentation;
using CF = Fenrovo.CompactFramework;
using System.ComponentModel;
using Fenrovo.CompactFramework.BusinessObjects;
using Fenrovo.Taltedex.Business.Model;
using Fenrovo.Taltedex.Business.Model.Targets;
using Fenrovo.Taltedex.Business.Common;
using Fenrovo.Taltedex.Business.Interfaces;
using Fenrovo.Taltedex.Business.Model.Activities;

namespace Fenrovo.Taltedex.Presenters.Synchronization
{
    public class EditSyncTablePresenter : SP.ListPresenter<TestTable, TestTableRowItem, IEditSyncTableView>
    {
        private const string NavigationActionAddNew = "AddNew";

        /// <summary>
        /// Registers the single AddNew action that PerformActionAsync recognises by name;
        /// AlwaysShown keeps it on screen.
        /// </summary>
        public override void ConfigureView()
        {
            View.AddNavigationActions(new[]
            {
                new SP.NavigationAction(NavigationActionAddNew, "Add", string.Empty, "ActionNewMessage")
                {
                    Visible = true, 
                    AlwaysShown = true
                }
            });
        }

        protected override BusinessObjectCollection<TestTableRowItem> ProvideListItems()
        {
            var items = new BindingList<TestTableRowItem>();
            foreach (var item in TestTable.GetAll())
            {
                // Visit info is looked up one record at a time against the current visit, so it
                // reflects the visit active when the list loads.
                var visitInfo = TestTable.GetVisitInfo(ApplicationContext.Current.CurrentVisit.ID, item.ID);
                var rowItem = new TestTableRowItem(item, visitInfo);
                items.Add(rowItem);
            }
            return new BusinessObjectCollection<TestTableRowItem>(items);
        }

        public override Task PerformActionAsync(SP.NavigationAction action)
        {
            // Only AddNew is handled here; any other action goes to the base presenter and its
            // task is returned.
            if (action.Name == EditSyncTablePresenter.NavigationActionAddNew)
                AddNewRowItem();
            else
                return base.PerformActionAsync(action);
            return Task.CompletedTask;
        }

        public void AddNewRowItem()
        {
            // A new row has no visit info, so its visit links are not read until the record is
            // saved.
            var rowItem = new TestTableRowItem(TestTable.CreateNew(), null);
            Items.Add(rowItem);
            View.EnsureVisible(rowItem);
        }

        public override bool IsDataChanged()
        {
            return Items.HasChanges();
        }

        public override Task<bool> SaveDataAsync()
        {
            foreach (var rowItem in Items)
            {
                // A record that is not Unmodified is saved only if it has a non-empty Name, and
                // the returned object replaces the row's own; an unnamed new row is left unsaved.
                if (rowItem.BusinessObject.State != ObjectState.Unmodified)
                {
                    if(!string.IsNullOrEmpty(rowItem.BusinessObject.Name))
                        rowItem.BusinessObject = TestTable.Save(rowItem.BusinessObject);
                }
                // Visit links are written only for rows whose own state is Modified and whose ID
                // is not int.MinValue.
                if (rowItem.State == ObjectState.Modified && rowItem.ID != int.MinValue)
                {
                    TestTable.UpdateVisitLinks(ApplicationContext.Current.CurrentVisit.ID,
                        rowItem.ID,
                        rowItem.Verified,
                        rowItem.VisitValue,
                        rowItem.Info);
                }
            }
                

            // The result is true whenever the loop finishes.
            return Task.FromResult(true);
        }
    }
}
