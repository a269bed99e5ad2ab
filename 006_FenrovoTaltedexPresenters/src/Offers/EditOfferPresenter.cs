/*
 * Edits one offer. The header shows offer fields, with Feedback and status editable when
 * View.AllowEdit is set, and the details list shows the offer lines sorted by LineNo.
 * OnLoadDataAsync fills the status combo, loads the offer by View.OfferID into _offerRowItem,
 * binds the header and only then loads the details, because ProvideDetailsItems reads that row
 * item. OpenDetailFeedback edits a deep clone of one line in a dialog and, when the dialog is
 * confirmed, puts the result back at the same position in the offer. SaveDataAsync stores the
 * whole offer through Offer.SaveComplete before the base save runs.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.ComponentModel;
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.CompactFramework.UI;
using Fenrovo.Taltedex.Presenters.Operations;
using Fenrovo.Taltedex.Business.Model;
using Fenrovo.Taltedex.Business.Model.Offers;
using Fenrovo.Taltedex.Business.Services;
using Fenrovo.CompactFramework.BusinessObjects;
using Fenrovo.CompactFramework.ComponentModel;
using Fenrovo.CompactFramework.Utils;

namespace Fenrovo.Taltedex.Presenters.Offers
{
	#region Presenter class
	
	public class EditOfferPresenter
		: BaseOperationPresenter<IEditOfferView>
	{
		/// <summary>
		/// Null before loading and after unloading. Its BusinessObject.Details supplies the detail
		/// rows and is changed in place by OpenDetailFeedback.
		/// </summary>
		private OfferRowItem _offerRowItem;

		public EditOfferPresenter(IOperationService operationService)
			: base(operationService)
		{
		}

		#region Presentation

		public override void ConfigureView()
		{
			View.Title = Properties.Resources.CommonTexts_Offer;
			// A read-only view never asks for save confirmation.
			View.NeedsSavingConfirmation = View.AllowEdit;

			AddTabs(null, null);

			ConfigureHeaderView();
			View.DelayLoadDetails = false;
			View.AllowSort = true;

			// Sort choices for the details list; each name is an OfferDetailRowItem property.
			var fieldList = new List<PropertyNameInfo>
			{
				new PropertyNameInfo("LineNo", Properties.Resources.Operations_LineNo),
				new PropertyNameInfo("FormattedDiscount", Properties.Resources.CommonTexts_Discount),
				new PropertyNameInfo("FormattedPrice", Properties.Resources.CommonTexts_Price),
				new PropertyNameInfo("DeliveryDays", Properties.Resources.Offers_Delivery)
			};
			View.SetSortingProperties(fieldList, null);
		}

		/// <summary>
		/// Deliberately empty, so no navigation actions are added.
		/// </summary>
		protected override void ConfigureNavigationActions()
		{
		}

		protected override void ConfigureHeaderView()
		{
			// Without a current customer the subtitle is null.
			View.Subtitle = CurrentCustomer?.Name;
			View.BeginUpdateHeaderLayout(true);
			View.AddHeaderLabelItem(new DetailTextItemDescriptor(Properties.Resources.Printing_Contact, "ContactPerson"));
			View.AddHeaderLabelItem(new DetailTextItemDescriptor(Properties.Resources.Offers_RequestedOn, "FormattedRequestedOn"));
			View.AddHeaderLabelItem(new DetailTextItemDescriptor(Properties.Resources.Offers_OfferDate, "FormattedDate"));
			View.AddHeaderLabelItem(new DetailTextItemDescriptor(Properties.Resources.Offers_ExpirationDate, "FormattedExpirationDate"));
			View.AddHeaderLabelItem(new DetailTextItemDescriptor(Properties.Resources.CommonTexts_Value, "FormattedValue"));
			View.AddHeaderLabelItem(new DetailTextItemDescriptor(Properties.Resources.CommonTexts_VATValue, "FormattedVATValue"));
			View.AddHeaderLabelItem(new DetailTextItemDescriptor(Properties.Resources.CommonTexts_TotalValue, "FormattedValueWithVAT"));
			View.AddHeaderLabelItem(new DetailTextItemDescriptor(Properties.Resources.CommonTexts_Comment, "Comment"));
			View.AddHeaderLabelItem(new DetailTextItemDescriptor(Properties.Resources.Offers_CreatedBy, "CreatedBy"));
			// Only Feedback and the status combo can be edited, and only when View.AllowEdit is
			// set; all other header items are labels.
			View.AddHeaderTextItem(new DetailTextItemDescriptor(Properties.Resources.Offers_Feedback, "Feedback", 255)
			{ Enabled = View.AllowEdit });
			// The combo gets its status list later, in OnLoadDataAsync.
			View.AddHeaderComboBoxItem(new DetailComboBoxItemDescriptor(Properties.Resources.CommonTexts_Status, "OfferStatusID")
			{ ValueMember = "ID", DisplayMember = "Name", Enabled = View.AllowEdit });
			View.EndUpdateHeaderLayout(false);
		}

		protected override void OnRefreshNavigationActions(string category, bool isDetailsCategory)
		{
			View.SuppressNavigationActionsChangeNotifications = true;
			// Sorting and simple search are offered only on the details category; on every other
			// category both are off.
			View.AllowSort = isDetailsCategory;
			View.SetSearchMode(isDetailsCategory ? SearchMode.Simple : SearchMode.None);
			View.SuppressNavigationActionsChangeNotifications = false;
		}

		protected override async Task OnLoadDataAsync()
		{
			View.ShowOverlayView(Properties.Resources.CommonTexts_Loading);
			// The status options are attached before the header is bound. The null check skips the
			// combo if the view returns no such item.
			var offerStatuses = OfferStatusInfo.GetAllPossibleOnFeedback();
			View.BeginUpdateHeaderLayout(false);
			var offerStatusIDProperties = View.GetHeaderItemProperties<DetailComboBoxItemDescriptor>("OfferStatusID");
			if (offerStatusIDProperties != null)
			{
				offerStatusIDProperties.DataSource = offerStatuses;
				View.UpdateHeaderItemProperties(offerStatusIDProperties);
			}
			View.EndUpdateHeaderLayout(false);

			_offerRowItem = new OfferRowItem(Offer.GetByID(View.OfferID));
			// Error tracking lets ValidateDataAsync read HasErrors and the OfferStatusID errors.
			_offerRowItem.TrackErrors = true;
			View.SetHeaderDataSource(_offerRowItem);

			// This must follow binding _offerRowItem, because ProvideDetailsItems reads its
			// Details.
			await LoadDetailsDataAsync();

			await View.HideOverlayViewAsync();
			View.SelectTab(0);
		}

		protected override IBindingListViewEx ProvideDetailsItems()
		{
			// Each offer line is wrapped and the list is sorted by ascending LineNo, so lines
			// stored as 3, 1, 2 are shown as 1, 2, 3.
			var items = new BindingList<OfferDetailRowItem>();
			foreach (var offerDetail in _offerRowItem.BusinessObject.Details)
			{
				var offerDetailRow = new OfferDetailRowItem(offerDetail);
				items.Add(offerDetailRow);
			}
			var offerDetailsRowItemSource = new BusinessObjectCollection<OfferDetailRowItem>(items);
			offerDetailsRowItemSource.ApplySort(new PropertySortDescriptor("LineNo", SortDirection.Ascending));
			return offerDetailsRowItemSource;
		}

		public override bool IsDataChanged()
		{
			return _offerRowItem.HasChanges();
		}

		public override void RejectDataChanges()
		{
			base.RejectDataChanges();
			// Returns early when nothing was loaded. Otherwise a pending edit is cancelled and
			// then the changes are rejected.
			if (_offerRowItem == null)
				return;
			_offerRowItem.CancelEdit();
			_offerRowItem.RejectChanges();
		}

		public override async Task<ValidationResult> ValidateDataAsync()
		{
			// The row item's errors are checked only after the base validation passed, and the
			// message comes from the OfferStatusID errors.
			var result = await base.ValidateDataAsync();
			// alle Prüfungen der View-Ebene wurden ausgeführt, dann prüfen, ob es Fehler gibt
			if (result.IsValid && _offerRowItem.HasErrors)
			{
				// Wenn etwas ungültig ist, response Ergebnis aktualisieren
				var msg = _offerRowItem.GetErrors("OfferStatusID").ToString();
				result.IsValid = false;
				result.Message = msg;
			}
			return result;
		}

		public override Task<bool> SaveDataAsync()
		{
			// The offer returned by SaveComplete replaces the business object before the base save
			// runs.
			_offerRowItem.BusinessObject = Offer.SaveComplete(_offerRowItem.BusinessObject);
			return base.SaveDataAsync();
		}

		protected override void OnUnloadData()
		{
			base.OnUnloadData();
			if (_offerRowItem != null)
			{
				DisposeHelper.DisposeAndNullify(ref _offerRowItem);
			}
		}

		public async Task OpenDetailFeedback(OfferDetailRowItem detailItem)
		{
			// The dialog view is disposed when this block ends, whatever the result.
			using (var editOfferDetailView = GetView<IEditOfferDetailView>())
			{
				editOfferDetailView.AllowUpdate = View.AllowEdit;

				((EditOfferDetailPresenter)editOfferDetailView.Presenter)
					.SetDatasource(detailItem.BusinessObject.DeepClone());

				// The position is taken before the dialog opens, so the edited line replaces the
				// entry at the same index.
				var index = _offerRowItem.BusinessObject.Details.IndexOf(detailItem.BusinessObject);
				await View.DisplayPresentationViewAsync(editOfferDetailView,
					PredefinedButtons.OK | PredefinedButtons.Cancel);

				// Only ViewResult.Yes applies the edit. The clone then replaces both the row
				// item's object and the Details entry, and RefreshStatus is called on the offer.
				if (editOfferDetailView.SavingResult == ViewResult.Yes)
				{
					detailItem.BusinessObject = _offerRowItem.BusinessObject.Details[index] = 
						((EditOfferDetailPresenter)editOfferDetailView.Presenter).ModifiedDetail;
					_offerRowItem.BusinessObject.RefreshStatus();
				}
			}
		}
		#endregion
	}

	#endregion
}
