/*
 * Runs the questionnaire list for the current customer visit. It builds one row per customer
 * questionnaire, adds a group row for each category that holds two or more of them, and from those
 * rows opens editing, history and IR picture flows. ConfigureView sets up actions and tabs,
 * OnBeginLoadViewDataAsync loads the supervisor control and sets action visibility, and
 * ProvideListItems builds the rows. Editing creates a questionnaire result on demand, records
 * control details on supervisor visits, and deletes results left without answers once the child
 * view closes. The Items row collection is revisited after IR sessions and deletions so that
 * shelf-count questionnaires stay in step.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Fenrovo.Taltedex.Business.Model;
using Fenrovo.Taltedex.Business.Model.Questionnaires;
using Fenrovo.CompactFramework.BusinessObjects;
using Fenrovo.CompactFramework.Collections;
using Fenrovo.CompactFramework.ComponentModel;
using Fenrovo.CompactFramework.Logging;
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.CompactFramework.Runtime;
using Fenrovo.CompactFramework.Utils;
using Fenrovo.Taltedex.Business.Common;
using Fenrovo.Taltedex.Business.Interfaces;
using Fenrovo.Taltedex.Business.Model.Activities;
using Fenrovo.Taltedex.Business.Model.Customers;
using Fenrovo.Taltedex.Business.Model.Organization;
using Fenrovo.Taltedex.Business.Model.Pictures;
using Fenrovo.Taltedex.Business.Model.Supervisors;
using Fenrovo.Taltedex.Business.Services;
using Fenrovo.Taltedex.Presenters.Activities;
using Fenrovo.Taltedex.Presenters.Campaigns;
using Fenrovo.Taltedex.Presenters.Documents;
using Fenrovo.Taltedex.Presenters.Pictures;
using Fenrovo.Taltedex.Presenters.Questionnaires.IR;
using Fenrovo.Taltedex.Presenters.Products;
using Fenrovo.Taltedex.Presenters.Configuration;
using Fenrovo.Taltedex.Presenters.Customers;
using Fenrovo.Taltedex.Presenters.Properties;
using QuestionnaireResult = Fenrovo.Taltedex.Business.Model.Questionnaires.QuestionnaireResult;
using Fenrovo.Taltedex.Business.Model.Questionnaires.IR.SyraRix;
using Fenrovo.Taltedex.Business.Model.Questionnaires.IR;
using Fenrovo.Taltedex.Presenters.Questionnaires.IR.SyraRix;

namespace Fenrovo.Taltedex.Presenters.Questionnaires
{
	/// <summary>
	/// Items, View and GetView, used throughout, come from the ListPresenter base. Rows are
	/// QuestionnaireRowItem objects that wrap a Questionnaire, or a category group of such rows.
	/// </summary>
	public class FillQuestionnairesListPresenter
		: ListPresenter<Questionnaire,QuestionnaireRowItem,IFillQuestionnairesListView>
	{
		#region fields
		/// <summary>
		/// Each service reference is set once in the constructor from the operation service, or
		/// from the activity service argument, and is never reassigned in this class.
		/// </summary>
		protected IQuestionnaireManager _questionnaireManager;
        protected IActivityService _activityService;
        protected IConfigurationService _configurationService;
		protected IConfigurationManager _configurationManager;
		protected IPictureManager _pictureManager;

        /// <summary>
        /// Supervisor control loaded in OnBeginLoadViewDataAsync, null on a rep's own visit.
        /// AddControlResultDetail does nothing while it is null, and OnUnloadData disposes it.
        /// </summary>
        protected Control _control;
		protected Dictionary<int, bool> _dictionaryAnsersClassHaveAnswers;
		protected Dictionary<int, bool> _dictionaryQuestionnaireCanBeAnsweredOne;
        /// <summary>
        /// Controlled results for the current control. They load lazily on the first supervisor
        /// controlling row that needs them and are reused by later rows and reloads until
        /// OnUnloadData clears them.
        /// </summary>
        protected IList<QuestionnaireResult> _listControlledQuestionnaires;

		/// <summary>
		/// Set in OnBeginLoadListDataAsync when no tab is selected. ProvideListItems then returns
		/// null once and clears the flag, so the following load builds rows.
		/// </summary>
		protected bool _skipLoadListItems;
		/// <summary>
		/// Guards the edit and history openers so a second request while a child view is open is
		/// ignored. Each opener sets it before awaiting its view and clears it afterwards.
		/// </summary>
		private bool _isDisplayedChildView;
		#endregion

		#region Constructor
        /// <summary>
        /// activityService is passed separately from operationService and is used only for the
        /// current-time checks before editing and in validation.
        /// </summary>
        public FillQuestionnairesListPresenter(IOperationService operationService, IActivityService activityService)
        {
			_questionnaireManager = operationService.QuestionnaireManager;
			_activityService = activityService;
            _configurationService = operationService.ConfigurationService;
			_configurationManager = operationService.ConfigurationService.ConfigurationManager;
			_pictureManager = operationService.PictureManager;
        }
		#endregion

		#region Public Methods
        public override void ConfigureView()
        {
			// A title already set on the view is kept, and only a missing or empty one gets the
			// default caption.
			if(string.IsNullOrEmpty(View.Title))
			{
				View.Title = Resources.Questionnaires_CaptionFill;
			}
            View.NeedsSavingConfirmation = false;

			// The Fenrevan client gets the full set of visit actions; every other client gets only
			// IR pictures and the visit agenda.
			if (TaltedexClients.IsFenrevan)
			{
				View.AddNavigationActions(new[]
				{
					new NavigationAction("TakePictures", Resources.NavigationItem_TakePictures, Resources.NavigationItem_TakePicturesDescription, "ActionTakePicture") { AlwaysShown = true },
					new NavigationAction("FillProductInfo", "FillProductInfo"),
					new NavigationAction("Presentations", Resources.NavigationItem_Presentations, Resources.NavigationItem_PresentationsDescription),
					new NavigationAction("Products", Resources.CommonTexts_ProductPlural, Resources.NavigationItem_ProductsDescription),
					new NavigationAction("Campaigns", Resources.NavigationItem_Campaigns, Resources.NavigationItem_CustomerCampaignsDescription),
					new NavigationAction("VisitAgenda", Resources.NavigationAction_VisitAgenda, Resources.NavigationAction_VisitAgendaDescription)
				});
			}
			else
			{
				View.AddNavigationActions(new[]
				{
					new NavigationAction("TakeIRPictures", Resources.NavigationItem_TakePictures, Resources.IRPictures_Title, "ActionTakePicture") { AlwaysShown = true },
					new NavigationAction("VisitAgenda", Resources.NavigationAction_VisitAgenda, Resources.NavigationAction_VisitAgendaDescription)
				});
			}

			// IsSupervisorVisit compares the view's employee with the signed-in one. A rep gets
			// one tab with every row. A supervisor gets one tab per control type, and the Tag on
			// each tab is the ControlTypes value that ApplyFilterCore filters on.
			if (!IsSupervisorVisit)
			{
				View.ShowSingleTab = false;
				View.AddTab(new TabInfo("Chestionare", "Chestionare", null, -1) { Tag = ControlTypes.None });
			}
			else
			{
				View.ShowSingleTab = true;
				View.AddTab(new TabInfo(ControlTypes.Control.ToString(), Resources.Questionnaires_TabControl, null, -1) { Tag = ControlTypes.Control });
				View.AddTab(new TabInfo(ControlTypes.Coaching.ToString(), Resources.Questionnaires_TabCoaching, null, -1) { Tag = ControlTypes.Coaching });
				View.AddTab(new TabInfo(ControlTypes.Monitoring.ToString(), Resources.Questionnaires_TabMonitoring, null, -1) { Tag = ControlTypes.Monitoring });
			}
		}

		protected override Task OnBeginLoadViewDataAsync()
		{
			Log.Debug("OnBeginLoadViewDataAsync");

			// The status argument is passed as it stands. On a rep's own visit no control is
			// loaded, which disables the controlled-result lookups and control details further
			// down.
			_control = IsSupervisorVisit ? Control.GetByEmployeeIDAndStatus(View.CurrentEmployeeID, 3) : null;

			// Setup navigation actions
			NavigationConfigurator navigationConfigurator = new NavigationConfigurator(_configurationService, NavigationContext.Customer, View.SelectedCustomer.ID);
			// The configured text and description replace the ConfigureView texts only when some
			// navigation group for this customer has an item with the action's name. Visibility
			// always comes from IsAvailableAction either way.
			string[] actions;
			if (TaltedexClients.IsFenrevan)
			{
				// The Fenrevan list leaves out VisitAgenda even though the view has that action, so
				// its visibility is never set here.
				actions = new[] { "TakePictures", "Presentations", "FillProductInfo", "Products", "Campaigns" };
			}
			else
			{
				actions = new[] { "TakeIRPictures", "VisitAgenda" };
			}
			// Change notifications stay off for the whole loop and are turned back on after it.
			// RefreshActionTakeIRPictures uses the same pairing.
			View.SuppressNavigationActionsChangeNotifications = true;
			foreach (var action in actions)
			{
				// A name the view has no action for is skipped.
				NavigationAction viewAction = View.GetNavigationAction(action);
				if (viewAction != null)
				{
					// When several navigation groups hold an item with this name, the first one
					// found wins.
					NavigationItem configItem = navigationConfigurator.NavigationGroups.Select(p => p.GetNavigationItem(action)).FirstOrDefault(p => p != null);
					if (configItem != null)
					{
						viewAction.Text = configItem.Text;
						viewAction.Description = configItem.Description;
						viewAction.Visible = IsAvailableAction(action);
					}
					else
					{
						viewAction.Visible = IsAvailableAction(action);
					}
				}
			}
			View.SuppressNavigationActionsChangeNotifications = false;

			return base.OnBeginLoadViewDataAsync();
		}

		protected override Task OnBeginLoadListDataAsync()
		{
			// A null selected tab marks this pass to be skipped. OnEndLoadViewDataAsync selects
			// tab 0 afterwards.
			_skipLoadListItems = View.GetSelectedTab() == null;
			return base.OnBeginLoadListDataAsync();
		}

		protected override Task OnEndLoadViewDataAsync()
		{
			Log.Debug($"OnEndLoadViewDataAsync {_skipLoadListItems}");

			// On a supervisor visit tab 0 is the Control tab, so that control type's rows show
			// first.
			View.SelectTab(0);

			return base.OnEndLoadViewDataAsync();
		}

		protected override Task OnEndLoadListDataAsync()
		{
			// The IR action's visibility and icon depend on the loaded rows, so they are
			// recomputed after every list load.
			RefreshActionTakeIRPictures();

			return base.OnEndLoadListDataAsync();
		}

		/// <summary>
		/// For each customer questionnaire, a supervisor visit keeps a controlling questionnaire
		/// only if the control has a result for it. Each kept row carries this visit's result, the
		/// customer's history result and its IR state, and group rows are appended afterwards.
		/// Example: category A with 3 rows and category B with 1 row gives 4 questionnaire rows
		/// plus 1 group row for A.
		/// </summary>
		protected override BusinessObjectCollection<QuestionnaireRowItem> ProvideListItems()
		{
			Log.Debug("ProvideListItems 1");

			// Returning null leaves the list without rows for this pass only, because the flag is
			// cleared first.
			if (_skipLoadListItems)
			{
				_skipLoadListItems = false;
				return null;
			}

			// A current visit is expected here, since its ID selects the responses loaded below.
			var visit = ApplicationContext.Current.CurrentVisit;

			Log.Debug("ProvideListItems 2");

			int customerID = View.SelectedCustomer.ID;
			List<QuestionnaireRowItem> dataSource = new List<QuestionnaireRowItem>();
			// Every result recorded on this visit. Each row below picks the first one whose
			// QuestionnaireID matches, or null when it hasn't been started.
			var responseResults = QuestionnaireResult.GetList(QuestionnaireResult.PropertyEquals(nameof(QuestionnaireResult.VisitID), visit.ID));

			QuestionnaireResult controlledResult = null;

			// Keyed by questionnaire ID. A questionnaire with no entry leaves TryGetValue giving a
			// null history result.
			var historyQuestionnaireResults = _questionnaireManager.GetDictionaryHistoryQuestionnaireResults(customerID);
			QuestionnaireResult historyQuestionnaireResult = null;
			
			bool hasIRComment = false;
			// For the SyraRix camera the IR flag is per visit: any IR picture on the visit marks
			// every IR-enabled questionnaire. The other camera type counts pictures per
			// questionnaire further down.
			if (QuestionnaireOperation.IsSyraRixrCamera() && visit != null)
			{
				hasIRComment = PictureResultInfo.GetCountIRPerVisit(visit.ID) > 0;
			}
			foreach (var questionnaire in _questionnaireManager.GetCustomerQuestionnaires(customerID))
			{
				// Reset for every questionnaire so a controlled result from an earlier row never
				// carries over.
				controlledResult = null;
				bool proceed = true;

				// With no control loaded the cached list stays null, controlledResult stays null,
				// and every controlling questionnaire is dropped from a supervisor's list.
				if (IsSupervisorVisit && questionnaire.IsControling)
				{
					controlledResult = null;
					if (_listControlledQuestionnaires == null && _control != null)
					{
						// Fetched once for the control's ID and employee and cached in the field.
						// Later rows and reloads reuse it until OnUnloadData.
						_listControlledQuestionnaires = _questionnaireManager.GetControlledQuestionnaireResults(_control.ID, _control.EmployeeID, customerID);
					}
					controlledResult = _listControlledQuestionnaires?.FirstOrDefault(p => p.QuestionnaireID == questionnaire.ID);
					proceed = controlledResult != null;
				}

				if (proceed)
				{
					var responseResult = responseResults.FirstOrDefault(p => p.QuestionnaireID == questionnaire.ID);

					historyQuestionnaireResult = null;
					historyQuestionnaireResults.TryGetValue(questionnaire.ID, out historyQuestionnaireResult);
				
					var rowItem = new QuestionnaireRowItem(questionnaire, responseResult, historyQuestionnaireResult);
					rowItem.IsSupervisorVisit = IsSupervisorVisit;

					if (QuestionnaireOperation.IsSyraRixrCamera())
					{
						// The per-visit flag computed above is combined with the row's IR bit. For
						// example, with two IR pictures on the visit an IR questionnaire gets true
						// and a non-IR one gets false.
						rowItem.HasIrPicturesTaken = questionnaire.PropertiesMask.HasFlag(QuestionnaireProperties.IR) & hasIRComment;
					}
					else if (QuestionnaireOperation.IsFenroVoCamera())
					{
						// Pictures are counted per visit and questionnaire. The && means the count
						// is only queried for IR questionnaires.
						rowItem.HasIrPicturesTaken = questionnaire.PropertiesMask.HasFlag(QuestionnaireProperties.IR)
							&& PictureResultInfo.GetCountIRPerVisitAndQuestionnaire(visit.ID, rowItem.ID) > 0;
					}

					if (questionnaire.PropertiesMask.HasFlag(QuestionnaireProperties.IR))
					{
						// Only IR questionnaires ask the manager whether all their questions are
						// trained, and other rows keep the row's own default.
						rowItem.IsAllQuestionsFromIRTrained = _questionnaireManager.IsAllQuestionsFromIRTrained(questionnaire.ID);
					}

					// Stays null except on supervisor rows for controlling questionnaires that
					// matched a controlled result.
					rowItem.HistoryControlledQuestionnaireResult = controlledResult;
					dataSource.Add(rowItem);
				}

			}

			// Group rows are appended to dataSource while the grouping reads a sequence built
			// before the loop, so groups are formed from questionnaire rows only. Supervisor
			// groups also split by control type: category 7 with two Control rows and one Coaching
			// row yields one Control group and no Coaching group.
			if (IsSupervisorVisit)
			{
				// Don't show groups with a single questionnaire
				foreach (var group in dataSource.Cast<QuestionnaireRowItem>().Where(item => item.BusinessObject.CategoryID != null)
					.GroupBy(item => new Pair<int, ControlTypes>(item.BusinessObject.CategoryID.Value, item.ControlType)))
				{
					if (group.Count() < 2)
						continue;

					// group.Key.First is the category ID, and the grouped rows become the group
					// row's members.
					dataSource.Add(new QuestionnaireRowItem(group.Key.First, group));
				}
			}
			else
			{
				// Don't show groups with a single questionnaire
				foreach (var group in dataSource.Cast<QuestionnaireRowItem>().Where(item => item.BusinessObject.CategoryID != null)
					.GroupBy(item => item.BusinessObject.CategoryID.Value))
				{
					if (group.Count() < 2)
						continue;

					dataSource.Add(new QuestionnaireRowItem(group.Key, group));
				}
			}

			// The order of group rows relative to their members follows the SortCode values of
			// QuestionnaireRowItem.
			var box = new BusinessObjectCollection<QuestionnaireRowItem>(dataSource);
			box.ApplySort(new PropertySortDescriptor("SortCode"));

			return box;
		}

		protected override void ApplyFilterCore()
		{
			// Reps get a null filter and see every row. Supervisors see only rows whose
			// ControlType equals the Tag of the selected tab.
			IFilterSpecification<QuestionnaireRowItem> filter = null;
			ControlTypes controlType = ControlTypes.None;
			if (IsSupervisorVisit)
			{
				controlType = (ControlTypes)View.GetSelectedTab().Tag;
				filter = QuestionnaireRowItem.PropertyEquals(nameof(QuestionnaireRowItem.ControlType), controlType);
			}

			Items.ApplyFilter(filter);
		}
		protected override string FormatFooter(long count)
		{
			// count includes group rows, so the groups are counted from Items and subtracted. For
			// example, 7 rows with 2 group rows read as 2 groups / 5 questionnaires.
			long numberOfGroups = Items.Count(p => p.IsCategoryRowItem);
			long numberOfQuestionnaires = count - numberOfGroups;
			return Utilities.FormatCount(numberOfGroups, Resources.CommonTexts_Group, Resources.CommonTexts_GroupPlural, false) + " / " + Utilities.FormatCount(numberOfQuestionnaires, Resources.CommonTexts_Questionnaire, Resources.CommonTexts_QuestionnairePlural, false);
		}
		public override void RebindData()
		{
			View.SetDataBinding(Items);
		}

		protected override void OnUnloadData()
		{
			// The cached controlled results are cleared and dropped so the next load fetches them
			// again, and the control is disposed before the view is unbound and the base unload
			// runs.
			if (_listControlledQuestionnaires != null)
			{
				_listControlledQuestionnaires.Clear();
			}
			_listControlledQuestionnaires = null;
			DisposeHelper.DisposeAndNullify(ref _control);

			View.SetDataBinding(null);

			base.OnUnloadData();
		}

        public async Task EditResponses(QuestionnaireRowItem rowItem)
        {
            // Nothing opens while the activity service rejects the current time. An empty message
            // makes that refusal silent.
            ValidationResult validationResult = _activityService.VerifyCurrentTime();
            if (!validationResult.IsValid)
            {
                if (!string.IsNullOrEmpty(validationResult.Message))
                {
                    await View.ShowWarningAsync(validationResult.Message);
                }
                return;
            }
            // Stays true unless the SyraRix IR prompt below turns the edit down. Group rows then
            // open the pack editor with their members, and other rows open the single editor.
            bool validationOk = true;
            if (QuestionnaireOperation.IsSyraRixrCamera())
            {
                var visit = ApplicationContext.Current.CurrentVisit;
                if (rowItem.IsIR && visit != null)
                {
                    // With the SyraRix camera, opening an IR questionnaire on a visit that has
                    // neither an IR reason nor an IR comment first asks why no photo was taken.
                    if (!visit.IRReasonID.HasValue && visit.IRComment == null)
                    {
                        validationOk = await CheckTakeIRPhoto(rowItem);
                    }
                }
            }
            if (validationOk)
            {
                if (rowItem.CategoryQuestionnaires != null)
                {
                    await EditQuestionnairePack(rowItem.CategoryQuestionnaires);
                }
                else
                {
                    await EditQuestionnaire(rowItem);
                }
            }
        }

        /// <summary>
        /// Cancel returns false. After OK, an empty or null IRComment on the visit starts the
        /// SyraRix picture session and still returns false, so the editor stays closed. A non-empty
        /// comment returns true and editing goes on.
        /// </summary>
        private async Task<bool> CheckTakeIRPhoto(QuestionnaireRowItem rowItem)
        {
            IReasonPhotoNotTakenView presentationView = GetView<IReasonPhotoNotTakenView>();
            var result = await View.DisplayPresentationViewAsync(presentationView, (PredefinedButtons.OK | PredefinedButtons.Cancel), PresentationMode.Default);
            if (result == ViewResult.OK)
            {
                if (string.IsNullOrEmpty(ApplicationContext.Current.CurrentVisit.IRComment))
                {
                    await TakeIRSyraRixPictures();
                    return false;
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// For a group row, builds two parallel lists of questionnaires and their history results.
        /// One pair opens the single history view, several open the pack view, and none opens
        /// nothing.
        /// </summary>
        public async Task ViewHistory(QuestionnaireRowItem rowItem)
		{
			if (rowItem.CategoryQuestionnaires != null)
			{
				var questionnaireList = new List<Questionnaire>(rowItem.CategoryQuestionnaires.Count);
				var historyQuestionnaireResultsList = new List<QuestionnaireResult>(rowItem.CategoryQuestionnaires.Count);
				foreach (QuestionnaireRowItem questionnaireResultRowItem in rowItem.CategoryQuestionnaires)
				{
					QuestionnaireResult historyResult = questionnaireResultRowItem.HistoryQuestionnaireResult;
					if (historyResult != null)
					{
						//The same historyResult can be returned for 2 questionnaires
						if (historyQuestionnaireResultsList.FirstOrDefault(p => p.ID == historyResult.ID) == null)
						{
							// A history result is matched to the row's own questionnaire first,
							// then to the questionnaire named by the row's QuestionnaireID, which
							// is loaded by ID. Example: a row for questionnaire 12 with
							// QuestionnaireID 9 and a history result for 9 adds questionnaire 9.
							if (historyResult.QuestionnaireID == questionnaireResultRowItem.BusinessObject.ID)
							{
								historyQuestionnaireResultsList.Add(historyResult);
								questionnaireList.Add(questionnaireResultRowItem.BusinessObject);
							}
							else if (historyResult.QuestionnaireID == questionnaireResultRowItem.BusinessObject.QuestionnaireID)
							{
								historyQuestionnaireResultsList.Add(historyResult);
								questionnaireList.Add(Questionnaire.GetByID(questionnaireResultRowItem.BusinessObject.QuestionnaireID.Value));
							}
						}
					}
				}
				// Both lists grow together, so index 0 pairs a questionnaire with its own result.
				if(questionnaireList.Count == 1)
				{
					await ViewQuestionnaireHistory(questionnaireList[0], historyQuestionnaireResultsList[0]);
				}
				else if(questionnaireList.Count > 1)
				{
					await ViewQuestionnairePackHistory(questionnaireList, historyQuestionnaireResultsList);
				}
			}
			else if (rowItem.HistoryQuestionnaireResult != null)
			{
				await ViewQuestionnaireHistory(rowItem.BusinessObject, rowItem.HistoryQuestionnaireResult);
			}
		}

		/// <summary>
		/// Same selection as ViewHistory but from the controlled results set on supervisor rows,
		/// with no duplicate or questionnaire-match check.
		/// </summary>
		public async Task ViewHistoryControl(QuestionnaireRowItem rowItem)
		{
			if (rowItem.CategoryQuestionnaires != null)
			{
				var questionnaireList = new List<Questionnaire>(rowItem.CategoryQuestionnaires.Count);
				var historyQuestionnaireResultsList = new List<QuestionnaireResult>(rowItem.CategoryQuestionnaires.Count);
				foreach (QuestionnaireRowItem questionnaireResultRowItem in rowItem.CategoryQuestionnaires)
				{
					if (questionnaireResultRowItem.HistoryControlledQuestionnaireResult != null)
					{
						questionnaireList.Add(questionnaireResultRowItem.BusinessObject);
						historyQuestionnaireResultsList.Add(questionnaireResultRowItem.HistoryControlledQuestionnaireResult);
					}
				}

				if (questionnaireList.Count == 1)
				{
					await ViewQuestionnaireHistory(questionnaireList[0], historyQuestionnaireResultsList[0]);
				}
				else if (questionnaireList.Count > 1)
				{
					await ViewQuestionnairePackHistory(questionnaireList, historyQuestionnaireResultsList);
				}
			}
			else if (rowItem.HistoryControlledQuestionnaireResult != null)
			{
				await ViewQuestionnaireHistory(rowItem.BusinessObject, rowItem.HistoryControlledQuestionnaireResult);
			}
		}
		
		public async Task DeleteResponses(QuestionnaireRowItem rowItem)
		{
			if (rowItem == null)
			{
				return;
			}

			// After a yes, only results with a negative ID are deleted. For a group that applies
			// to non-mandatory members only, and the single-row branch has no mandatory check.
			if (await View.ShowYesNoQuestionAsync(Resources.Questionnaires_ConfirmDelete) == ViewResult.Yes)
			{
				// Collects the IR shelf-space questionnaires whose results were deleted, so the
				// shelf-count questionnaires mapped to them can be updated afterwards.
				List<Questionnaire> shelfSpaceQuestionnaires = new List<Questionnaire>();
				if (rowItem.CategoryQuestionnaires != null)
				{
					foreach (QuestionnaireRowItem item in rowItem.CategoryQuestionnaires)
					{
						if (item.CurrentQuestionnaireResult != null && item.CurrentQuestionnaireResult.ID < 0 && !item.BusinessObject.IsMandatory)
						{
							InternalDeleteResponses(item);

							if (item.BusinessObject.IsIRShelfSpace())
							{
								shelfSpaceQuestionnaires.Add(item.BusinessObject);
							}
						}
					}
				}
				else if (rowItem.CurrentQuestionnaireResult != null && rowItem.CurrentQuestionnaireResult.ID < 0)
				{
					InternalDeleteResponses(rowItem);

					if (rowItem.BusinessObject.IsIRShelfSpace())
					{
						shelfSpaceQuestionnaires.Add(rowItem.BusinessObject);
					}
				}

				if (!shelfSpaceQuestionnaires.IsNullOrEmpty())
				{
					// Each tuple pairs a shelf-count questionnaire ID (Item1) with a shelf-space
					// questionnaire ID (Item2).
					List<Tuple<int, int>> noOfShelfMap = _questionnaireManager.GetNoOfShelfMapQuestionnaires();
					if (noOfShelfMap?.Count > 0)
					{
						foreach (var nosItem in Items)
						{
							if (nosItem.BusinessObject != null && nosItem.CurrentQuestionnaireResult != null && nosItem.BusinessObject.IsNoOfShelfs())
							{
								// Example: shelf-count questionnaire 5 mapped to 20 and 21.
								// Deleting both 20 and 21 deletes questionnaire 5's whole result
								// if it is not synchronized. Deleting only 20 updates its
								// responses for 20.
								List<int> nosQuestionnaireList = noOfShelfMap.Where(p => p.Item1 == nosItem.ID).Select(p => p.Item2).ToList();
								List<int> nosQuestionnaireDeleteList = nosQuestionnaireList.Where(p => shelfSpaceQuestionnaires.Any(r => r.ID == p)).ToList();

								if (nosQuestionnaireList.Count > 0 && nosQuestionnaireList.Count == nosQuestionnaireDeleteList.Count && !nosItem.CurrentQuestionnaireResult.IsSynchronized)
								{
									InternalDeleteResponses(nosItem);
								}
								else if (nosQuestionnaireDeleteList.Count > 0)
								{
									_questionnaireManager.UpdateNoOfShelfResponses(ApplicationContext.Current.CurrentVisit, nosItem.ID, nosQuestionnaireDeleteList);
								}
							}
						}
						// Any shelf-count result left without answers after these updates is then
						// deleted.
						UpdateNoOfShelfsQuestionnaireResult();
					}
				}

				View.RefreshList();
			}
		}

		public override bool IsDataChanged()
		{
			// Always reports changed data, so leaving the view goes through ValidateDataAsync.
			return true;
		}

		public override async Task<ValidationResult> ValidateDataAsync()
		{
			// Checks run in order and each needs the earlier ones to pass. When the current-time
			// check fails, the base result is returned without the mandatory check.
			ValidationResult result = await base.ValidateDataAsync();
			var visit = ApplicationContext.Current.CurrentVisit;
			if (result.IsValid && Items != null)
			{
				ValidationResult timeResult = _activityService.VerifyCurrentTime();

				if (!timeResult.IsValid)
				{
					return result;
				}
				// Mandatory rows are looked up with a null filter rather than the tab filter, and
				// the first one not completed fails validation.
				if (Items.GetByFilter(null).FirstOrDefault(p => p.IsMandatoryAndNotCompleted()) != null)
				{
					result.Message = Resources.Questionnaires_MandatoryWarning;
					result.IsValid = false;
				}
			}


			if (result.IsValid && TaltedexClients.IsFenrevan)
			{
				// These checks apply to Fenrevan only, and each runs only while the earlier ones
				// still pass.
				if (result.IsValid && View.GetNavigationAction("VisitAgenda").Visible &&
					ApplicationContext.Current.GetSetting<bool>("AgendaIsMandatory", false) && string.IsNullOrEmpty(visit.Agenda))
				{
					result.IsValid = false;
					result.Message = Resources.Visit_MandatoryNote;
				}

				if (result.IsValid && View.GetNavigationAction("TakePictures").Visible && View.SelectedCustomer.IsSynchronized)
				{
					// Only a positive minimum applies, so 0 or an unset value skips the check. For
					// example, a minimum of 3 with 2 pictures fails, and the 3 appears in the
					// message.
					var minPicturesPerVisit = ApplicationContext.Current.GetSetting<int>("MinPicturesPerVisit", false);
					if (minPicturesPerVisit > 0 && visit.Pictures < minPicturesPerVisit)
					{
						result.IsValid = false;
						result.Message = string.Format(Resources.Pictures_MinimumMandatoryPictures, minPicturesPerVisit);
					}
				}

				if (result.IsValid)
				{
					// With exit confirmation on, answering No fails validation with a null
					// message, so no warning text is carried.
					bool hasExitVisitConfirmation = LocalSettings.Instance.UseExitVisitConfirmation;
					if (hasExitVisitConfirmation)
					{
						hasExitVisitConfirmation =
							await View.ShowYesNoQuestionAsync(Resources.Customers_ConfirmExitVisit) == ViewResult.No;
					}
					if (hasExitVisitConfirmation)
					{
						result.Message = null;
						result.IsValid = false;
					}

				}
			}
			return result;
		}

		public override async Task PerformActionAsync(NavigationAction action)
		{
			// Names not listed go to the base. ConfigureView never adds a ShareOfShelf action, so
			// that case runs only if the view supplies one.
			switch (action.Name)
			{
				case "Presentations":
					await ShowPresentations();
					break;
				case "VisitAgenda":
					await ShowVisitAgenda();
					break;
				case "Products":
					await ShowProductsView();
					break;
				case "Campaigns":
					await ShowCampaignsView();
					break;
				case "FillProductInfo":
					await FillProductsInfo();
					break;
				case "TakePictures":
					await TakeVisitPictures();
					break;
				case "TakeIRPictures":
					await TakeIRPictures();
					break;
				case "ShareOfShelf":
					await ShowShareOfShelf();
					break;
				default:
					await base.PerformActionAsync(action);
					break;
			}
		}

		#endregion

		#region Private Methods
		private async Task ShowShareOfShelf()
		{
			// Opens the share-of-shelf view for the first row whose questionnaire class equals the
			// IRShelfSpaceClassID setting and that has a result on this visit. With no such row
			// nothing opens, and the attribute IDs are passed as they stand.
			int classID = ApplicationContext.Current.GetSetting<int>("IRShelfSpaceClassID", false);

			QuestionnaireResult shelfSpaceResult = Items.FirstOrDefault(p => p.BusinessObject != null && p.BusinessObject.QuestionnaireClassID == classID && p.CurrentQuestionnaireResult != null)?.CurrentQuestionnaireResult;
			if (shelfSpaceResult != null)
			{
				var view = GetView<IShareOfShelfView>();
				view.QuestionnaireResultID = shelfSpaceResult.ID;
				view.QuestionnaireID = shelfSpaceResult.QuestionnaireID;
				view.ValueAttributeID = 4;
				view.ReportAttributeID = 5;
				await View.DisplayPresentationViewAsync(view, PredefinedButtons.Close, PresentationMode.Default);
			}
		}

		public bool IsSupervisorVisit
		{
			get
			{
				// Computed on every read with no caching: true whenever the view's employee
				// differs from the signed-in employee.
				return View.CurrentEmployeeID != ApplicationContext.Current.CurrentEmployeeInfo.ID;
			}
		}

		/// <summary>
		/// Actions not listed for the current client are unavailable. Outside Fenrevan, IR pictures
		/// are only for the rep's own visit and the agenda is only for supervisors.
		/// </summary>
		public bool IsAvailableAction(string action)
		{
			if (TaltedexClients.IsFenrevan)
			{
				switch (action)
				{
					case "Presentations":
						return _configurationService.Authorization.CanShowPresentations(NavigationContext.Customer);
					case "VisitAgenda":
					case "Products":
					case "Campaigns":
					case "FillProductInfo":
						return true;
					case "TakePictures":
						return _configurationService.Authorization.CanTakeVisitPictures();
				}
			}
			else
			{
				switch (action)
				{
					case "TakeIRPictures":
						if (!IsSupervisorVisit)
						{
							return _configurationService.Authorization.CanTakeIRPictures();
						}
						// On a supervisor visit, TakeIRPictures breaks out to the final false, the
						// same result as any name not listed for the current client.
						break;
					case "VisitAgenda":
						return IsSupervisorVisit;
				}
			}
			return false;
		}

		private void CreateQuestionnaireResult(QuestionnaireRowItem rowItem)
		{
			// Reuses a result already saved for this visit and questionnaire. Otherwise it creates
			// and saves a new one and, if the questionnaire preserves answers, copies answers into
			// it from the controlled history (supervisor Control rows) or from the customer
			// history.
			Visit visit = ApplicationContext.Current.CurrentVisit;
			QuestionnaireResult qr = QuestionnaireResult.GetByVisitIDAndQuestionnaireID(visit.ID, rowItem.BusinessObject.ID);
			if (qr == null)
			{
				QuestionnaireResult result = QuestionnaireResult.CreateNew(visit.ID, visit.CustomerID, rowItem.BusinessObject.ID);
				rowItem.CurrentQuestionnaireResult = QuestionnaireResult.Save(result);
				if (rowItem.BusinessObject.PreserveAnswers)
				{
					bool hasIRComment = false;
					// Computed only for IR questionnaires on the SyraRix camera and handed to
					// CopyQuestionnaireResults. It is true when the visit's IRComment is null or
					// empty.
					if (QuestionnaireOperation.IsSyraRixrCamera() && ((int)(rowItem.BusinessObject.PropertiesMask) & (int)QuestionnaireProperties.IR) == (int)QuestionnaireProperties.IR)
					{
						if (visit != null)
						{
							hasIRComment = String.IsNullOrEmpty(visit.IRComment);
						}
					}

					if (IsSupervisorVisit && rowItem.ControlType == ControlTypes.Control)
					{
						_questionnaireManager.CopyQuestionnaireResults(rowItem.HistoryControlledQuestionnaireResult, rowItem.CurrentQuestionnaireResult, hasIRComment);
					}
					else
					{
						_questionnaireManager.CopyQuestionnaireResults(rowItem.HistoryQuestionnaireResult, rowItem.CurrentQuestionnaireResult, hasIRComment);
					}


					// A newly created IR shelf-space result also adds its questionnaire to the
					// shelf-count responses for this visit.
					if (rowItem.BusinessObject.IsIRShelfSpace())
					{
						_questionnaireManager.AddNoOfShelfResponses(visit, new List<int>() { rowItem.BusinessObject.ID });
					}
				}
			}
			else
			{
				rowItem.CurrentQuestionnaireResult = qr;
			}
		}

		private void InternalDeleteResponses(QuestionnaireRowItem rowItem)
		{
			// Only results with a negative ID are deleted, and others leave the row untouched. On
			// supervisor control rows the control details go first, then the result is marked
			// deleted, saved and detached, so the next edit creates a fresh one.
			if (rowItem?.CurrentQuestionnaireResult != null && rowItem.CurrentQuestionnaireResult.ID < 0)
			{
				if (_configurationService.Authorization.CanMakeControl() && IsSupervisorVisit && rowItem.ControlType != ControlTypes.None)
				{
					RemoveControlResultDetail(rowItem);
				}
				rowItem.CurrentQuestionnaireResult.SetDeleted();
				QuestionnaireResult.Save(rowItem.CurrentQuestionnaireResult);

				rowItem.CurrentQuestionnaireResult = null;
			}
		}
	
	
		private async Task EditQuestionnaire(QuestionnaireRowItem rowItem)
		{
			Log.Debug("EditQuestionnaire " + rowItem?.Name);

			// A row without a business object has nothing to edit, and this check runs before the
			// busy flag is set.
			if (rowItem.BusinessObject == null)
			{
				return;
			}
			if (_isDisplayedChildView)
			{
				return;
			}

			// START UPDATE
			_isDisplayedChildView = true;
			// The result is created, and on supervisor rows a control detail is added, before the
			// editor opens, because the editor is handed the row's current result.
			if (rowItem.CurrentQuestionnaireResult == null)
			{
				Log.Debug("CreateQuestionnaireResult " + rowItem?.Name);

				CreateQuestionnaireResult(rowItem);
			}
			if (_configurationService.Authorization.CanMakeControl() && IsSupervisorVisit && rowItem.ControlType != ControlTypes.None)
			{
				AddControlResultDetail(rowItem);
			}

			int? visitID = rowItem.CurrentQuestionnaireResult.VisitID;
			using (var view = GetView<IQuestionnaireView>())
			{
				view.CurrentQuestionnaireResult = rowItem.CurrentQuestionnaireResult;
				view.SelectedCustomer = View.SelectedCustomer;
				view.SelectedGroupOnTab = null;
				view.TabGroupPathFromRoot = null;
				view.ReadOnly = false;
				view.History = false;
				Log.Debug("DisplayQuestionnaire  " + rowItem?.Name);

				await View.DisplayPresentationViewAsync(view, PredefinedButtons.Close, PresentationMode.Default);
			}

			// After the editor closes, Fenrovo camera rows recount their IR pictures for this
			// visit and questionnaire, and the IR action is refreshed for every camera type.
			bool isIRQuestionnaire = rowItem.CurrentQuestionnaireResult.Questionnaire.CanBeCompletedByIR();
			if (isIRQuestionnaire && QuestionnaireOperation.IsFenroVoCamera() && visitID.HasValue)
			{
				rowItem.HasIrPicturesTaken = PictureResultInfo.GetCountIRPerVisitAndQuestionnaire(visitID.Value, rowItem.ID) > 0;
			}
			RefreshActionTakeIRPictures();

			// Opening and closing without answering leaves no result behind, provided its ID is
			// negative, because InternalDeleteResponses skips other IDs.
			if (!rowItem.CurrentQuestionnaireResult.HasQuestionResults())
			{
				InternalDeleteResponses(rowItem);
			}

			//END UPDATE
			_isDisplayedChildView = false;

			if (rowItem.BusinessObject.IsIRShelfSpace())
			{
				UpdateNoOfShelfsQuestionnaireResult();
			}
			View.RefreshList();
		}

		private async Task ViewQuestionnaireHistory(Questionnaire questionnaire, QuestionnaireResult questionnaireResult)
		{
			// A result that belongs to another questionnaire is displayed with that questionnaire,
			// loaded by the result's QuestionnaireID.
			if (questionnaire.ID != questionnaireResult.QuestionnaireID)
			{
				questionnaire = Questionnaire.GetByID(questionnaireResult.QuestionnaireID);
			}
			if (_isDisplayedChildView)
			{
				return;
			}

			_isDisplayedChildView = true;
			// The single history view is read-only with History set to true. The pack history view
			// below sets History to false.
			using (var view = GetView<IQuestionnaireView>())
			{ 
				view.CurrentQuestionnaireResult = questionnaireResult;
				view.SelectedCustomer = View.SelectedCustomer;
				view.SelectedGroupOnTab = null;
				view.TabGroupPathFromRoot = null;
				view.ReadOnly = true;
				view.History = true;

				await View.DisplayPresentationViewAsync(view, PredefinedButtons.Close, PresentationMode.Default);
			}
			_isDisplayedChildView = false;
		}

		private async Task ViewQuestionnairePackHistory(IList<Questionnaire> questionnaireList, IList<QuestionnaireResult> historyQuestionnaireResultsList)
		{
			if (_isDisplayedChildView)
			{
				return;
			}

			_isDisplayedChildView = true;
			using (var view = GetView<IQuestionnairePackView>())
			{ 
				view.QuestionnaireResultsList = historyQuestionnaireResultsList;
				view.SelectedCustomer = View.SelectedCustomer;
				view.ReadOnly = true;
				view.History = false;

				await View.DisplayPresentationViewAsync(view, PredefinedButtons.Close, PresentationMode.Default);
			}

			_isDisplayedChildView = false;
		}

		private async Task EditQuestionnairePack(IList<QuestionnaireRowItem> questionnaires)
		{
			// Every member gets a result, and supervisor rows get a control detail, before the
			// pack opens, so the view receives one result per member in member order. The title is
			// read from the first member, which requires a non-empty list.
			if (_isDisplayedChildView)
			{
				return;
			}

			// START UPDATE
			_isDisplayedChildView = true;
			foreach (var item in questionnaires)
			{
				if (item.CurrentQuestionnaireResult == null)
				{
					CreateQuestionnaireResult(item);
				}
				if (_configurationService.Authorization.CanMakeControl() && IsSupervisorVisit && item.ControlType != ControlTypes.None)
				{
					AddControlResultDetail(item);
				}
			}

			using (var view = GetView<IQuestionnairePackView>())
			{
				view.QuestionnaireResultsList = questionnaires
					.Select((row) => row.CurrentQuestionnaireResult)
					.ToList();

				view.SelectedCustomer = View.SelectedCustomer;

				view.Title = questionnaires[0].ParentCategory.Name;
				view.ReadOnly = false;
				view.History = false;
				await View.DisplayPresentationViewAsync(view, PredefinedButtons.Close, PresentationMode.Default);
			}

			//Remove questionnaire results without answers
			foreach (var item in questionnaires)
			{
				if (!item.CurrentQuestionnaireResult.HasQuestionResults())
				{
					InternalDeleteResponses(item);
				}
			}

			//END UPDATE
			_isDisplayedChildView = false;

			RefreshActionTakeIRPictures();
			if (questionnaires.Any(p => p.BusinessObject.IsIRShelfSpace()))
			{
				UpdateNoOfShelfsQuestionnaireResult();
			}

			View.RefreshList();
		}

		private async Task ShowPresentations()
		{
			using (var ucDocuments = GetView<IMultimediaDocumentsView>())
			{ 
				ucDocuments.SelectedCustomer = View.SelectedCustomer;
				ucDocuments.Title = View.GetNavigationAction("Presentations")?.Text;

				await View.DisplayPresentationViewAsync(ucDocuments, PredefinedButtons.Close);
			}

			// The visit is marked as having presentations as soon as the documents view closes,
			// whatever was viewed.
			ApplicationContext.Current.CurrentVisit.HasPresentations = true;
		}

		private async Task ShowVisitAgenda()
		{
			using (var visitAgenda = GetView<IAgendaView>())
			{
				visitAgenda.CurrentVisit = ApplicationContext.Current.CurrentVisit;
				visitAgenda.Title = View.GetNavigationAction("VisitAgenda")?.Text;

				// The agenda view edits the current visit object directly; ValidateDataAsync later
				// reads its Agenda for the mandatory check.
				await View.DisplayPresentationViewAsync(visitAgenda, PredefinedButtons.OK | PredefinedButtons.Close, PresentationMode.Default);
			}
		}

		private async Task ShowProductsView()
		{
			using (var ucProducts = GetView<IProductsView>())
			{ 
				ucProducts.SelectedCustomer = View.SelectedCustomer;
				ucProducts.Title = View.GetNavigationAction("Products")?.Text;

				await View.DisplayPresentationViewAsync(ucProducts, PredefinedButtons.Close);
			}
		}

		private async Task ShowCampaignsView()
		{
			using (var campaignsView = GetView<ICampaignsView>())
			{ 
				campaignsView.CustomerID = View.SelectedCustomer.ID;
				campaignsView.Title = View.GetNavigationAction("Campaigns")?.Text;

				await View.DisplayPresentationViewAsync(campaignsView, PredefinedButtons.Close);
			}
		}

		private async Task FillProductsInfo()
		{
			using (var collectQrView = GetView<IProductsCollectQRView>())
			{
				collectQrView.SelectedCustomer = View.SelectedCustomer;
				collectQrView.IsReadOnly = false;
				collectQrView.IsHistory = false;
				collectQrView.ProductInfoResultIDs = null;
				await View.DisplayPresentationViewAsync(collectQrView, PredefinedButtons.Close);
			}
		}

		private async Task TakeVisitPictures()
		{
			using (var visitMediaView = GetView<IPicturesView>())
			{
				// Visit pictures are tied to the signed-in employee, the selected customer and
				// today's date.
				visitMediaView.PictureContextInfo = new VisitPictureContextInfo(ApplicationContext.Current.CurrentEmployeeInfo,
					View.SelectedCustomer.BusinessObject, DateTime.Today)
				{ 
					AllowTakePicture = true
				};
				visitMediaView.Title = View.GetNavigationAction("TakePictures")?.Text;

				await View.DisplayPresentationViewAsync(visitMediaView, PredefinedButtons.Close);
			}
		}
		/// <summary>
		/// Needs storage permission, a current visit and a synchronized customer before starting a
		/// session over the IDs of all IR rows. An empty result resets IR state when it holds no
		/// photos. A completed one trims and relinks picture sets and then shows recognized
		/// products before processing results.
		/// </summary>
		private async Task TakeIRSyraRixPictures()
		{
			// Storage permission is needed before the SyraRix camera session is started.
			if (!await PermissionsService.Current.TryAquirePermissionAsync(Permission.Storage))
			{
				await View.ShowWarningAsync("Permission to access storage is required to continue !");
				return;
			}
			var visit = ApplicationContext.Current.CurrentVisit;
			if (visit == null)
			{
				return;
			}

			// Rows without a business object are skipped, so only questionnaire rows with the IR
			// bit take part.
			List<QuestionnaireRowItem> irQuestionnaires = this.Items.Where(p => p.BusinessObject != null && p.BusinessObject.PropertiesMask.HasFlag(QuestionnaireProperties.IR)).ToList();
			List<int> irQuestionnaireIDs = irQuestionnaires.Select(p => p.ID).ToList();

			Customer customer = View.SelectedCustomer.BusinessObject;
			if (!customer.IsSynchronized)
			{
				await View.ShowWarningAsync(Resources.Customers_NewCustomerTakePicturesWarning);
				return;
			}
			IRPictureContextInfo irPictureContextInfo = new IRPictureContextInfo(ApplicationContext.Current.CurrentEmployeeInfo, customer, DateTime.Today, irQuestionnaireIDs)
			{
				AllowTakePicture = true
			};
			IRSessionResult sessionResult = await View.TakeSyraRixIRPictures(irPictureContextInfo);

			// A missing or still-running session shows a warning and changes nothing.
			if (sessionResult == null || sessionResult.IsResultInProgress)
			{
				await View.ShowWarningAsync("Nu s-a primit raspuns valabil de la preluarea fotografiilor. Reveniti la preluare fotografii.");
				return;
			}
			// An empty session clears the visit's IRComment to null. Flags, pictures, counters and
			// results are reset only when it also holds no photos.
			if (sessionResult.IsResultEmpty)
			{
				if (visit.IRComment != null)
				{
					visit.UpdateDbIRComment(null);
				}
				if (sessionResult.PhotoCount == 0)
				{
					if (sessionResult.DeletedPhotoCount > 0)
					{
						await View.ShowWarningAsync("Pozele facute au fost sterse");
					}

					foreach (var item in this.Items.Where(p => p.BusinessObject != null && p.BusinessObject.PropertiesMask.HasFlag(QuestionnaireProperties.IR)))
					{
						item.HasIrPicturesTaken = false;
					}
					// 0 is passed as the highest photo number to keep, and the counter is reset to
					// 0 to match.
					_pictureManager.DeleteOverMaxPhotoNoPictureResults(irPictureContextInfo, 0);
					irPictureContextInfo.UpdateVisitPictureScenes(sessionResult);
					irPictureContextInfo.UpdateCurrentCounter(0);
					RefreshActionTakeIRPictures();
					_questionnaireManager.ProcessIRSessionResult(ApplicationContext.Current.CurrentVisit, ApplicationContext.Current.CurrentEmployeeInfo, sessionResult, irQuestionnaireIDs);
					UpdateIRQuestionnaireResult(irQuestionnaires);
					UpdateNoOfShelfsQuestionnaireResult();
					View.RefreshList();
				}
			}
			else if (sessionResult.IsResultCompleted)
			{
				// An empty string differs from null here: EditResponses prompts for a reason only
				// when IRComment is null, and CheckTakeIRPhoto treats empty as missing.
				if (sessionResult.PhotoCount > 0 && visit.IRComment != string.Empty)
				{
					visit.UpdateDbIRComment(string.Empty);
				}
				if (sessionResult.PhotoCount > 0)
				{
					foreach (var item in this.Items.Where(p => p.BusinessObject != null && p.BusinessObject.PropertiesMask.HasFlag(QuestionnaireProperties.IR)))
					{
						item.HasIrPicturesTaken = true;
					}
				}
				else
				{
					foreach (var item in this.Items.Where(p => p.BusinessObject != null && p.BusinessObject.PropertiesMask.HasFlag(QuestionnaireProperties.IR)))
					{
						item.HasIrPicturesTaken = false;
					}
				}
				// Picture results above MaxPhotoNo are deleted and the counter is set to
				// MaxPhotoNo, so the next photo continues from there.
				_pictureManager.DeleteOverMaxPhotoNoPictureResults(irPictureContextInfo, sessionResult.MaxPhotoNo);
				irPictureContextInfo.UpdateCurrentCounter(sessionResult.MaxPhotoNo);
				IEnumerable<PictureResultInfo> visitPictureResults = PictureResultInfo.GetVisitPictureResults(visit.ID);
				var pictureSets = _pictureManager.GetPictureSets(irPictureContextInfo, visitPictureResults);
				// Only sets numbered up to MaxPhotoNo are reset to NoAnswer and relinked to
				// questionnaires. With MaxPhotoNo 4, sets 1 to 4 are updated and a set numbered 5
				// is left alone.
				foreach (var item in pictureSets)
				{
					if (item.Number <= sessionResult.MaxPhotoNo)
					{
						_pictureManager.SetPictureSetResult(item, irPictureContextInfo, PictureResult.NoAnswer);
						_pictureManager.SetPictureSetQuestionnaireLinks(item, irPictureContextInfo);
					}
				}

				irPictureContextInfo.UpdateVisitPictureScenes(sessionResult);
				RefreshActionTakeIRPictures();

				// Results are processed only after the summary view closes, and only when
				// recognized products exist and the view's presenter is an
				// IRSummaryResultsPresenter. Otherwise nothing further happens apart from the
				// warning below.
				if (sessionResult.HasRecognizedProducts())
				{
					sessionResult.MapToTaltedexProducts();
					IIRSummaryResultsView view = GetView<IIRSummaryResultsView>();
					view.IRQuestionnaires = irQuestionnaireIDs.ToArray();
					IRSummaryResultsPresenter presenter = view.Presenter as IRSummaryResultsPresenter;
					if (presenter != null)
					{
						presenter.SessionResult = sessionResult;
						await View.DisplayPresentationViewAsync(view, PredefinedButtons.Close, PresentationMode.Default);

						_questionnaireManager.ProcessIRSessionResult(ApplicationContext.Current.CurrentVisit, ApplicationContext.Current.CurrentEmployeeInfo, sessionResult, irQuestionnaireIDs);
						UpdateIRQuestionnaireResult(irQuestionnaires);
						UpdateNoOfShelfsQuestionnaireResult();

						View.RefreshList();
					}
				}
				else
				{
					await View.ShowWarningAsync("In fotografiile facute nu au fost recunoscute produse");
				}
			}
		}

		/// <summary>
		/// Follows the same flow as the SyraRix session, using scene counts instead of photo
		/// counts.
		/// </summary>
		private async Task TakeTaltedexIRPictures()
		{
			if (!await PermissionsService.Current.TryAquirePermissionAsync(Permission.Storage))
			{
				await View.ShowWarningAsync("Permission to access storage is required to continue !");
				return;
			}
			var visit = ApplicationContext.Current.CurrentVisit;
			if (visit == null)
				return;

			List<QuestionnaireRowItem> irQuestionnaires = this.Items.Where(p => p.BusinessObject != null && p.BusinessObject.PropertiesMask.HasFlag(QuestionnaireProperties.IR)).ToList();
			List<int> irQuestionnaireIDs = irQuestionnaires.Select(p => p.ID).ToList();

			Customer customer = View.SelectedCustomer.BusinessObject;
			if (!customer.IsSynchronized)
			{
				await View.ShowWarningAsync(Resources.Customers_NewCustomerTakePicturesWarning);
				return;
			}
			IRPictureContextInfo irPictureContextInfo = new IRPictureContextInfo(ApplicationContext.Current.CurrentEmployeeInfo, customer, DateTime.Today, irQuestionnaireIDs)
			{
				AllowTakePicture = true
			};

			// Unlike the SyraRix session, SceneCount decides the empty reset and the photo-comment
			// update, and recognized products open in the product results view with its
			// ProductResultsIRPresenter.
			IRTaltedexSessionResult sessionResult = await View.TakeTaltedexIRPictures(irPictureContextInfo);
	
			if (sessionResult == null || sessionResult.IsResultInProgress)
			{
				await View.ShowWarningAsync("Nu s-a primit raspuns valabil de la preluarea fotografiilor. Reveniti la preluare fotografii.");
				return;
			}

			if (sessionResult.IsResultEmpty)
			{
				if (visit.IRComment != null)
				{
					visit.UpdateDbIRComment(null);
				}
				if (sessionResult.SceneCount == 0)
				{
					foreach (var item in this.Items.Where(p => p.BusinessObject != null && p.BusinessObject.PropertiesMask.HasFlag(QuestionnaireProperties.IR)))
					{
						item.HasIrPicturesTaken = false;
					}
					_pictureManager.DeleteOverMaxPhotoNoPictureResults(irPictureContextInfo, 0);
					irPictureContextInfo.UpdateVisitPictureScenes(sessionResult);
					irPictureContextInfo.UpdateCurrentCounter(0);
					RefreshActionTakeIRPictures();
					_questionnaireManager.ProcessIRSessionResult(ApplicationContext.Current.CurrentVisit, ApplicationContext.Current.CurrentEmployeeInfo, sessionResult, irQuestionnaireIDs);
					UpdateIRQuestionnaireResult(irQuestionnaires);
					UpdateNoOfShelfsQuestionnaireResult();
					View.RefreshList();
				}
			}
			else if (sessionResult.IsResultCompleted)
			{
				if (sessionResult.SceneCount > 0 && visit.IRComment != string.Empty)
				{
					visit.UpdateDbIRComment(string.Empty);
				}
				if (sessionResult.SceneCount > 0)
				{
					foreach (var item in this.Items.Where(p => p.BusinessObject != null && p.BusinessObject.PropertiesMask.HasFlag(QuestionnaireProperties.IR)))
					{
						item.HasIrPicturesTaken = true;
					}
				}
				else
				{
					foreach (var item in this.Items.Where(p => p.BusinessObject != null && p.BusinessObject.PropertiesMask.HasFlag(QuestionnaireProperties.IR)))
					{
						item.HasIrPicturesTaken = false;
					}
				}
				_pictureManager.DeleteOverMaxPhotoNoPictureResults(irPictureContextInfo, sessionResult.MaxPhotoNo);
				irPictureContextInfo.UpdateCurrentCounter(sessionResult.MaxPhotoNo);
				IEnumerable<PictureResultInfo> visitPictureResults = PictureResultInfo.GetVisitPictureResults(visit.ID);
				var pictureSets = _pictureManager.GetPictureSets(irPictureContextInfo, visitPictureResults);
				foreach (var item in pictureSets)
				{
					if (item.Number <= sessionResult.MaxPhotoNo)
					{
						_pictureManager.SetPictureSetResult(item, irPictureContextInfo, PictureResult.NoAnswer);
						_pictureManager.SetPictureSetQuestionnaireLinks(item, irPictureContextInfo);
					}
				}

				irPictureContextInfo.UpdateVisitPictureScenes(sessionResult);
				RefreshActionTakeIRPictures();

				if (sessionResult.HasRecognizedProducts())
				{
					sessionResult.MapToTaltedexProducts();
					IProductResultsIRView view = GetView<IProductResultsIRView>();
					view.IRQuestionnaires = irQuestionnaireIDs.ToArray();
					ProductResultsIRPresenter presenter = view.Presenter as ProductResultsIRPresenter;
					if (presenter != null)
					{
						presenter.SessionResult = sessionResult;
						await View.DisplayPresentationViewAsync(view, PredefinedButtons.Close, PresentationMode.Default);

						_questionnaireManager.ProcessIRSessionResult(ApplicationContext.Current.CurrentVisit, ApplicationContext.Current.CurrentEmployeeInfo, sessionResult, irQuestionnaireIDs);
						UpdateIRQuestionnaireResult(irQuestionnaires);
						UpdateNoOfShelfsQuestionnaireResult();

						View.RefreshList();
					}
				}
				else
				{
					await View.ShowWarningAsync("In fotografiile facute nu au fost recunoscute produse");
				}
			}
		}

		private Task TakeIRPictures()
		{
			// The SyraRix check comes first, and with neither camera type the returned task is
			// already complete with nothing done.
			if (QuestionnaireOperation.IsSyraRixrCamera())
			{
				return TakeIRSyraRixPictures();
			}
			else if (QuestionnaireOperation.IsFenroVoCamera())
			{
				return TakeTaltedexIRPictures();
			}
			return Task.CompletedTask;
		}

		private void AddControlResultDetail(QuestionnaireRowItem rowItem)
		{
			// Nothing happens without a control, or without a control result for this control and
			// visit.
			if (_control == null)
				return;

			var visitID = ApplicationContext.Current.CurrentVisit.ID;
			ControlResult controlResult = ControlResult.GetByControlIDAndVisitID(_control.ID, visitID);
			if (controlResult != null)
			{
				ControlResultDetail controlResultDetail = ControlResultDetail.GetByResultIDAndQuestionnaireResultIDAndQuestionnaireID(controlResult.ID, rowItem.CurrentQuestionnaireResult.ID, rowItem.BusinessObject.ID);
				// At most one detail is kept per control result, questionnaire result and
				// questionnaire, so editing the same row again adds nothing.
				if (controlResultDetail == null)
				{
					controlResultDetail = ControlResultDetail.CreateNew();
					controlResultDetail.QuestionnaireResultID = rowItem.CurrentQuestionnaireResult.ID;
					controlResultDetail.QuestionnaireID = rowItem.BusinessObject.ID;
					controlResultDetail.ControlType = rowItem.ControlType;
					controlResultDetail.SetParent(controlResult);

					if (controlResultDetail.ControlType == ControlTypes.Control)
					{
						// Control details record the result date of the row's controlled history
						// result.
						controlResultDetail.ControlledDate = rowItem.HistoryControlledQuestionnaireResult.ResultDate;
					}
					ControlResultDetail.Save(controlResultDetail);

					// The row's control type bit is OR-ed into the mask only when missing. A mask
					// holding only the Control bit gains the Coaching bit the first time a
					// Coaching detail is added.
					if ((controlResult.ControlMask & (short)rowItem.ControlType) != (short)rowItem.ControlType)
					{
						controlResult.ControlMask |= (short)rowItem.ControlType;
						ControlResult.Save(controlResult);
					}
				}
			}
		}

		private void RemoveControlResultDetail(QuestionnaireRowItem rowItem)
		{
			if (rowItem.BusinessObject == null)
				return;

			// Every detail tied to the row's current result is deleted, and its control result is
			// fetched before the delete.
			foreach (ControlResultDetail crd in ControlResultDetail.GetList(ControlResultDetail.PropertyEquals(nameof(ControlResultDetail.QuestionnaireResultID), rowItem.CurrentQuestionnaireResult.ID)))
			{
				ControlTypes controlType = crd.ControlType;

				ControlResult cr = ControlResult.GetByID(crd.ControlResultID);
				crd.SetDeleted();
				ControlResultDetail.Save(crd);

				// Counted after the delete is saved. When no detail of that type remains, the
				// type's bit is cleared from the mask.
				if (ControlResultDetail.GetResultDetailsCount(cr.ID, controlType) == 0)
				{
					cr.ControlMask &= (short)~controlType;
					ControlResult.Save(cr);
				}
			}
		}

		private void UpdateIRQuestionnaireResult(List<QuestionnaireRowItem> irQuestionnaires)
		{
			// After an IR session, each IR row picks up any result stored on this visit and
			// deletes it if it has no answers, because processing the session may have created
			// results.
			foreach (QuestionnaireRowItem item in irQuestionnaires)
			{
				if (item.CurrentQuestionnaireResult == null)
				{
					item.CurrentQuestionnaireResult = QuestionnaireResult.GetByVisitIDAndQuestionnaireID(ApplicationContext.Current.CurrentVisit.ID, item.BusinessObject.ID);
				}
				if (item.CurrentQuestionnaireResult != null)
				{
					if(!item.CurrentQuestionnaireResult.HasQuestionResults())
					{
						InternalDeleteResponses(item);
					}
				}
			}
		}


		private void UpdateNoOfShelfsQuestionnaireResult()
		{
			// Same rule for shelf-count questionnaires: load any result stored on this visit, then
			// delete it if it has no answers.
			foreach (var item in Items)
			{
				if (item.BusinessObject != null && item.BusinessObject.IsNoOfShelfs())
				{
					if (item.CurrentQuestionnaireResult == null)
					{
						item.CurrentQuestionnaireResult = QuestionnaireResult.GetByVisitIDAndQuestionnaireID(ApplicationContext.Current.CurrentVisit.ID, item.BusinessObject.ID);
					}
					if (item.CurrentQuestionnaireResult != null)
					{
						if (!item.CurrentQuestionnaireResult.HasQuestionResults())
						{
							InternalDeleteResponses(item);
						}
					}
				}
			}
		}

		private void RefreshActionTakeIRPictures()
		{
			View.SuppressNavigationActionsChangeNotifications = true;
			var viewAction = View.GetNavigationAction("TakeIRPictures");
			if (viewAction != null)
			{
				// The action shows only when it is available and some row has IR enabled. Without
				// a SyraRix or Fenrovo camera (TakeIRPictures does nothing then) it is hidden again.
				viewAction.Visible = IsAvailableAction("TakeIRPictures") && Items?.Any(q => q.PropertiesMask.HasFlag(QuestionnaireProperties.IR)) == true;
				if (viewAction.Visible && !QuestionnaireOperation.IsSyraRixrCamera() && !QuestionnaireOperation.IsFenroVoCamera())
				{
					viewAction.Visible = false;
				}
				if (viewAction.Visible)
				{
					// Any row with IR pictures taken switches the icon to the completed image, and
					// otherwise the plain image is used.
					bool hasIRComment = Items.Any(q => q.HasIrPicturesTaken);
					viewAction.ImageName = hasIRComment ? "ActionTakeIRPictureCompleted" : "ActionTakeIRPicture";
				}
			}
			View.SuppressNavigationActionsChangeNotifications = false;
		}
		#endregion
	}
}
