/*
 * Drives a questionnaire screen that shows several questionnaire results side by side as one tree
 * of group packs, with a question pack for each set of questions sharing a matching code. On load
 * it walks every answer class on a worker thread, then builds one QuestionnaireOperation per
 * result and the root pack rows. It then restores the tab path the view remembers. Navigation
 * methods set the three Selected* properties and push filtered lists to the view. Answers,
 * deletions and photos go to the operation that owns the row's questionnaire ID, and a delete
 * first checks a mask and shows a warning instead of deleting when the mask is not None.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Fenrovo.CompactFramework.ComponentModel;
using Fenrovo.CompactFramework.ComponentModel.Commands;
using Fenrovo.CompactFramework.Collections;
using Fenrovo.CompactFramework.Logging;
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.CompactFramework.Utils;
using Fenrovo.Taltedex.Business.Common;
using Fenrovo.Taltedex.Business.Interfaces;
using Fenrovo.Taltedex.Business.Model;
using Fenrovo.Taltedex.Business.Model.Activities;
using Fenrovo.Taltedex.Business.Model.Customers;
using Fenrovo.Taltedex.Business.Model.Pictures;
using Fenrovo.Taltedex.Business.Model.Questionnaires;
using Fenrovo.Taltedex.Business.Services;
using Fenrovo.Taltedex.Presenters.Activities;
using Fenrovo.Taltedex.Presenters.Customers;
using Fenrovo.Taltedex.Presenters.Pictures;
using Fenrovo.Taltedex.Presenters.Properties;
using Fenrovo.CompactFramework.Utils.Extensions;
using Fenrovo.CompactFramework.BusinessObjects;
using Fenrovo.CompactFramework.Scanning;

namespace Fenrovo.Taltedex.Presenters.Questionnaires
{
    /// <summary>
    /// Implements IQuestionOperation because PrepareOperations and InternalLoadQuestions pass this
    /// presenter to every QuestionnaireOperation and QuestionPackRowItem they create. Those objects
    /// call back through it to scan barcodes and validate responses.
    /// </summary>
    public class QuestionnairePackPresenter : ViewPresenter<IQuestionnairePackView>, IQuestionOperation
    {
        /// <summary>
        /// Services injected once by the constructor and never replaced; every operation built in
        /// PrepareOperations receives the same questionnaire and picture managers.
        /// </summary>
        protected readonly IQuestionnaireManager _questionnaireManager;
        protected readonly IConfigurationService _configurationService;
        protected readonly IPictureManager _pictureManager;
        protected readonly IBarcodeService _barcodeService;

        /// <summary>
        /// Serialises the worker-thread question loads in ShowTabQuestionPacks and
        /// ShowListQuestionPacks so that two calls to InternalLoadQuestions never run at the same
        /// time on this presenter.
        /// </summary>
        protected object _lockLoadDataDB = new object();
        /// <summary>
        /// Created on first read of ActionGoBack and reused after that, so the view always binds to
        /// the same command instance.
        /// </summary>
        protected RelayCommand _actionGoBack;

        /// <summary>
        /// Set by PrepareOperations. It is true only when all results share one visit, that visit
        /// is the current one, and at least one IR picture is counted for it.
        /// </summary>
        private bool _hasIRPhotoTaken;
        /// <summary>
        /// The visit shared by every loaded result. It is null before the first load, when the list
        /// is empty, or when results come from different visits. CanTakeIRPhoto requires a value.
        /// </summary>
        private int? _visitID;

        /// <summary>
        /// Computed once per load in OnLoadDataAsync and true when any result's questionnaire needs
        /// its shelf count recomputed. It gates every UpdateNoOfShelfQuestionnaires call after
        /// saves and deletes.
        /// </summary>
        private bool _needComputeNoOfShells;

        /// <summary>
        /// One operation per entry of QuestionnaireResultsList, in the same order, replaced as a
        /// whole by PrepareOperations. It is null until the first load completes, so
        /// ValidateDataAsync, HasIRPhotosTaken and GetOperationQuestionnaire all depend on
        /// OnLoadDataAsync having run.
        /// </summary>
        private List<QuestionnaireOperation> _operationQuestionnairesList;


        // Constructor

        public QuestionnairePackPresenter(IConfigurationService configurationService, IQuestionnaireManager questionnaireManager, IPictureManager pictureManager, IBarcodeService barcodeService)
        {
            _configurationService = configurationService;
            _questionnaireManager = questionnaireManager;
            _pictureManager = pictureManager;
            _barcodeService = barcodeService;
        }


        // Properties

        public QuestionnaireGroupPackRowItem SelectedTabGroupPack { get; private set; }

        /// <summary>
        /// SelectedTabGroupPack is the pack whose children are shown as tabs, with null meaning the
        /// root level. SelectedGroupPack is the pack chosen among those tabs. Both are reset by
        /// ShowTabSubGroupPacks and ShowTabQuestionPacks.
        /// </summary>
        public QuestionnaireGroupPackRowItem SelectedGroupPack { get; private set; }

        /// <summary>
        /// Set only by OnTabPageSelected(QuestionPackRowItem), and cleared each time the tabs are
        /// rebuilt or another group tab is chosen.
        /// </summary>
        public QuestionPackRowItem SelectedQuestionPack { get; private set; }

        /// <summary>
        /// Top level of the pack tree, assigned by PrepareOperations at the end of each rebuild. It
        /// is null before the first load, which OnLoadDataAsync and TakeIRPhotos check before
        /// showing tabs.
        /// </summary>
        public IList<QuestionnaireGroupPackRowItem> RootGroupPackRowItems { get; private set; }


        // ViewPresenter

        /// <inheritdoc />
        public override void ConfigureView()
        {
            // Turns off the save-confirmation prompt for this view. IsDataChanged always returns
            // true, so this keeps the prompt from appearing on every exit.
            View.NeedsSavingConfirmation = false;
        }

        /// <inheritdoc />
        protected override Task OnBeginLoadViewDataAsync()
        {
            // First() throws when the list is empty, so the view must supply at least one result
            // before loading. The answer-class customer context comes from the first result, and
            // the flag passed is true except in history mode.
            AnswerClass.SetContextCustomerID(View.QuestionnaireResultsList.First().CustomerID, !View.History);

            // These are set on the QuestionRowItem type rather than on an instance, so they apply
            // to every question row shown until they are set again.
            QuestionRowItem.IsReadOnly = View.ReadOnly;
            QuestionRowItem.HasLabelQuestionnaireName = true;
            View.Title = View.QuestionnaireResultsList.FirstOrDefault()?.Questionnaire.CategoryName;
            // The subtitle prefers the selected customer's name. Otherwise it uses the first
            // result's customer info, and stays null when that info is missing.
            if (View.SelectedCustomer != null)
            {
                View.Subtitle = View.SelectedCustomer.Name;
            }
            else
            {
                View.Subtitle = View.QuestionnaireResultsList[0].CustomerInfo?.Name;
            }

            return base.OnBeginLoadViewDataAsync();
        }

        /// <inheritdoc />
        protected override async Task OnLoadDataAsync()
        {
            // Must be computed before any save or delete runs, because all of them read it to
            // decide whether shelf counts need updating.
            _needComputeNoOfShells = View.QuestionnaireResultsList.Any(p => _questionnaireManager.IsNeededComputeNoOfShells(p.Questionnaire));
            // The awaits run one after the other, so the answer classes are walked before any
            // operation is built. PrepareOperations also rebuilds RootGroupPackRowItems, which the
            // next step reads.
            await Task.Run(PrepareCaches);
            await Task.Run(PrepareOperations);

            // Resolves the remembered matching-code path against the new tree. A missing path or
            // any unresolved step yields null, which shows the root level.
            QuestionnaireGroupPackRowItem root = LoadGroupPackPathFromRoot(View.TabGroupPackPathFromRoot);

            if (RootGroupPackRowItems != null)
            {
                // A restored leaf pack shows its question packs as tabs. Anything else, including
                // null, shows sub-pack tabs and preselects the remembered group pack.
                if (root != null && root.IsLeafGroup())
                {
                    await ShowTabQuestionPacks(root, View.SelectedQuestionPackOnTab);
                }
                else
                {
                    await ShowTabSubGroupPacks(root, View.SelectedGroupPackOnTab);
                }
            }
        }

        /// <inheritdoc />
        protected override void OnUnloadData()
        {
            base.OnUnloadData();
        }

        /// <inheritdoc />
        public override void RebindData()
        {
            // Starts the async rebind and returns at once through Forget, so the view may still be
            // refilling after RebindData returns.
            RebindDataAsync().Forget();
        }

        private async Task RebindDataAsync()
        {
            // Two modes. When the tabs show a leaf pack's question packs, those tabs are rebuilt
            // and checked questions are restored. Otherwise the group tabs are rebuilt and checked
            // items inside the chosen pack are restored.
            if (SelectedTabGroupPack != null && SelectedTabGroupPack.IsLeafGroup())
            {
                Log.Debug($"RebindDataAsync Questions [{SelectedQuestionPack?.MatchingCode}]");

                // The matching code is read as an argument before ShowTabQuestionPacks clears
                // SelectedQuestionPack, so the view can reselect the same tab.
                await ShowTabQuestionPacks(SelectedTabGroupPack, SelectedQuestionPack?.MatchingCode);

                // The null-conditional yields a null list when no question pack is selected, and
                // IsNullOrEmpty then skips the restore.
                List<QuestionRowItem> questionRowItems = SelectedQuestionPack?.Questions.Where(p => p.Selected).ToList();

                if (!questionRowItems.IsNullOrEmpty())
                {
                    View.SetSelectedQuestions(questionRowItems);
                }
            }
            else
            {
                Log.Debug($"RebindDataAsync [{SelectedGroupPack?.MatchingCode}]");

                // As above, the group matching code is evaluated before ShowTabSubGroupPacks
                // resets SelectedGroupPack to null.
                await ShowTabSubGroupPacks(SelectedTabGroupPack, SelectedGroupPack?.MatchingCode);

                if (SelectedGroupPack != null)
                {
                    if (SelectedGroupPack.IsLeafGroup())
                    {
                        Log.Debug($"RebindDataAsync Pack Questions [{SelectedQuestionPack?.MatchingCode}]");
                        // A leaf pack restores the multi-selection of its question packs flagged
                        // Selected; a pack whose questions are not loaded yields null and restores
                        // nothing.
                        List<QuestionPackRowItem> selectedQuestionnairePackRowItems =
                            SelectedGroupPack.Questions?.Where(p => p.Selected).ToList();
                        if (!selectedQuestionnairePackRowItems.IsNullOrEmpty())
                        {
                            View.SetSelectedPackQuestions(selectedQuestionnairePackRowItems);
                        }
                    }
                    else
                    {
                        Log.Debug($"RebindDataAsync Pack Group [{SelectedQuestionPack?.MatchingCode}]");

                        // A non-leaf pack restores the sub-packs flagged Selected in the same way.
                        List<QuestionnaireGroupPackRowItem> selectedQuestionnaireGroupPackRowItems =
                            SelectedGroupPack.GetSubQuestionnairePackGroupRowItem()
                                ?.Where(p => p.Selected).ToList();
                        if (!selectedQuestionnaireGroupPackRowItems.IsNullOrEmpty())
                        {
                            View.SetSelectedPackGroups(selectedQuestionnaireGroupPackRowItems);
                        }
                    }
                }
            }
        }

        /// <inheritdoc />
        public override bool IsDataChanged()
        {
            // NOTE: perpetually tell framework that the data has changed, in order to make action buttons always visible
            return true;
        }

        /// <inheritdoc />
        public override async Task<ValidationResult> ValidateDataAsync()
        {
            // The base result is checked first, and the same object is changed and returned. The
            // extra checks run only while it is still valid and the view is editable.
            ValidationResult baseResult = await base.ValidateDataAsync();

            // No saving validation If is readOnly
            if (baseResult.IsValid && !View.ReadOnly)
            {
                // Validate mandatory groups
                if (_operationQuestionnairesList.Exists(p => !p.RootGroupRowItem.HasCompletedMandatoryGroup()))
                {
                    // Fails when any questionnaire's root group has not completed a mandatory
                    // group; the first failing check sets the message.
                    baseResult.Message = Resources.Questionnaires_MandatoryGroupWarning;

                    baseResult.IsValid = false;
                }
            }

            // No saving validation If is readOnly
            if (baseResult.IsValid && !View.ReadOnly && IsAvailableTakePhotoFeature())
            {
                // Validate mandatory TakePhoto
                if (_operationQuestionnairesList.Exists(p => p.RootGroupRowItem.IsRequieredTakePhoto()))
                {
                    // Reached only when the mandatory-group check passed and the photo feature is
                    // available (a selected customer with a positive ID and permission). It fails
                    // when any root group still requires a photo.
                    baseResult.Message = Resources.Questionnaires_RequireAllGroupTakePhoto;
                    baseResult.IsValid = false;
                }
            }

            // The returned object is the one produced by the base validation, possibly with
            // IsValid cleared and Message replaced.
            return baseResult;
        }

        /// <summary>
        /// Resets all three selections, then fills the view from one level of the tree. A null
        /// parent shows the root packs as tabs, a leaf parent lists its question packs, and any
        /// other parent shows its sub-packs as tabs. matchingCode picks the tab to preselect; the
        /// leaf branch ignores it.
        /// </summary>
        public async Task ShowTabSubGroupPacks(QuestionnaireGroupPackRowItem parentPackRowItem, string matchingCode)
        {
            SelectedTabGroupPack = parentPackRowItem;
            SelectedGroupPack = null;
            SelectedQuestionPack = null;

            IList<QuestionnaireGroupPackRowItem> list = null;
            if (parentPackRowItem == null)
            {
                // In read-only mode packs without responses are dropped. For example, with three
                // root packs of which only one has answers, a single tab is shown.
                list = RootGroupPackRowItems;
                if (View.ReadOnly)
                {
                    list = list.Where(p => p.HasGroupPackResponses()).ToList();
                }

                View.SetDataTabGroups(list, matchingCode);
            }
            else
            {
                //  Go on Leaf Level
                if (SelectedTabGroupPack.IsLeafGroup())
                {
                    // A leaf has no sub-packs to tab through, so its question packs are shown as a
                    // list instead. SelectedTabGroupPack then points at the leaf, which later
                    // GoBack and RebindData calls rely on.
                    await ShowListQuestionPacks(parentPackRowItem);
                }
                else
                {
                    // The same read-only filtering as the root level applies to the sub-packs
                    // before they are shown as tabs.
                    list = parentPackRowItem.GetSubQuestionnairePackGroupRowItem();
                    if (View.ReadOnly)
                    {
                        list = list.Where(p => p.HasGroupPackResponses()).ToList();
                    }

                    View.SetDataTabGroups(list, matchingCode);
                }
            }
        }

        /// <summary>
        /// Tab Page Leaf GroupPack selection
        /// </summary>
        /// <param name="leafGroupPack"></param>
        /// <param name="selectedQuestionPack"></param>
        /// <returns></returns>
        public async Task ShowTabQuestionPacks(QuestionnaireGroupPackRowItem leafGroupPack, string selectedQuestionPack)
        {
            // Clears the selections before loading so that nothing from the previously shown level
            // stays selected while the new tabs are built.
            SelectedTabGroupPack = leafGroupPack;
            SelectedGroupPack = null;
            SelectedQuestionPack = null;

            //  get list and load questions
            if (leafGroupPack.Questions == null)
            {
                // Questions being null means the pack has not been loaded yet. The list is built
                // once on a worker thread under _lockLoadDataDB and cached on the pack.
                // InternalLoadQuestions returns null for a non-leaf pack, so such a pack would be
                // loaded again on each call.
                leafGroupPack.Questions = await Task.Run(() =>
                {
                    lock (_lockLoadDataDB)
                    {
                        return InternalLoadQuestions(leafGroupPack);
                    }
                });
            }

            // The view receives the cached list and preselects the question pack whose matching
            // code is given.
            View.SetDataTabQuestions(leafGroupPack.Questions, selectedQuestionPack);
        }

        /// <summary>
        /// Tab Page Leaf GroupPack selection
        /// </summary>
        /// <param name="groupPack"></param>
        public void OnTabPageSelected(QuestionnaireGroupPackRowItem groupPack)
        {
            // Choosing a group tab clears the question pack selection, because that selection
            // belonged to the previous tab.
            SelectedGroupPack = groupPack;
            SelectedQuestionPack = null;

            //  Validate mandatory group
            if (!View.ReadOnly && groupPack.IsLeafGroup() && groupPack.Questions != null)
            {
                //  0.2    DB validation
                ValidateResponses(groupPack);
            }
        }

        /// <summary>
        /// Tab Page select pack on leaf group
        /// </summary>
        /// <param name="questionPack"></param>
        public void OnTabPageSelected(QuestionPackRowItem questionPack)
        {
            // The question pack's leaf becomes the selected group pack, so the two selections
            // always describe the same leaf.
            SelectedGroupPack = questionPack.LeafGroup;
            SelectedQuestionPack = questionPack;
        }

        public void ShowListSubgroups(QuestionnaireGroupPackRowItem groupRowItem)
        {
            // A null group lists the root packs; otherwise the group's sub-packs are listed,
            // filtered like the tab views in read-only mode.
            IList<QuestionnaireGroupPackRowItem> list = (groupRowItem == null ?
                RootGroupPackRowItems :
                groupRowItem.GetSubQuestionnairePackGroupRowItem());

            if (View.ReadOnly)
            {
                list = list.Where(p => p.HasGroupPackResponses()).ToList();
            }

            //  load iamge
            foreach (var questionnaireGroupPackRowItem in list)
            {
                // For each group in each listed pack that has a thumbnail, the product thumbnail
                // path is resolved. HasThumbnail is taken to mean SourceType and SourceID both
                // have values, since .Value throws on a null nullable.
                foreach (var groupRowItem1 in questionnaireGroupPackRowItem.GroupRowItems)
                {
                    if (groupRowItem1.BusinessObject.HasThumbnail)
                    {
                        groupRowItem1.ImagePath = _pictureManager.GetThumbnailPath(
                          ThumbnailType.Product,
                          groupRowItem1.BusinessObject.SourceType.Value,
                          groupRowItem1.BusinessObject.SourceID.Value);
                    }
                }
            }

            // The view receives the parent, which is null for the root, along with the filtered
            // list.
            View.SetDataListSubgroups(groupRowItem, list);
        }

        /// <summary>
        /// Show all questions associated with a QuestionPack
        /// </summary>
        /// <param name="item"></param>
        public void ShowListQuestions(QuestionPackRowItem item)
        {
            // No lazy loading happens here; the questions are the ones the pack was built with in
            // InternalLoadQuestions.
            View.SetDataListQuestions(item, item.Questions);
        }

        /// <summary>
        /// Show all QuestionPacks associated with leaf GroupPack
        /// </summary>
        /// <param name="groupPack"></param>
        /// <returns></returns>
        public async Task ShowListQuestionPacks(QuestionnaireGroupPackRowItem groupPack)
        {
            //  get list and load questions
            if (groupPack.Questions == null)
            {
                // The same lazy load as ShowTabQuestionPacks, under the same lock, with the result
                // cached on the pack.
                groupPack.Questions = await Task.Run(() =>
                {
                    lock (_lockLoadDataDB)
                    {
                        return InternalLoadQuestions(groupPack);
                    }
                });
            }

            View.SetDataListQuestionPacks(groupPack, groupPack.Questions);
        }

        /// <summary>
        /// IR photos are allowed only when all results share one visit, the employee holds the IR
        /// picture permission, and at least one questionnaire carries the HasIRPictures flag.
        /// Before the first load _visitID is null, so this returns false.
        /// </summary>
        public bool CanTakeIRPhoto()
        {
            if (_visitID.HasValue)
            {
                if (_configurationService.Authorization.CanTakeIRPictures())
                {
                    return View.QuestionnaireResultsList.Any(p =>
                      p.Questionnaire.PropertiesMask.HasFlag(QuestionnaireProperties.HasIRPictures));
                }
            }
            return false;
        }

        // Action Handlers
        public RelayCommand ActionGoBack => _actionGoBack ?? (_actionGoBack = new RelayCommand(GoBack, CanGoBack));

        /// <summary>
        /// async void, so the command cannot await it and any exception is raised on the
        /// synchronization context. It goes one level up by showing the parent's tabs and
        /// preselecting the pack that was current.
        /// </summary>
        public async void GoBack()
        {
            if (SelectedTabGroupPack != null)
            {
                await ShowTabSubGroupPacks(SelectedTabGroupPack.Parent, SelectedTabGroupPack.MatchingCode);
            }
            else
            {
                // Reached only when already at the root; CanGoBack keeps the command disabled in
                // that case.
                await ShowTabSubGroupPacks(null, string.Empty);
            }
        }

        public bool CanGoBack()
        {
            return SelectedTabGroupPack != null;
        }

        /// <summary>
        /// True only for a single root pack that has no visible sub-packs, or exactly one sub-pack
        /// that is a leaf. For example, one root with one leaf child gives true, one root with two
        /// children gives false, and two roots give false. Read-only filtering applies before the
        /// count.
        /// </summary>
        public bool HasOneGroupNode()
        {
            bool hasOneGroupNode = false;
            if (RootGroupPackRowItems != null && RootGroupPackRowItems.Count == 1)
            {
                IList<QuestionnaireGroupPackRowItem> list = RootGroupPackRowItems[0].GetSubQuestionnairePackGroupRowItem();
                if (View.ReadOnly)
                {
                    list = list.Where(p => p.HasGroupPackResponses()).ToList();
                }

                if (list.Count == 0)
                {
                    hasOneGroupNode = true;
                }
                else if (list.Count == 1 && list[0].IsLeafGroup())
                {
                    hasOneGroupNode = true;
                }
            }

            return hasOneGroupNode;
        }

        /// <summary>
        /// A photo is required for the pack only when the feature is available, the view is
        /// editable, and at least one of its groups requires one.
        /// </summary>
        public bool IsRequirePhotoForGroup(QuestionnaireGroupPackRowItem rowItem)
        {
            return
                IsAvailableTakePhotoFeature() &&
                !View.ReadOnly &&
                rowItem.GroupRowItems.Any(p => p.IsRequieredTakePhoto());
        }

        /// <summary>
        /// After the permission check, the first result's customer ID must be present and not
        /// negative; otherwise the new-customer warning is shown. Only questionnaires with the
        /// HasIRPictures flag are passed to the IR pictures view, and the picture date is today.
        /// </summary>
        public async Task TakeIRPhotos()
        {
            if (CanTakeIRPhoto())
            {
                int? customerID =
                   View.QuestionnaireResultsList.FirstOrDefault()?.CustomerID;
                if (customerID == null || customerID < 0)
                {
                    await View.ShowWarningAsync(Resources.Customers_NewCustomerTakePicturesWarning);
                    return;
                }

                List<int> idsLn = View.QuestionnaireResultsList.Where(p => p.Questionnaire.PropertiesMask.HasFlag(QuestionnaireProperties.HasIRPictures))
                    .Select(p => p.QuestionnaireID).ToList();
                if (!idsLn.IsNullOrEmpty())
                {
                    // The selected customer's business object is used when there is one; otherwise
                    // the customer is fetched by the first result's ID.
                    Customer customer =
                      (View.SelectedCustomer == null ? null : View.SelectedCustomer.BusinessObject) ??
                      Customer.GetByID(customerID.Value);

                    using (IIRPicturesView picturesView = GetView<IIRPicturesView>())
                    {
                        picturesView.PictureContextInfo = new IRPictureContextInfo(
                          ApplicationContext.Current.CurrentEmployeeInfo,
                          customer,
                          System.DateTime.Today,
                          null)
                        {
                            AllowTakePicture = true
                        };

                        picturesView.IRQuestionnaireIDs = idsLn;

                        //  get Current group path
                        string[] matchingCodePath = SelectedTabGroupPack?.GetPathFromRoot().ToArray();

                        // The current tab path is captured as matching codes before the dialog
                        // opens. The tree is replaced afterwards, so the old row item references
                        // would no longer belong to it.
                        await View.DisplayPresentationViewAsync(picturesView);

                        // After the dialog closes, every operation and the whole pack tree are
                        // rebuilt, so anything the pictures view changed is reloaded. The cached
                        // question lists on the old packs are dropped with them.
                        await Task.Run(PrepareOperations);

                        QuestionnaireGroupPackRowItem groupPackRowItem = LoadGroupPackPathFromRoot(matchingCodePath);

                        if (RootGroupPackRowItems != null)
                        {
                            // Restores the captured path exactly as OnLoadDataAsync does, falling
                            // back to the root when a step no longer exists.
                            if (groupPackRowItem != null && groupPackRowItem.IsLeafGroup())
                            {
                                await ShowTabQuestionPacks(groupPackRowItem, View.SelectedQuestionPackOnTab);
                            }
                            else
                            {
                                await ShowTabSubGroupPacks(groupPackRowItem, View.SelectedGroupPackOnTab);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Asks each operation, so it needs the operations from a completed load; it is true when
        /// any one reports an IR photo.
        /// </summary>
        public bool HasIRPhotosTaken()
        {
            return _operationQuestionnairesList.Any(p => p.IRHasPhotoTaken);
        }

        /// <summary>
        /// Photos are tied to the result of the group's own questionnaire. A missing result or a
        /// negative customer ID shows the new-customer warning instead.
        /// </summary>
        public async Task TakeGroupPhotos(GroupRowItem group)
        {
            if (IsAvailableTakePhotoFeature())
            {
                QuestionnaireResult questionnaireResult =
                    View.QuestionnaireResultsList.FirstOrDefault(p => p.QuestionnaireID == @group.QuestionnaireID);

                if (questionnaireResult == null || questionnaireResult.CustomerID < 0)
                {
                    await View.ShowWarningAsync(Resources.Customers_NewCustomerTakePicturesWarning);
                    return;
                }

                QuestionnaireOperation operation = GetOperationQuestionnaire(group.QuestionnaireID);

                // PrepareTakePhoto returns the group result to attach pictures to. A null result
                // shows the warning used when photos cannot be taken before responses.
                GroupResult groupResult = operation.PrepareTakePhoto(group);
                if (groupResult != null && questionnaireResult != null)
                {
                    Customer customer =
                      (View.SelectedCustomer == null ? null : View.SelectedCustomer.BusinessObject) ??
                      Customer.GetByID(questionnaireResult.CustomerID);

                    using (IPicturesView picturesView = GetView<IPicturesView>())
                    {
                        // The picture context uses the result's date rather than today. In
                        // read-only mode the view is opened for viewing only, with
                        // AllowTakePicture false.
                        picturesView.PictureContextInfo = new GroupResultPictureContextInfo(
                                ApplicationContext.Current.CurrentEmployeeInfo,
                                customer,
                                questionnaireResult.ResultDate.Date,
                                groupResult,
                                group.BusinessObject,
                                group.QuestionnaireName)
                        {
                            AllowTakePicture = !View.ReadOnly
                        };

                        await View.DisplayPresentationViewAsync(picturesView);
                    }

                    // The photo step is finished and the pack's actions refreshed only for an
                    // editable view, after the pictures view has been closed and disposed.
                    if (!View.ReadOnly)
                    {
                        operation.FinishTakePhoto(group);

                        View.RefreshActions(SelectedGroupPack);
                    }
                }
                else
                {
                    await View.ShowWarningAsync(Resources.Questionnaires_CannotTakePhotoBeforeResponses);
                }
            }
        }

        public bool HasOneGroupTakenPhoto(QuestionnaireGroupPackRowItem groupPack)
        {
            // True as soon as any group in the pack has photos taken.
            return groupPack.GroupRowItems.Any(p => p.HasPhotosTaken());
        }

        public bool IsAvailableTakePhotoFeature()
        {
            // Requires a selected customer with a positive ID and the questionnaire-picture
            // permission. TakeGroupPhotos also checks the customer ID of the matching result.
            return
                View.SelectedCustomer != null &&
                View.SelectedCustomer.ID > 0 &&
                _configurationService.Authorization.CanTakeQuestionnairePictures();
        }

        public void LoadQuestionAnswer(QuestionRowItem question)
        {
            // The responses are read from the question's own group for this question.
            question.QuestionResults = question.Group.GetQuestionResponse(question.Question);
        }

        /// <summary>
        /// Returns false, saving nothing, when the response would cascade into deleting other
        /// answers that CanBeDeletedQuestion blocks. The warning is not awaited, so false is
        /// returned while the warning may still be showing. Otherwise the response is saved and
        /// true is returned.
        /// </summary>
        public bool SaveQuestionAnswer(QuestionRowItem question, string response, int responseIndex)
        {
            QuestionnaireOperation operation = GetOperationQuestionnaire(question.Group.QuestionnaireID);

            //  verific daca raspunsul este in cascade cu 'element principal'
            if (operation.IsResponseGenerateDelete(question, response, responseIndex))
            {
                QuestionDeleteMask deleteMask = operation.CanBeDeletedQuestion(question, false);
                if (deleteMask != QuestionDeleteMask.None)
                {
                    View.ShowWarningAsync(GetWarningMessage(deleteMask));
                    return false;
                }
            }

            operation.SaveQuestionResponse(question, response, responseIndex);

            // When the operation blocks change propagation, the save still happens but shelf
            // counts, dependent questions and the view refresh are all skipped.
            if (!operation.IsBlockChangedQuestionResponse)
            {
                // Shelf counts are updated only when some loaded questionnaire needs the recompute
                // and this operation's questionnaire is of IR shelf-space type.
                if (_needComputeNoOfShells && operation.Questionnaire.IsIRShelfSpace())
                {
                    _questionnaireManager.UpdateNoOfShelfQuestionnaires(ApplicationContext.Current.CurrentVisit,
                        question.Group.BusinessObject, question.ID);
                }

                // Dependent questions are re-evaluated only for questions that
                // InternalLoadQuestions marked as having dependents.
                if (question.HasDependentQuestions)
                {
                    operation.ChangedQuestionResponse(question);
                }
                View.Refresh();
            }

            return true;
        }

        public bool IsQuestionReadOnly(QuestionRowItem question)
        {
            // A read-only view makes every question read-only. Otherwise a question is locked only
            // when it was filled by IR and its group already has an IR photo.
            if (View.ReadOnly == true)
            {
                return true;
            }

            return question.Group.HasPhotoTakenIR && question.IsFilledByIR;
        }

        public async Task ShowGroupImage(GroupRowItem groupRowItem)
        {
            // The editor is opened without a picture context, on the group's picture info and
            // storage, and disposed when the dialog closes.
            using (IEditPictureView pictureView = GetView<IEditPictureView>())
            {
                pictureView.PictureContextInfo = null;
                pictureView.PictureItem = new PictureInfoRowItem(groupRowItem.BusinessObject.GetPictureInfo());
                pictureView.StorageOptions = groupRowItem.BusinessObject.GetPictureStorage();

                await View.DisplayPresentationViewAsync(pictureView);
            }
        }

        /// <summary>
        /// The &amp;&amp; short-circuits, so the delete runs only after a Yes. The result is true
        /// only when the user confirmed and the delete was not blocked.
        /// </summary>
        public async Task<bool> PerformActionDelete(QuestionnaireGroupPackRowItem item)
        {
            return
                await View.ShowYesNoQuestionAsync(Resources.Questionnaires_DeleteGroupConfirmation) ==
                ViewResult.Yes && await DeleteGroupsResponses(item);
        }

        public async Task<bool> PerformActionDelete(QuestionPackRowItem item)
        {
            return
                await View.ShowYesNoQuestionAsync(Resources.Questionnaires_DeleteQuestionConfirmation) ==
                ViewResult.Yes && await DeleteQuestionPacksResponses(new List<QuestionPackRowItem> { item });
        }

        public async Task<bool> PerformActionDelete(QuestionRowItem item)
        {
            return
                await View.ShowYesNoQuestionAsync(Resources.Questionnaires_DeleteQuestionConfirmation) ==
                ViewResult.Yes && await DeleteQuestionResponse(item);
        }

        /// <summary>
        /// The context variants pass the caller's list on. The delete methods trim that list to the
        /// items that could not be deleted.
        /// </summary>
        public async Task<bool> PerformContextActionDelete(IList<QuestionnaireGroupPackRowItem> items)
        {
            return
                await View.ShowYesNoQuestionAsync(Resources.Questionnaires_DeleteQuestionConfirmation) ==
                ViewResult.Yes && await DeleteGroupsResponses(items);
        }

        public async Task<bool> PerformContextActionDelete(IList<QuestionPackRowItem> items)
        {
            return
                await View.ShowYesNoQuestionAsync(Resources.Questionnaires_DeleteQuestionConfirmation) ==
                ViewResult.Yes && await DeleteQuestionPacksResponses(items);
        }

        public async Task<bool> PerformContextActionDelete(IList<QuestionRowItem> items)
        {
            return
                await View.ShowYesNoQuestionAsync(Resources.Questionnaires_DeleteQuestionConfirmation) ==
        ViewResult.Yes && await DeleteQuestionsResponses(items);
        }

        /// <summary>
        /// Handles each pack all or nothing. A first pass checks every group that has responses,
        /// and any non-None mask blocks the whole pack; masks from all blocked packs are combined
        /// for one warning. For example, three packs with one blocked leave the list holding that
        /// one pack and return true. Three blocked packs leave the list unchanged and return false,
        /// and an empty list also returns false.
        /// </summary>
        public async Task<bool> DeleteGroupsResponses(IList<QuestionnaireGroupPackRowItem> rowItems)
        {
            var notDeleted = new List<QuestionnaireGroupPackRowItem>();
            var deleteMask = GroupDeleteMask.None;
            foreach (var item in rowItems)
            {
                var canDeletePack = true;
                var anyGroupDeleted = false;
                foreach (var groupRowItem in item.GroupRowItems)
                {
                    if (groupRowItem != null && groupRowItem.HasGroupResponses())
                    {
                        var operation = GetOperationQuestionnaire(groupRowItem.BusinessObject.QuestionnaireID);
                        var groupDeleteMask = operation.CanBeDeletedGroup(groupRowItem);
                        if (groupDeleteMask != GroupDeleteMask.None)
                        {
                            deleteMask |= groupDeleteMask;
                            canDeletePack = false;
                            // The first blocking group is enough to skip the whole pack, so later
                            // groups are not checked.
                            break;
                        }
                    }
                }

                if (canDeletePack)
                {
                    // The second pass deletes only groups that still have responses, and updates
                    // shelf counts for IR shelf-space questionnaires.
                    foreach (var groupRowItem in item.GroupRowItems)
                    {
                        if (groupRowItem != null && groupRowItem.HasGroupResponses())
                        {
                            var operation = GetOperationQuestionnaire(groupRowItem.BusinessObject.QuestionnaireID);
                            operation.DeleteSubgroupsResponses(groupRowItem);
                            anyGroupDeleted = true;
                            if (_needComputeNoOfShells && operation.Questionnaire.IsIRShelfSpace())
                            {
                                _questionnaireManager.UpdateNoOfShelfQuestionnaires(
                                    ApplicationContext.Current.CurrentVisit, groupRowItem.BusinessObject);
                            }
                        }
                    }

                    if (anyGroupDeleted)
                    {
                        // The sub-pack cache is cleared only when something in this pack was
                        // actually deleted.
                        item.ClearSubgroupCache();
                    }
                }
                else
                {
                    notDeleted.Add(item);
                }
            }

            if (notDeleted.Count > 0)
            {
                // One warning covers every blocked pack; GetWarningMessage picks its text from the
                // combined mask by precedence.
                await View.ShowWarningAsync(GetWarningMessage(deleteMask));
            }

            if (notDeleted.Count < rowItems.Count)
            {
                // The caller's list is rewritten in place to hold only the packs that were not
                // deleted, and true reports that at least one was.
                rowItems.Clear();
                foreach (var questionnaireGroupPackRowItem in notDeleted)
                {
                    rowItems.Add(questionnaireGroupPackRowItem);
                }

                return true;
            }

            return false;
        }

        /// <summary>
        /// Single-pack form of the method above. Masks from every group with CountResponses above
        /// zero are combined without stopping early, and nothing is deleted unless the combined
        /// mask is None. The delete pass itself checks HasGroupResponses. Returns true exactly when
        /// nothing blocked.
        /// </summary>
        public async Task<bool> DeleteGroupsResponses(QuestionnaireGroupPackRowItem groupPackRowItem)
        {
            var deleteMaskNow = GroupDeleteMask.None;
            foreach (var groupRowItem in groupPackRowItem.GroupRowItems)
            {
                if (groupRowItem != null)
                {
                    var operation = GetOperationQuestionnaire(groupRowItem.BusinessObject.QuestionnaireID);
                    if (groupRowItem.CountResponses > 0)
                    {
                        deleteMaskNow |= operation.CanBeDeletedGroup(groupRowItem);
                    }
                }
            }

            if (deleteMaskNow == GroupDeleteMask.None)
            {
                var anyGroupDeleted = false;
                foreach (var groupRowItem in groupPackRowItem.GroupRowItems)
                {
                    if (groupRowItem != null && groupRowItem.HasGroupResponses())
                    {
                        var operation = GetOperationQuestionnaire(groupRowItem.BusinessObject.QuestionnaireID);
                        operation.DeleteSubgroupsResponses(groupRowItem);
                        anyGroupDeleted = true;
                        if (_needComputeNoOfShells && operation.Questionnaire.IsIRShelfSpace())
                        {
                            _questionnaireManager.UpdateNoOfShelfQuestionnaires(
                                ApplicationContext.Current.CurrentVisit, groupRowItem.BusinessObject);
                        }
                    }
                }

                if (anyGroupDeleted)
                {
                    groupPackRowItem.ClearSubgroupCache();
                }
            }

            if (deleteMaskNow != GroupDeleteMask.None)
            {
                await View.ShowWarningAsync(GetWarningMessage(deleteMaskNow));
            }

            return deleteMaskNow == GroupDeleteMask.None;
        }

        /// <summary>
        /// For each pack, every answered question is expanded by RebuildQuestionsDeleteList into
        /// the questions that must go with it, and each expansion is checked. A blocking check
        /// clears what was collected and stops that pack, so none of its questions are deleted.
        /// Otherwise the collected questions are deleted per questionnaire. A pack with no answered
        /// question deletes nothing but still counts as done.
        /// </summary>
        public async Task<bool> DeleteQuestionPacksResponses(IList<QuestionPackRowItem> rowItems)
        {
            var notDeleted = new List<QuestionPackRowItem>();
            var deleteMask = QuestionDeleteMask.None;
            foreach (var questionPackRowItem in rowItems)
            {
                var deleteMaskIsEqual = QuestionDeleteMask.None;
                var questionRowItemList = new List<QuestionRowItem>();
                foreach (var questionRowItem in questionPackRowItem.Questions)
                {
                    if (questionRowItem != null && questionRowItem.HasResponse())
                    {
                        var operation = GetOperationQuestionnaire(questionRowItem.Group.QuestionnaireID);
                        var collection = operation.RebuildQuestionsDeleteList(
                            new List<QuestionRowItem>
                            {
                                questionRowItem
                            });
                        deleteMaskIsEqual = operation.CanBeDeletedQuestions(collection);
                        if (deleteMaskIsEqual != QuestionDeleteMask.None)
                        {
                            // The mask of the blocking check is added to the combined mask, and
                            // the pack is listed as not deleted below.
                            deleteMask |= deleteMaskIsEqual;
                            questionRowItemList.Clear();
                            break;
                        }

                        questionRowItemList.AddRange(collection);
                    }
                }

                if (questionRowItemList.Count > 0)
                {
                    // Grouping by questionnaire ID sends each batch to its own operation. The
                    // deleted question IDs are passed on for the shelf count update.
                    foreach (var grouping in
                        questionRowItemList.GroupBy(p => p.Group.QuestionnaireID))
                    {
                        var operation = GetOperationQuestionnaire(grouping.Key);
                        var list = grouping.ToList();
                        var group = list.FirstOrDefault()?.Group.BusinessObject;
                        operation.DeleteQuestions(list);
                        if (_needComputeNoOfShells && group != null && operation.Questionnaire.IsIRShelfSpace())
                        {
                            _questionnaireManager.UpdateNoOfShelfQuestionnaires(
                                ApplicationContext.Current.CurrentVisit, group,
                                list.Select(p => p.BusinessObject.ID).ToList());
                        }
                    }
                }
                else if (deleteMaskIsEqual != QuestionDeleteMask.None)
                {
                    notDeleted.Add(questionPackRowItem);
                }
            }

            // The warning is shown only when at least one pack was blocked.
            if (notDeleted.Count > 0 && deleteMask != QuestionDeleteMask.None)
            {
                await View.ShowWarningAsync(GetWarningMessage(deleteMask));
            }

            // The list is trimmed in the same way as in DeleteGroupsResponses.
            if (notDeleted.Count < rowItems.Count)
            {
                rowItems.Clear();
                foreach (var questionPackRowItem in notDeleted)
                {
                    rowItems.Add(questionPackRowItem);
                }

                return true;
            }

            return false;
        }

        /// <summary>
        /// Works per questionnaire rather than per pack. For each operation it takes the first
        /// question in each pack that belongs to that questionnaire, expands and checks them as one
        /// batch, and deletes the batch only when it is not blocked. Returns true only when no
        /// questionnaire was blocked, and refreshes the view when anything was deleted.
        /// </summary>
        public async Task<bool> DeleteQuestionPacksResponsesOld(IList<QuestionPackRowItem> rowItems)
        {
            var deleteMask = QuestionDeleteMask.None;
            var needResfresh = false;
            foreach (var operation in _operationQuestionnairesList)
            {
                IList<QuestionRowItem> list = new List<QuestionRowItem>();
                foreach (var questionPackRowItem1 in rowItems)
                {
                    var questionRowItem = questionPackRowItem1.Questions.FirstOrDefault(p =>
                      p.Group.QuestionnaireID == operation.Questionnaire.ID);
                    if (questionRowItem != null)
                    {
                        list.Add(questionRowItem);
                    }
                }

                if (list.Count > 0)
                {
                    IList<QuestionRowItem> deleteQuestionRowItemList =
                      operation.RebuildQuestionsDeleteList(list);
                    var deleteMaskIsEqual = operation.CanBeDeletedQuestions(deleteQuestionRowItemList);
                    deleteMask |= deleteMaskIsEqual;
                    var group = deleteQuestionRowItemList.FirstOrDefault()?.Group.BusinessObject;
                    if (deleteMaskIsEqual == QuestionDeleteMask.None && group != null)
                    {
                        operation.DeleteQuestions(deleteQuestionRowItemList);
                        needResfresh = true;

                        if (_needComputeNoOfShells)
                        {
                            _questionnaireManager.UpdateNoOfShelfQuestionnaires(
                                ApplicationContext.Current.CurrentVisit, group,
                                deleteQuestionRowItemList.Select(p => p.BusinessObject.ID).ToList());
                        }
                    }
                }
            }

            if (deleteMask != QuestionDeleteMask.None)
            {
                await View.ShowWarningAsync(GetWarningMessage(deleteMask));
            }

            if (needResfresh)
            {
                View.Refresh();
            }

            return deleteMask == QuestionDeleteMask.None;
        }

        /// <summary>
        /// Expands the single question into its delete set, checks it, and deletes only when the
        /// mask is None and the set yields a group. It then warns when blocked and returns true
        /// when the mask was None.
        /// </summary>
        public async Task<bool> DeleteQuestionResponse(QuestionRowItem item)
        {
            QuestionnaireOperation operation = GetOperationQuestionnaire(item.Group.QuestionnaireID);

            IList<QuestionRowItem> questionRowItemList = new List<QuestionRowItem> { item };

            IList<QuestionRowItem> deleteQuestionRowItemList =
              operation.RebuildQuestionsDeleteList(questionRowItemList);

            QuestionDeleteMask deleteMask = operation.CanBeDeletedQuestions(deleteQuestionRowItemList);

            //  Raspunsurie singure , verificam 'tipul' intrebarii singure
            Group group = deleteQuestionRowItemList.FirstOrDefault()?.Group.BusinessObject;
            if (deleteMask == QuestionDeleteMask.None && group != null)
            {
                operation.DeleteQuestions(deleteQuestionRowItemList);
                if (_needComputeNoOfShells && operation.Questionnaire.IsIRShelfSpace())
                {
                    _questionnaireManager.UpdateNoOfShelfQuestionnaires(
                      ApplicationContext.Current.CurrentVisit, group,
                      deleteQuestionRowItemList.Select(p => p.BusinessObject.ID).ToList());
                }
            }

            if (deleteMask != QuestionDeleteMask.None)
            {
                await View.ShowWarningAsync(GetWarningMessage(deleteMask));
            }

            return deleteMask == QuestionDeleteMask.None;
        }

        /// <summary>
        /// Each question is handled on its own. A blocked question stays in the caller's list, and
        /// the rest are deleted with their delete sets, whose row items are then refetched to
        /// reload their state. The list is trimmed and true returned when at least one was deleted.
        /// </summary>
        public async Task<bool> DeleteQuestionsResponses(IList<QuestionRowItem> rowItems)
        {
            var notDeleted = new List<QuestionRowItem>();
            var deleteMask = QuestionDeleteMask.None;

            foreach (var questionRowItem in rowItems)
            {
                var operation = GetOperationQuestionnaire(questionRowItem.Group.QuestionnaireID);

                var collection = operation.RebuildQuestionsDeleteList(new List<QuestionRowItem>
                {
                    questionRowItem
                });

                var deleteMaskIsEqual = operation.CanBeDeletedQuestions(collection);

                if (deleteMaskIsEqual != QuestionDeleteMask.None)
                {
                    notDeleted.Add(questionRowItem);
                    deleteMask |= deleteMaskIsEqual;
                }
                else
                {
                    var group = collection.FirstOrDefault()?.Group.BusinessObject;

                    operation.DeleteQuestions(collection);

                    if (_needComputeNoOfShells && group != null && group.Questionnaire.IsIRShelfSpace())
                    {
                        _questionnaireManager.UpdateNoOfShelfQuestionnaires(
                            ApplicationContext.Current.CurrentVisit, group,
                            collection.Select(p => p.BusinessObject.ID).ToList());
                    }

                    foreach (var questionRowItem1 in collection)
                    {
                        questionRowItem1.Refetch();
                    }
                }
            }

            if (deleteMask != QuestionDeleteMask.None)
            {
                await View.ShowWarningAsync(GetWarningMessage(deleteMask));
            }

            if (notDeleted.Count < rowItems.Count)
            {
                rowItems.Clear();
                foreach (var questionRowItem in notDeleted)
                {
                    rowItems.Add(questionRowItem);
                }

                return true;
            }

            return false;
        }

        /// <summary>
        /// Batches the selected questions per questionnaire, checks each batch as a whole, and
        /// deletes those not blocked. It refreshes the view when anything was deleted and returns
        /// true only when no batch was blocked.
        /// </summary>
        public async Task<bool> DeleteQuestionsResponsesOld(IList<QuestionRowItem> rowItems)
        {
            var deleteMask = QuestionDeleteMask.None;
            var needResfresh = false;
            foreach (var operation in _operationQuestionnairesList)
            {
                var list = rowItems.Where(p =>
                  p.Group.QuestionnaireID == operation.Questionnaire.ID).ToList();
                if (list.Count > 0)
                {
                    var collection = operation.RebuildQuestionsDeleteList(list);
                    var deleteMaskIsEqual = operation.CanBeDeletedQuestions(collection);
                    deleteMask |= deleteMaskIsEqual;
                    var group = collection.FirstOrDefault()?.Group.BusinessObject;
                    if (deleteMaskIsEqual == QuestionDeleteMask.None && group != null)
                    {
                        operation.DeleteQuestions(collection);

                        if (_needComputeNoOfShells && operation.Questionnaire.IsIRShelfSpace())
                        {
                            _questionnaireManager.UpdateNoOfShelfQuestionnaires(
                              ApplicationContext.Current.CurrentVisit, group,
                              collection.Select(p => p.BusinessObject.ID).ToList());
                        }

                        needResfresh = true;
                    }
                }
            }

            if (deleteMask != QuestionDeleteMask.None)
            {
                await View.ShowWarningAsync(GetWarningMessage(deleteMask));
            }

            if (needResfresh)
            {
                View.Refresh();
            }

            return deleteMask == QuestionDeleteMask.None;
        }

        /// <summary>
        /// Combines the take-photo action of every group in the pack. No actions give None and one
        /// action is returned as is. Several are resolved by the priority order below, so
        /// mandatory-disabled wins over mandatory, which wins over mandatory-completed, completed,
        /// take photo and disabled. For example, TakePhotoCompleted with TakePhotoMandatory yields
        /// TakePhotoMandatory.
        /// </summary>
        public QuestionnaireActionTakePhoto GetActionTakePhoto(QuestionnaireGroupPackRowItem packRowItem)
        {
            var actions = new List<QuestionnaireActionTakePhoto>();
            foreach (var groupRowItem in packRowItem.GroupRowItems)
            {
                var rowItemActionTakePhoto = groupRowItem.GetActionTakePhoto();
                if (rowItemActionTakePhoto != QuestionnaireActionTakePhoto.None)
                {
                    actions.Add(rowItemActionTakePhoto);
                }
            }

            if (actions.Count == 0)
            {
                return QuestionnaireActionTakePhoto.None;
            }

            if (actions.Count == 1)
            {
                return actions[0];
            }

            QuestionnaireActionTakePhoto[] actionTakePhotoArray = new QuestionnaireActionTakePhoto[]
            {
            QuestionnaireActionTakePhoto.TakePhotoMandatoryDisabled,
            QuestionnaireActionTakePhoto.TakePhotoMandatory,
            QuestionnaireActionTakePhoto.TakePhotoMandatoryCompleted,
            QuestionnaireActionTakePhoto.TakePhotoCompleted,
            QuestionnaireActionTakePhoto.TakePhoto,
            QuestionnaireActionTakePhoto.TakePhotoDisabled
            };
            foreach (var actionTakePhoto in actionTakePhotoArray)
            {
                if (actions.Any(p => p == actionTakePhoto))
                {
                    return actionTakePhoto;
                }
            }

            // Reached only when several actions were collected and none of them is in the priority
            // list.
            return QuestionnaireActionTakePhoto.TakePhoto;
        }

        /// <summary>
        /// Scans using the RFID setting from local settings, then waits 300 milliseconds before
        /// returning. Any exception is swallowed, so callers get an empty string when the scan
        /// fails.
        /// </summary>
        async Task<string> IQuestionOperation.ScanBarcodeAsync()
        {
            string barcodeResult = string.Empty;

            try
            {
                bool rfidScan = LocalSettings.Instance.UseRFIDBarcodeScanner;
                barcodeResult = await _barcodeService.ScanAsync(rfidScan, 800);
                await Task.Delay(300);
            }
            catch
            {
            }

            return barcodeResult;
        }

        /// <summary>
        /// Only barcode-in and barcode-out answers are checked, and only when the response converts
        /// to a non-empty string; every other answer type and empty input pass. An invalid answer
        /// shows a warning naming the question label and returns false.
        /// </summary>
        async Task<bool> IQuestionOperation.ValidateResponse(QuestionRowItem question, object response)
        {
            bool isValid = true;

            AnswerTypes selectedAnswerType = question.Question.AnswerClass.AnswerType;

            switch (selectedAnswerType)
            {
                case AnswerTypes.BarcodeIn:
                case AnswerTypes.BarcodeOut:
                    string qrCode = Convert.ToString(response);

                    if (!string.IsNullOrEmpty(qrCode))
                    {
                        isValid = question.Question.AnswerClass.IsValidAnswer(qrCode);
                    }
                    break;
            }

            if (!isValid)
            {
                await View.ShowWarningAsync($"Raspunsul pentru '{question.QuestionLabel}' nu este valid");
            }

            return isValid;
        }


        // Private methods

        private QuestionnaireOperation GetOperationQuestionnaire(int questionnaireID)
        {
            // Returns the first operation whose result has this questionnaire ID, or null when
            // there is none or before the first load. Most callers dereference the result without
            // checking it.
            return _operationQuestionnairesList.FirstOrDefault(op => op.QuestionnaireResult.QuestionnaireID == questionnaireID);
        }

        private IList<QuestionPackRowItem> InternalLoadQuestions(QuestionnaireGroupPackRowItem leafGroup)
        {
            // Returns null for a non-leaf pack, which leaves the pack's Questions null so the
            // loaders will try again.
            if (!leafGroup.IsLeafGroup()) return null;

            // dictionar ce va contine listeDeIntrebari pentru fiecare chestionar. informatii sortate dupa matching code.
            SortedList<int, IList<QuestionRowItem>> groupMatchCodeQuestions =
              new SortedList<int, IList<QuestionRowItem>>();

            // Each group's questions are loaded by its own operation with the history and
            // read-only flags and marked for dependencies. They are then indexed by group ID,
            // where a repeated ID would overwrite the earlier entry.
            foreach (GroupRowItem group in leafGroup.GroupRowItems)
            {
                QuestionnaireOperation operation = GetOperationQuestionnaire(group.BusinessObject.QuestionnaireID);

                group.ListQuestions = operation.LoadGroupQuestions(group, !View.History, View.ReadOnly);

                operation.MarkDependentQuestions(group.ListQuestions);

                groupMatchCodeQuestions[group.BusinessObject.ID] = group.ListQuestions;
            }

            //  antecalculari
            IList<QuestionRowItem> firstGroupQuestions =
              groupMatchCodeQuestions[leafGroup.GroupRowItems[0].BusinessObject.ID];
            // The first group is the driver and keeps its original order. From each other group
            // only questions with a matching code are copied into a list. A leaf with no groups
            // would make the index into GroupRowItems throw.
            List<List<QuestionRowItem>> questionsMatchCodeCollection =
              new List<List<QuestionRowItem>>(leafGroup.GroupRowItems.Count);
            for (var i = 1; i < leafGroup.GroupRowItems.Count; ++i)
            {
                IList<QuestionRowItem> questionRowItems = groupMatchCodeQuestions[leafGroup.GroupRowItems[i].BusinessObject.ID];
                List<QuestionRowItem> rowItemList = new List<QuestionRowItem>(questionRowItems.Count);
                rowItemList.AddRange(questionRowItems.Where(p => !string.IsNullOrEmpty(p.Question.MatchingCode)));
                questionsMatchCodeCollection.Add(rowItemList);
            }

            //  sortam dupa mc
            foreach (var questionRowItemList in questionsMatchCodeCollection)
            {
                // Sorting with the same comparer that BinarySearch uses below is required for the
                // search to work.
                questionRowItemList.Sort(QuestionRowItem.MatchingCodeComparer);
            }

            List<QuestionPackRowItem> returnList = new List<QuestionPackRowItem>(leafGroup.GroupRowItems.Count);

            // One slot for the driver question plus one per other group, the most a pack can hold.
            var capacityList = questionsMatchCodeCollection.Count + 1;
            //  iteram prima grupa
            foreach (var question in firstGroupQuestions)
            {
                // Questions in the first group without a matching code are skipped and never
                // become a pack.
                if (!string.IsNullOrEmpty(question.Question.MatchingCode))
                {
                    List<QuestionRowItem> linkLn = new List<QuestionRowItem>(capacityList);
                    linkLn.Add(question);

                    foreach (var questionList in questionsMatchCodeCollection)
                    {
                        //  caut match code intrebarii
                        int idx =
                          questionList.BinarySearch(question, QuestionRowItem.MatchingCodeComparer);
                        // BinarySearch can land anywhere in a run of equal codes, so prev and next
                        // are widened to the run's bounds. Only the first question of the run
                        // joins the pack, and the whole run is removed. For example, with codes
                        // [A,B,B,B,C] and a hit at 2, prev becomes 1 and next 3; question 1 is
                        // added and the list becomes [A,C].
                        if (idx >= 0)
                        {
                            //  iteram inainte
                            int prev = idx;
                            int next = idx;
                            if (prev > 0)
                            {
                                // FindLastIndex returns -1 when every earlier item shares the
                                // code, so the increment makes prev 0.
                                prev = questionList.FindLastIndex(idx - 1,
                                  p => string.Compare(p.Question.MatchingCode,
                                         question.Question.MatchingCode) != 0);
                                prev++;
                            }

                            if (next < questionList.Count - 1)
                            {
                                next = questionList.FindIndex(idx++,
                                  p => string.Compare(p.Question.MatchingCode,
                                         question.Question.MatchingCode) != 0);
                                // With no different code after the hit, next becomes the last
                                // index.
                                if (next < 0) next = questionList.Count;
                                next--;
                            }

                            linkLn.Add(questionList[prev]);
                            // The removal keeps a later driver from matching the same questions
                            // again, so each question joins at most one pack.
                            questionList.RemoveRange(prev, next - prev + 1);
                        }
                    }

                    // One pack per coded first-group question, holding that question and at most
                    // one match from each other group.
                    returnList.Add(new QuestionPackRowItem(leafGroup, linkLn, this));
                }
            }

            //  iteram restul chestionarioelor care au ramas
            while (questionsMatchCodeCollection.Count > 0)
            {
                // Questions still left are handled by using each remaining list in turn as the
                // driver against the lists after it. For example, with groups G1 [A], G2 [A,B] and
                // G3 [B], the first pass builds pack {A1,A2}, then G2's leftover B builds {B2,B3},
                // and G3 has nothing left.
                firstGroupQuestions = questionsMatchCodeCollection[0];
                questionsMatchCodeCollection.RemoveAt(0);

                foreach (var question in firstGroupQuestions)
                {
                    List<QuestionRowItem> linkLn = new List<QuestionRowItem>(capacityList);
                    linkLn.Add(question);

                    foreach (var questionList in questionsMatchCodeCollection)
                    {
                        int
                          idx = questionList.BinarySearch(question,
                              QuestionRowItem.MatchingCodeComparer);
                        if (idx >= 0)
                        {
                            int prev = idx;
                            int next = idx;
                            if (prev > 0)
                            {
                                prev = questionList.FindLastIndex(idx - 1,
                                  p => string.Compare(p.Question.MatchingCode,
                                         question.Question.MatchingCode) != 0);
                                prev++;
                            }

                            if (next < questionList.Count - 1)
                            {
                                next = questionList.FindIndex(idx++,
                                  p => string.Compare(p.Question.MatchingCode,
                                         question.Question.MatchingCode) != 0);
                                if (next < 0) next = questionList.Count;
                                next--;
                            }

                            linkLn.Add(questionList[prev]);
                            questionList.RemoveRange(prev, next - prev + 1);
                        }
                    }

                    // Every leftover question becomes a pack, even when no later group matches it.
                    returnList.Add(new QuestionPackRowItem(leafGroup, linkLn, this));
                }
            }

            return returnList;
        }

        /// <summary>
        /// Requires group.ListQuestions, which InternalLoadQuestions fills for each group of the
        /// leaf. Default answers are saved before the two validations run over the group's
        /// questions.
        /// </summary>
        private void ValidateResponses(QuestionnaireGroupPackRowItem leafGroup)
        {
            foreach (GroupRowItem group in leafGroup.GroupRowItems)
            {
                QuestionnaireOperation operation = GetOperationQuestionnaire(group.BusinessObject.QuestionnaireID);

                operation.TrySaveDefaultAnswers(group);

                operation.ValidateAllCustomerContextResponses(group.ListQuestions);
                operation.ValidateAllDenpendentQuestionResponses(group.ListQuestions);
            }
        }

        /// <summary>
        /// Resolves a matching-code path to a pack. The first code is looked up among the root
        /// packs and each later one among the current pack's sub-packs. In read-only mode a step
        /// without responses ends the walk with null, as does any missing code. For example,
        /// ["A","A1"] gives sub-pack A1 of root pack A. A non-empty path needs
        /// RootGroupPackRowItems to be set.
        /// </summary>
        private QuestionnaireGroupPackRowItem LoadGroupPackPathFromRoot(string[] tabGroupPackPathFromRoot)
        {
            int idx = 0;
            QuestionnaireGroupPackRowItem result = null;
            if (tabGroupPackPathFromRoot?.Length > 0)
            {
                idx = 0;

                result = RootGroupPackRowItems.FirstOrDefault(p =>
                  p.MatchingCode == tabGroupPackPathFromRoot[idx]);

                while (result != null && ++idx < tabGroupPackPathFromRoot.Length)
                {
                    result =
                      result.GetSubQuestionnairePackGroupRowItem().FirstOrDefault(p =>
                          p.MatchingCode == tabGroupPackPathFromRoot[idx]);

                    if (result != null && View.ReadOnly && !result.HasGroupPackResponses())
                    {
                        result = null;
                    }
                }
            }

            return result;
        }

        private void PrepareOperations()
        {
            // Runs on a worker thread. The first result's visit is taken as the candidate shared
            // visit.
            _visitID = View.QuestionnaireResultsList.FirstOrDefault()?.VisitID;

            //  In unele situatii exista 2 questionnaireResult de la 2 vizite diferite (??)

            if (_visitID != null && View.QuestionnaireResultsList.Any(p => p.VisitID != _visitID))
            {
                // Results from mixed visits clear the visit, which also turns off IR photos in
                // CanTakeIRPhoto.
                _visitID = null;
            }

            //  update _hasIRPhotoTaken
            if (_visitID != null)
            {
                // The IR picture count is queried only when the shared visit is the application's
                // current visit.
                if (ApplicationContext.Current.CurrentVisit?.ID == _visitID)
                {
                    _hasIRPhotoTaken = PictureResultInfo.GetCountIRPerVisit(_visitID.Value) > 0;
                }
                else
                {
                    _hasIRPhotoTaken = false;
                }
            }
            else
            {
                _hasIRPhotoTaken = false;
            }

            List<GroupRowItem> groupRowItemList = new List<GroupRowItem>();

            // The list is replaced rather than cleared, so the operations from earlier loads are
            // no longer reachable from this presenter.
            _operationQuestionnairesList = new List<QuestionnaireOperation>(View.QuestionnaireResultsList.Count);

            // Stergem toate grupele cu rezultate care sunt asociate nude unui chestionar
            _questionnaireManager.DeleteGroupResultInfo();

            foreach (QuestionnaireResult questionnaireResult in View.QuestionnaireResultsList)
            {
                // One operation per result, given this presenter for callbacks and the view's
                // history and read-only flags.
                QuestionnaireOperation operation =
                  new QuestionnaireOperation(
                    questionnaireResult,
                    this,
                    _questionnaireManager,
                    _pictureManager,
                    View.History,
                    View.ReadOnly);

                groupRowItemList.Add(operation.RootGroupRowItem);
                _operationQuestionnairesList.Add(operation);
            }

            // The pack tree is built from the root groups in result order and assigned last, after
            // all operations exist.
            RootGroupPackRowItems =
                QuestionnaireGroupPackRowItem.BuildRootQuestionnaireGroupPackRowItem(groupRowItemList);
        }

        private void PrepareCaches()
        {
            // Runs on a worker thread before PrepareOperations and loads every answer class
            // referenced by each questionnaire, calling CanBeAnswered on each one found. None of
            // the values read are kept.
            var flag = IsAvailableTakePhotoFeature();
            var questionnaireResultList = View.QuestionnaireResultsList;
            foreach (var questionnaireResult in questionnaireResultList)
            {
                var allAnswerClassIDs = questionnaireResult.Questionnaire.GetAllAnswerClassIDs();
                foreach (var answerClassId in allAnswerClassIDs)
                {
                    var answerClass = AnswerClass.GetByID(answerClassId);
                    var answerClassInfo = answerClass?.AnswerClassInfo;
                    if (answerClass != null)
                    {
                        answerClass.CanBeAnswered();
                    }
                }
            }
        }

        /// <summary>
        /// Precedence: taken photos come first, then IR responses, then the default
        /// last-group-questions message. For example, a mask with both HasTakenPhotos and
        /// HasResponsesFromIR gives the photo message.
        /// </summary>
        private string GetWarningMessage(GroupDeleteMask deleteMask)
        {
            if (deleteMask.HasFlag(GroupDeleteMask.HasTakenPhotos))
            {
                return Resources.Questionnaires_NoDeleteGroupWithPhoto;
            }

            if (deleteMask.HasFlag(GroupDeleteMask.HasResponsesFromIR))
            {
                return Resources.Questionnaires_NoDeleteGroupWithIRRespones;
            }

            return Resources.Questionnaires_NoDeleteLastGroupQuestions;
        }

        /// <summary>
        /// Precedence: IR responses, then group photos, then last-synchronized or last-mandatory.
        /// Any other mask, including None, gives null.
        /// </summary>
        private string GetWarningMessage(QuestionDeleteMask deleteMask)
        {
            if (deleteMask.HasFlag(QuestionDeleteMask.HasResponsesFromIR))
            {
                return Resources.Questionnaires_NoDeleteQuestionWithIRResponse;
            }

            if (deleteMask.HasFlag(QuestionDeleteMask.HasGroupTakenPhotos))
            {
                return Resources.Questionnaires_NoDeleteLastQuestionWithTakenPhotoGroup;
            }

            if (deleteMask.HasFlag(QuestionDeleteMask.IsLastSyncronized) ||
                  deleteMask.HasFlag(QuestionDeleteMask.IsLastMandatory))
            {
                return Resources.Questionnaires_NoDeleteLastQuestionAnswer;
            }

            return null;
        }

    }
}
