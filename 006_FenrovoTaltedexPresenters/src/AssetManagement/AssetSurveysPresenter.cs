using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Threading.Tasks;
using Fenrovo.CompactFramework.BusinessObjects;
using Fenrovo.CompactFramework.ComponentModel;
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.Taltedex.Business.Common;
using Fenrovo.Taltedex.Business.Model.AssetManagement;
using Fenrovo.Taltedex.Presenters.Documents;
using Fenrovo.Taltedex.Presenters.Properties;
using DocumentsCategory = Fenrovo.Taltedex.Presenters.Documents.DocumentsCategory;

namespace Fenrovo.Taltedex.Presenters.AssetManagement
{
	/// <summary>
	/// Class AssetSurveysPresenter
	/// </summary>
	public class AssetSurveysPresenter: DocumentsPresenter< AssetSurvey, AssetSurveyRowItem, IAssetSurveysView>
	{
		private const string DeleteSurveyAction = "DeleteSurvey";
		private const string ModifySurveyAction = "ModifySurvey";

		/// <summary>
		/// Initializes a new instance of the <see cref="AssetSurveysPresenter"/> class.
		/// </summary>
		public AssetSurveysPresenter()
		{
		}

		/// <summary>
		/// Calls the methods needed to configure the view.
		/// </summary>
		public override void ConfigureView()
		{
			string assetManagementName = ApplicationContext.Current.GetSetting<string>("AssetManagementName");

			View.Title = string.Format(Properties.Resources.Assets_AssetSurveyPlural, assetManagementName);
			View.NeedsSavingConfirmation = false;
			View.DelayLoad = false;
			View.AllowSort = true;

			IList<PropertyNameInfo> sortingProperties = new List<PropertyNameInfo>();
			// The customer column is only sortable when all customers are listed; with one
			// customer chosen every row shares it.
			if (View.SelectedCustomer == null)
			{
				sortingProperties.Add(new PropertyNameInfo("CustomerName", Properties.Resources.CommonTexts_Customer));
			}

			sortingProperties.Add(new PropertyNameInfo("FormattedSurveyDate", Properties.Resources.CommonTexts_Date));

			// Default order is newest first, by date.
			View.SetSortingProperties(
				sortingProperties,
				new PropertySortDescriptor("FormattedSurveyDate", SortDirection.Descending));

			View.SetSearchMode(SearchMode.Simple);
			AddDocumentsCategories();
		}

		/// <summary>
		/// Performs the action.
		/// </summary>
		/// <param name="action">The action.</param>
		public override async Task PerformActionAsync(NavigationAction action)
		{
			// The single-argument overload passes no row item, so Delete or Modify reached this
			// way has no survey to act on.
			await PerformActionAsync(action, null);
		}

		/// <summary>
		/// Called after the loading of view data has been completed.
		/// </summary>
		/// <returns></returns>
		protected override Task OnEndLoadViewDataAsync()
		{
			// Every load ends on the Today tab, whatever tab was open before.
			View.SelectTab(DocumentsCategory.Today.ToString());
			return Task.CompletedTask;
		}

		/// <summary>
		/// Applies the filter.
		/// </summary>
		protected override void ApplyFilterCore()
		{
			base.ApplyFilterCore();
			// Categories other than the three handled leave the filter null.
			IFilterSpecification<AssetSurveyRowItem> filter = null;
			switch (View.SelectedCategory)
			{
				case DocumentsCategory.None:
					filter = BusinessObject<AssetSurveyRowItem>.NoMatchingFilter;
					break;
				case DocumentsCategory.Today:
					// Today compares SurveyDate for equality with midnight, so it matches only
					// surveys whose SurveyDate carries no time part.
					filter = BusinessObject<AssetSurveyRowItem>.PropertyEquals("SurveyDate", DateTime.Today);
					break;
				case DocumentsCategory.History:
					// History takes everything strictly before today; a survey dated in the future
					// falls in neither tab.
					filter = BusinessObject<AssetSurveyRowItem>.PropertyLessThan("SurveyDate", DateTime.Today);
					break;
			}

			// The search text matches what the row shows: the customer's name.
			if (!string.IsNullOrEmpty(View.SearchBarText))
			{
				var searchFilter = BusinessObject<AssetSurveyRowItem>.PropertyContains(AssetSurveyRowItem.CustomerNameProperty, View.SearchBarText);
				filter = filter == null ? searchFilter : filter.And(searchFilter);
			}

			Items.ApplyFilter(filter);
		}

		/// <summary>
		/// Provides the list items.
		/// </summary>
		/// <returns></returns>
		protected override BusinessObjectCollection<AssetSurveyRowItem> ProvideListItems()
		{
			BindingList<AssetSurveyRowItem> result = new BindingList<AssetSurveyRowItem>();

			// A selected customer limits the list to that customer's surveys; otherwise every
			// survey on the device is loaded.
			IList<AssetSurvey> assetSurveys = View.SelectedCustomer != null
				? AssetSurvey.GetByCustomerID(View.SelectedCustomer.ID)
				: AssetSurvey.GetAll();

			foreach (AssetSurvey assetSurvey in assetSurveys)
			{
				result.Add(new AssetSurveyRowItem(assetSurvey));
			}

			return new BusinessObjectCollection<AssetSurveyRowItem>(result);
		}

		/// <summary>
		/// Formats the footer.
		/// </summary>
		/// <param name="count">The count.</param>
		/// <returns></returns>
		protected override string FormatFooter(long count)
		{
			return Utilities.FormatCount(
				count,
				Properties.Resources.CommonTexts_Survey,
				Properties.Resources.CommonTexts_SurveyPlural);
		}

		/// <summary>
		/// Called when the survey corresponding to the selected row item needs to be shown.
		/// </summary>
		/// <param name="documentItem">The asset survey row item.</param>
		protected override async Task OnShowDocumentAsync(AssetSurveyRowItem documentItem)
		{
			if (documentItem != null)
			{
				using (IMakeNewAssetSurveyView displaySurveyView = GetView<IMakeNewAssetSurveyView>())
				{
					// Opening from the list is read-only; editing goes through the Modify action,
					// which also adds OK and Cancel buttons.
					displaySurveyView.AllowEdit = false;
					// If the view's presenter is not a MakeNewAssetSurveyPresenter, the view opens
					// without this survey as its data source.
					if (displaySurveyView.Presenter is MakeNewAssetSurveyPresenter presenter)
					{
						presenter.SetDatasource(documentItem.BusinessObject);
					}

					await View.DisplayPresentationViewAsync(displaySurveyView);
				}
			}
		}

		/// <summary>
		/// Gets the survey actions.
		/// </summary>
		/// <param name="documentItem">The item.</param>
		/// <returns>NavigationGroup.</returns>
		protected override NavigationGroup GetDocumentActions(AssetSurveyRowItem documentItem)
		{
			NavigationGroup result = new NavigationGroup("AssetSurveyOptions");
			// Each action is added only if the row passes its check, so a survey outside the
			// current visit gets an empty group.
			if (IsActionSupported(documentItem, DeleteSurveyAction))
			{
				result.Items.Add(new NavigationAction(DeleteSurveyAction, Resources.CommonActions_Delete));
			}

			if (IsActionSupported(documentItem, ModifySurveyAction))
			{
				result.Items.Add(new NavigationAction(ModifySurveyAction, Resources.CommonActions_Modify));
			}

			return result;
		}

		#region Document navigation Actions

		/// <summary>
		/// Performs the action.
		/// </summary>
		/// <param name="action">The action name</param>
		/// <param name="rowItem">The asset survey row item.</param>
		public async Task PerformActionAsync(NavigationItem action, AssetSurveyRowItem rowItem)
		{
			switch (action.Name)
			{
				case DeleteSurveyAction:
					if (await View.ShowYesNoQuestionAsync(Resources.Assets_ConfirmDeleteSurvey) == ViewResult.Yes)
					{
						// The survey is marked deleted and saved rather than dropped from the
						// list, then the list is reloaded so the row disappears.
						rowItem.BusinessObject.SetDeleted();
						AssetSurvey.SaveComplete(rowItem.BusinessObject);
						await LoadListDataAsync();
					}

					break;
				case ModifySurveyAction:
					using (IMakeNewAssetSurveyView displaySurveyView = GetView<IMakeNewAssetSurveyView>())
					{
						displaySurveyView.AllowEdit = true;
						if (displaySurveyView.Presenter is MakeNewAssetSurveyPresenter presenter)
						{
							presenter.SetDatasource(rowItem.BusinessObject);
						}

						PredefinedButtons predefinedButtons = PredefinedButtons.OK
							| PredefinedButtons.Cancel;
						await View.DisplayPresentationViewAsync(displaySurveyView, predefinedButtons);
						// Only a confirmed save reloads the list; Cancel leaves the current rows
						// and their sort in place.
						if (displaySurveyView.SavingResult == ViewResult.Yes)
						{
							await LoadListDataAsync();
						}
					}

					break;
			}
		}

		/// <summary>
		/// Determines whether [is action supported] [the specified asset surveyitem].
		/// </summary>
		/// <param name="rowItem">The asset surveyitem.</param>
		/// <param name="actionName">Name of the action.</param>
		/// <returns><see langword="true" /> if [is action supported] [the specified asset surveyitem]; otherwise, <see langword="false" />.</returns>
		private bool IsActionSupported(AssetSurveyRowItem rowItem, string actionName)
		{
			switch (actionName)
			{
				case DeleteSurveyAction:
					// Delete also requires the survey to be unsynchronised, so anything already
					// sent stays; Modify has no such limit.
					return AllowEdit(rowItem) && ! rowItem.BusinessObject.IsSynchronized;
				case ModifySurveyAction:
					return AllowEdit(rowItem);
				default:
					return false;
			}
		}

		/// <summary>
		/// Edit and delete are offered only while a customer is selected and the survey belongs to
		/// the current visit; with no current visit the ID comparison never matches, so nothing is
		/// editable.
		/// </summary>
		private bool AllowEdit(AssetSurveyRowItem rowItem)
		{
			if (rowItem == null)
			{
				return false;
			}

			if (View.SelectedCustomer != null &&
				rowItem.BusinessObject.VisitID == ApplicationContext.Current.CurrentVisit?.ID)
			{
				return true;
			}

			return false;
		}

		#endregion
	}
}
