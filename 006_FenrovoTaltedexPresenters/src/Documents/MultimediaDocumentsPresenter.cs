/*
 * Shows a filterable list of multimedia documents, keeps their files in a local folder, and
 * records when documents are shown during the current visit. Rows come from a connector that the
 * document manager builds from the search text and the selected customer. Each new row is matched
 * against the local folder and against a dictionary of this visit's presentation links, keyed by
 * document ID. A change to one of the five cascading filters goes through OnFilterDataChanged into
 * LoadDocumentsFilterAsync, which reloads only the levels below the changed one and then applies
 * the filter again. Navigation actions and row commands download, re-download or clear files, and
 * opening a document during a visit saves a VisitDocumentLink that the mandatory-document check in
 * ValidateDataAsync depends on.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Fenrovo.CompactFramework;
using Fenrovo.CompactFramework.Collections;
using Fenrovo.CompactFramework.ComponentModel;
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.CompactFramework.Logging;
using Fenrovo.Taltedex.Business.Common;
using Fenrovo.CompactFramework.BusinessObjects;
using Fenrovo.Taltedex.Business.Interfaces;
using Fenrovo.Taltedex.Business.Model;
using Fenrovo.Taltedex.Business.Model.Activities;
using Fenrovo.Taltedex.Presenters.Customers;
using System.Linq;
using System.ComponentModel;
using ComboBoxItemDescriptor = Fenrovo.CompactFramework.Presentation.DetailComboBoxItemDescriptor;
using Fenrovo.CompactFramework.ComponentModel.Commands;
using System.IO;
using Fenrovo.Taltedex.Business.Model.Documents;
using Fenrovo.CompactFramework.Connectivity;
using Fenrovo.CompactFramework.IO;

namespace Fenrovo.Taltedex.Presenters.Documents
{
    /// <summary>
    /// List presenter over MultimediaDocument business objects, shown as MultimediaDocumentRowItem
    /// rows in an IMultimediaDocumentsView.
    /// </summary>
    public class MultimediaDocumentsPresenter : ListPresenter<MultimediaDocument, MultimediaDocumentRowItem, IMultimediaDocumentsView>
    {
        #region Fields
        private readonly IDocumentManager _documentManager;
        private readonly IDownloadService _downloadService;
        private readonly INetworkService _networkService;
        private MultimediaDocumentsFilterData _filterData;
        /// <summary>
        /// Presentation links of the current visit, keyed by DocumentID. This stays null outside a
        /// visit and is reset at every load start, so PrepareConnectorData reads it again for the
        /// visit that is active then.
        /// </summary>
        private Dictionary<int, VisitDocumentLink> _visitDocumentLinks;
        /// <summary>
        /// Row count reported by the last connector. DownloadAllAsync and UpdateAllAsync walk view
        /// rows 0 to this count minus one.
        /// </summary>
        private long _expectedRowsCount;
        /// <summary>
        /// These names are matched in the PerformActionAsync switch, so each one must equal the
        /// name given to its NavigationAction in ConfigureView.
        /// </summary>
        private const string NavigationActionDownload = "Download";
        private const string NavigationActionClearFiles = "ClearFiles";
        private const string NavigationActionUpdateFiles = "UpdateFiles";
        #endregion

        #region Constructors
        public MultimediaDocumentsPresenter(
            IDocumentManager documentManager,
            IDownloadService downloadService,
            INetworkService networkService)
        {
            _documentManager = documentManager;
            _downloadService = downloadService;
            _networkService = networkService;
        }
        #endregion

        #region ConfigureView
        public override void ConfigureView()
        {
            // A title already set on the view is kept, and the resource title is used only as a
            // fallback.
            if (string.IsNullOrEmpty(View.Title))
            {
                View.Title = Properties.Resources.MultimediaDocuments_Title;
            }

            // Only Download is marked AlwaysShown and has no description. Clear and Update each
            // carry a description text.
            View.AddNavigationActions(new[]{
                new NavigationAction(NavigationActionDownload, Properties.Resources.MultimediaDocuments_Download, null, "ActionDownload"){AlwaysShown = true},
                new NavigationAction(NavigationActionClearFiles, Properties.Resources.MultimediaDocuments_ClearFiles, Properties.Resources.MultimediaDocuments_ClearFilesDescription, "ActionClearFiles"),
                new NavigationAction(NavigationActionUpdateFiles, Properties.Resources.MultimediaDocuments_UpdateFiles, Properties.Resources.MultimediaDocuments_UpdateFilesDescription, "ActionUpdateFiles")
            });

            View.DelayLoad = true;
            View.NeedsSavingConfirmation = false;
        }
        #endregion

        #region LoadViewDataAsync
        protected override Task OnBeginLoadViewDataAsync()
        {
            // Drops the cached links so PrepareConnectorData fetches them again for whatever visit
            // is current at this load.
            if (_visitDocumentLinks != null)
            {
                _visitDocumentLinks.Clear();
                _visitDocumentLinks = null;
            }

            // Each load starts from a new filter object, and its FilterChanged event drives the
            // cascading reload in OnFilterDataChanged.
            _filterData = new MultimediaDocumentsFilterData();
            _filterData.ConfigureTargetView(View);
            _filterData.FilterChanged += OnFilterDataChanged;
            // Advanced search is offered only when the filter object reports at least one filter
            // level.
            if (_filterData.CountFilters > 0)
            {
                View.SetSearchMode((SearchMode.Simple | SearchMode.Advanced), null);
            }
            else
            {
                View.SetSearchMode(SearchMode.Simple, null);
            }

            // Prepares the documents for the selected customer, or for none when no customer is
            // selected, and resets the manager's filter state before the new filter object is
            // bound.
            _documentManager.PrepareMultimediaDocuments(View.SelectedCustomer?.ID);
            _documentManager.ResetMultimediaFilters();
            View.FiltersDataSource = _filterData;
            View.FiltersTitle = Properties.Resources.MultimediaDocuments_FiltersTitle;
            return base.OnBeginLoadViewDataAsync();
        }
        #endregion

        #region LoadFiltersData
        protected override int GetFiltersKey()
        {
            return _filterData.GetFilterKey();
        }

        protected override Task LoadFiltersData()
        {
            // With filters present, the full cascade is loaded from level 1, applied, and shown
            // behind the loading overlay. Without filters nothing is loaded.
            if (_filterData.CountFilters > 0)
            {
                return LoadDocumentsFilterAsync(1, true, true);
            }
            return Task.CompletedTask;
        }

        public override void RebindData()
        {
            base.RebindData();
            // The filter data source is bound again after the base rebind, so the filters view
            // shows the current filter object.
            View.FiltersDataSource = _filterData;
        }
        #endregion

        #region Interface
        public override bool IsDataChanged()
        {
            // Reports a change on every call, whatever the state of the rows.
            return true;
        }

        public async override Task<ValidationResult> ValidateDataAsync()
        {
            var result = await base.ValidateDataAsync();
            
            // The mandatory-document check runs only if base validation passed and a visit is in
            // progress. Outside a visit, the base result is returned unchanged.
            if (result.IsValid 
                && ApplicationContext.Current.CurrentVisit != null 
                && !_documentManager.IsPresentedAllMandatoryMultimediaDocuments())
            {
                result = new ValidationResult(false, Properties.Resources.MultimediaDocuments_MandatoryWarning);
            }

            return result;
        }

        protected override BusinessObjectCollection<MultimediaDocumentRowItem> ProvideListItems()
        {
            // see CreateConnector
            return null;
        }

        protected override void PrepareConnectorData()
        {
            base.PrepareConnectorData();
            // Passes the five current filter IDs to the document manager before the connector is
            // created, so the list reflects the selected filter values.
            _documentManager.PrepareMultimediaDocuments(_filterData.Filter1ID, _filterData.Filter2ID, _filterData.Filter3ID, _filterData.Filter4ID, _filterData.Filter5ID);
            // Links are loaded once per load and only during a visit. ToDictionary keys them by
            // DocumentID, so CreateRowItem can find a row's link with one lookup.
            if (_visitDocumentLinks == null && ApplicationContext.Current.CurrentVisit != null)
            {
                var links = VisitDocumentLink.GetList(VisitDocumentLink.PropertyEquals("VisitID", ApplicationContext.Current.CurrentVisit.ID));
                _visitDocumentLinks = links?.ToDictionary(p => p.DocumentID);
            }
        }

        /// <summary>
        /// Acts only on a row that already has a presentation link. After a Yes, the link is
        /// flagged Delete and saved, then read back, and the stored result replaces both the row's
        /// PresentedInfo and the dictionary entry before the row is refetched.
        /// </summary>
        public async Task ResetPresentationAsync(MultimediaDocumentRowItem rowItem)
        {
            var visitDocumentLink = rowItem.PresentedInfo;
            if (visitDocumentLink != null)
            {
                var result = await View.ShowYesNoQuestionAsync(Properties.Resources.MultimediaDocuments_ResetPresentation);
                if (ViewResult.Yes == result)
                {
                    visitDocumentLink.Delete = true;
                    VisitDocumentLink.Save(visitDocumentLink);
                    _visitDocumentLinks[visitDocumentLink.DocumentID] = rowItem.PresentedInfo = VisitDocumentLink.GetByVisitIDAndDocumentID(visitDocumentLink.VisitID, visitDocumentLink.DocumentID);
                    rowItem.Refetch();
                }
            }
        }

        #endregion

        #region New methods

        /// <summary>
        /// Creates the connector.
        /// </summary>
        /// <returns>The connector.</returns>
        protected override BusinessObjectConnector<MultimediaDocument> CreateConnector()
        {
            // The connector is built from the search bar text and the selected customer's ID, or
            // null when no customer is selected.
            var connector = _documentManager.GetConnectorMultimediaDocuments(View.SearchBarText, View.SelectedCustomer?.ID);
            // We have to store the count so we can access the row items later.
            _expectedRowsCount = connector.ExpectedRows;
            return connector;
        }

        protected override MultimediaDocumentRowItem CreateRowItem(MultimediaDocument document)
        {
            // Check whether the file is already available locally:
            var directoryInfo = new DirectoryInfo(_documentManager.GetMultimediaDocumentsFolder());
            // GetFiles treats the name as a search pattern, where characters such as * and ? act
            // as wildcards. The exact Name comparison on the next line keeps only a file whose
            // name equals the proposed name.
            var foundFiles = directoryInfo.GetFiles(document.GetProposedFileName(), SearchOption.TopDirectoryOnly);
            var fileInfo = foundFiles.FirstOrDefault(f => f.Name == document.GetProposedFileName());
            if (fileInfo != null)
            {
                // Attaches the local file to the document, so the row can show it as already
                // downloaded.
                document.SetFileInfo(fileInfo);
            }

            var rowItem = base.CreateRowItem(document);
            // Row IDs are looked up in the visit's link dictionary. A row gets PresentedInfo only
            // when a link for its document exists.
            if (_visitDocumentLinks != null && _visitDocumentLinks.TryGetValue(rowItem.ID, out var link))
            {
                rowItem.PresentedInfo = link;
            }
            return rowItem;
        }

        protected override string FormatFooter(long count)
        {
            // Footer text is the count with the singular or plural document label.
            return Utilities.FormatCount(
                count,
                Properties.Resources.CommonTexts_Document,
                Properties.Resources.CommonTexts_DocumentPlural,
                false);
        }

        #endregion

        #region Private methods
        /// <summary>
        /// Reloads filter levels fromFilterNo to 5 and leaves lower levels alone. Each level is
        /// queried with the IDs chosen at the levels above it. For example, a change of Filter2ID
        /// passes 3, so levels 3, 4 and 5 are reloaded in that order. A null descriptor means the
        /// view has no such filter, and that level is skipped.
        /// </summary>
        private async Task LoadDocumentsFilterAsync(byte fromFilterNo, bool applyFilter, bool showNotifications = false)
        {
            if (showNotifications)
            {
                View.UpdateOverlayView(Properties.Resources.CommonTexts_LoadingFilters);
            }

            // track selected properties - they may change when datasources are updated
            ComboBoxItemDescriptor filter1Descriptor = View.GetFilterProperties<ComboBoxItemDescriptor>("Filter1ID");
            ComboBoxItemDescriptor filter2Descriptor = View.GetFilterProperties<ComboBoxItemDescriptor>("Filter2ID");
            ComboBoxItemDescriptor filter3Descriptor = View.GetFilterProperties<ComboBoxItemDescriptor>("Filter3ID");
            ComboBoxItemDescriptor filter4Descriptor = View.GetFilterProperties<ComboBoxItemDescriptor>("Filter4ID");
            ComboBoxItemDescriptor filter5Descriptor = View.GetFilterProperties<ComboBoxItemDescriptor>("Filter5ID");
            // we could update the ComboBoxItemDescriptors in the FiltersDescriptor collection here
            // but this would raise the PropertyChanged events of the filterdata
            // that's why we prepare the data and update the filterdata
            // afterwards (ascynchronously) we will update the FiltersDescriptor collection
            // with the new data to update the FiltersView
            List<DocumentFilterItem> filter1Items = null;
            List<DocumentFilterItem> filter2Items = null;
            List<DocumentFilterItem> filter3Items = null;
            List<DocumentFilterItem> filter4Items = null;
            List<DocumentFilterItem> filter5Items = null;


            // prepare data in an initial thread
            _filterData.SuppressChangeNotifications = true;
            // The item queries run off the calling thread. The order of the blocks matters,
            // because a level may change an ID that the next level's query uses.
            await Task.Run(() =>
            {
                if (filter1Descriptor != null && fromFilterNo <= 1)
                {
                    filter1Items = _documentManager.GetFilter1Items();
                    // When the current selection is not among the new items, the first item is
                    // selected in its place.
                    if (filter1Items.All(p => p.ID != _filterData.Filter1ID))
                    {
                        _filterData.Filter1ID = filter1Items[0].ID;
                    }
                }

                if (filter2Descriptor != null && fromFilterNo <= 2)
                {
                    filter2Items = _documentManager.GetFilter2Items(_filterData.Filter1ID);
                    if (filter2Items.All(item => item.ID != _filterData.Filter2ID))
                    {
                        _filterData.Filter2ID = filter2Items[0].ID;
                    }
                }

                if (filter3Descriptor != null && fromFilterNo <= 3)
                {
                    filter3Items = _documentManager.GetFilter3Items(_filterData.Filter1ID, _filterData.Filter2ID);
                    if (filter3Items.All(item => item.ID != _filterData.Filter3ID))
                    {
                        _filterData.Filter3ID = filter3Items[0].ID;
                    }
                }

                if (filter4Descriptor != null && fromFilterNo <= 4)
                {
                    filter4Items = _documentManager.GetFilter4Items(_filterData.Filter1ID, _filterData.Filter2ID, _filterData.Filter3ID);
                    if (filter4Items.All(item => item.ID != _filterData.Filter4ID))
                    {
                        _filterData.Filter4ID = filter4Items[0].ID;
                    }
                }

                if (filter5Descriptor != null && fromFilterNo <= 5)
                {
                    filter5Items = _documentManager.GetFilter5Items(_filterData.Filter1ID, _filterData.Filter2ID, _filterData.Filter3ID, _filterData.Filter4ID);
                    if (filter5Items.All(item => item.ID != _filterData.Filter5ID))
                    {
                        _filterData.Filter5ID = filter5Items[0].ID;
                    }
                }
            });
            _filterData.SuppressChangeNotifications = false;

            // update UI
            if (filter1Descriptor != null && filter1Items != null)
            {
                filter1Descriptor.DataSource = filter1Items;
                View.UpdateFilterProperties(filter1Descriptor);
            }

            if (filter2Descriptor != null && filter2Items != null)
            {
                filter2Descriptor.DataSource = filter2Items;
                View.UpdateFilterProperties(filter2Descriptor);
            }

            if (filter3Descriptor != null && filter3Items != null)
            {
                filter3Descriptor.DataSource = filter3Items;
                View.UpdateFilterProperties(filter3Descriptor);
            }

            if (filter4Descriptor != null && filter4Items != null)
            {
                filter4Descriptor.DataSource = filter4Items;
                View.UpdateFilterProperties(filter4Descriptor);
            }

            if (filter5Descriptor != null && filter5Items != null)
            {
                filter5Descriptor.DataSource = filter5Items;
                View.UpdateFilterProperties(filter5Descriptor);
            }
            // After a load, both simple and advanced search are offered.
            View.SetSearchMode((SearchMode.Simple | SearchMode.Advanced), null);
            if (applyFilter)
            {
                if (showNotifications)
                {
                    View.UpdateOverlayView(Properties.Resources.CommonTexts_Loading);
                }

                // Applying the filter rebuilds the list with the filter IDs chosen above. This is
                // skipped when applyFilter is false.
                await ApplyFilterAsync();
            }

            if (showNotifications)
            {
                await View.HideOverlayViewAsync();
            }
        }

        /// <summary>
        /// Local data is cleared only after a Yes. The row is refetched either way.
        /// </summary>
        private async Task ClearDocumentAsync(MultimediaDocumentRowItem documentItem)
        {
            var result = await View.ShowYesNoQuestionAsync(string.Format(Properties.Resources.MultimediaDocuments_ClearFileConfirmation, documentItem.Name));
            if (result == ViewResult.Yes)
            {
                _documentManager.ClearMultimediaDocumentData(documentItem.BusinessObject);
            }
            documentItem.Refetch();
        }

        /// <summary>
        /// Re-downloads the file, then refetches the row so IsDownloaded reflects the saved data,
        /// and opens the document only if it is still marked downloaded.
        /// </summary>
        private async Task UpdateDocumentAsync(MultimediaDocumentRowItem documentItem)
        {
            await DownloadDocumentAsync(documentItem, Properties.Resources.MultimediaDocuments_Updating);
            documentItem.Refetch();
            if (documentItem.IsDownloaded)
            {
                await OpenDocumentAsync(documentItem);
            }
        }

        /// <summary>
        /// Shows its own overlay only when a message is given. DownloadAllAsync and UpdateAllAsync
        /// pass none because they manage the overlay themselves.
        /// </summary>
        private async Task DownloadDocumentAsync(MultimediaDocumentRowItem documentItem, string message = null)
        {
            if (!string.IsNullOrEmpty(message))
            {
                View.ShowOverlayView(message + Environment.NewLine + documentItem.Name);
            }
            documentItem.IsDownloadInProgress = true;
            try
            {
                var data = await _downloadService.DownloadDataAsync(documentItem.BusinessObject.DocumentLink);
                // Empty or null data is not saved, so any existing local file stays as it was.
                if (!data.IsNullOrEmpty())
                {
                    _documentManager.SaveMultimediaDocumentData(documentItem.BusinessObject, data);
                }
            }
            finally
            {
                // The in-progress flag is cleared whether or not the download throws.
                documentItem.IsDownloadInProgress = false;
                if (!string.IsNullOrEmpty(message))
                {
                    await View.HideOverlayViewAsync();
                }
            }
        }

        #endregion

        #region Commands
        /// <summary>
        /// Each read of these properties builds a new RelayCommand that forwards the row to the
        /// matching async method.
        /// </summary>
        public RelayCommand<MultimediaDocumentRowItem> ClearDocumentCommand => new RelayCommand<MultimediaDocumentRowItem>(async item => await ClearDocumentAsync(item));
        public RelayCommand<MultimediaDocumentRowItem> UpdateDocumentCommand => new RelayCommand<MultimediaDocumentRowItem>(async item => await UpdateDocumentAsync(item));
        public RelayCommand<MultimediaDocumentRowItem> ResetPresentationCommand => new RelayCommand<MultimediaDocumentRowItem>(async item => await ResetPresentationAsync(item));
        #endregion

        #region Actions
        /// <summary>
        /// Downloads every listed document that is neither downloaded nor unknown. It stops early
        /// with a warning when the network is not reachable, and shows an info message when there
        /// is nothing to download.
        /// </summary>
        private async Task DownloadAllAsync()
        {
            if (_networkService.InternetConnectionStatus() == NetworkStatus.NotReachable)
            {
                await View.ShowWarningAsync(Properties.Resources.Network_NotReachable);
                return;
            }
            var items = new List<MultimediaDocumentRowItem>();
            for (int i = 0; i < _expectedRowsCount; i++)
            {
                // Rows the view cannot provide come back null and are skipped.
                var item = View.GetRowItem(i);
                if (item != null)
                {
                    if (!item.IsDownloaded && !item.IsUnknown)
                    {
                        items.Add(item);
                    }
                }
            }
            if (!items.IsNullOrEmpty())
            {
                View.ShowOverlayView(Properties.Resources.MultimediaDocuments_Downloading);
                try
                {
                    foreach (var documentItem in items)
                    {
                        // The state is checked again before each download, because earlier
                        // downloads in this loop are awaited and a row may have changed in the
                        // meantime.
                        if (!documentItem.IsDownloaded && !documentItem.IsUnknown)
                        {
                            View.UpdateOverlayView(Properties.Resources.MultimediaDocuments_Downloading + Environment.NewLine + documentItem.Name);
                            await DownloadDocumentAsync(documentItem);
                        }
                    }
                    await View.HideOverlayViewAsync();
                }
                catch (Exception ex)
                {
                    await View.HideOverlayViewAsync();
                    await View.HandleExceptionAsync(ex);
                }
            }
            else
            {
                await View.ShowInfoAsync(Properties.Resources.MultimediaDocuments_NothingToDownload);
            }
        }

        /// <summary>
        /// Re-downloads every document that is already downloaded, replacing its local data. The
        /// network check, overlay use and error handling follow DownloadAllAsync.
        /// </summary>
        private async Task UpdateAllAsync()
        {
            if (_networkService.InternetConnectionStatus() == NetworkStatus.NotReachable)
            {
                await View.ShowWarningAsync(Properties.Resources.Network_NotReachable);
                return;
            }
            var items = new List<MultimediaDocumentRowItem>();
            for (int i = 0; i < _expectedRowsCount; i++)
            {
                var item = View.GetRowItem(i);
                if (item != null)
                {
                    if (item.IsDownloaded)
                    {
                        items.Add(item);
                    }
                }
            }
            if (!items.IsNullOrEmpty())
            {
                try
                {
                    View.ShowOverlayView(Properties.Resources.MultimediaDocuments_Updating);
                    foreach (var documentItem in items)
                    {
                        if (documentItem.IsDownloaded)
                        {
                            View.UpdateOverlayView(Properties.Resources.MultimediaDocuments_Updating + Environment.NewLine + documentItem.Name);
                            await DownloadDocumentAsync(documentItem);
                        }
                    }
                    await View.HideOverlayViewAsync();
                }
                catch (Exception ex)
                {
                    await View.HideOverlayViewAsync();
                    await View.HandleExceptionAsync(ex);
                }
            }
            else
            {
                await View.ShowInfoAsync(Properties.Resources.MultimediaDocuments_NothingToUpdate);
            }
        }


        /// <summary>
        /// Opens the document and updates the visit information.
        /// </summary>
        /// <param name="rowItem">Row item.</param>
        private async Task OpenDocumentAsync(MultimediaDocumentRowItem rowItem)
        {
            // Without a visit, the document just opens and nothing is recorded. During a visit, a
            // row with no link gets a new link flagged Delete, which is the same flag
            // ResetPresentationAsync sets, and this flag marks a document not yet presented.
            var visit = ApplicationContext.Current.CurrentVisit;
            var visitDocumentLink = rowItem.PresentedInfo;
            var presentMultimediaFile = false;
            // A visit is in progress, record the presentation:
            if (visit != null)
            {
                if (visitDocumentLink == null)
                {
                    visitDocumentLink = VisitDocumentLink.CreateNew(visit, rowItem.ID);
                    visitDocumentLink.Delete = true;
                }

                // Mandatory documents ask first. An existing link whose Delete is false asks
                // whether to restart, and a No clears the link so the document opens without
                // recording. A link flagged Delete asks whether to start, and a No returns without
                // opening.
                if (rowItem.BusinessObject.PropertiesMask.HasFlag(MultimediaPropertiesMask.Mandatory))
                {
                    presentMultimediaFile = true;
                    if (!visitDocumentLink.Delete)
                    {
                        var result = await View.ShowYesNoQuestionAsync(Properties.Resources.MultimediaDocuments_RestartPresentation);
                        if (ViewResult.Yes != result)
                        {
                            visitDocumentLink = null;
                            presentMultimediaFile = false;
                        }
                    }
                    else
                    {
                        var result = await View.ShowYesNoQuestionAsync(Properties.Resources.MultimediaDocuments_StartPresentation);
                        if (ViewResult.Yes != result)
                        {
                            return;
                        }
                    }
                }

                // For a non-mandatory document, this saves a start time only, because
                // presentMultimediaFile stays false and no end time is written after opening.
                if (visitDocumentLink != null)
                {
                    // Marks the link as presented, sets StartTime to now and clears EndTime. It
                    // saves the link and reads it back, then stores the saved link in the
                    // dictionary and on the row.
                    visitDocumentLink.Delete = false;
                    visitDocumentLink.StartTime = DateTime.Now;
                    visitDocumentLink.EndTime = null;
                    VisitDocumentLink.Save(visitDocumentLink);
                    visitDocumentLink = VisitDocumentLink.GetByVisitIDAndDocumentID(visitDocumentLink.VisitID, visitDocumentLink.DocumentID);
                    _visitDocumentLinks[rowItem.ID] = visitDocumentLink;
                    rowItem.PresentedInfo = visitDocumentLink;
                    rowItem.Refetch();
                }
            }

            // presentMultimediaFile tells the view whether this opening counts as a recorded
            // presentation of a mandatory document.
            await View.OpenDocumentAsync(rowItem, presentMultimediaFile);

            // EndTime is written once the view's open call has completed, then the link is saved
            // and read back into the row and the dictionary.
            if (presentMultimediaFile && visitDocumentLink != null)
            {
                visitDocumentLink.EndTime = DateTime.Now;
                VisitDocumentLink.Save(visitDocumentLink);
                rowItem.PresentedInfo = VisitDocumentLink.GetByVisitIDAndDocumentID(visitDocumentLink.VisitID, visitDocumentLink.DocumentID);
                _visitDocumentLinks[rowItem.ID] = rowItem.PresentedInfo;
                rowItem.Refetch();
            }
        }

        /// <summary>
        /// Unknown documents only show their description. Others are downloaded if needed and
        /// opened only when IsDownloaded is true after that attempt.
        /// </summary>
        public async Task HandleDocumentAsync(MultimediaDocumentRowItem documentItem)
        {
            if (documentItem.IsUnknown)
            {
                await View.ShowNotificationAsync(documentItem.Description);
                return;
            }
            if (!documentItem.IsDownloaded)
            {
                await DownloadDocumentAsync(documentItem, Properties.Resources.MultimediaDocuments_Downloading);
            }
            if (documentItem.IsDownloaded)
            {
                await OpenDocumentAsync(documentItem);
            }
        }

        /// <summary>
        /// Dispatches by the action name set in ConfigureView, and any other action goes to the
        /// base class.
        /// </summary>
        public override async Task PerformActionAsync(NavigationAction action)
        {
            switch (action.Name)
            {
                case NavigationActionClearFiles:
                    {
                        // Clearing is offered only when local files take up space. The
                        // confirmation shows the total size, and after a Yes the list is reloaded
                        // so rows drop their local file state.
                        var totalSize = _documentManager.GetMultimediaDocumentsTotalSize();
                        if (totalSize > 0)
                        {
                            var result = await View.ShowYesNoQuestionAsync(string.Format(Properties.Resources.MultimediaDocuments_ClearFilesConfirmation, Utilities.FormatFileSize(totalSize)));
                            if (result == ViewResult.Yes)
                            {
                                _documentManager.ClearMultimediaDocumentsData();
                                await LoadListDataAsync();
                            }
                        }
                        else
                        {
                            await View.ShowInfoAsync(Properties.Resources.MultimediaDocuments_NothingToClear);
                        }
                    }
                    break;
                case NavigationActionDownload:
                    await DownloadAllAsync();
                    break;
                case NavigationActionUpdateFiles:
                    UpdateAllAsync();
                    break;
                default:
                    await base.PerformActionAsync(action);
                    break;
            }
        }
        #endregion

        #region Value change handling
        /// <summary>
        /// Runs when a filter value changes. If the view lock cannot be taken, the change is
        /// ignored. A change to FilterN reloads levels N+1 to 5 and applies the result. Filter5ID
        /// only applies the filter. An empty property name, meaning all properties changed, reloads
        /// from level 1.
        /// </summary>
        private async void OnFilterDataChanged(object sender, PropertyChangedEventArgs e)
        {
            if (!AquireViewLock(true)) return;
            try
            {
                // this prevents double execution of filter loading (and applying)
                // when users quickly selects items
                _filterData.IsBusy = true;
                switch (e.PropertyName)
                {
                    case "Filter1ID":
                        await LoadDocumentsFilterAsync(2, true);
                        break;
                    case "Filter2ID":
                        await LoadDocumentsFilterAsync(3, true);
                        break;
                    case "Filter3ID":
                        await LoadDocumentsFilterAsync(4, true);
                        break;
                    case "Filter4ID":
                        await LoadDocumentsFilterAsync(5, true);
                        break;
                    case "Filter5ID":
                        // do nothing - just apply filter
                        await ApplyFilterAsync();
                        break;
                    default:
                        if (string.IsNullOrEmpty(e.PropertyName))
                        {
                            await LoadDocumentsFilterAsync(1, true);
                        }
                        break;
                }

            }
            finally
            {
                // IsBusy and the view lock are released even when loading or applying throws, so
                // later filter changes are not blocked.
                _filterData.IsBusy = false;
                ReleaseViewLock();
            }
        }
        #endregion
    }
}
