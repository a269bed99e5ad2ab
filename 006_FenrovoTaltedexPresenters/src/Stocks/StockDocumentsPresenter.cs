/*
 * Shows a filterable list of stock documents (stock notes, unloading notes, stock adjustments and
 * stock requests) and runs the actions a user can take on them. ProvideListItems builds the rows
 * from the document types the view enables, and skips adjustments and requests that the
 * configuration's authorization forbids. ApplyFilterCore then narrows the rows by the selected
 * document type and the search text. Filter data is created when view data starts loading, and its
 * change event reapplies the filter under the view lock; unloading unsubscribes and disposes it.
 * IsActionSupported decides the per-row actions from type, sync state and print status, and
 * PerformActionAsync runs them, reloading the list after a confirmed or saved change.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using Fenrovo.CompactFramework.BusinessObjects;
using Fenrovo.CompactFramework.Collections;
using Fenrovo.CompactFramework.ComponentModel;
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.CompactFramework.Utils;
using Fenrovo.Taltedex.Business.Common;
using Fenrovo.Taltedex.Business.Interfaces;
using Fenrovo.Taltedex.Business.Model;
using Fenrovo.Taltedex.Business.Model.Printing;
using Fenrovo.Taltedex.Business.Model.Stocks;
using Fenrovo.Taltedex.Business.Services;
using Fenrovo.Taltedex.Presenters.Documents;
using Fenrovo.Taltedex.Presenters.Properties;

namespace Fenrovo.Taltedex.Presenters.Stocks
{
    /// <summary>
    /// Specializes the generic documents presenter for stock documents, with StockDocumentRowItem
    /// wrapping each StockDocument row and IStockDocumentsView as the view contract.
    /// </summary>
    public class StockDocumentsPresenter:
        DocumentsPresenter<StockDocument, StockDocumentRowItem, IStockDocumentsView>
    {
        #region Fields and properties
        /// <summary>
        /// Does every stock operation the actions trigger: loading, cancelling, deleting, splitting
        /// and counting employee stock.
        /// </summary>
        private readonly IStockManager _stockManager;
        /// <summary>
        /// Its Authorization is asked on each access of CanMakeStockAdjustment and
        /// CanMakeStockRequest, so permission changes show up on the next list or filter load.
        /// </summary>
        private readonly IConfigurationService _configurationService;

        /// <summary>
        /// Null until OnBeginLoadViewDataAsync creates it, and null again after OnUnloadData
        /// disposes it; GetFiltersKey and OnFilterDataChanged use it without a null check, so they
        /// assume a loaded view.
        /// </summary>
        private StockDocumentsFilterData _filterData;

        #region Actions

        /// <summary>
        /// The action names serve as case labels in both PerformActionAsync and IsActionSupported,
        /// so each of the ten must stay distinct; the six row actions come from GetDocumentActions.
        /// </summary>
        private const string LoadDocumentAction = "LoadDocument";

        /// <summary>
        /// Toolbar action added in ConfigureView; CanLoadAllStockNotes decides whether it is shown.
        /// </summary>
        private const string LoadAllDocumentsAction = "LoadAllDocuments";

        private const string CancelDocumentAction = "CancelDocument";

        private const string DeleteDocumentAction = "DeleteDocument";

        private const string EditDocumentAction = "EditDocument";

        private const string PrintDocumentAction = "PrintDocument";

        private const string ReprintDocumentAction = "ReprintDocument";

        /// <summary>
        /// The three New* actions open the document editor for a new document and need no selected
        /// row.
        /// </summary>
        private const string NewUnloadingNoteAction = "NewUnloadingNote";

        private const string NewStockAdjustmentAction = "NewStockAdjustment";

        private const string NewStockRequestAction = "NewStockRequest";
        #endregion

        #endregion

        #region Constructors and destructors
        /// <summary>
        /// Both services are stored for the presenter's lifetime; view-related setup happens later
        /// in ConfigureView and the load hooks.
        /// </summary>
        public StockDocumentsPresenter(IStockManager stockManager,
            IConfigurationService configurationService)
        {
            _stockManager = stockManager;
            _configurationService = configurationService;
        }
        #endregion

        #region Methods

        #region Overriden methods
        /// <summary>
        /// All four toolbar actions are added here regardless of permissions;
        /// OnEndLoadListDataAsync sets their visibility after each list load, because
        /// CanLoadAllStockNotes depends on the loaded items.
        /// </summary>
        public override void ConfigureView()
        {
            View.Title = Resources.NavigationItem_StockDocuments;
            View.NeedsSavingConfirmation = false;

            View.DelayLoad = false;
            View.FiltersTitle = Resources.StockDocuments_FilterTitle;
            View.SetSearchMode((SearchMode.Simple | SearchMode.Advanced));

            View.AddNavigationActions(new[]
                                          {
                                              new NavigationAction(LoadAllDocumentsAction,
                                                  Resources.StockDocuments_LoadAll, null, "ActionNewMessage"),
                                              new NavigationAction(NewUnloadingNoteAction,
                                                  Resources.StockDocuments_NewStockUnload, null, "ActionNewMessage"),
                                              new NavigationAction(NewStockAdjustmentAction,
                                                  Resources.StockDocuments_NewStockAdjustment, null, "ActionNewMessage"),
                                              new NavigationAction(NewStockRequestAction,
                                                  Resources.StockDocuments_NewStockRequest, null, "ActionNewMessage")
                                          }, null);
        }

        /// <summary>
        /// Forwards with no row item, which suits the toolbar actions; the row actions in
        /// PerformActionAsync dereference the row item and must come through the two-argument
        /// overload.
        /// </summary>
        public override async Task PerformActionAsync(NavigationAction action)
        {
            await PerformActionAsync(action, null);
        }

        /// <summary>
        /// Creates a fresh filter object for each load and registers the document-type combo, bound
        /// on its ID and Name properties; LoadFiltersData fills the combo's item list later. The
        /// handler is attached before the object is bound to the view.
        /// </summary>
        protected override Task OnBeginLoadViewDataAsync()
        {
            _filterData = new StockDocumentsFilterData();
            View.AddFilter(new DetailComboBoxItemDescriptor(Resources.CommonTexts_Document, "DocumentTypeID", "ID", "Name", null));
            _filterData.FilterChanged += OnFilterDataChanged;
            View.FiltersDataSource = _filterData;

            return base.OnBeginLoadViewDataAsync();
        }

        /// <summary>
        /// The four visibility changes are made with change notifications suppressed and are
        /// re-enabled afterwards. They run here because CanLoadAllStockNotes counts the freshly
        /// loaded Items.
        /// </summary>
        protected override Task OnEndLoadListDataAsync()
        {
            View.SuppressNavigationActionsChangeNotifications = true;
            View.GetNavigationAction(LoadAllDocumentsAction).Visible = View.AllowStockOperations && CanLoadAllStockNotes;
            View.GetNavigationAction(NewUnloadingNoteAction).Visible = View.AllowStockOperations;
            View.GetNavigationAction(NewStockAdjustmentAction).Visible = View.AllowStockOperations && CanMakeStockAdjustment;
            View.GetNavigationAction(NewStockRequestAction).Visible = View.AllowStockOperations && CanMakeStockRequest;
            View.SuppressNavigationActionsChangeNotifications = false;

            return base.OnEndLoadListDataAsync();
        }

        /// <summary>
        /// After the base rebinding, the filter panel is pointed back at the current filter object.
        /// </summary>
        public override void RebindData()
        {
            base.RebindData();

            View.FiltersDataSource = _filterData;
        }

        /// <summary>
        /// The handler is detached before disposal so no filter change reaches a disposed object.
        /// DisposeAndNullify leaves the field null, and the view's filter source is cleared even
        /// when there was nothing to dispose.
        /// </summary>
        protected override void OnUnloadData()
        {
            base.OnUnloadData();

            if (_filterData != null)
            {
                _filterData.FilterChanged -= OnFilterDataChanged;
                DisposeHelper.DisposeAndNullify(ref _filterData);
            }
            View.FiltersDataSource = null;
        }

        /// <summary>
        /// Each document type is tested as a flag in View.StockTypes, so several types can be
        /// combined; for example, StockNote | UnloadingNote loads only those two. Rows are appended
        /// in this order: stock notes, unloading notes, adjustments, requests. Adjustments and
        /// requests also need the matching permission, mirroring the type list built in
        /// LoadFiltersData.
        /// </summary>
        protected override BusinessObjectCollection<StockDocumentRowItem> ProvideListItems()
        {
            var documents = new BindingList<StockDocumentRowItem>();

            if ((View.StockTypes & StockDocumentTypes.StockNote) == StockDocumentTypes.StockNote)
            {
                foreach (StockNote note in StockNote.GetAll())
                    documents.Add(new StockDocumentRowItem(new StockDocument(note)));
            }

            if ((View.StockTypes & StockDocumentTypes.UnloadingNote) == StockDocumentTypes.UnloadingNote)
            {
                foreach (UnloadingNote note in UnloadingNote.GetAll())
                    documents.Add(new StockDocumentRowItem(new StockDocument(note)));
            }

            if ((View.StockTypes & StockDocumentTypes.StockAdjustment) == StockDocumentTypes.StockAdjustment
                && CanMakeStockAdjustment)
            {
                foreach (StockAdjustment request in StockAdjustment.GetAll())
                    documents.Add(new StockDocumentRowItem(new StockDocument(request)));
            }

            if ((View.StockTypes & StockDocumentTypes.StockRequest) == StockDocumentTypes.StockRequest
                && CanMakeStockRequest)
            {
                foreach (StockRequest request in StockRequest.GetAll())
                    documents.Add(new StockDocumentRowItem(new StockDocument(request)));
            }

            return new BusinessObjectCollection<StockDocumentRowItem>(documents);
        }

        /// <summary>
        /// Builds one specification from the type filter and the search text and applies it to
        /// Items. If neither is set, the specification passed on is null.
        /// </summary>
        protected override void ApplyFilterCore()
        {
            base.ApplyFilterCore();
            IFilterSpecification<StockDocumentRowItem> numberFilter = null;
            // A DocumentTypeID of zero or less means no type is selected. Otherwise the row's
            // DocumentType enum is converted to its integer and compared with the selected ID, the
            // same values LoadFiltersData offers.
            if (_filterData != null && _filterData.DocumentTypeID > 0)
                numberFilter =
                    new ExpressionFilterSpecification<StockDocumentRowItem>(item => Convert.ToInt32(item.BusinessObject.DocumentType) == _filterData.DocumentTypeID);
            
            // The search text matches what the row shows: the document's type, series or details.
            if (!string.IsNullOrEmpty(View.SearchBarText))
            {
                var searchFilter = BusinessObject<StockDocumentRowItem>.PropertyContains(StockDocumentRowItem.DocumentTypeProperty, View.SearchBarText)
                    .Or(BusinessObject<StockDocumentRowItem>.PropertyContains(StockDocumentRowItem.SeriesProperty, View.SearchBarText))
                    .Or(BusinessObject<StockDocumentRowItem>.PropertyContains(StockDocumentRowItem.DetailsProperty, View.SearchBarText));
                // When both filters exist, the search is combined with AND. For example, type =
                // unloading note and text "A" keeps only unloading notes whose type, series or
                // details contain "A".
                numberFilter = numberFilter == null ? searchFilter : numberFilter.And(searchFilter);
            }

            Items.ApplyFilter(numberFilter);
        }

        /// <summary>
        /// Picks the singular or plural document word according to the count, for the list footer.
        /// </summary>
        protected override string FormatFooter(long count)
        {
            return Utilities.FormatCount(count, Resources.CommonTexts_Document, Resources.CommonTexts_DocumentPlural, false);
        }

        /// <summary>
        /// A null row shows nothing. The row is handed over only when the preview view's presenter
        /// is a PreviewStockDocumentPresenter, and the view is disposed once the dialog with its
        /// single Close button returns.
        /// </summary>
        protected override async Task OnShowDocumentAsync(StockDocumentRowItem documentItem)
        {
            if (documentItem != null)
            {
                using (var view = GetView<IPreviewStockDocumentView>())
                {
                    (view.Presenter as PreviewStockDocumentPresenter)?.SetStockDocumentItem(documentItem);

                    await View.DisplayPresentationViewAsync(view,
                                                              PredefinedButtons.Close);
                }
            }
        }

        /// <summary>
        /// Each of the six row actions is added only when IsActionSupported allows it, so a null
        /// row yields an empty group. The order here is the order the options appear in.
        /// </summary>
        protected override NavigationGroup GetDocumentActions(StockDocumentRowItem documentItem)
        {
            var result = new NavigationGroup("StockDocumentOptions");

            if (IsActionSupported(documentItem, LoadDocumentAction))
                result.Items.Add(new NavigationAction(LoadDocumentAction, Resources.StockDocuments_Load));

            if (IsActionSupported(documentItem, CancelDocumentAction))
                result.Items.Add(new NavigationAction(CancelDocumentAction, Resources.CommonActions_Cancel));

            if (IsActionSupported(documentItem, DeleteDocumentAction))
                result.Items.Add(new NavigationAction(DeleteDocumentAction, Resources.CommonActions_Delete));

            if (IsActionSupported(documentItem, EditDocumentAction))
                result.Items.Add(new NavigationAction(EditDocumentAction, Resources.CommonActions_Edit));

            if (IsActionSupported(documentItem, PrintDocumentAction))
                result.Items.Add(new NavigationAction(PrintDocumentAction, Resources.CommonActions_Print));

            if (IsActionSupported(documentItem, ReprintDocumentAction))
                result.Items.Add(new NavigationAction(ReprintDocumentAction, Resources.CommonActions_Reprint));

            return result;
        }

        /// <summary>
        /// Delegates to the filter object, so it needs OnBeginLoadViewDataAsync to have run first.
        /// </summary>
        protected override int GetFiltersKey()
        {
            return _filterData.GetFilterKey();
        }

        /// <summary>
        /// Fetches the document types on a worker thread with filter notifications suppressed, so
        /// filling the list does not trigger a filter pass. It then binds them to the combo and
        /// turns the search bar off when no types remain.
        /// </summary>
        protected override async Task LoadFiltersData()
        {
            var filterDescriptor = View.GetFilterProperties<DetailComboBoxItemDescriptor>("DocumentTypeID");
            // Starts as an empty list, so the emptiness check below has a value even before the
            // worker replaces it.
            var docTypes = new List<NamedItem>();
            View.UpdateOverlayView("Loading filters");
            _filterData.SuppressChangeNotifications = true;
            await Task.Run(() =>
                               {
                                   docTypes = StockDocumentsFilterData.GetStockDocumentTypes();
                                   // Removes the adjustment and request entries when they are not
                                   // authorized, matching ProvideListItems so the combo never
                                   // offers a type that cannot be loaded.
                                   if (!CanMakeStockAdjustment)
                                   {
                                       var entry = docTypes.FirstOrDefault(p => p.ID == (int) StockDocumentTypes.StockAdjustment);
                                       if (entry != null)
                                       {
                                           docTypes.Remove(entry);
                                       }
                                   }
                                   if (!CanMakeStockRequest)
                                   {
                                       var entry = docTypes.FirstOrDefault(p => p.ID == (int) StockDocumentTypes.StockRequest);
                                       if (entry != null)
                                       {
                                           docTypes.Remove(entry);
                                       }
                                   }
                               });
            _filterData.SuppressChangeNotifications = false;
            if (filterDescriptor != null && docTypes != null)
            {
                filterDescriptor.DataSource = docTypes;
                View.UpdateFilterProperties(filterDescriptor);
            }

            //we hide the searchbar in case filterable list is empty
            if (docTypes.IsNullOrEmpty())
            {
                View.SetSearchMode(SearchMode.None);
            }
            else
            {
                View.SetSearchMode((SearchMode.Simple | SearchMode.Advanced));
            }
            // The overlay text is set back to the list-loading message before the overlay is
            // hidden.
            View.UpdateOverlayView(Resources.StockDocuments_Loading);
            await View.HideOverlayViewAsync();
        }
        #endregion

        #region Event handlers

        /// <summary>
        /// Ignores the change entirely when the view lock cannot be taken. While filtering, IsBusy
        /// is held true, and the finally block clears it and releases the lock even if
        /// ApplyFilterAsync throws.
        /// </summary>
        private async void OnFilterDataChanged(object sender, PropertyChangedEventArgs e)
        {
            if (AquireViewLock(true))
            {
                try
                {
                    _filterData.IsBusy = true;
                    await ApplyFilterAsync();
                    
                }
                finally
                {
                    _filterData.IsBusy = false;
                    ReleaseViewLock();
                }
            }
        }
        #endregion

        #region Public methods
        public bool CanMakeStockAdjustment
        {
            get { return _configurationService.Authorization.CanMakeStockAdjustment(); }
        }

        public bool CanMakeStockRequest
        {
            get { return _configurationService.Authorization.CanMakeStockRequests(); }
        }

        /// <summary>
        /// Counts stock-note rows whose inner StockNote is not yet loaded and requires more than
        /// one. For example, two unloaded notes make it true and one makes it false, leaving that
        /// single note to the row-level Load action. It is false when Items is null.
        /// </summary>
        public bool CanLoadAllStockNotes
        {
            get { return Items == null ? false : Items.Count(item => item.BusinessObject.DocumentType == StockDocumentTypes.StockNote 
                                                                     && !((StockNote) item.BusinessObject.InnerDocument).IsLoaded) > 1; }
        }

        /// <summary>
        /// Row actions cast the row's InnerDocument to the type the action targets. Rows therefore
        /// must come from GetDocumentActions, where IsActionSupported has already checked the type.
        /// </summary>
        public async Task PerformActionAsync(NavigationItem action, StockDocumentRowItem rowItem)
        {
            switch (action.Name)
            {
                case LoadDocumentAction:

                    if (await View.ShowYesNoQuestionAsync(Resources.StockDocuments_ConfirmLoadStock, null)
                        == ViewResult.Yes)
                    {
                        // Loads just this note, wrapped in a one-element array.
                        _stockManager.LoadStock(new[] {(StockNote) rowItem.BusinessObject.InnerDocument});
                        await LoadListDataAsync();
                    }

                    break;
                case LoadAllDocumentsAction:

                    if (await View.ShowYesNoQuestionAsync(Resources.StockDocuments_ConfirmLoadAllStock, null)
                        == ViewResult.Yes)
                    {
                        // Gathers every stock-note row in Items into one array, so a single
                        // LoadStock call handles them all.
                        _stockManager.LoadStock(Items.Where(item => item.BusinessObject.DocumentType == StockDocumentTypes.StockNote)
                                                      .Select(item => (StockNote) item.BusinessObject.InnerDocument)
                                                      .ToArray());
                        await LoadListDataAsync();
                    }

                    break;
                case CancelDocumentAction:

                    if (await View.ShowYesNoQuestionAsync(Resources.StockDocuments_ConfirmCancelStockDocument, null)
                        == ViewResult.Yes)
                    {
                        _stockManager.CancelUnloadingNote((UnloadingNote) rowItem.BusinessObject.InnerDocument);
                        await LoadListDataAsync();
                    }

                    break;
                case DeleteDocumentAction:
                    // The confirmation text and delete operation depend on the document type. Only
                    // unloading notes and stock requests are matched, the two types
                    // IsActionSupported offers Delete for.
                    Action actionDelete = null;
                    string text = null;
                    switch (rowItem.BusinessObject.DocumentType)
                    {
                        case StockDocumentTypes.UnloadingNote:

                            text = Resources.StockDocuments_ConfirmDeleteStockDocument;

                            actionDelete = () => _stockManager.DeleteUnloadingNote((UnloadingNote)rowItem.BusinessObject.InnerDocument);
                            break;
                        case StockDocumentTypes.StockRequest:

                            text = Resources.StockDocuments_ConfirmDeleteStockRequest;

                            // Deletes by TransactionID when it has a value, otherwise by the
                            // object's identity ID. For example, a null TransactionID with ID 42
                            // calls DeleteStockRequest(42).
                            actionDelete = () => _stockManager.DeleteStockRequest(((StockRequest)rowItem.BusinessObject.InnerDocument).TransactionID ?? ((IIdentityObject<int>)rowItem.BusinessObject.InnerDocument).ID);
                            break;
                    }
                    if (await View.ShowYesNoQuestionAsync(text, null) == ViewResult.Yes)
                    {
                        actionDelete?.Invoke();
                        await LoadListDataAsync();
                    }

                    break;
                case EditDocumentAction:

                    // Only stock requests are editable. The existing document is passed to the
                    // editor when its presenter is a MakeStockDocumentPresenter.
                    if (rowItem.BusinessObject.DocumentType == StockDocumentTypes.StockRequest)
                    {
                        using (var view = GetView<IMakeStockDocumentView>())
                        {
                            view.DocumentType = StockDocumentTypes.StockRequest;
                            (view.Presenter as MakeStockDocumentPresenter)?.SetEditDocument(rowItem.BusinessObject);
                            await View.DisplayPresentationViewAsync(view,
                                                                    (PredefinedButtons.OK | PredefinedButtons.Cancel));
                            // The list is reloaded only if the editor reports a Yes saving result;
                            // cancelling leaves the list as it was.
                            if (view.SavingResult == ViewResult.Yes)
                            {
                                await LoadListDataAsync();
                            }
                        }
                    }

                    break;
                case PrintDocumentAction:
                // Print and reprint share one task; the final argument is true only for reprint.
                // The list is reloaded after the task in either case, so the note's new status is
                // shown.
                case ReprintDocumentAction:

                    await new PrintUnloadingNoteTask(View,
                                                     _stockManager,
                                                     (UnloadingNote) rowItem.BusinessObject.InnerDocument,
                                                     action.Name == ReprintDocumentAction).ExecuteAsync();
                    await LoadListDataAsync();

                    break;
                case NewUnloadingNoteAction:
                    // A new unloading note is refused with a warning when the employee's stock
                    // count is zero.
                    if (_stockManager.GetEmployeeStockCount() == 0)
                    {
                        await View.ShowWarningAsync(Resources.StockDocuments_EmptyEmployeeStock);
                    }
                    else
                    {
                        using (var view = GetView<IMakeStockDocumentView>())
                        {
                            view.DocumentType = StockDocumentTypes.UnloadingNote;
                            await View.DisplayPresentationViewAsync(view,
                                                                    (PredefinedButtons.OK | PredefinedButtons.Cancel));
                            if (view.SavingResult == ViewResult.Yes)
                            {
                                await LoadListDataAsync();
                            }
                        }
                    }

                    break;
                case NewStockAdjustmentAction:

                    using (var view = GetView<IMakeStockDocumentView>())
                    {
                        view.DocumentType = StockDocumentTypes.StockAdjustment;
                        await View.DisplayPresentationViewAsync(view,
                                                                (PredefinedButtons.OK | PredefinedButtons.Cancel));
                        if (view.SavingResult == ViewResult.Yes)
                        {
                            await LoadListDataAsync();
                        }
                    }

                    break;
                case NewStockRequestAction:

                    using (var view = GetView<IMakeStockDocumentView>())
                    {
                        view.DocumentType = StockDocumentTypes.StockRequest;
                        await View.DisplayPresentationViewAsync(view,
                                                                (PredefinedButtons.OK | PredefinedButtons.Cancel));
                        if (view.SavingResult == ViewResult.Yes)
                        {
                            await LoadListDataAsync();
                        }
                    }

                    break;
            }
        }

        /// <summary>
        /// Passes the note and print configuration straight to the stock manager and returns the
        /// resulting notes.
        /// </summary>
        public IList<UnloadingNote> SplitUnloadingNote(UnloadingNote unloadingNote, PrintConfigurationInfo printInfo)
        {
            return _stockManager.SplitUnloadingNote(unloadingNote, printInfo);
        }
        #endregion

        #region Support methods
        /// <summary>
        /// A null row supports no action. Names not listed here, including all toolbar actions,
        /// fall to the default case and return false.
        /// </summary>
        private bool IsActionSupported(StockDocumentRowItem rowItem, string actionName)
        {
            if (rowItem == null)
            {
                return false;
            }

            switch (actionName)
            {
                // Unlike CanLoadAllStockNotes, which checks the note's IsLoaded flag, this per-row
                // test requires EmployeeDayID to have no value.
                case LoadDocumentAction:
                    return rowItem.BusinessObject.DocumentType == StockDocumentTypes.StockNote && 
                           !rowItem.BusinessObject.EmployeeDayID.HasValue;
                case CancelDocumentAction:
                    // Cancel applies to unsynchronized unloading notes that were printed, in full or
                    // with a failure; a note not printed yet is deleted instead.
                    return rowItem.BusinessObject.DocumentType == StockDocumentTypes.UnloadingNote &&
                           !rowItem.IsSynchronized &&
                           (rowItem.BusinessObject.Status == DocumentStatus.Printed ||
                            rowItem.BusinessObject.Status == DocumentStatus.PrintFailed);
                case DeleteDocumentAction:
                    // Operator precedence matters here: && binds tighter than ||, so an unloading
                    // note must be unsynchronized and not printed yet, while a stock request only
                    // needs to be unsynchronized.
                    return rowItem.BusinessObject.DocumentType == StockDocumentTypes.UnloadingNote && 
                           !rowItem.IsSynchronized && rowItem.BusinessObject.Status == DocumentStatus.Printing ||
                           rowItem.BusinessObject.DocumentType == StockDocumentTypes.StockRequest && !rowItem.IsSynchronized;
                // Matches the Edit branch of PerformActionAsync, which acts only on stock
                // requests.
                case EditDocumentAction:
                    return rowItem.BusinessObject.DocumentType == StockDocumentTypes.StockRequest && !rowItem.IsSynchronized;
                case PrintDocumentAction:
                    // Print and reprint split by status: print covers a note not printed yet or
                    // whose print failed, reprint a printed one, so at most one of the two is
                    // offered for a given note.
                    return rowItem.BusinessObject.DocumentType == StockDocumentTypes.UnloadingNote &&
                           !rowItem.IsSynchronized &&
                           (rowItem.BusinessObject.Status == DocumentStatus.Printing ||
                            rowItem.BusinessObject.Status == DocumentStatus.PrintFailed);
                // A printed, unsynchronized unloading note offers Reprint. Because Print needs a
                // different status, the two are never offered together.
                case ReprintDocumentAction:
                    return rowItem.BusinessObject.DocumentType == StockDocumentTypes.UnloadingNote &&
                           !rowItem.IsSynchronized && rowItem.BusinessObject.Status == DocumentStatus.Printed;
                default:
                    return false;
            }
        }
        #endregion

        #endregion
    }
}
