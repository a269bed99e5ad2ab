/*
 * Presents a list of picture sets for the customer in the view's picture context and lets the user
 * take, upload, mark as sent and inspect pictures per row. Data flows in a fixed order: view
 * loading reads the upload setting and the questionnaires, list loading finds the visit and its
 * picture results, ProvideListItems turns the picture sets into rows, and the end of list loading
 * marks at most one row as pending. Taking or uploading a new picture first asks for
 * questionnaires, then stores the file through the picture manager. Each picture set's result
 * moves from Normal (set when a picture is saved) to Sent, and only Sent sets accept the JSON
 * command.
 */
namespace Fenrovo.Taltedex.Presenters.Pictures
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Threading.Tasks;

    using Fenrovo.CompactFramework.BusinessObjects;
    using Fenrovo.CompactFramework.ComponentModel.Commands;
    using Fenrovo.CompactFramework.Logging;
    using Fenrovo.CompactFramework.Media;
    using Fenrovo.CompactFramework.Presentation;
    using Fenrovo.Taltedex.Business.Common;
    using Fenrovo.Taltedex.Business.Model;
    using Fenrovo.Taltedex.Business.Model.Activities;
    using Fenrovo.Taltedex.Business.Model.Pictures;
    using Fenrovo.Taltedex.Business.Model.Questionnaires;
    using Fenrovo.Taltedex.Business.Interfaces;
    using Fenrovo.CompactFramework.Collections;

    /// <summary>
    /// List presenter whose rows wrap IRPictureSetInfo objects; all storage work goes through the
    /// injected picture manager and all camera or gallery work through the media service.
    /// </summary>
    public class IRPicturesPresenter : ListPresenter<IRPictureSetInfo, IRPictureInfoRowItem, IIRPicturesView>
    {
        private readonly IPictureManager _pictureManager;
        private readonly IMediaService _mediaService;
        private readonly IQuestionnaireManager _questionnaireManager;

        /// <summary>
        /// Read from the "UploadPictures" application setting on every view load (default false)
        /// and exposed through AllowPictureUpload.
        /// </summary>
        private bool _uploadPictures;
        /// <summary>
        /// Questionnaires resolved from the view's IRQuestionnaireIDs; used to seed the chooser
        /// dialog and to turn chosen ids into names, and set to null on unload.
        /// </summary>
        private List<Questionnaire> _irQuestionnaires;
        /// <summary>
        /// Picture results of the current visit, passed to GetPictureSets; reset to an empty list
        /// on view load and replaced only when a visit is found.
        /// </summary>
        private IEnumerable<PictureResultInfo> _resultInfos;



        #region Initialization


        public IRPicturesPresenter(IPictureManager pictureManager, 
            IQuestionnaireManager questionnaireManager, 
            IMediaService mediaService)
        {
            this._pictureManager = pictureManager;
            this._questionnaireManager = questionnaireManager;
            this._mediaService = mediaService;
        }



        /// <summary>
        /// Save confirmation is turned off; SaveDataAsync returns true without storing anything,
        /// since pictures are stored as they are taken.
        /// </summary>
        public override void ConfigureView()
        {
            base.View.Title = Fenrovo.Taltedex.Presenters.Properties.Resources.IRPictures_Title;
            base.View.NeedsSavingConfirmation = false;
        }

        /// <summary>
        /// Depends on _resultInfos having been set by OnBeginLoadListDataAsync, which runs before
        /// the items are provided.
        /// </summary>
        protected override BusinessObjectCollection<IRPictureInfoRowItem> ProvideListItems()
        {
            return CreateBusinessObjectCollection(
                this._pictureManager.GetPictureSets(base.View.PictureContextInfo, _resultInfos),
                x => new IRPictureInfoRowItem(x));
        }

        public override void RebindData()
        {
            base.RebindData();
        }

        /// <summary>
        /// The row count is ignored; the footer shows the context counters instead, so
        /// CurrentCounter 3 and MaxCounter 5 fill the resource's two placeholders with 3 and 5.
        /// </summary>
        protected override string FormatFooter(long count)
        {
            return string.Format(
                Fenrovo.Taltedex.Presenters.Properties.Resources.Pictures_TotalTaken,
                base.View.PictureContextInfo.CurrentCounter,
                base.View.PictureContextInfo.MaxCounter);
        }



        protected override Task OnEndLoadListDataAsync()
        {
            // Pending rows are only marked when taking pictures is allowed; otherwise no row is
            // made pending here.
            if (base.View.PictureContextInfo.AllowTakePicture)
            {
                this.UpdatePendingItem();
            }
            return base.OnEndLoadListDataAsync();
        }

        /// <summary>
        /// Runs before list loading, so the questionnaires and the empty result list exist before
        /// any row or command uses them.
        /// </summary>
        protected override Task OnBeginLoadViewDataAsync()
        {
            this._uploadPictures = ApplicationContext.Current.GetSetting<bool>("UploadPictures", false);
            this._resultInfos = new List<PictureResultInfo>();
            this._irQuestionnaires = new List<Questionnaire>();

            if (!base.View.IRQuestionnaireIDs.IsNullOrEmpty())
                this._irQuestionnaires.AddRange(base.View.IRQuestionnaireIDs.Select(qId => Questionnaire.GetByID(qId)));

            return base.OnBeginLoadViewDataAsync();
        }

        protected override Task OnBeginLoadListDataAsync()
        {
            // Prefers the active visit. Otherwise it looks up the customer's visit on the employee
            // day matching the context date, when such a day and visit exist.
            int? visitId = ApplicationContext.Current.CurrentVisit?.ID;
            if (visitId == null)
            {
                // Only the date is filtered, and the first matching employee day is used.
                var employeeDay = EmployeeDay.GetByFilter(
                    EmployeeDay.PropertyEquals(nameof(EmployeeDay.Date), base.View.PictureContextInfo.Date)).FirstOrDefault();
                if (employeeDay != null)
                    visitId = Visit.GetCustomerVisit(base.View.PictureContextInfo.Customer.ID, employeeDay.ID)?.ID;
            }

            // With no visit found, _resultInfos keeps its earlier value: the empty list from view
            // load or the results of a previous list load.
            if (visitId != null)
                this._resultInfos = PictureResultInfo.GetVisitPictureResults(visitId.Value);

            return base.OnBeginLoadListDataAsync();
        }

        /// <summary>
        /// Reports changes whenever a visit is active, a picture context exists and pictures may be
        /// taken; the rows themselves are not inspected.
        /// </summary>
        public override bool IsDataChanged()
        {
            if ((null == ApplicationContext.Current.CurrentVisit) ||
                (null == base.View.PictureContextInfo))
            {
                return false;
            }

            if (!base.View.PictureContextInfo.AllowTakePicture)
            {
                return false;
            }

            return true;
        }

        public override async Task<bool> SaveDataAsync()
        {
            return true;
        }

        /// <summary>
        /// After unload _irQuestionnaires is null, so the commands that build questionnaire names
        /// need a new view load before they run again.
        /// </summary>
        protected override void OnUnloadData()
        {
            base.OnUnloadData();

            if (null != this._irQuestionnaires)
            {
                this._irQuestionnaires.Clear();
                this._irQuestionnaires = null;
            }
        }

        #endregion



        #region Properties


        /// <summary>
        /// Each read creates a new command that forwards its row to the matching async method; the
        /// same pattern holds for the three commands below.
        /// </summary>
        public RelayCommand<IRPictureInfoRowItem> DeletePictureCommand
        {
            get
            {
                return new RelayCommand<IRPictureInfoRowItem>(
                    async (item) => await this.DeletePictureAsync(item));
            }
        }
        
        public RelayCommand<IRPictureInfoRowItem> UploadPictureCommand
        {
            get
            {
                return new RelayCommand<IRPictureInfoRowItem>(
                    async (item) => await this.UploadPictureAsync(item));
            }
        }


        public RelayCommand<IRPictureInfoRowItem> SendImageCommand
        {
            get
            {
                return new RelayCommand<IRPictureInfoRowItem>(
                    async (item) => await this.SendImageAsync(item));
            }
        }

        public RelayCommand<IRPictureInfoRowItem> ProvideJsonCommand
        {
            get
            {
                return new RelayCommand<IRPictureInfoRowItem>(
                    async (item) => await this.ProvideJsonAsync(item));
            }
        }
        #endregion



        #region IRPicture Handling

        public bool AllowPictureUpload
        {
            get { return this._uploadPictures; }
        }


        /// <summary>
        /// Makes the first row that is neither synchronized nor has a file the only pending row and
        /// clears the flag on every other row. With rows A synchronized, B unsynchronized with a
        /// file, and C and D unsynchronized without files, only C becomes pending. If no row
        /// qualifies, pendingItem is null and all flags end up false.
        /// </summary>
        private void UpdatePendingItem()
        {
            var pendingItem = base.Items
                .Where(x => !x.BusinessObject.IsSynchronized)
                .FirstOrDefault(x => !x.BusinessObject.IsFileAvailable);

            foreach (var item in base.Items)
            {
                item.InPending = Object.Equals(item, pendingItem);
            }
        }

        /// <summary>
        /// Returns the view's preselected questionnaire ids without a dialog when there are any.
        /// Otherwise it shows the chooser seeded with _irQuestionnaires and returns the chosen ids
        /// on OK. Cancel or a null selection yields an empty list, which every caller treats as a
        /// reason to stop.
        /// </summary>
        private async Task<List<int>> ProvideIRQuestionnairesAsync()
        {
            if (!base.View.SelectedQuestionnaireIDs.IsNullOrEmpty())
                return base.View.SelectedQuestionnaireIDs.ToList();

            var questionnaireIds = new List<int>();

            using (var chooseView = base.GetView<Fenrovo.Taltedex.Presenters.Questionnaires.IChooseQuestionnairesView>())
            {
                (chooseView.Presenter as Fenrovo.Taltedex.Presenters.Questionnaires.ChooseQuestionnairesPresenter)
                    .SetQuestionnaires(_irQuestionnaires);

                if (ViewResult.OK == await base.View.DisplayPresentationViewAsync(
                    chooseView,
                    (PredefinedButtons.OK | PredefinedButtons.Cancel),
                    PresentationMode.Normal))
                {
                    var questionnaires =
                        (chooseView.Presenter as Fenrovo.Taltedex.Presenters.Questionnaires.ChooseQuestionnairesPresenter)
                        ?.SelectedQuestionnaires;
                    if (null != questionnaires)
                    {
                        questionnaireIds = questionnaires.Select(q => q.ID).ToList();
                    }
                }
            }

            return questionnaireIds;
        }

        private Task ProvideIRJsonAsync(IRPictureInfoRowItem pictureItem)
        {
            return Task.CompletedTask;
        }

        /// <summary>
        /// A null media file means nothing was captured or picked, so only a log line is written.
        /// Otherwise the file is stored as a new picture, defined on the row's set with the
        /// questionnaire names, and then linked to questionnaires and given the Normal result.
        /// Pending and the footer are recomputed from the updated set, and the details open with
        /// their info shown.
        /// </summary>
        private async Task SavePictureAsync(IRPictureInfoRowItem pictureItem, MediaFile mediaFile, string questionnaireNames)
        {
            if (null != mediaFile)
            {
                this.Log.Info("Picture was saved at {0}", mediaFile.Path);

                pictureItem.BusinessObject.DefinePicture(
                    this._pictureManager.SavePicture(PictureInfo.CreatePictureInfo(1),
                                                     mediaFile,
                                                     base.View.PictureContextInfo,
                                                     pictureItem.Number),
                    questionnaireNames);
                
                this._pictureManager.SetPictureSetQuestionnaireLinks(pictureItem.BusinessObject, base.View.PictureContextInfo);
                this._pictureManager.SetPictureSetResult(pictureItem.BusinessObject, base.View.PictureContextInfo, PictureResult.Normal);
                this.UpdatePendingItem();
                base.UpdateFooter();

                await this.ShowPictureDetails(pictureItem, autoDisplayInfo: true);
            }
            else
            {
                this.Log.Info("No picture was made");
            }
        }

        /// <summary>
        /// Only single-picture rows open the edit view; for other rows this does nothing. An edit
        /// view result of Yes replaces the picture with the edited info and refetches the row.
        /// </summary>
        private async Task ShowPictureDetails(IRPictureInfoRowItem pictureItem, bool autoDisplayInfo)
        {
            if (pictureItem.IsSinglePicture)
            {
                using (var editPictureView = base.GetView<IEditIRPictureView>())
                {
                    editPictureView.PictureContextInfo = base.View.PictureContextInfo;
                    editPictureView.PictureItem = pictureItem;
                    editPictureView.AutoDisplayInfo = autoDisplayInfo;

                    await base.View.DisplayPresentationViewAsync(editPictureView);

                    if (editPictureView.SavingResult == ViewResult.Yes)
                    {
                        pictureItem.BusinessObject.ReplacePicture(editPictureView.PictureItem.SinglePictureInfo);
                        pictureItem.Refetch();
                    }
                }
            }
        }

        /// <summary>
        /// Highlights a row when one of its pictures carries all the selected questionnaire ids in
        /// its name, taken from FileName or else from the thumbnail's file name. With selected ids
        /// {4, 7}, a name yielding {4, 7, 9} intersects to {4, 7} and matches, while one yielding
        /// only {4} does not.
        /// </summary>
        public bool ShouldHighlightPictureItem(IRPictureInfoRowItem pictureItem)
        {
            if (pictureItem.BusinessObject.PictureSet.IsNullOrEmpty())
                return false;
            if (base.View.SelectedQuestionnaireIDs.IsNullOrEmpty())
                return false;

            return pictureItem.BusinessObject.PictureSet
                .Any(p => (((null != p.FileName) || (null != p.ThumbnailPath)) && 
                            base.View.PictureContextInfo.ExtractQuestionnaireIds(p.FileName ?? Path.GetFileName(p.ThumbnailPath)).Intersect(base.View.SelectedQuestionnaireIDs).EqualsSet(base.View.SelectedQuestionnaireIDs)));
        }

        #endregion



        #region Commands

        /// <summary>
        /// A pending row with picture taking allowed starts the capture flow; any other row only
        /// opens its details, and only when its single picture has a file.
        /// </summary>
        public async Task HandlePictureAsync(IRPictureInfoRowItem pictureItem)
        {
            if (pictureItem.IsUnavailable)
                return;

            if (pictureItem.InPending && base.View.PictureContextInfo.AllowTakePicture)
            {
                var questionnaireIds = await this.ProvideIRQuestionnairesAsync();
                if (0 == questionnaireIds.Count)
                    return;

                // The chosen ids go into the context before GetStorageOptions, which receives that
                // same context.
                base.View.PictureContextInfo.UpdateQuestionnaireList(questionnaireIds);

                try
                {
                    var takePicOptions = this._pictureManager.GetStorageOptions(pictureItem.Number, base.View.PictureContextInfo);

                    var mediaFile = await this._mediaService.TakePhotoAsync(takePicOptions);

                    // Names come only from _irQuestionnaires entries whose id was chosen. With
                    // chosen ids {2, 5} and questionnaires 2 "A" and 5 "B", the string is "A, B";
                    // chosen ids not in the list add no name.
                    await this.SavePictureAsync(
                        pictureItem, 
                        mediaFile,
                        string.Join(", ", this._irQuestionnaires.Where(q => questionnaireIds.Contains(q.ID)).Select(q => q.Name)));
                }
                catch (MediaPermissionException)
                {
                    // Only a missing camera permission is caught here; other exceptions propagate
                    // to the caller.
                    await base.View.ShowErrorAsync("Cannot get camera permission");
                }
            }
            else if (pictureItem.SinglePictureInfo.IsFileAvailable)
            {
                await this.ShowPictureDetails(pictureItem, autoDisplayInfo: false);
            }
        }

        /// <summary>
        /// Unlike HandlePictureAsync, no camera is used: the set is defined with a null picture and
        /// the chosen questionnaire names, then pending, the footer and the details are updated.
        /// </summary>
        public async Task HandlePictureSetAsync(IRPictureInfoRowItem pictureItem)
        {
            if (pictureItem.IsUnavailable)
                return;

            if (pictureItem.InPending && base.View.PictureContextInfo.AllowTakePicture)
            {
                var questionnaireIds = await this.ProvideIRQuestionnairesAsync();
                if (0 == questionnaireIds.Count)
                    return;

                base.View.PictureContextInfo.UpdateQuestionnaireList(questionnaireIds);

                pictureItem.BusinessObject.DefinePictureSet(null,
                    string.Join(", ", this._irQuestionnaires.Where(q => questionnaireIds.Contains(q.ID)).Select(q => q.Name)));
                this.UpdatePendingItem();
                base.UpdateFooter();

                await this.ShowPictureDetails(pictureItem, autoDisplayInfo: true);
            }
            else if (pictureItem.BusinessObject.IsFileAvailable)
            {
                await this.ShowPictureDetails(pictureItem, autoDisplayInfo: false);
            }
        }

        /// <summary>
        /// After confirmation the set is deleted and the whole list is reloaded, which also
        /// recomputes the pending row in OnEndLoadListDataAsync.
        /// </summary>
        public async Task DeletePictureAsync(IRPictureInfoRowItem pictureItem)
        {
            var result = await View.ShowYesNoQuestionAsync(Fenrovo.Taltedex.Presenters.Properties.Resources.Pictures_DeletePictureConfirmation);

            if (result == ViewResult.Yes)
            {
                this._pictureManager.DeletePictureSet(pictureItem.BusinessObject, base.View.PictureContextInfo);
                await base.LoadListDataAsync();
            }
        }

        /// <summary>
        /// Works only for sets with the Normal result and only when picture taking is allowed. A
        /// pending row gets a new uploaded picture through the same questionnaire and save steps as
        /// the camera flow. Any other row has its existing single picture replaced, with storage
        /// options built from that picture's file name.
        /// </summary>
        public async Task UploadPictureAsync(IRPictureInfoRowItem pictureItem)
        {
            if (pictureItem.IsUnavailable)
                return;
            if (pictureItem.BusinessObject.Result != PictureResult.Normal)
                return;

            if (base.View.PictureContextInfo.AllowTakePicture)
            {
                try
                {
                    if (pictureItem.InPending)
                    {
                        var questionnaireIds = await this.ProvideIRQuestionnairesAsync();
                        if (0 == questionnaireIds.Count)
                            return;

                        base.View.PictureContextInfo.UpdateQuestionnaireList(questionnaireIds);

                        var pictureSetOptions = this._pictureManager.GetStorageOptions(pictureItem.Number, base.View.PictureContextInfo);

                        var mediaFile = await this._mediaService.UploadPhotoAsync(pictureSetOptions);

                        await this.SavePictureAsync(
                            pictureItem,
                            mediaFile,
                            string.Join(", ", this._irQuestionnaires.Where(q => questionnaireIds.Contains(q.ID)).Select(q => q.Name)));
                    }
                    else
                    {
                        var singlePictureOptions = this._pictureManager.GetStorageOptions(pictureItem.SinglePictureInfo.FileName, base.View.PictureContextInfo);
                        var mediaFile = await this._mediaService.UploadPhotoAsync(singlePictureOptions);

                        if (null != mediaFile)
                        {
                            this.Log.Info("Picture was saved at {0}", mediaFile.Path);

                            // This branch only replaces the picture and shows details;
                            // questionnaire links, result, pending flags and footer are left as
                            // they were.
                            pictureItem.BusinessObject.ReplacePicture(
                                this._pictureManager.SavePicture(pictureItem.SinglePictureInfo,
                                                                 mediaFile,
                                                                 base.View.PictureContextInfo,
                                                                 pictureItem.Number));

                            await this.ShowPictureDetails(pictureItem, autoDisplayInfo: true);
                        }
                        else
                        {
                            this.Log.Info("No picture was uploaded");
                        }
                    }
                }
                catch (MediaPermissionException)
                {
                    await base.View.ShowErrorAsync("Cannot get camera permission");
                }
            }
        }

        /// <summary>
        /// Moves a Normal set to Sent and reloads the list so the row shows its new result.
        /// </summary>
        public async Task SendImageAsync(IRPictureInfoRowItem pictureItem)
        {
            if (pictureItem.IsUnavailable)
                return;
            if (pictureItem.BusinessObject.Result != PictureResult.Normal)
                return;

            this._pictureManager.SetPictureSetResult(pictureItem.BusinessObject, base.View.PictureContextInfo, PictureResult.Sent);

            await base.LoadListDataAsync();
        }

        /// <summary>
        /// Acts only on Sent sets, the state SendImageAsync produces.
        /// </summary>
        public async Task ProvideJsonAsync(IRPictureInfoRowItem pictureItem)
        {
            if (pictureItem.IsUnavailable)
                return;
            if (pictureItem.BusinessObject.Result != PictureResult.Sent)
                return;

            await this.ProvideIRJsonAsync(pictureItem);
        }


        #endregion
    }
}
