/*
 * Drives a screen for creating or viewing an asset survey for the selected customer, with a header
 * (date and comment) and a details list of fridges. When the view allows editing, the list merges
 * all of the customer's fridges with the survey's existing details; when it does not, the list
 * shows only the survey's details. Editing a row opens a detail view, and an accepted result is
 * added to the survey's details. SetDatasource can supply an existing survey before loading;
 * otherwise OnLoadDataAsync creates a new one. Change detection, validation and saving all work on
 * that one survey object.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Fenrovo.Taltedex.Business.Model.AssetManagement;
using Fenrovo.Taltedex.Business.Services;
using Fenrovo.Taltedex.Presenters.Operations;
using Fenrovo.Taltedex.Presenters.Properties;
using Fenrovo.CompactFramework.BusinessObjects;
using Fenrovo.CompactFramework.ComponentModel;
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.CompactFramework.Utils;
using Fenrovo.Taltedex.Business.Common;


namespace Fenrovo.Taltedex.Presenters.AssetManagement
{
	public class MakeNewAssetSurveyPresenter : BaseOperationPresenter<IMakeNewAssetSurveyView>
	{
		/// <summary>
		/// Row items behind the details list; ProvideDetailsItems rebuilds them and ApplyFilterCore
		/// filters them in place.
		/// </summary>
		private BusinessObjectCollection<FridgeInfoRowItem> _customerFridges;
		private AssetSurvey _assetSurvey;
		private string _assetSgName;
		private string _assetName;


		public MakeNewAssetSurveyPresenter(IOperationService operationService)
			:
		base(operationService) {}


		public override void ConfigureView()
		{
			// Both names read from settings are reused in the title, the validation message and
			// the footer count text.
			_assetName = ApplicationContext.Current.GetSetting<string>("AssetManagementName", false);
			_assetSgName = ApplicationContext.Current.GetSetting<string>("AssetManagementSgName", false);

			View.Title = string.Format(Resources.Assets_AssetSurvey, _assetSgName);
			View.NeedsSavingConfirmation = true;
			AddTabs(null, _assetName);

			ConfigureHeaderView();

			View.SetSortingProperties(
									new List<PropertyNameInfo>
									{
										new PropertyNameInfo("Type", Resources.CommonTexts_Type),
										new PropertyNameInfo("Status", Resources.CommonTexts_Status)
									}, 
									new PropertySortDescriptor("Type", SortDirection.Ascending)
									);
		}



		protected override void ConfigureHeaderView()
		{
			View.BeginUpdateHeaderLayout(true);
			// The survey date is always read-only, while the comment can be edited only when the
			// view allows editing, up to 255 characters.
			View.AddHeaderDateTimeItem(new DetailDateTimeItemDescriptor(Resources.CommonTexts_Date, "SurveyDate", DateTimePickerStyle.DateOnly) { Enabled = false});
			View.AddHeaderTextItem(new DetailTextItemDescriptor(Resources.CommonTexts_Comment, "Comment", 255) {Enabled = View.AllowEdit});
			View.EndUpdateHeaderLayout(false);
		}


		protected override IBindingListViewEx ProvideDetailsItems()
		{
			if (View.AllowEdit)
			{
				// Requires _assetSurvey to be set already, because its CustomerID selects the
				// fridges.
				var fridges = FridgeInfo.GetByCustomerID(_assetSurvey.CustomerID);
				_customerFridges = new BusinessObjectCollection<FridgeInfoRowItem>(fridges.Select(fridge => new FridgeInfoRowItem(fridge)).ToList());
				// Existing details are matched to fridges by ID. A detail whose fridge is not
				// among the customer's fridges gets its own row, so no surveyed fridge is dropped.
				// Example: fridges A and B, details for B and C give rows A, B (updated from its
				// detail) and C.
				foreach (var surveyDetail in _assetSurvey.Details)
				{
					var fridge = _customerFridges.GetByID(surveyDetail.FridgeID);
					if (fridge == null)
					{
						fridge = new FridgeInfoRowItem(surveyDetail);
						_customerFridges.Add(fridge);
					}
					else
					{
						fridge.UpdateFrom(surveyDetail);
					}
				}
			}
			else
			{
				// In read-only mode, only fridges that already have a survey detail are listed.
				_customerFridges = new BusinessObjectCollection<FridgeInfoRowItem>(_assetSurvey.Details.Select(fridge => new FridgeInfoRowItem(fridge)).ToList());
			}

			return _customerFridges;
		}


		protected override void OnRefreshNavigationActions(string category, bool isDetailsCategory)
		{
			// Change notifications are suppressed while both settings change. Sorting and simple
			// search are enabled only on the details tab.
			View.SuppressNavigationActionsChangeNotifications = true;
			View.AllowSort = isDetailsCategory;
			View.SetSearchMode(isDetailsCategory ? SearchMode.Simple : SearchMode.None);
			View.SuppressNavigationActionsChangeNotifications = false;
		}


		public async Task OnEditSurveyDetailAsync(FridgeInfoRowItem fridge)
		{
			if (fridge != null)
			{
				var surveyDetail = _assetSurvey.Details.GetByFridgeID(fridge.ID);
				if (surveyDetail == null)
				{
					// A fridge without a detail gets a new one that defaults to a positive result.
					// It is added to the survey only if the dialog is accepted.
					surveyDetail = AssetSurveyDetail.CreateNew(_assetSurvey.ID, fridge.ID, true);
					surveyDetail.SurveyResult = true;
					surveyDetail.HierarchyItemID = fridge.BusinessObject.HierarchyItemID;
					surveyDetail.MonthlySales = null;
				}

				using (var editSurveyDetailView = GetView<IMakeNewAssetSurveyDetailView>())
				{
					editSurveyDetailView.AllowEdit = View.AllowEdit;
					var presenter = (MakeNewAssetSurveyDetailPresenter)editSurveyDetailView.Presenter;
					presenter.SetDatasource(surveyDetail, fridge.BusinessObject);

					// A read-only view offers only OK, so its result cannot be saved.
					await View.DisplayPresentationViewAsync(editSurveyDetailView, View.AllowEdit ? (PredefinedButtons.OK | PredefinedButtons.Cancel) : PredefinedButtons.OK);
					if (editSurveyDetailView.SavingResult == ViewResult.Yes)
					{
						surveyDetail = presenter.GetEditedDetail;
						// The lookup is repeated so that only a newly created detail is added, and
						// an existing one is not added twice.
						if (_assetSurvey.Details.GetByFridgeID(fridge.ID) == null)
						{
							_assetSurvey.Details.Add(surveyDetail);
						}
					}
					else
					{
						// Cancelling rolls back the detail's edits, whether the detail is new or
						// already existed.
						surveyDetail.RejectChanges();
					}
				}
			}
		}


		protected override async Task OnLoadDataAsync()
		{
			View.ShowOverlayView(Resources.CommonTexts_Loading);
			View.BeginUpdateHeaderLayout(false);
			// Creates a survey when SetDatasource supplied none, so the header binding on the next
			// lines has an object.
			InitializeHeader();
			View.EndUpdateHeaderLayout(false);
			View.SetHeaderDataSource(_assetSurvey);
			await LoadDetailsDataAsync();
			await View.HideOverlayViewAsync();
			View.SelectTab(0);
		}


		protected override void OnUnloadData()
		{
			base.OnUnloadData();
			if (_customerFridges != null)
			{
				_customerFridges.Clear();
				_customerFridges = null;
			}
			if (_assetSurvey != null)
			{
				DisposeHelper.DisposeAndNullify(ref _assetSurvey);
			}
		}


		public override bool IsDataChanged()
		{
			if (View.AllowEdit && _assetSurvey != null)
			{
				// The survey counts as dirty if it, any detail, or any detail's decorations or
				// products changed. In read-only mode it is never dirty.
				return _assetSurvey.State != ObjectState.Unchanged
					|| _assetSurvey.Details.Any(d => d.State != ObjectState.Unchanged)
					|| _assetSurvey.Details.Any(d => d.Decorations.Any(dec => dec.State != ObjectState.Unchanged))
					|| _assetSurvey.Details.Any(d => d.Products.Any(p => p.State != ObjectState.Unchanged));
			}
			return false;
		}


		public override async Task<ValidationResult> ValidateDataAsync()
		{
			var result  = await base.ValidateDataAsync();
			// A survey that passes base validation is still rejected when it has no details.
			if (result.IsValid && _assetSurvey.Details.Count == 0)
			{
				result.IsValid = false;
				result.Message = string.Format(Resources.Assets_AssetSurvey, _assetSgName) + " " + Resources.CommonTexts_WithoutDetails;
			}

			return result;
		}


		public override Task<bool> SaveDataAsync()
		{
			base.SaveDataAsync();
			// The survey returned by SaveComplete replaces the local reference.
			_assetSurvey = AssetSurvey.SaveComplete(_assetSurvey);
			return Task.FromResult(true);
		}


		public override void RejectDataChanges()
		{
			base.RejectDataChanges();
			if (_assetSurvey != null)
			{
				// Detail changes are rolled back and the details are emptied before the survey
				// itself is rolled back.
				_assetSurvey.Details.RejectChanges();
				_assetSurvey.Details.Clear();
				_assetSurvey.RejectChanges();
			}
		}


		protected override string FormatFooter(long count)
		{
			return FormattingHelper.FormatCount(count, _assetSgName, _assetName);
		}


		protected override void ApplyFilterCore()
		{
			// The previous filter is removed first, so empty search text shows every row.
			// Otherwise the text is matched against serial, type or inventory number.
			_customerFridges.RemoveFilter();
			IFilterSpecification<FridgeInfoRowItem> filter = null;
			if (!string.IsNullOrEmpty(View.SearchBarText))
			{
				filter = FridgeInfoRowItem.PropertyContains("SerialNo", View.SearchBarText).Or
					(FridgeInfoRowItem.PropertyContains("Type", View.SearchBarText)).Or
					(FridgeInfoRowItem.PropertyContains("InventoryNo", View.SearchBarText));
			}

			if (filter != null)
			{
				_customerFridges.ApplyFilter(filter);
			}
		}



		private void InitializeHeader()
		{
			if (_assetSurvey == null)
			{
				// A new survey is tied to the selected customer and the current visit.
				_assetSurvey = AssetSurvey.CreateNew(View.SelectedCustomer.ID, ApplicationContext.Current.CurrentVisit.ID);
			}
		}




		/// <summary>
		/// Call this before loading to show an existing survey. Without it, loading creates a new
		/// survey.
		/// </summary>
		public void SetDatasource(AssetSurvey assetSurvey)
		{
			_assetSurvey = assetSurvey;
		}


		protected override void ConfigureNavigationActions() {}

    }
}
