/*
 * Drives the offers list screen. ConfigureView sets the title and sort choices, ProvideListItems
 * wraps either all offers or the selected customer's offers in row items sorted by the view's
 * descriptor, and ApplyFilterCore narrows the list by the selected category. Opening an offer
 * shows an edit view. Editing is allowed only while a visit is current and the offer can be
 * modified, and the row's offer is reloaded when the view reports a save.
 */
using System.Threading.Tasks;

using Fenrovo.CompactFramework.Presentation;
using Fenrovo.Taltedex.Business.Common;
using Fenrovo.Taltedex.Business.Model.Offers;
using Fenrovo.Taltedex.Presenters.Documents;
using Fenrovo.Taltedex.Presenters.Properties;

namespace Fenrovo.Taltedex.Presenters.Offers
{
	public class OffersPresenter: DocumentsPresenter<Offer, OfferRowItem, IOffersView>
	{
		#region Constructor

		public OffersPresenter() {	}

		#endregion
	
		#region IPresenter implementation

		public override void ConfigureView()
		{
			View.Title			= Resources.CommonTexts_OfferPlural;
			View.AllowSort		= true;

			var	sortProperties = new System.Collections.Generic.List<Fenrovo.CompactFramework.ComponentModel.PropertyNameInfo>();

			// The customer column is offered only when the list is not already limited to one
			// customer.
			if (View.SelectedCustomer == null)
				sortProperties.Add(new Fenrovo.CompactFramework.ComponentModel.PropertyNameInfo(OfferRowItem.CustomerProperty, Resources.CommonTexts_Customer));
			
			sortProperties.Add(new Fenrovo.CompactFramework.ComponentModel.PropertyNameInfo(OfferRowItem.FormattedDateProperty, Resources.Offers_OfferDate));
			sortProperties.Add(new Fenrovo.CompactFramework.ComponentModel.PropertyNameInfo(OfferRowItem.FormattedValueProperty, Resources.CommonTexts_Value));
			sortProperties.Add(new Fenrovo.CompactFramework.ComponentModel.PropertyNameInfo(OfferRowItem.FormattedExpirationDateProperty, Resources.Offers_ExpirationDate));
			sortProperties.Add(new Fenrovo.CompactFramework.ComponentModel.PropertyNameInfo(OfferRowItem.FormattedRequestedOnProperty, Resources.Offers_RequestDate));

			// The default order is newest offer date first.
			View.SetSortingProperties(sortProperties, new Fenrovo.CompactFramework.ComponentModel.PropertySortDescriptor(OfferRowItem.FormattedDateProperty, Fenrovo.CompactFramework.ComponentModel.SortDirection.Descending));
		
			AddDocumentsCategories();
		}

		#endregion

		#region Overrides

		protected override Task OnEndLoadListDataAsync()
		{
			// Selects the first tab before the base end-of-load handling runs.
			View.SelectTab(0);

			return base.OnEndLoadListDataAsync();
		}

		protected override async Task OnShowDocumentAsync(OfferRowItem documentItem)
		{
			using (IEditOfferView view = GetView<IEditOfferView>())
			{
				var	allowEdit				= ApplicationContext.Current.CurrentVisit != null && documentItem.CanBeModified;
				
				view.OfferID				= documentItem.ID;
				view.AllowEdit				= allowEdit;
		
				// A read-only view gets only an OK button, while an editable one also gets Cancel.
				await View.DisplayPresentationViewAsync(view, allowEdit ? (PredefinedButtons.OK | PredefinedButtons.Cancel) : PredefinedButtons.OK);

				// Replacing the business object with a fresh copy makes the row show the saved
				// values.
				if (view.SavingResult == ViewResult.Yes)
					documentItem.BusinessObject = Offer.GetByID(documentItem.ID);
			}
		}

		protected override CompactFramework.BusinessObjects.BusinessObjectCollection<OfferRowItem> ProvideListItems()
		{
			var offers		= View.SelectedCustomer == null ? Offer.GetAll() : Offer.GetByCustomerID(View.SelectedCustomer.ID);
			var rowItems	= new System.ComponentModel.BindingList<OfferRowItem>();

			foreach (var offer in offers)
				rowItems.Add(new OfferRowItem(offer));

			var	collection = new CompactFramework.BusinessObjects.BusinessObjectCollection<OfferRowItem>(rowItems);

			// Sorted here with the view's current descriptor, so the collection is returned
			// already ordered.
			collection.ApplySort(View.SortDescriptor);

			return collection;
		}

		protected override void ApplyFilterCore()
		{
			base.ApplyFilterCore();

			CompactFramework.ComponentModel.IFilterSpecification<OfferRowItem> filter = null;

			// None matches no rows, Today keeps rows whose ShortDate is today, and History keeps
			// rows dated before today. Any other category leaves filter null when it is applied.
			switch (View.SelectedCategory)
			{
				case DocumentsCategory.None:
					filter = OfferRowItem.NoMatchingFilter;
					break;
				
				case DocumentsCategory.Today:
					filter = OfferRowItem.PropertyEquals("ShortDate", System.DateTime.Today);
					break;

				case DocumentsCategory.History:
					filter = OfferRowItem.PropertyLessThan(OfferRowItem.DateProperty, System.DateTime.Today);
					break;
			}

			Items.ApplyFilter(filter);
		}

		protected override string FormatFooter(long count)
		{
			// The count formatter's null result becomes an empty footer.
			return Utilities.FormatCount(count, Resources.CommonTexts_Offer, Resources.CommonTexts_OfferPlural) ?? "";
		}

		#endregion
	}
}
