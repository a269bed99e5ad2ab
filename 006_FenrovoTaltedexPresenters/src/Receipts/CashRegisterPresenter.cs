/*
 * Shows one editable row per known banknote for the current employee day, lets the user enter how
 * many of each are in the register, and footers the counted total against the day's receipt cash.
 * Rows are rebuilt from the banknote list on each load, with the counts copied from stored items,
 * so only the user's edits mark a row as changed. Saving, rejecting and the change check all walk
 * the same Items collection. Printing saves first and then prints the rows that have a count.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Fenrovo.CompactFramework.BusinessObjects;
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.CompactFramework.Security;
using Fenrovo.Taltedex.Business.Common;
using Fenrovo.Taltedex.Business.Interfaces;
using Fenrovo.Taltedex.Business.Model;
using Fenrovo.Taltedex.Business.Model.Printing;
using Fenrovo.Taltedex.Business.Model.Receipts;
using Fenrovo.Taltedex.Presenters.Printing;
using Fenrovo.Taltedex.Presenters.Properties;

namespace Fenrovo.Taltedex.Presenters.Receipts
{
	public class CashRegisterPresenter : ListPresenter<CashRegisterItem, CashRegisterRowItem, ICashRegisterView>
	{
		private readonly IReceiptManager _receiptManager;

		public CashRegisterPresenter(IReceiptManager receiptManager) 
		{
		    _receiptManager = receiptManager;
		}

	    /// <summary>
        /// Configures <see cref="CashRegisterPresenter.View"/>.
        /// </summary>
        public override void ConfigureView()
        {
            // Setting NeedsSavingConfirmation on the view means unsaved counts are checked through
            // IsDataChanged before they are left.
            View.Title = Resources.NavigationAction_CashRegister;
            View.NeedsSavingConfirmation = true;
            // The action name must match the string that PerformActionAsync compares against, or
            // the print button will do nothing.
            View.AddNavigationActions(new[]
            {
                new NavigationAction("PrintCashRegisterAsync", Resources.CommonActions_Print, imageName: "ActionPrint") {Visible = true, AlwaysShown = true}
            });

        }

        /// <summary>
        /// Provides the items for <see cref="ListPresenter{TBusinessObject,TRowItem,TView}.Items"/> collection.
        /// </summary>
        /// <returns>A collection of <see cref="BusinessObject{TBusinessObject,TKey}"/>.</returns>
        protected override BusinessObjectCollection<CashRegisterRowItem> ProvideListItems()
        {
            // Position sets the row order, so the list always shows every banknote in that order,
            // even ones with no stored count.
            var banknotes = BanknoteInfo.GetAll().OrderBy(b => b.Position);
            var items = CashRegisterItem.GetByEmployeeDay(ApplicationContext.Current.CurrentEmployeeDay.ID);
            var list = new List<CashRegisterRowItem>();
            foreach (var banknote in banknotes)
            {
                // If two stored items share a banknote, the first one wins; stored items whose
                // banknote is not in the list are not shown.
                var existing = items.FirstOrDefault(item => item.BanknoteID == banknote.ID);
                // A fresh object is built for every banknote instead of editing the stored one, so
                // banknotes never counted still get a row, with a count of 0.
                var newItem = CashRegisterItem.CreateNew(ApplicationContext.Current.CurrentEmployeeDay.ID, banknote);
                newItem.Number = existing?.Number ?? 0;
                // Accepting here makes a freshly loaded row count as unchanged, so IsDataChanged
                // only reports rows the user edited.
                newItem.AcceptChanges();
                list.Add(new CashRegisterRowItem(newItem));
            }
            return new BusinessObjectCollection<CashRegisterRowItem>(list);
        }

        /// <summary>
        /// The count argument is not used; the footer has two lines, the receipts cash and the cash
        /// counted in the register.
        /// </summary>
        protected override string FormatFooter(long count)
        {
            decimal cashValue = 0;
            if (Items != null)
            {
                // Sums value times count per row, e.g. three notes of 20 and two of 5 give 60 + 10
                // = 70.
                cashValue = Items.Sum(item => item.Banknote.Value*item.Number);
            }
            return string.Format(Resources.CashRegister_TotalReceiptsCash,
                Utilities.FormatCurrencyValue(_receiptManager.GetReceiptsCashValue(DateTime.Today))) + Environment.NewLine +
                   string.Format(Resources.CashRegister_TotalCash, Utilities.FormatCurrencyValue(cashValue));
        }

        /// <summary>
        /// Handles rejecting changes in <see cref="ViewPresenter{TView}.Data"/>.
        /// </summary>
        public override void RejectDataChanges()
        {
            if (Items != null)
            {
                foreach (var row in Items)
                {
                    // Any open edit is cancelled before the row's changes are rolled back, so each
                    // count returns to its last accepted value.
                    row.BusinessObject.CancelEdit();
                    row.BusinessObject.RejectChanges();
                }
            }
        }

        /// <summary>
        /// Determines whether <see cref="RejectDataChanges"/> has changes to reject.
        /// </summary>
        /// <returns>A value indicating whether any changes have been made to the current
        /// instance of <see cref="ViewPresenter{TView}.Data"/>.</returns>
        public override bool IsDataChanged()
        {
            return Items.Any(item => item.BusinessObject.State == ObjectState.InsertOrUpdate);
        }

        /// <summary>
        /// Saves changes made to the presentation against the data store.
        /// </summary>
        public override Task<bool> SaveDataAsync()
        {
            // All rows are saved together in one synchronous call, and the task returned has
            // already completed with true.
            CashRegisterItem.Save(Items.Select(item => item.BusinessObject).ToList());
            return Task.FromResult(true);
        }

        public override async Task PerformActionAsync(NavigationAction action)
        {
            if (action.Name == "PrintCashRegisterAsync")
            {
                await PrintCashRegisterAsync();
            }
        }

        /// <summary>
        /// Lets the view refresh the footer totals after a count changes without reloading the
        /// list.
        /// </summary>
        public void UpdateCashRegisterTotals()
        {
            UpdateFooter();
        }

        private async Task PrintCashRegisterAsync()
        {
            // Saving first keeps the stored counts in line with what is printed.
            await SaveDataAsync();
            CashRegisterReport report = new CashRegisterReport {Status = DocumentStatus.Confirmed, PrintDate = DateTime.Now};
            // Only banknotes with a positive count go on the report, so zero rows are left out of
            // the printout.
            var items = Items.Where(p => p.Number > 0).Select(p => p.BusinessObject).ToList();
            report.SetCashItemCollection(new BusinessObjectCollection<CashRegisterItem>(items));
            await  new PrintDocumentTask(View, report).ExecuteAsync();
        }
    }
}
