/*
 * Shows a questionnaire result as a tree of groups and lets the user answer, delete, and attach
 * photos or IR pictures to it. OnLoadDataAsync prepares answer-class caches and builds a
 * QuestionnaireOperation on a background thread. That operation object then holds the group tree
 * (RootGroupRowItem) and performs the saves, deletes and validations, while this presenter decides
 * what the view shows and when. ShowTabSubgroups records the group whose children fill the tab
 * bar, and SetGroupSelectedOnTab records the chosen group and refreshes the navigation actions.
 * ShowListQuestions loads a leaf group's questions lazily under a static semaphore. After saves
 * and deletes, shelf counts are updated through the questionnaire manager when the questionnaire
 * needs them, and the affected rows are refetched.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Fenrovo.CompactFramework.ComponentModel;
using Fenrovo.CompactFramework.ComponentModel.Commands;
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.CompactFramework.BusinessObjects;
using CF = Fenrovo.CompactFramework;
using Fenrovo.Taltedex.Business.Interfaces;
using Fenrovo.Taltedex.Business.Model.Questionnaires;
using Fenrovo.Taltedex.Business.Common;
using Fenrovo.Taltedex.Business.Services;
using Fenrovo.Taltedex.Presenters;
using Fenrovo.Taltedex.Presenters.Questionnaires.IR;
using Fenrovo.Taltedex.Presenters.Properties;
using Fenrovo.Taltedex.Business.Model.Pictures;
using Fenrovo.Taltedex.Presenters.Pictures;
using Fenrovo.Taltedex.Business.Model.Customers;
using Fenrovo.CompactFramework.Collections;
using Fenrovo.CompactFramework.Runtime;
using Fenrovo.CompactFramework.Scanning;
using Fenrovo.Taltedex.Business;
using Fenrovo.Taltedex.Business.Model;


namespace Fenrovo.Taltedex.Presenters.Questionnaires
{
    public class Questionnaire2Presenter : ViewPresenter<IQuestionnaireView>, IQuestionOperation
    {
        /// <summary>
        /// Injected services are stored by the constructor and only read afterwards.
        /// </summary>
        protected readonly IBarcodeService _barcodeService;
        protected readonly IQuestionnaireManager _questionnaireManager;
        protected readonly IConfigurationService _configurationService;
        protected readonly IPictureManager _pictureManager;
        /// <summary>
        /// Created in OnLoadDataAsync and stays null until then; nearly every public method
        /// dereferences it, so they assume loading has finished.
        /// </summary>
        private QuestionnaireOperation _operation;
        /// <summary>
        /// Computed once on load; when true, every successful save or delete is followed by an
        /// UpdateNoOfShelfQuestionnaires call on the current visit.
        /// </summary>
        private bool _needComputeNoOfShells;
        /// <summary>
        /// Set by RebindData to the ID of a leaf group whose loaded questions should be reused;
        /// ShowListQuestions clears it after one use, and every other group reloads its questions.
        /// </summary>
        private int? rebindQuestionsForLeafGroupID = null;
        /// <summary>
        /// Backing field for ActionGoBack, created on first access.
        /// </summary>
        protected RelayCommand _actionGoBack;

        /// <summary>
        /// These action names tie ConfigureView, which registers the actions, to PerformActionAsync
        /// and RefreshNavigationActions, which look them up by the same strings.
        /// </summary>
        const string NavigationActionPictures = "Pictures";
        const string NavigationActionImageLink = "ImageLink";
        const string NavigationActionIRPictures = "IRPictures";

        /// <summary>
        /// Static with a count of 1, so across every presenter instance only one question load from
        /// the database runs at a time.
        /// </summary>
        private static readonly SemaphoreSlim _semaphoreUseDb = new SemaphoreSlim(1, 1);

        #region Constructors
        /// <summary>
        /// Only stores dependencies; the view and the operation are not touched until ConfigureView
        /// and OnLoadDataAsync run.
        /// </summary>
        public Questionnaire2Presenter(
            IConfigurationService configurationService,
            IQuestionnaireManager questionnaireManager,
            IPictureManager pictureManager,
            IBarcodeService barcodeService
        )
            : base()
        {
            _configurationService = configurationService;
            _questionnaireManager = questionnaireManager;
            _pictureManager = pictureManager;
            _barcodeService = barcodeService;
        }
        #endregion

        #region Properties

        /// <summary>
        /// True while ShowListQuestions is loading; SaveQuestionAnswer skips its delete checks
        /// while it is set.
        /// </summary>
        public bool IsDataLoading { get; protected set; }
        /// <summary>
        /// The group chosen on the tab bar, set by SetGroupSelectedOnTab; the picture and
        /// image-link actions act on it.
        /// </summary>
        public GroupRowItem SelectedGroupRowItem { get; private set; }
        /// <summary>
        /// The group whose subgroups currently fill the tab bar; null means the root list is shown.
        /// </summary>
        public GroupRowItem SelectedTabGroupRowItem { get; private set; }
        /// <summary>
        /// Holds exactly one element, the operation's root group; it is rebuilt after IR pictures
        /// because reloading group results replaces the root.
        /// </summary>
        public List<GroupRowItem> ListRootGroupRowItems { get; private set; }

        /// <summary>
        /// Lazily creates a RelayCommand bound to GoBack and returns the same instance on later
        /// reads.
        /// </summary>
        public RelayCommand ActionGoBack
        {
            get
            {
                if (_actionGoBack == null)
                {
                    _actionGoBack = new RelayCommand(GoBack);
                }

                return _actionGoBack;
            }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Moves the tab bar up one level by showing the parent's subgroups with the current tab
        /// group selected; when Parent is null, ShowTabSubgroups falls back to the root list.
        /// </summary>
        public void GoBack()
        {
            if (SelectedTabGroupRowItem != null)
            {
                ShowTabSubgroups(SelectedTabGroupRowItem.Parent, SelectedTabGroupRowItem.ID);
            }
        }
        /// <summary>
        /// True whenever any tab group is set, regardless of how deep it sits in the tree.
        /// </summary>
        public bool CanGoBack()
        {
            if (SelectedTabGroupRowItem == null)
                return false;
            return true;
        }

        /// <summary>
        /// Sets the title from the questionnaire display name and the subtitle from the selected
        /// customer, or from the result's customer info when no customer is selected. The three
        /// navigation actions are registered hidden; RefreshNavigationActions later decides their
        /// visibility and icons.
        /// </summary>
        public override void ConfigureView()
        {
            View.NeedsSavingConfirmation = false;
            View.Title = View.CurrentQuestionnaire.DisplayName;
            if (View.SelectedCustomer != null)
            {
                View.Subtitle = View.SelectedCustomer.Name;
            }
            else
            {
                View.Subtitle = View.CurrentQuestionnaireResult.CustomerInfo?.Name;
            }
            View.AddNavigationActions(new NavigationAction[]
            {
                new NavigationAction(NavigationActionPictures, null, null, "ActionTakePicture") { AlwaysShown = true, Visible = false },
                new NavigationAction(NavigationActionImageLink, null, null, "ActionShowImageLink") { AlwaysShown = true, Visible = false },
                new NavigationAction(NavigationActionIRPictures, null, Resources.IRPictures_Title, "ActionTakePicture") { AlwaysShown = true, Visible = false }
            });
        }


        /// <summary>
        /// Loads the questionnaire result and restores the tab path stored on the view.
        /// </summary>
        protected override async Task OnLoadDataAsync()
        {
            var shelfClassID = ApplicationContext.Current.GetSetting<int>("IRShelfSpaceClassID", false);

            _needComputeNoOfShells = _questionnaireManager.IsNeededComputeNoOfShells(View.CurrentQuestionnaire);
            View.NeedsSavingConfirmation = false;

            // The second argument is true only outside history mode.
            AnswerClass.SetContextCustomerID(View.CurrentQuestionnaireResult.CustomerID, !View.History);

            // These are static settings on QuestionRowItem, so they apply to all question rows,
            // not only this presenter's.
            QuestionRowItem.IsReadOnly = View.ReadOnly;
            QuestionRowItem.HasLabelQuestionnaireName = false;

            // Cache preparation and the operation's construction run off the UI thread;
            // ListRootGroupRowItems is assigned only after the await, once the operation and its
            // root exist.
            await Task.Run(() =>
            {
                PrepareCaches();

                _operation = new QuestionnaireOperation(View.CurrentQuestionnaireResult, this,
                        _questionnaireManager, _pictureManager, View.History, View.ReadOnly);
            });

            ListRootGroupRowItems = new List<GroupRowItem>()
            {
                _operation.RootGroupRowItem
            };

            // Fetch Group selected on tab bar
            GroupRowItem tabGroupRowItem = LoadGroupPathFromRoot(View.TabGroupPathFromRoot);
            // If the stored path is empty or no longer matches the tree, tabGroupRowItem is null
            // and the root list is shown.
            ShowTabSubgroups(tabGroupRowItem, View.SelectedGroupOnTab);

        }

        /// <summary>
        /// Redisplays the current state after the view is rebuilt: it remembers the selected group
        /// ID (-1 when none), shows the same tab level again, then restores the selection of
        /// questions or subgroups and refreshes the actions. For example, if leaf group 12 already
        /// has loaded questions, rebindQuestionsForLeafGroupID becomes 12, and the next
        /// ShowListQuestions for group 12 reuses the list, keeping its Selected flags.
        /// </summary>
        public override void RebindData()
        {
            int selGroupID = SelectedGroupRowItem == null ? -1 : SelectedGroupRowItem.ID;
            if ((SelectedGroupRowItem != null) && SelectedGroupRowItem.IsLeaf && (SelectedGroupRowItem.ListQuestions != null))
            {
                rebindQuestionsForLeafGroupID = SelectedGroupRowItem.ID;
            }
            ShowTabSubgroups(SelectedTabGroupRowItem, selGroupID);
            if (SelectedGroupRowItem != null)
            {
                if (SelectedGroupRowItem.IsLeaf)
                {
                    // ListQuestions may be null here, which makes list null; IsNullOrEmpty then
                    // skips the call.
                    List<QuestionRowItem> list = SelectedGroupRowItem.ListQuestions?.Where(p => p.Selected).ToList();
                    if (!list.IsNullOrEmpty())
                    {
                        View.SetSelectedQuestions(list);
                    }
                }
                else
                {
                    List<GroupRowItem> list = SelectedGroupRowItem.GetSubgroupRowItems().Where(p => p.Selected).ToList();
                    if (!list.IsNullOrEmpty())
                    {
                        View.SetSelectedGroups(list);
                    }
                }
                RefreshNavigationActions(SelectedGroupRowItem);
            }
        }

        /// <summary>
        /// Non-root groups use their own name. The root uses the questionnaire ShortName, or Name
        /// when ShortName is empty. In history mode the result date is appended, and when the
        /// result's employee differs from the current employee, that employee's name follows,
        /// giving "Short-(date)-Employee".
        /// </summary>
        public string GetGroupTitle(GroupRowItem rowItem)
        {
            if (!rowItem.IsRoot())
            {
                return rowItem.Name;
            }

            var res = string.IsNullOrEmpty(View.CurrentQuestionnaire.ShortName) ? View.CurrentQuestionnaire.Name : View.CurrentQuestionnaire.ShortName;

            if (View.History)
            {
                if (_operation.QuestionnaireResult.EmployeeID != null &&
                    _operation.QuestionnaireResult.EmployeeID != ApplicationContext.Current.CurrentEmployeeInfo.ID)
                    return $"{res}-({_operation.QuestionnaireResult.ResultDate.FormatShortDateAndTime(false)})-{_operation.QuestionnaireResult.GetEmployeeName()}";
                return $"{res}-({_operation.QuestionnaireResult.ResultDate.FormatShortDateAndTime(false)})";
            }

            return res;
        }
        /// <summary>
        /// Called when the view is closed via a back navigation action type
        /// </summary>
        protected override void OnUnloadData()
        {
            base.OnUnloadData();
        }

        /// <summary>
        /// Runs the base validation first, then the mandatory-group check, then the photo check.
        /// Each later check runs only while the result is still valid, so the first failure's
        /// message is the one returned. Read-only views skip both extra checks.
        /// </summary>
        public override async Task<ValidationResult> ValidateDataAsync()
        {
            ValidationResult result = await base.ValidateDataAsync();

            if (result.IsValid && !View.ReadOnly)
            {
                if (!_operation.RootGroupRowItem.HasCompletedMandatoryGroup())
                {
                    result.Message = Resources.Questionnaires_MandatoryGroupWarning;
                    result.IsValid = false;
                }
            }

            if (result.IsValid && !View.ReadOnly)
            {
                // Required photos are enforced only when taking photos is available for this
                // customer and user.
                if (IsAvailableTakePhotoFeature())
                {
                    if (_operation.RootGroupRowItem.IsRequieredTakePhoto())
                    {
                        result.Message = Resources.Questionnaires_RequireAllGroupTakePhoto;
                        result.IsValid = false;
                    }
                }
            }

            return result;
        }
        /// <summary>
        /// Always reports true, so the data is treated as changed on every call.
        /// </summary>
        public override bool IsDataChanged()
        {
            return true;
        }

        /// <summary>
        /// Dispatches on the action name registered in ConfigureView; unknown names go to the base
        /// class.
        /// </summary>
        public override async Task PerformActionAsync(NavigationAction action)
        {
            switch (action.Name)
            {
                case NavigationActionPictures:
                    await TakePicturesAsync();
                    break;
                case NavigationActionImageLink:
                    // The image view is disposed by the using block once the modal display
                    // returns; it reads picture info and storage from SelectedGroupRowItem, which
                    // must be set by then.
                    using (var imageView = GetView<IEditPictureView>())
                    {
                        imageView.PictureContextInfo =null;
                        imageView.PictureItem = new PictureInfoRowItem(SelectedGroupRowItem.BusinessObject.GetPictureInfo());
                        imageView.StorageOptions = SelectedGroupRowItem.BusinessObject.GetPictureStorage();
                        await View.DisplayPresentationViewAsync(imageView, PredefinedButtons.None);
                    }
                    break;
                case NavigationActionIRPictures:
                    await TakeTaltedexIR2Pictures();
                    break;
                default:
                    await base.PerformActionAsync(action);
                    break;
            }
        }


        /// <summary>
        /// Records the group as the tab group, then fills the tab bar. A null group or a leaf group
        /// shows the root list; any other group shows its subgroups. selectedGroupID is passed
        /// through so the view can mark that entry.
        /// </summary>
        public void ShowTabSubgroups(GroupRowItem group, int? selectedGroupID)
        {
            SelectedTabGroupRowItem = group; 
            if (group == null)
            {
                View.SetDataTabGroups(ListRootGroupRowItems, selectedGroupID);
            }
            else
            {
                if (!group.IsLeaf)
                {
                    var list = group.GetSubgroupRowItems();
                    View.SetDataTabGroups(list, selectedGroupID);
                }
                else
                {
                    View.SetDataTabGroups(ListRootGroupRowItems, selectedGroupID);
                }
            }
        }
        /// <summary>
        /// Fills the list area with the subgroups of the given group, passing the group itself as
        /// their parent.
        /// </summary>
        public void ShowListSubgroups(GroupRowItem groupRowItem)
        {
            IList<GroupRowItem> list = groupRowItem.GetSubgroupRowItems();
            View.SetDataListGroups(groupRowItem, list);
        }
        /// <summary>
        /// Returns false only for a null group. Otherwise it returns true even when loading threw,
        /// because the catch only clears IsDataLoading. Questions are reloaded on every call unless
        /// RebindData flagged this group, and the view is updated only when a list exists
        /// afterwards.
        /// </summary>
        public async Task<bool> ShowListQuestions(GroupRowItem groupRowItem)
        {
            if (groupRowItem == null)
            {
                return false;
            }
            try
            {
                // Dropping the cached list here forces a fresh load, so answers saved elsewhere
                // are picked up.
                if (rebindQuestionsForLeafGroupID != groupRowItem.ID)
                {
                    groupRowItem.ListQuestions = null;
                }
                else
                {
                    rebindQuestionsForLeafGroupID = null;
                }
                if (groupRowItem.ListQuestions == null)
                {
                    List<QuestionRowItem> loadedQuestions = null; ;
                    IsDataLoading = true;
                    try
                    {
                        if (groupRowItem.ListQuestions == null)
                        {
                            System.Diagnostics.Trace.WriteLine("Wait load Questions " + groupRowItem.Name);
                            // Waits on the shared static semaphore so concurrent loads from
                            // different groups or presenters run one after another.
                            await _semaphoreUseDb.WaitAsync();

                            System.Diagnostics.Trace.WriteLine("Start load Questions " + groupRowItem.Name);

                            // LoadGroupQuestions runs on the thread pool; it is asked to use the
                            // customer context outside history mode and to respect the read-only
                            // flag.
                            loadedQuestions = await Task.Run<List<QuestionRowItem>>(() =>
                            {
                                return _operation.LoadGroupQuestions(groupRowItem, !View.History, View.ReadOnly);
                            });
                            System.Diagnostics.Trace.WriteLine("End load Questions");
                        }
                    }
                    finally
                    {
                        // The finally block returns the semaphore slot even when the load throws.
                        _semaphoreUseDb.Release();
                    }

                    IsDataLoading = false;
                    // A null result leaves ListQuestions null, and nothing is sent to the view.
                    if (loadedQuestions != null)
                    {
                        groupRowItem.ListQuestions = loadedQuestions;
                    }
                }

                if (groupRowItem.ListQuestions != null)
                {
                    View.SetDataListQuestions(groupRowItem, groupRowItem.ListQuestions);
                }
            }
            catch (Exception)
            {
                IsDataLoading = false;
            }
            return true;
        }

        /// <summary>
        /// Stores the selection and, in editable views, re-validates a leaf's responses only when
        /// its questions are already loaded, then updates the action bar for that group.
        /// </summary>
        public void SetGroupSelectedOnTab(GroupRowItem rowItem)
        {
            SelectedGroupRowItem = rowItem;
            if (!View.ReadOnly)
            {
                if (SelectedGroupRowItem.IsLeaf && (SelectedGroupRowItem.ListQuestions != null))
                {
                    _operation.ValidateResponse(SelectedGroupRowItem);
                }
            }
            RefreshNavigationActions(rowItem);
        }

        /// <summary>
        /// Saves a question's answer.
        /// </summary>
        /// <param name="item">The current question</param>
        /// <param name="indexQuestionResult">The index quest result from single or multiple question</param>
        /// <param name="response">The value of the answer</param>
        /// <returns>True if the answer was valid and accepted, false otherwise</returns>
        public bool SaveQuestionAnswer(QuestionRowItem item, string response, int indexQuestionResult)
        {
            if (!IsDataLoading)
            {
                if (_operation.IsResponseGenerateDelete(item, response, indexQuestionResult))
                {
                    QuestionDeleteMask canDelete = _operation.CanBeDeletedQuestion(item, false);
                    if ((canDelete & QuestionDeleteMask.HasGroupTakenPhotos) == QuestionDeleteMask.HasGroupTakenPhotos)
                    {
                        View.ShowWarningAsync(Resources.Questionnaires_NoDeleteLastQuestionWithTakenPhotoGroup);
                        return false;
                    }
                    if (canDelete != QuestionDeleteMask.None)
                    {
                        View.ShowWarningAsync(Resources.Questionnaires_NoDeleteLastQuestionAnswer);
                        return false;
                    }
                }
            }
  
            // This point is reached both after passing the delete check and whenever IsDataLoading
            // is true.
            _operation.SaveQuestionResponse(item, response, indexQuestionResult);

            if (!_operation.IsBlockChangedQuestionResponse)
            {
                if (_needComputeNoOfShells)
                {
                    _questionnaireManager.UpdateNoOfShelfQuestionnaires(
                        ApplicationContext.Current.CurrentVisit, item.Group.BusinessObject, item.Question.ID);
                }

                IList<QuestionRowItem> rowItems = null;
                if (item.HasDependentQuestions)
                {
                    rowItems = _operation.ChangedQuestionResponse(item);
                }

                // ChangedQuestionResponse is called only for questions that have dependents;
                // otherwise rowItems stays null and nothing is refetched.
                if (rowItems != null && rowItems.Count > 0)
                {
                    foreach (var rowItem in rowItems)
                    {
                        rowItem.Refetch();
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// The operation expands the row into the full list of questions to delete before the
        /// shared delete path checks and applies it.
        /// </summary>
        public async Task<bool> DeleteQuestion(QuestionRowItem rowItem)
        {
            var deleteList = _operation.RebuildQuestionsDeleteList(rowItem);
            return await InternalDeleteQuestions(deleteList);
        }
        /// <summary>
        /// Same as DeleteQuestion, but the operation expands several rows into one delete list.
        /// </summary>
        public async Task<bool> DeleteQuestions(IList<QuestionRowItem> rowItems)
        {
            var deleteList = _operation.RebuildQuestionsDeleteList(rowItems);
            return await InternalDeleteQuestions(deleteList);
        }

        /// <summary>
        /// Asks for confirmation and deletes the groups' responses only on a Yes answer; any other
        /// answer returns false.
        /// </summary>
        public async Task<bool> PerformContextActionDelete(IList<GroupRowItem> items)
        {
            var actionRes = await View.ShowYesNoQuestionAsync(Resources.Questionnaires_DeleteGroupConfirmation);
            if (actionRes != ViewResult.Yes)
            {
                return false;
            }
            return await DeleteSubgroupsResponses(items);
        }
        /// <summary>
        /// Asks for confirmation and deletes the questions only on a Yes answer.
        /// </summary>
        public async Task<bool> PerformContextActionDelete(IList<QuestionRowItem> questionItems)
        {
            var actionRes = await View.ShowYesNoQuestionAsync(Resources.Questionnaires_DeleteQuestionConfirmation);
            if (actionRes != ViewResult.Yes)
            {
                return false;
            }
            return await DeleteQuestions(questionItems);
        }

        /// <summary>
        /// Single-group form of the confirmed group delete.
        /// </summary>
        public async Task<bool> PerformActionDelete(GroupRowItem group)
        {
            var res = await View.ShowYesNoQuestionAsync(Resources.Questionnaires_DeleteGroupConfirmation);
            if (res != ViewResult.Yes)
            {
                return false;
            }
            return await DeleteSubgroupsResponses(group);
        }
        /// <summary>
        /// Single-question form of the confirmed question delete.
        /// </summary>
        public async Task<bool> PerformActionDelete(QuestionRowItem question)
        {
            var res = await View.ShowYesNoQuestionAsync(Resources.Questionnaires_DeleteQuestionConfirmation);
            if (res != ViewResult.Yes)
            {
                return false;
            }
            return await DeleteQuestion(question);
        }

        /// <summary>
        /// Requires a positive customer ID on the result and permission to take questionnaire
        /// pictures; it is checked for both validation and the picture action.
        /// </summary>
        public bool IsAvailableTakePhotoFeature()
        {
            return (_operation.QuestionnaireResult.CustomerID > 0) &&
                   _configurationService.Authorization.CanTakeQuestionnairePictures();
        }
        /// <summary>
        /// A group needs a photo only in editable views where the photo feature is available and
        /// the group itself requires one.
        /// </summary>
        public bool IsRequirePhotoForGroup(GroupRowItem group)
        {
            return !View.ReadOnly && IsAvailableTakePhotoFeature() && group.IsRequieredTakePhoto();
        }

        /// <summary>
        /// Returns false without asking the operation when the group has no responses. When the
        /// operation reports no blocking reason, it deletes the responses and updates shelf counts;
        /// otherwise it shows the warning that matches the mask and returns false.
        /// </summary>
        public async Task<bool> DeleteSubgroupsResponses(GroupRowItem item)
        {
            if (item.CountResponses == 0)
            {
                return false;
            }

            GroupDeleteMask canDelete = _operation.CanBeDeletedGroup(item);
            if (canDelete == GroupDeleteMask.None)
            {
                _operation.DeleteSubgroupsResponses(item);
                if (_needComputeNoOfShells)
                {
                    _questionnaireManager.UpdateNoOfShelfQuestionnaires(ApplicationContext.Current.CurrentVisit, item.BusinessObject);
                }
                return true;
            }
            else
            {
                await View.ShowWarningAsync(GetWarningMessage(canDelete));
               return false;
            }
        }

        /// <summary>
        /// Deletes responses group by group and collects every group whose deletion is blocked,
        /// OR-ing their blocking reasons into one mask for a single warning. hasDeleted is true
        /// whenever some item was not rejected, including items that had no responses. On return,
        /// items is rewritten in place to hold only the rejected groups. For example, with 3 groups
        /// and 1 rejected, hasDeleted is true, shelf counts are updated for the other 2, and items
        /// ends up holding the rejected one.
        /// </summary>
        public async Task<bool> DeleteSubgroupsResponses(IList<GroupRowItem> items)
        {
            var notDeleted = new List<GroupRowItem>();
            GroupDeleteMask deleteMask = GroupDeleteMask.None;
            foreach (var p in items)
            {
                if (p.HasGroupResponses() )
                {
                    GroupDeleteMask canDelete = _operation.CanBeDeletedGroup(p);
                    if (canDelete == GroupDeleteMask.None)
                    {
                        _operation.DeleteSubgroupsResponses(p);
                    }
                    else
                    {
                        deleteMask |= canDelete;
                        notDeleted.Add(p);
                    }
                }
            }

            if (notDeleted.Count > 0)
            {
                await View.ShowWarningAsync(GetWarningMessage(deleteMask));
            }

            bool hasDeleted = items.Count > notDeleted.Count;
            if (_needComputeNoOfShells && hasDeleted)
            {
                List<Group> delMasterGrp;
                if (notDeleted.Count == 0)
                {
                    delMasterGrp = items.Select(p => p.BusinessObject).ToList();
                }
                else
                {
                    // Rejected groups are matched by ID, so only groups whose responses were
                    // actually deleted or had none reach the shelf update.
                    delMasterGrp = items.Where(p => !notDeleted.Exists(r => r.ID==p.ID))
                            .Select(p => p.BusinessObject).ToList();
                }
                _questionnaireManager.UpdateNoOfShelfQuestionnaires(ApplicationContext.Current.CurrentVisit, delMasterGrp);
            }

            items.Clear();
            foreach (var p in notDeleted)
            {
                items.Add(p);
            }
            return hasDeleted;
        }


        /// <summary>
        /// Picks one message when several reasons are combined: taken photos win over IR responses,
        /// and any other reason gets the last-questions message.
        /// </summary>
        string GetWarningMessage(GroupDeleteMask deleteMask)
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
        #endregion

        /// <summary>
        /// Exposes the operation's flag; RefreshNavigationActions uses it to choose the IR action's
        /// icon.
        /// </summary>
        public bool HasIRPhotoTaken()
        {
            return _operation.IRHasPhotoTaken;
        }

        #region Private Methods

        /// <summary>
        /// Notifications are suppressed while the three actions change and re-enabled at the end,
        /// so the view sees one update instead of several. The picture and image-link actions are
        /// fetched without a null check, so they must have been registered by ConfigureView.
        /// </summary>
        private void RefreshNavigationActions(GroupRowItem rowItem)
        {
            NavigationAction action = null;
            this.View.SuppressNavigationActionsChangeNotifications = true;

            action = this.View.GetNavigationAction(NavigationActionPictures);
            // The picture action is considered only for leaf groups when the photo feature is
            // available; in read-only views, a group without photos is treated as None and its
            // action stays hidden.
            if (rowItem.IsLeaf && IsAvailableTakePhotoFeature())
            {
                QuestionnaireActionTakePhoto takePhoto = View.ReadOnly && (!rowItem.HasPhotosTaken()) ?
                    QuestionnaireActionTakePhoto.None : rowItem.GetActionTakePhoto();

                switch (takePhoto)
                {
                    case QuestionnaireActionTakePhoto.TakePhoto:
                    case QuestionnaireActionTakePhoto.TakePhotoDisabled:
                        action.ImageName = "ActionTakePicture";
                        break;
                    case QuestionnaireActionTakePhoto.TakePhotoCompleted:
                        action.ImageName = "ActionTakePictureCompleted";
                        break;
                    case QuestionnaireActionTakePhoto.TakePhotoMandatory:
                    case QuestionnaireActionTakePhoto.TakePhotoMandatoryDisabled:
                        action.ImageName = "ActionTakeMandatoryPicture";
                        break;
                    case QuestionnaireActionTakePhoto.TakePhotoMandatoryCompleted:
                        action.ImageName = "ActionTakeMandatoryPictureCompleted";
                        break;
                    case QuestionnaireActionTakePhoto.None:
                        action.ImageName= null;
                        break;
                    default:
                        action.ImageName = null;
                        break;
                }
                // Visibility follows the icon, so None and any unlisted state hide the action.
                action.Visible = !string.IsNullOrEmpty(action.ImageName);
            }
            else
            {
                action.Visible = false;
            }

            action = this.View.GetNavigationAction(NavigationActionImageLink);
            action.Visible = rowItem.HasImageLink();

            // Unlike the other two actions, the IR action is null-checked.
            action = this.View.GetNavigationAction(NavigationActionIRPictures);

            if (action != null)
            {
                bool visbTakePhoto = false;

                if (!View.ReadOnly)
                {
                    // The IR action shows only for an editable result dated today, when the camera
                    // check passes, the questionnaire can be completed by IR and the user may take
                    // IR pictures.
                    if (View.CurrentQuestionnaireResult.ResultDate.Date == DateTime.Today &&
                        QuestionnaireOperation.IsFenroVoCamera() && 
                        View.CurrentQuestionnaire.CanBeCompletedByIR() && 
                        _configurationService.Authorization.CanTakeIRPictures())
                    {
                        visbTakePhoto = true;
                    }
                }
                action.Visible = visbTakePhoto;

                if (action.Visible)
                {
                    if (HasIRPhotoTaken())
                    {
                        action.ImageName = "ActionTakeIRPictureCompleted";
                    }
                    else
                    {
                        action.ImageName = "ActionTakeIRPicture";
                    }
                }
            }

            this.View.SuppressNavigationActionsChangeNotifications = false;
        }

        /// <summary>
        /// Returns true only when the operation allows the delete and the list has at least one
        /// row; a blocked delete shows a warning and returns false. Shelf counts are updated for
        /// the group of the first row, with the IDs of all deleted questions, and every deleted row
        /// is refetched so its display updates.
        /// </summary>
        private async Task<bool> InternalDeleteQuestions(IList<QuestionRowItem> deleteList)
        {
            QuestionDeleteMask canDelete = _operation.CanBeDeletedQuestions(deleteList);
            if (canDelete == QuestionDeleteMask.None)
            {
                _operation.DeleteQuestions(deleteList);

                if (_needComputeNoOfShells && !deleteList.IsNullOrEmpty())
                {
                    Group group = deleteList[0].Group.BusinessObject;
                    List<int> deleteQuestIDs = deleteList.Select(p => p.Question.ID).ToList();

                    _questionnaireManager.UpdateNoOfShelfQuestionnaires(ApplicationContext.Current.CurrentVisit, group, deleteQuestIDs);
                }

                if (deleteList.Count >= 1)
                {
                    foreach (var rowItem in deleteList)
                    {
                        rowItem.Refetch();
                    }
                    return true;
                }
            }
            else
            {
                if ((canDelete & QuestionDeleteMask.HasGroupTakenPhotos) == QuestionDeleteMask.HasGroupTakenPhotos)
                {
                    await View.ShowWarningAsync(Resources.Questionnaires_NoDeleteLastQuestionWithTakenPhotoGroup);
                }
                else
                {
                    await View.ShowWarningAsync(Resources.Questionnaires_NoDeleteLastQuestionAnswer);
                }
            }
            return false;
        }

        /// <summary>
        /// Any exception from the scanner is swallowed, and the method then returns an empty
        /// string, so callers cannot tell a failure from an empty scan. The scanner type comes from
        /// the local RFID setting.
        /// </summary>
        public async Task<string> ScanBarcodeAsync()
        {
            string barcodeResult = string.Empty;
            try
            {
                var useRFIDScanner = LocalSettings.Instance.UseRFIDBarcodeScanner;
                barcodeResult = await _barcodeService.ScanAsync(useRFIDScanner, 800);

                // Delay to prevent app from hidding dialog prematurely
                await Task.Delay(300);
            }
            catch { }

            return barcodeResult;
        }

        /// <summary>
        /// Uses the selected customer, or loads the customer by the result's customer ID. Customers
        /// that are not synchronized are refused with a warning. When PrepareTakePhoto returns
        /// null, a warning about missing responses is shown instead of the pictures view. In
        /// editable views, the photo step is finished and the action icon refreshed after the
        /// pictures view closes, even in read-only mode the view opens but cannot take pictures.
        /// </summary>
        private async Task TakePicturesAsync()
        {
            var customer = View.SelectedCustomer?.BusinessObject;
            if (customer == null)
            {
                customer = Customer.GetByID(View.CurrentQuestionnaireResult.CustomerID);
            }

            if (!customer.IsSynchronized)
            {
                await View.ShowWarningAsync(Resources.Customers_NewCustomerTakePicturesWarning);
                return;
            }

            GroupRowItem groupTakePhoto = SelectedGroupRowItem;
            
            var gro = _operation.PrepareTakePhoto(groupTakePhoto);
            if (gro != null)
            {
                using (var view = GetView<IPicturesView>())
                {
                    view.PictureContextInfo = new GroupResultPictureContextInfo(
                        ApplicationContext.Current.CurrentEmployeeInfo,
                        customer,
                        View.CurrentQuestionnaireResult.ResultDate.Date,
                        gro,
                        groupTakePhoto.BusinessObject,
                        View.CurrentQuestionnaire.Name
                    )
                    {
                        AllowTakePicture = !View.ReadOnly
                    };

                    await View.DisplayPresentationViewAsync(view, PredefinedButtons.None);
                }
                if (!View.ReadOnly)
                {
                    _operation.FinishTakePhoto(groupTakePhoto);
                    RefreshNavigationActions(groupTakePhoto);
                }
            }
            else
            {
                await View.ShowWarningAsync(Resources.Questionnaires_CannotTakePhotoBeforeResponses);
            }
        }

        /// <summary>
        /// Requires storage permission and a current visit; without a visit it does nothing. The
        /// tab path and selected group are captured before the IR view opens, because the reload
        /// afterwards replaces the tree. Group results are reloaded on a background thread, the
        /// root list is rebuilt, and the saved path is walked again; if it no longer resolves, the
        /// root list is shown.
        /// </summary>
        private async Task TakeTaltedexIR2Pictures()
        {
            if (await PermissionsService.Current.TryAquirePermissionAsync(Permission.Storage) == false)
            {
                await View.ShowWarningAsync(Resources.CommonTexts_StoragePermissionIsRequired);
            }
            else
            {
                var visit = ApplicationContext.Current.CurrentVisit;
                if (visit != null)
                {
                    // This list holds only the current questionnaire's ID and is passed both to
                    // the context info and to the view.
                    var questionnaireIdList = new List<int>() { View.CurrentQuestionnaire.ID };

                    // Falls back to loading the customer by the result's customer ID, as
                    // TakePicturesAsync does.
                    var customer = View.SelectedCustomer?.BusinessObject;
                    if (customer == null)
                    {
                        customer = Customer.GetByID(View.CurrentQuestionnaireResult.CustomerID);
                    }
                    if (!customer.IsSynchronized)
                    {
                        await View.ShowWarningAsync(Resources.Customers_NewCustomerTakePicturesWarning);
                        return;
                    }

                    IRPictureContextInfo pictureContextInfo = new IRPictureContextInfo(
                        ApplicationContext.Current.CurrentEmployeeInfo,
                        customer,
                        DateTime.Today,
                        questionnaireIdList,
                        0,
                        0
                    )
                    {
                        AllowTakePicture = true
                    };

                    var selectedGroupId = this.SelectedTabGroupRowItem?.GetPathFromRoot().ToArray();
                    var selectedQuestionId = this.SelectedGroupRowItem?.ID;

                    // This view is not wrapped in a using block, unlike the other views this
                    // presenter opens.
                    var picturesView = GetView<IIRPictures2View>();
                    picturesView.PictureContextInfo = pictureContextInfo;
                    picturesView.SelectedQuestionnaireIDs = questionnaireIdList;
                    picturesView.IRQuestionnaireIDs = questionnaireIdList;
                    await View.DisplayPresentationViewAsync(picturesView, PredefinedButtons.None);

                    await System.Threading.Tasks.Task.Run(
                        () => _operation.ReloadGroupResultInfo());

                    ListRootGroupRowItems = new List<GroupRowItem>()
                    {
                        _operation.RootGroupRowItem
                    };

                    GroupRowItem tabGroupRowItem = null;
                    if (!selectedGroupId.IsNullOrEmpty())
                    {
                        tabGroupRowItem = LoadGroupPathFromRoot(selectedGroupId);
                    }
                    ShowTabSubgroups(tabGroupRowItem, selectedQuestionId);
                }
            }
        }
        /// <summary>
        /// Requires storage permission and a current visit. The view returns an IR session result;
        /// a null or still in-progress result only produces a warning. The group tree is reloaded
        /// and the tab path restored only when the result was processed into questionnaire
        /// responses.
        /// </summary>
        private async Task TakeTaltedexIRPictures()
        {
            if (await PermissionsService.Current.TryAquirePermissionAsync(Permission.Storage) == false)
            {
                await View.ShowWarningAsync(Resources.CommonTexts_StoragePermissionIsRequired);
            }
            else
            {
                var visit = ApplicationContext.Current.CurrentVisit;
                if (visit != null)
                {
                    var customerIdList = new List<int>();

                    // Despite its name, customerIdList holds the current questionnaire's ID.
                    customerIdList.Add(View.CurrentQuestionnaire.ID);

                    // Here the customer comes only from the view's selection, with no fallback
                    // lookup.
                    var customer = View.SelectedCustomer.BusinessObject;
                    if (!customer.IsSynchronized)
                    {
                        await View.ShowWarningAsync(Resources.Customers_NewCustomerTakePicturesWarning);
                        return;
                    }

                    IRPictureContextInfo pictureContextInfo = new IRPictureContextInfo(
                        ApplicationContext.Current.CurrentEmployeeInfo,
                        customer,
                        DateTime.Today,
                        customerIdList,
                        0,
                        0
                    )
                    {
                        AllowTakePicture = true
                    };

                    var result = await View.TakeTaltedexIRPictures(pictureContextInfo);

                    if (result == null || result.IsResultInProgress)
                    {
                        await View.ShowWarningAsync(Resources.Questionnaires_InvalidIRJsonResult);
                    }
                    else
                    {
                        var updateResults = false;
                        var selectedGroupId = this.SelectedTabGroupRowItem?.GetPathFromRoot().ToArray();
                        var selectedQuestionId = this.SelectedGroupRowItem?.ID;

                        // Update visit and questionaires
                        if (result.IsResultEmpty)
                        {
                            // An empty result sets the visit's IR comment to null, while a
                            // completed result with scenes sets it to an empty string; each write
                            // happens only when the stored value differs.
                            if (visit.IRComment != null)
                            {
                                visit.UpdateDbIRComment(null);
                            }

                            // For an empty result, responses are processed only when there are no
                            // scenes at all; otherwise updateResults stays false and nothing
                            // reloads.
                            if (result.SceneCount == 0)
                            {
                                //responses to questions filled in by IR
                                _questionnaireManager.ProcessIRSessionResult(
                                    ApplicationContext.Current.CurrentVisit,
                                    ApplicationContext.Current.CurrentEmployeeInfo,
                                    result,
                                    customerIdList                                    
                                );
                                updateResults = true;
                            }
                        }
                        else if (result.IsResultCompleted)
                        {
                            if ((result.SceneCount > 0) && (visit.IRComment != string.Empty))
                            {
                                visit.UpdateDbIRComment(string.Empty);
                            }

                            var scenesCount = result.SceneCount;

                            var resultProducts = result.HasRecognizedProducts();
                            if (resultProducts)
                            {
                                // Products are mapped before the results view opens, and responses
                                // are processed only after that view closes.
                                result.MapToTaltedexProducts();

                                var productsView = GetView<IProductResultsIRView>();
                                productsView.IRQuestionnaires = customerIdList.ToArray();
                                // Processing depends on the view's presenter being a
                                // ProductResultsIRPresenter; with any other presenter, nothing is
                                // processed or reloaded.
                                if (productsView.Presenter is ProductResultsIRPresenter presenter)
                                {
                                    presenter.SessionResult = result;
                                    
                                    await View.DisplayPresentationViewAsync(productsView, PredefinedButtons.None);                                    

                                    _questionnaireManager.ProcessIRSessionResult(
                                        ApplicationContext.Current.CurrentVisit,
                                        ApplicationContext.Current.CurrentEmployeeInfo,
                                        result,
                                        customerIdList
                                    );
                                
                                    updateResults = true;
                                }
                            }
                            else
                            {
                                await View.ShowWarningAsync("In fotografiile facute nu au fost recunoscute produse");
                            }                            
                        }


                        if (updateResults)
                        {
                            await System.Threading.Tasks.Task.Run(
                                () => _operation.ReloadGroupResultInfo());

                            ListRootGroupRowItems = new List<GroupRowItem>()
                            {
                                _operation.RootGroupRowItem
                            };

                            GroupRowItem tabGroupRowItem = null;
                            if (!selectedGroupId.IsNullOrEmpty())
                            {
                                tabGroupRowItem = LoadGroupPathFromRoot(selectedGroupId);
                            }
                            ShowTabSubgroups(tabGroupRowItem, selectedQuestionId);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Walks the ID path from the root list down through subgroups and returns the group at its
        /// end, or null when the path is empty or any step has no match. For example, [1, 5, 9]
        /// finds root 1, then its child 5, then that child's child 9; if 5 is missing, the result
        /// is null.
        /// </summary>
        GroupRowItem LoadGroupPathFromRoot(int[] tabGroupPathFromRoot)
        {
            int idx;
            GroupRowItem tabGroupRowItem = null;
            if (!tabGroupPathFromRoot.IsNullOrEmpty())
            {
                idx = 0;
                tabGroupRowItem = ListRootGroupRowItems.FirstOrDefault(p => p.ID == tabGroupPathFromRoot[idx]);
                idx++;
                while((tabGroupRowItem != null) && (idx < tabGroupPathFromRoot.Length))
                {
                    tabGroupRowItem = tabGroupRowItem.GetSubgroupRowItems().FirstOrDefault(p => p.ID == tabGroupPathFromRoot[idx]);
                    idx++;
                }
            }
            return tabGroupRowItem;
        }


        /// <summary>
        /// For each answer class the questionnaire uses, it loads the class and prepares its
        /// answers ahead of time; IDs with no matching class are skipped.
        /// </summary>
        private void PrepareCaches()
        {
            foreach (var classID in View.CurrentQuestionnaireResult.Questionnaire.GetAllAnswerClassIDs())
            {
                var answerClass = AnswerClass.GetByID(classID);
                if (answerClass != null)
                {
                    var classInfo = answerClass?.AnswerClassInfo;
                    answerClass?.PrepareAnswers();
                }
            }
        }

        #endregion


        #region IQuestionOperation

        /// <summary>
        /// Only Integer and Real answers are checked; every other answer type is accepted. An empty
        /// response is valid. An invalid non-empty value triggers a warning naming the question's
        /// label before false is returned.
        /// </summary>
        async Task<bool> IQuestionOperation.ValidateResponse(QuestionRowItem question, object response)
        {
            bool isValid = true;

            switch (question.Question.AnswerClass.AnswerType)
            {
                case AnswerTypes.Integer:
                case AnswerTypes.Real:
                    {
                        string s = Convert.ToString(response);
                        if (!string.IsNullOrEmpty(s))
                        {
                            isValid = question.Question.AnswerClass.IsValidAnswer(s);
                        }

                        if (!isValid)
                        {
                            await View.ShowWarningAsync($"Raspunsul pentru '{question.QuestionLabel}' nu este valid");
                        }
                    }
                    break;
            }
            return isValid;
        }

        /// <summary>
        /// Every question is read-only in a read-only view; otherwise a question is locked only
        /// when IR filled it and its group has an IR photo taken.
        /// </summary>
        public bool IsQuestionReadOnly(QuestionRowItem rowItem)
        {
            if (View.ReadOnly)
            {
                return true;
            }
            return rowItem.Group.HasPhotoTakenIR && rowItem.IsFilledByIR;
        }
        #endregion
    }
}
