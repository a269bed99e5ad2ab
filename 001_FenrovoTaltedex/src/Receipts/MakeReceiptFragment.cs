/*
 * Hosts the screen where a receipt is made against a customer's unpaid documents, shown as a
 * multi-select list under an operation header. The optional sale id arrives through the fragment
 * arguments. Row taps, the save button and the final confirmation all go through the presenter. A
 * single-slot semaphore, created with the widgets and disposed with the view, makes a selection
 * change and a save run one at a time. Only the list header's text is kept across instance-state
 * saves.
 */
using System;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;

using Fenrovo.CompactFramework.Presentation;
using Fenrovo.CompactFramework.UI;
using Fenrovo.CompactFramework.UI.Controls;
using Fenrovo.CompactFramework.Utils;

using Fenrovo.Taltedex.Operations;
using Fenrovo.Taltedex.Presenters.Receipts;
using Fenrovo.Taltedex.Properties;

namespace Fenrovo.Taltedex.Receipts
{
    public class MakeReceiptFragment : BaseOperationFragment<MakeReceiptPresenter>, IMakeReceiptView, ISupportCustomButton
    {
        /// <summary>
        /// One slot, so a row selection and the custom save button wait on each other; it lives
        /// from InitializeWidgets until OnDestroyView.
        /// </summary>
        private SemaphoreSlim _semaphoreChangeSelection;

        protected override int HeaderLayoutId => Resource.Layout.OperationHeaderView;

        protected override int DetailsLayoutId => Resource.Layout.Fragment_UnpaidDocumentList;

        protected override void InitializeFromArguments(Bundle args)
        {
            base.InitializeFromArguments(args);

            // A missing key reads as 0, and 0 becomes null, so "no sale" and a sale id of 0 look
            // the same. For example, an absent entry gives null, while 42 gives 42.
            var saleID = args.GetInt("SaleID", 0);
            SaleID = saleID == 0 ? (int?) null : saleID;
        }

        protected override void InitializeWidgets(View view)
        {
            base.InitializeWidgets(view);

            _semaphoreChangeSelection = new SemaphoreSlim(1, 1);
        }

        public override void OnSaveInstanceState(Bundle outState)
        {
            base.OnSaveInstanceState(outState);

            // Bundle entries are only written when a header text exists (and the list, released with
            // the view, still does); restore then falls back to null.
            if (DetailsListView?.HeaderText != null)
            {
                outState.PutString(nameof(DetailsListView.HeaderText), DetailsListView.HeaderText);
            }
        }

        protected override void OnRestoreInstanceState(Bundle savedInstanceState)
        {
            base.OnRestoreInstanceState(savedInstanceState);

            // The null default means a bundle written without a header text restores the header
            // text to null.
            DetailsListView.HeaderText = savedInstanceState.GetString(nameof(DetailsListView.HeaderText), null);
        }

        protected override ITabularDataControlConfigurator ProvideDetailsListConfigurator() => new UnpaidInvoicesConfigurator(this);

        protected override void InitializeDetailsLayoutWidgets()
        {
            base.InitializeDetailsLayoutWidgets();

            DetailsListView.SelectionMode = SelectionMode.Multiple;
            DetailsListView.HasDividers = true;
            DetailsListView.SetHeaderLayoutId(Resource.Layout.TabularHeader_UnpaidDocuments, true);

            // Each tap on a row reaches the presenter through this handler, which is removed again
            // in OnDestroyView.
            DetailsListView.RowSelected += OnDetailsListViewRowSelected;
        }

        public override void OnDestroyView()
        {
            // The semaphore is nulled before the handler is removed, so a handler still awaiting
            // skips its Release through the null-conditional call.
            DisposeHelper.DisposeAndNullify(ref _semaphoreChangeSelection);

            DetailsListView.RowSelected -= OnDetailsListViewRowSelected;

            base.OnDestroyView();

        }

        protected override DetailItem CreateHeaderCustomItem(DetailItemDescriptor descriptor)
        {
            switch (descriptor)
            {
                // Document-series descriptors get their own header item; any other descriptor
                // falls through to the base factory.
                case DetailDocumentSeriesItemDescriptor seriesDescriptor:
                    return new DetailDocumentSeriesItem(seriesDescriptor);
            }

            return base.CreateHeaderCustomItem(descriptor);
        }

        protected override async Task<ViewResult> OnConfirmSaving()
        {
            var result = await base.OnConfirmSaving();

            // Only an OK_Add result from the base check goes on to the presenter's receipt
            // confirmation. That answer then replaces the result, and every other base result is
            // returned unchanged.
            if (result == ViewResult.OK_Add)
            {
                result = await Presenter.DemandReceiptConfirmationAsync();
            }

            return result;
        }

        private async void OnDetailsListViewRowSelected(object sender, RowSelectedEventArgs e)
        {
            if (DetailsListView.GetItem(e.RowIndex) is UnpaidDocumentRowItem unpaidDocumentRow)
            {
                // The fragment-wide lock is taken first, without waiting; if it is already held,
                // the tap is ignored rather than queued.
                if (AquireLock(true))
                {
                    try
                    {
                        // Waiting here serializes the selection change with
                        // HandleCustomButtonAsync, so a save never sees a half-applied selection.
                        await _semaphoreChangeSelection.WaitAsync();
                        await Presenter.HandleSelectionAsync(unpaidDocumentRow, true);
                    }
                    finally
                    {
                        _semaphoreChangeSelection?.Release();
                        ReleaseLock();
                    }
                }
            }
        }

        #region Implementation of IMakeReceiptView

        /// <summary>
        /// Set from the arguments in InitializeFromArguments; null when no sale was passed.
        /// </summary>
        public int? SaleID { get; set; }

        public void UpdateDetailsHeader(string value, string difference = null, string overdueIndex = null)
        {
            // If the header is not a TextView, the null-conditional calls below do nothing.
            TextView header = DetailsListView.Header as TextView;

            // Passing true replaces the previous header text. The two lines below only append, so
            // the header for value "120.00" and difference "30.00" reads as the total label and
            // 120.00, with a second line holding the difference label and 30.00.
            header?.SetText(UIHelper.BuildLabelText(Properties.Resources.CommonTexts_TotalValue, UIHelper.TextColor, value, UIHelper.PrimaryColor, " "), true);

            // Empty or null parts add no line, so an overdue average can appear directly under the
            // total.
            if (!string.IsNullOrEmpty(difference))
            {
                header?.Append(UIHelper.BuildLabelText("\n" + Properties.Resources.ReceiptsView_Difference, UIHelper.TextColor, difference, UIHelper.SecondaryColor, " "));
            }

            if (!string.IsNullOrEmpty(overdueIndex))
            {
                header?.Append(UIHelper.BuildLabelText("\n" + Properties.Resources.ReceiptsView_OverdueAverage, UIHelper.TextColor, overdueIndex, UIHelper.WarningColor, " "));
            }
        }

        string ISupportCustomButton.CustomButtonText
        {
            get => Properties.Resources.CommonTexts_Save;
            // The button text and image are fixed, so assigned values are ignored.
            set
            {
            }
        }

        string ISupportCustomButton.CustomButtonImageName
        {
            get => "ActionSave";
            set
            {
            }
        }

        /// <summary>
        /// Runs under the same semaphore as row selection, so the confirmation waits for any
        /// selection change in progress. OK or OK_Add then triggers the predefined OK button,
        /// OK_Print triggers Cancel, and any other answer does nothing. The returned value is the
        /// fragment's Result property, not the local confirmation result.
        /// </summary>
        public async Task<ViewResult> HandleCustomButtonAsync()
        {
            ViewResult result = ViewResult.Cancel;

            try
            {
                await _semaphoreChangeSelection.WaitAsync();
                result = await Presenter.DemandReceiptConfirmationAsync();
                if (result == ViewResult.OK || result == ViewResult.OK_Add)
                {
                    await HandlePredefinedButtonAsync(PredefinedButtons.OK);
                }
                if (result == ViewResult.OK_Print)
                {
                    await HandlePredefinedButtonAsync(PredefinedButtons.Cancel);
                }
            }
            finally
            {
                _semaphoreChangeSelection?.Release();
            }

            return Result;
        }

        #endregion
    }
}
