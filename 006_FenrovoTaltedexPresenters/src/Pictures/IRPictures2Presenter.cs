/*
 * Presents the picture sets taken for IR questionnaires during a visit as a list, and lets the
 * user take, upload, inspect, delete, send and evaluate them. Loading runs through the base list
 * presenter's hooks: the view-load hooks read the upload setting and resolve the IR
 * questionnaires, and the list-load hooks find the visit's picture results. ProvideListItems hands
 * _resultInfos to the picture manager, so that field must be set before rows are built. After rows
 * load, one row is marked as the pending slot for the next picture. Saving merges every completed
 * recognition result into one session result, shows it, and writes it to the questionnaires.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Fenrovo.CompactFramework.BusinessObjects;
using Fenrovo.CompactFramework.Collections;
using Fenrovo.CompactFramework.ComponentModel;
using Fenrovo.CompactFramework.Logging;
using Fenrovo.CompactFramework.Media;
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.CompactFramework.Serialization;
using Fenrovo.Taltedex.Business.Common;
using Fenrovo.Taltedex.Business.Interfaces;
using Fenrovo.Taltedex.Business.Model;
using Fenrovo.Taltedex.Business.Model.Activities;
using Fenrovo.Taltedex.Business.Model.Organization;
using Fenrovo.Taltedex.Business.Model.Pictures;
using Fenrovo.Taltedex.Business.Model.Questionnaires;
using Fenrovo.Taltedex.Business.Model.Questionnaires.IR;
using Fenrovo.Taltedex.Presenters.Questionnaires;
using Fenrovo.Taltedex.Presenters.Properties;
using Fenrovo.Taltedex.Presenters.Questionnaires.IR;

namespace Fenrovo.Taltedex.Presenters.Pictures
{
    /// <summary>
    /// List presenter whose rows wrap IRPictureSetInfo objects; row actions come in through the
    /// public Handle, Delete, Upload and Send methods.
    /// </summary>
    public class IRPictures2Presenter : ListPresenter<IRPictureSetInfo, IRPictureInfoRowItem, IIRPictures2View>
    {
        #region Private fields

        private readonly IPictureManager _pictureManager;
        private readonly IMediaService _mediaService;
        private readonly IQuestionnaireManager _questionnaireManager;
        /// <summary>
        /// Read from the "UploadPictures" setting on each view load, defaulting to false, and
        /// exposed only through AllowPictureUpload.
        /// </summary>
        private bool _uploadPictures;

        /// <summary>
        /// Questionnaires resolved from View.IRQuestionnaireIDs; they are offered in the chooser
        /// and their names are joined into row labels. Cleared and set to null on unload.
        /// </summary>
        private List<Questionnaire> _irQuestionnaires = null;
        /// <summary>
        /// Picture results of the resolved visit, passed to GetPictureSets. It stays an empty list
        /// when no visit can be found.
        /// </summary>
        private IEnumerable<PictureResultInfo> _resultInfos;
        /// <summary>
        /// Set by DeletePictureAsync and reset at the end of each view load. It makes IsDataChanged
        /// and SaveDataAsync treat the list as changed even when no row is Accepted.
        /// </summary>
        private bool _wasDeletedItems;

        /// <summary>
        /// Name of the results action, matched in PerformActionAsync.
        /// </summary>
        private const string NavigationActionShowResults = "ShowResults";

        #endregion

        #region Constructor

        public IRPictures2Presenter(IPictureManager pictureManager, IQuestionnaireManager questionnaireManager, IMediaService mediaService)
        {
            _pictureManager = pictureManager;
            _questionnaireManager = questionnaireManager;
            _mediaService = mediaService;
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Configures the view prior to process activation.
        /// </summary>
        public override void ConfigureView()
        {
            View.Title = Properties.Resources.IRPictures_Title;
            View.NeedsSavingConfirmation = false;

            // The action starts hidden (Visible = false) but is flagged AlwaysShown.
            View.AddNavigationActions(new[]
            {
                new NavigationAction(NavigationActionShowResults, null, null, "ActionTakeIRPicture") { Visible = false, AlwaysShown = true }
            });
        }

        protected override BusinessObjectCollection<IRPictureInfoRowItem> ProvideListItems()
        {
            // Each picture set from the manager becomes one row; the visit results decide what
            // each set carries.
            return CreateBusinessObjectCollection(_pictureManager.GetPictureSets(View.PictureContextInfo,_resultInfos), x =>
                new IRPictureInfoRowItem(x));
        }

        protected override void ApplyFilterCore()
        {
            // With no IR questionnaire IDs on the view, any earlier filter is removed rather than
            // left applied.
            if (!View.IRQuestionnaireIDs.IsNullOrEmpty())
                Items.ApplyFilter(new FilterAnyQuestionnaire(View.IRQuestionnaireIDs));
            else
                Items.RemoveFilter();
        }

        public override void RebindData()
        {
            base.RebindData();
        }

        /// <summary>
        /// The count argument is ignored; the footer shows the context's current and maximum
        /// picture counters instead.
        /// </summary>
        protected override string FormatFooter(long count)
        {
            return String.Format(Properties.Resources.Pictures_TotalTaken,
                View.PictureContextInfo.CurrentCounter, View.PictureContextInfo.MaxCounter);
        }

        protected override Task OnEndLoadListDataAsync()
        {
            // The pending slot is only assigned when pictures may be taken, so read-only lists
            // have no InPending row.
            if (View.PictureContextInfo.AllowTakePicture)
                UpdatePendingItem();

            return base.OnEndLoadListDataAsync();
        }

        protected override Task OnBeginLoadViewDataAsync()
        {
            _uploadPictures = ApplicationContext.Current.GetSetting("UploadPictures", false);
            // Reset on every view load, so results from an earlier visit are not reused when no
            // visit is resolved this time.
            _resultInfos = new List<PictureResultInfo>();

            _irQuestionnaires = new List<Questionnaire>();
            // One Questionnaire.GetByID call per ID, keeping the order of View.IRQuestionnaireIDs.
            if (!View.IRQuestionnaireIDs.IsNullOrEmpty())
                _irQuestionnaires.AddRange(View.IRQuestionnaireIDs.Select(qId => Questionnaire.GetByID(qId)));

            return base.OnBeginLoadViewDataAsync();
        }

        protected override async Task OnEndLoadViewDataAsync()
        {
            // Deletions belong to one view session, so the flag is cleared each time the view data
            // is reloaded.
            _wasDeletedItems = false;
            // The warning is shown only when Items holds no rows while Items.GetByFilter() still
            // yields some.
            if (Items != null && Items.Count == 0 && Items.GetByFilter().Any())
            {
                await View.ShowWarningAsync("Numarul maxim de fotografii IR per vizita a fost atins. Nu se mai pot face alte fotografii !");
            }
        }

        protected override Task OnBeginLoadListDataAsync()
        {
            // With no current visit the visit is resolved from the customer and the employee day
            // matching the context date, when such a day and visit exist.
            int? visitId = ApplicationContext.Current.CurrentVisit?.ID;
            if (visitId == null)
            {
                // Only the first employee day whose Date equals the context date is used.
                var employeeDay = EmployeeDay.GetByFilter(EmployeeDay.PropertyEquals("Date", View.PictureContextInfo.Date)).FirstOrDefault();
                if (employeeDay != null)
                    visitId = Visit.GetCustomerVisit(View.PictureContextInfo.Customer.ID, employeeDay.ID)?.ID;
            }
            if (visitId.HasValue)
            {
                // Without a visit ID, _resultInfos keeps the empty list set in
                // OnBeginLoadViewDataAsync.
                _resultInfos = PictureResultInfo.GetVisitPictureResults(visitId.Value);
            }

            return base.OnBeginLoadListDataAsync();
        }

        public override bool IsDataChanged()
        {
            // Changes are only reported during an active visit on a context that allows taking
            // pictures.
            if (ApplicationContext.Current.CurrentVisit == null || View.PictureContextInfo == null) return false;
            if (!View.PictureContextInfo.AllowTakePicture) return false;

            // Any Accepted row counts as unsaved, because SaveDataAsync moves Accepted rows to
            // Submitted.
            if (_wasDeletedItems || Items.Any(p => p.BusinessObject.Result == PictureResult.Accepted))
                return true;

            return false;
        }

        public override Task PerformActionAsync(NavigationAction action)
        {
            // When no row has a completed result, the combined result is null and ShowIRResults
            // shows its warning.
            if (action.Name == NavigationActionShowResults)
                return ShowIRResults(BuildAllInOneSessionResult());

            return base.PerformActionAsync(action);
        }

        /// <summary>
        /// Builds a session result containing results for all available pictures
        /// </summary>
        private IRTaltedexSessionResult BuildAllInOneSessionResult()
        {
            // Collects one result per non-pending row whose stored JSON deserializes to a
            // completed result. For example, with three rows where row 1 is pending, row 2 is
            // complete and row 3 is incomplete, only row 2 is merged. An empty collection gives
            // null instead of an empty merged result.
            List<IRTaltedexSessionResult> results = new List<IRTaltedexSessionResult>();
            foreach (var pictureItem in Items)
            {
                if (!pictureItem.InPending)
                {
                    IRTaltedexSessionResult result =
                        JsonHelper.DeserializeObject<IRTaltedexSessionResult>(View.PictureContextInfo.LoadJsonResult(pictureItem.Number));
                    if (result != null && result.IsResultCompleted)
                    {
                        // Each result is tagged with its row number before merging, so the merged
                        // result keeps which photo each entry came from.
                        result.BuildPhotoNoAndOrder(pictureItem.Number);
                        results.Add(result);
                    }
                }
            }
            return results.Count > 0 ? IRTaltedexSessionResult.CreateFromMultipleResults(results) : null;
        }
        
        /// <summary>
        /// Shows the results for a single row. If that row's stored JSON is missing or not
        /// completed, the method does nothing and no warning is shown.
        /// </summary>
        public Task ShowIRResults(IRPictureInfoRowItem irPicture)
        {
            IRTaltedexSessionResult result =
                JsonHelper.DeserializeObject<IRTaltedexSessionResult>(View.PictureContextInfo.LoadJsonResult(irPicture.Number));
            if (result != null && result.IsResultCompleted)
            {
                result.BuildPhotoNoAndOrder(irPicture.Number);
                return ShowIRResults(result);
            }
            return Task.CompletedTask;
        }

        private async Task ShowIRResults(IRTaltedexSessionResult result)
        {
            // Products are mapped to Taltedex products only when something was recognised; otherwise
            // only a warning is shown.
            if (result != null && result.HasRecognizedProducts())
            {
                result.MapToTaltedexProducts();
                // The results view is disposed when the using block ends, after it has been
                // displayed. If its presenter is not a ProductResultsIRPresenter, nothing is
                // displayed.
                using (var productResultsView = GetView<IProductResultsIRView>())
                {
                    // The results view gets the currently selected questionnaire IDs, not the full
                    // IR list from View.IRQuestionnaireIDs.
                    productResultsView.IRQuestionnaires = View.SelectedQuestionnaireIDs.ToArray();
                    var presenter = productResultsView.Presenter as ProductResultsIRPresenter;
                    if (presenter != null)
                    {
                        presenter.SessionResult = result;
                        await View.DisplayPresentationViewAsync(productResultsView);
                    }
                }
            }
            else
            {
                await View.ShowWarningAsync("In fotografiile facute nu au fost recunoscute produse");
            }

        }
        
        /// <summary>
        /// Saves data to business layer.
        /// </summary>
        public override async Task<bool> SaveDataAsync()
        {
            // Without a current visit there is nothing to attach results to, so saving reports
            // success and writes nothing.
            var visit = ApplicationContext.Current.CurrentVisit;
            if (visit == null)
                return true;

            if (_wasDeletedItems || Items.Any(p => p.BusinessObject.Result == PictureResult.Accepted))
            {
                var employeeInfo = ApplicationContext.Current.CurrentEmployeeInfo;
                // Rebuilt at save time from every row's stored JSON, so results taken earlier in
                // the visit are also included.
                IRTaltedexSessionResult sessionResult = BuildAllInOneSessionResult();
                if (sessionResult != null)
                {
                    // process results into database
                    await ShowIRResults(sessionResult);
                    // This runs only after the user has closed the results view shown just above.
                    _questionnaireManager.ProcessIRSessionResult(visit, employeeInfo, sessionResult, View.SelectedQuestionnaireIDs);

                    // Accepted rows become Submitted, so a later IsDataChanged call returns false
                    // unless more rows are accepted or deleted.
                    foreach (var pictureItem in Items)
                        if (pictureItem.BusinessObject.Result == PictureResult.Accepted)
                            _pictureManager.SetPictureSetResult(pictureItem.BusinessObject, View.PictureContextInfo, PictureResult.Submitted);
                }
                else
                {
                    // When no completed result remains, for example after every row was deleted,
                    // the stored IR responses for each selected questionnaire are removed.
                    foreach (var qId in View.SelectedQuestionnaireIDs)
                        _questionnaireManager.DeleteIRResponses(visit, qId);
                }

                // The confirmation is shown after either branch, but only when something had
                // changed.
                await View.ShowWarningAsync("Chestionarul a fost actualizat.");
            }

            // Saving never blocks navigation; it always returns true.
            return true;
        }

        protected override void OnUnloadData()
        {
            base.OnUnloadData();
            if (_irQuestionnaires != null)
            {
                _irQuestionnaires.Clear();
                _irQuestionnaires = null;
            }
        }

        #endregion

        #region Public properties

        public bool AllowPictureUpload => _uploadPictures;
        #endregion

        #region Private methods

        /// <summary>
        /// The pending slot is the first row that is neither synchronized nor backed by a file. For
        /// example, if row 1 is synchronized and rows 2 and 3 are not and have no file, only row 2
        /// becomes pending. If no row qualifies, item is null and every row is cleared.
        /// </summary>
        private void UpdatePendingItem()
        {
            var availableItems = Items.Where(x => !x.BusinessObject.IsSynchronized).Where(x => !x.BusinessObject.IsFileAvailable);
            var item = availableItems.FirstOrDefault();

            foreach (var x in Items)
            {
                x.InPending = Equals(x, item);
            }
        }

        /// <summary>
        /// Returns the view's selected IDs without prompting when there are any. Otherwise it opens
        /// the chooser over _irQuestionnaires. Cancel or an empty selection gives an empty list,
        /// which callers treat as abort.
        /// </summary>
        private async Task<List<int>> ProvideIRQuestionnairesAsync()
        {
            if (!View.SelectedQuestionnaireIDs.IsNullOrEmpty())
                return View.SelectedQuestionnaireIDs.ToList();

            var questionnaireIds = new List<int>();
            using (var chooseQuestionnairesView = GetView<IChooseQuestionnairesView>())
            {
                ((ChooseQuestionnairesPresenter)chooseQuestionnairesView.Presenter).SetQuestionnaires(_irQuestionnaires);

                var result = await View.DisplayPresentationViewAsync(chooseQuestionnairesView, (PredefinedButtons.OK | PredefinedButtons.Cancel), PresentationMode.Default);
                if (result == ViewResult.OK)
                {
                    var selectedQuestionnaires = ((ChooseQuestionnairesPresenter) chooseQuestionnairesView.Presenter).SelectedQuestionnaires;
                    if (selectedQuestionnaires != null)
                    {
                        questionnaireIds = selectedQuestionnaires.Select(q => q.ID).ToList();
                    }
                }
            }

            return questionnaireIds;
        }

        /// <summary>
        /// A null media file means the user made no picture; that is only logged and the row is
        /// left unchanged.
        /// </summary>
        private async Task SavePictureAsync(IRPictureInfoRowItem pictureItem, MediaFile mediaFile, string questionnaireNames)
        {
            if (mediaFile != null)
            {
                Log.Info("Picture was saved at {0}", mediaFile.Path);

                // The saved picture is bound to the row number together with the joined
                // questionnaire names. Questionnaire links and the Pending result are then stored
                // for the set.
                pictureItem.BusinessObject.DefinePicture(
                    _pictureManager.SavePicture(PictureInfo.CreatePictureInfo(1), mediaFile, View.PictureContextInfo,
                        pictureItem.Number), questionnaireNames);
                _pictureManager.SetPictureSetQuestionnaireLinks(pictureItem.BusinessObject, View.PictureContextInfo);
                _pictureManager.SetPictureSetResult(pictureItem.BusinessObject, View.PictureContextInfo, PictureResult.Pending);

                // Refreshing the pending slot moves it to the next empty row, and the footer
                // counters update with it.
                UpdatePendingItem();
                UpdateFooter();

                await ShowPictureDetails(pictureItem, true);
            }
            else
            {
                Log.Info("No picture was made");
            }
        }

        private async Task ShowPictureDetails(IRPictureInfoRowItem pictureItem, bool autoDisplayInfo)
        {
            // Only single-picture rows open the editor; other rows are left untouched.
            if (pictureItem.IsSinglePicture)
            {
                using (var editPictureView = GetView<IEditIRPictureView>())
                {
                    editPictureView.PictureContextInfo = View.PictureContextInfo;
                    editPictureView.PictureItem = pictureItem;
                    editPictureView.AutoDisplayInfo = autoDisplayInfo;

                    await View.DisplayPresentationViewAsync(editPictureView);

                    // The row's picture is replaced only when the editor reports Yes. Refetch then
                    // reloads the row's displayed data.
                    if (editPictureView.SavingResult == ViewResult.Yes)
                    {
                        pictureItem.BusinessObject.ReplacePicture(editPictureView.PictureItem.SinglePictureInfo);
                        pictureItem.Refetch();
                    }
                }


            }
        }

        /// <summary>
        /// A row is highlighted when any of its pictures, identified by FileName or else by the
        /// thumbnail's file name, carries every selected questionnaire ID. Intersect followed by
        /// EqualsSet checks this. For example, with selected {3,5}, file IDs {1,3,5} give true and
        /// {3} gives false.
        /// </summary>
        public bool ShouldHighlightPictureItem(IRPictureInfoRowItem pictureItem)
        {
            if (pictureItem.BusinessObject.PictureSet.IsNullOrEmpty())
                return false;
            if (View.SelectedQuestionnaireIDs.IsNullOrEmpty())
                return false;

            return pictureItem.BusinessObject.PictureSet.Any(p => 
                (p.FileName != null || p.ThumbnailPath != null) && 
                View.PictureContextInfo.ExtractQuestionnaireIds(p.FileName ?? Path.GetFileName(p.ThumbnailPath)).Intersect(View.SelectedQuestionnaireIDs).EqualsSet(View.SelectedQuestionnaireIDs));
        }

        /// <summary>
        /// Unavailable rows return before the current visit is read. After that point a current
        /// visit is required.
        /// </summary>
        public async Task HandlePictureAsync(IRPictureInfoRowItem pictureItem)
        {
            if (pictureItem.IsUnavailable)
                return;

            // Read after the availability check, so unavailable rows return without needing a
            // current visit.
            var visitID = ApplicationContext.Current.CurrentVisit.ID;

            if (pictureItem.InPending && View.PictureContextInfo.AllowTakePicture)
            {
                // A null result means no session finished and nothing on the row changes.
                // Otherwise the row's set is reloaded from the manager with its result info for
                // this visit.
                IRTaltedexSessionResult result = await View.TakeIRPictures(pictureItem, View.PictureContextInfo);
                if (result != null)
                {
                    PictureResultInfo resultInfo = PictureResultInfo.GetByID(visitID, pictureItem.Number);
                    pictureItem.UpdatePictureSet(_pictureManager.GetPictureSet(View.PictureContextInfo, pictureItem.Number, resultInfo));
                    UpdatePendingItem();
                    UpdateFooter();

                    pictureItem.Refetch();
                }
            }
            else if (View.PictureContextInfo.AllowTakePicture)
            {
                IRTaltedexSessionResult result = await View.TakeIRPictures(pictureItem, View.PictureContextInfo);
                if (result != null)
                {
                    PictureResultInfo resultInfo = PictureResultInfo.GetByID(visitID, pictureItem.Number);
                    pictureItem.UpdatePictureSet(_pictureManager.GetPictureSet(View.PictureContextInfo, pictureItem.Number, resultInfo));
                    UpdatePendingItem();
                    UpdateFooter();

                    pictureItem.Refetch();
                }
            }
        }

        /// <summary>
        /// On the pending row, questionnaires are chosen first, then the set is defined with their
        /// joined names and the details view opens with auto info. Any other row with a file only
        /// opens the details view.
        /// </summary>
        public async Task HandlePictureSetAsync(IRPictureInfoRowItem pictureItem)
        {
            if (pictureItem.IsUnavailable)
                return;

            if (pictureItem.InPending && View.PictureContextInfo.AllowTakePicture)
            {
                var questionnaireIds = await ProvideIRQuestionnairesAsync();
                // An empty list from the chooser aborts before the context's questionnaire list is
                // changed.
                if (questionnaireIds.Count == 0) return;

                View.PictureContextInfo.UpdateQuestionnaireList(questionnaireIds);

                pictureItem.BusinessObject.DefinePictureSet(null, 
                    string.Join(", ", _irQuestionnaires.Where(q => questionnaireIds.Contains(q.ID)).Select(q => q.Name)));
                UpdatePendingItem();
                UpdateFooter();

                await ShowPictureDetails(pictureItem, true);
            }
            else if (pictureItem.BusinessObject.IsFileAvailable)
            {
                await ShowPictureDetails(pictureItem, false);
            }
        }

        /// <summary>
        /// The set is deleted only after a Yes answer. The flag then makes the next save process
        /// results even if no row is Accepted, and the list is reloaded from the manager.
        /// </summary>
        public async Task DeletePictureAsync(IRPictureInfoRowItem pictureItem)
        {
            if (await View.ShowYesNoQuestionAsync(Properties.Resources.Pictures_DeletePictureConfirmation) == ViewResult.Yes)
            {
                _pictureManager.DeletePictureSet(pictureItem.BusinessObject, View.PictureContextInfo);
                _wasDeletedItems = true;

                await LoadListDataAsync();
            }
        }

        /// <summary>
        /// Works only on available rows whose result is Pending, and only when pictures may be
        /// taken.
        /// </summary>
        public async Task UploadPictureAsync(IRPictureInfoRowItem pictureItem)
        {
            if (pictureItem.IsUnavailable || pictureItem.BusinessObject.Result != PictureResult.Pending) return;

            if (!View.PictureContextInfo.AllowTakePicture) return;

            try
            {
                // The pending row first asks for questionnaires and uploads a new picture. Any
                // other row replaces its existing picture using storage options derived from its
                // current file name.
                if (pictureItem.InPending)
                {
                    var questionnaireIds = await ProvideIRQuestionnairesAsync();
                    if (questionnaireIds.Count == 0) return;
                    View.PictureContextInfo.UpdateQuestionnaireList(questionnaireIds);

                    var storageOptions = _pictureManager.GetStorageOptions(pictureItem.Number, View.PictureContextInfo);
                    var mediaFile = await _mediaService.UploadPhotoAsync(storageOptions);
                    await SavePictureAsync(pictureItem, mediaFile, string.Join(", ", _irQuestionnaires.Where(q => questionnaireIds.Contains(q.ID)).Select(q => q.Name)));
                }
                else
                {
                    var storageOptions = _pictureManager.GetStorageOptions(pictureItem.SinglePictureInfo.FileName, View.PictureContextInfo);
                    var mediaFile = await _mediaService.UploadPhotoAsync(storageOptions);
                    if (mediaFile != null)
                    {
                        Log.Info("Picture was saved at {0}", mediaFile.Path);

                        pictureItem.BusinessObject.ReplacePicture(_pictureManager.SavePicture(pictureItem.SinglePictureInfo,
                            mediaFile, View.PictureContextInfo, pictureItem.Number));

                        await ShowPictureDetails(pictureItem, true);
                    }
                    else
                    {
                        Log.Info("No picture was uploaded");
                    }
                }
            }
            catch (MediaPermissionException)
            {
                await View.ShowErrorAsync("Cannot get camera permission");
            }
        }

        /// <summary>
        /// Moves a Pending row to ReadyToSend and reloads the list so the row shows its new state.
        /// Other results are ignored.
        /// </summary>
        public async Task SendImageAsync(IRPictureInfoRowItem pictureItem)
        {
            if (pictureItem.IsUnavailable || pictureItem.BusinessObject.Result != PictureResult.Pending) return;

            _pictureManager.SetPictureSetResult(pictureItem.BusinessObject, View.PictureContextInfo, PictureResult.ReadyToSend);
            await LoadListDataAsync();
        }

        #endregion
    }
}
