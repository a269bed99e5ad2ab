/*
 * Drives the feedback form for one offer line. ConfigureView lays out read-only labels and
 * disabled feedback editors. OnBeginLoadViewDataAsync splits the feedback options into a price
 * list and a delivery list by bitmask. OnLoadDataAsync wraps the detail passed to SetDatasource in
 * a bound row item and fills the combos, and OnEndLoadViewDataAsync enables the editors only when
 * View.AllowUpdate is set. After that, OnPropertyChanged keeps each free-text field enabled only
 * while its feedback ID is 0. SetDatasource must be called before loading, and ModifiedDetail
 * returns that same object afterwards.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.ComponentModel;
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.CompactFramework.UI;
using Fenrovo.Taltedex.Business.Model.Offers;
using Fenrovo.CompactFramework.Utils;
using Fenrovo.CompactFramework.BusinessObjects;
using Fenrovo.CompactFramework.ComponentModel;
using Fenrovo.Taltedex.Business.Model;

namespace Fenrovo.Taltedex.Presenters.Offers
{
	#region Presenter class
	
	public class EditOfferDetailPresenter
		: DetailPresenter<IEditOfferDetailView>
	{
		/// <summary>
		/// Set only through SetDatasource. OnLoadDataAsync wraps it in _offerDetailRowItem, so it
		/// must be set before loading.
		/// </summary>
		private OfferDetail _detail;
		/// <summary>
		/// The row item bound to the view. While it is loaded, this presenter is subscribed to its
		/// PropertyChanged, and OnLoadDataAsync and OnUnloadData unsubscribe before replacing or
		/// disposing it.
		/// </summary>
		private OfferDetailRowItem _offerDetailRowItem;
		/// <summary>
		/// Filled in OnBeginLoadViewDataAsync and handed to the combos in OnLoadDataAsync, so the
		/// begin step must run first.
		/// </summary>
		private List<OfferFeedbackOption> _priceFeedbackOptions;
		private List<OfferFeedbackOption> _deliveryFeedbackOptions;

		#region View

		public override void ConfigureView()
		{
			View.Title = Properties.Resources.Offers_Feedback;

			View.BeginUpdateLayout(false);
			View.AddLabelItem(new DetailItemDescriptor(Properties.Resources.CommonTexts_Product, "Product"));
			View.AddLabelItem(new DetailItemDescriptor(Properties.Resources.CommonTexts_Discount, "FormattedDiscount"));
			View.AddLabelItem(new DetailItemDescriptor(Properties.Resources.CommonTexts_Price, "FormattedPrice"));
			View.AddLabelItem(new DetailItemDescriptor(Properties.Resources.CommonTexts_PriceWithVAT, "FormattedPriceWithVAT"));
			View.AddLabelItem(new DetailItemDescriptor(Properties.Resources.Operations_Quantity, "FormattedQuantity"));
			View.AddLabelItem(new DetailItemDescriptor(Properties.Resources.CommonTexts_Value, "FormattedValue"));
			View.AddLabelItem(new DetailItemDescriptor(Properties.Resources.CommonTexts_Value + "(+" + Properties.Resources.CommonTexts_VAT + ")", "FormattedValueWithVAT"));
			View.AddLabelItem(new DetailItemDescriptor(Properties.Resources.Offers_Delivery, "FormattedDeliveryDays"));
			View.AddLabelItem(new DetailItemDescriptor(Properties.Resources.CommonTexts_Comment, "Comment"));

			// The feedback editors start disabled with no data source. OnLoadDataAsync attaches
			// the option lists, and OnEndLoadViewDataAsync enables the editors only for an
			// updatable view.
			View.AddComboBoxItem(new DetailComboBoxItemDescriptor(Properties.Resources.Offers_PriceFeedback, "PriceFeedbackID", "ID", "Name")
				{ Enabled = false, DataSource = null, AllowEmptySelection = false });
			// This mandatory free text is meant for feedback ID 0; the enable logic below opens it
			// only for that value.
			View.AddTextItem(new DetailTextItemDescriptor(Properties.Resources.Offers_OtherPriceFeedback, "PriceFeedback", 100)
				{ Enabled = false, Mandatory = true });
			View.AddComboBoxItem(new DetailComboBoxItemDescriptor(Properties.Resources.Offers_DeliveryFeedback, "DeliveryFeedbackID", "ID", "Name")
				{ Enabled = false, DataSource = null, AllowEmptySelection = false });
			View.AddTextItem(new DetailTextItemDescriptor(Properties.Resources.Offers_OtherDeliveryFeedback, "DeliveryFeedback", 100)
				{ Enabled = false, Mandatory = true });
			View.AddCheckBoxItem(new DetailCheckBoxItemDescriptor(Properties.Resources.Offers_Accepted, "Accepted")
				{ CheckedText = Properties.Resources.CommonTexts_Yes, UncheckedText = Properties.Resources.CommonTexts_No, Enabled = false });

			View.EndUpdateLayout(false);

			HandleErrorChanges = true;
		}

		public override void RebindData()
		{
			View.DataSource = _offerDetailRowItem;
		}

		#endregion
		#region Data

		protected override Task OnBeginLoadViewDataAsync()
		{
			var allFeedbacks = OfferFeedbackOption.GetAll();
			// An option is kept when its mask contains the whole flag, so a mask holding both
			// PriceFeedback and DeliveryFeedback lands in both lists.
			_priceFeedbackOptions = allFeedbacks.Where(fo => (fo.PropertiesMask & OfferFeedbackProperties.PriceFeedback) == OfferFeedbackProperties.PriceFeedback).ToList();
			_deliveryFeedbackOptions = allFeedbacks.Where(fo => (fo.PropertiesMask & OfferFeedbackProperties.DeliveryFeedback) == OfferFeedbackProperties.DeliveryFeedback).ToList();
			return base.OnBeginLoadViewDataAsync();
		}

		protected override Task OnLoadDataAsync()
		{
			// Detach the previous row item first, so that a reload does not leave the old item
			// still calling OnPropertyChanged.
			if (_offerDetailRowItem != null)
			{
				_offerDetailRowItem.PropertyChanged -= OnPropertyChanged;
			}
			_offerDetailRowItem = new OfferDetailRowItem(_detail);
			_offerDetailRowItem.TrackErrors = true;
			View.DataSource = _offerDetailRowItem;

			var priceFeedbackItem = View.GetItemProperties<DetailComboBoxItemDescriptor>("PriceFeedbackID");
			priceFeedbackItem.DataSource = _priceFeedbackOptions;
			View.UpdateItemProperties(priceFeedbackItem);

			var deliveryFeedbackItem = View.GetItemProperties<DetailComboBoxItemDescriptor>("DeliveryFeedbackID");
			deliveryFeedbackItem.DataSource = _deliveryFeedbackOptions;
			View.UpdateItemProperties(deliveryFeedbackItem);

			// The handler is attached only after binding and combo setup, but before the
			// defaulting below, so those assignments already run it.
			_offerDetailRowItem.PropertyChanged += OnPropertyChanged;

			if (View.AllowUpdate)
			{
				// In editable mode a missing ID becomes 0, which enables the free-text field
				// through OnPropertyChanged. OnEndLoadViewDataAsync then sets the final states,
				// taking Accepted into account.
				if (!_offerDetailRowItem.PriceFeedbackID.HasValue)
					_offerDetailRowItem.PriceFeedbackID = 0;
				if (!_offerDetailRowItem.DeliveryFeedbackID.HasValue)
					_offerDetailRowItem.DeliveryFeedbackID = 0;
			}
			return Task.CompletedTask;
		}

		protected override Task OnEndLoadViewDataAsync()
		{
			if (View.AllowUpdate)
			{
				// An accepted line locks all feedback editors. For example, with Accepted false
				// and PriceFeedbackID 0, both the price combo and its text are enabled, while
				// Accepted true disables both. The Accepted checkbox itself always stays enabled.
				View.SetItemEnabled("PriceFeedbackID", !_offerDetailRowItem.Accepted);
				View.SetItemEnabled("PriceFeedback", _offerDetailRowItem.PriceFeedbackID == 0 && !_offerDetailRowItem.Accepted);

				View.SetItemEnabled("DeliveryFeedbackID", !_offerDetailRowItem.Accepted);
				View.SetItemEnabled("DeliveryFeedback", _offerDetailRowItem.DeliveryFeedbackID == 0 && !_offerDetailRowItem.Accepted);

				View.SetItemEnabled("Accepted", true);
			}

			return base.OnEndLoadViewDataAsync();
		}

		protected override void OnUnloadData()
		{
			base.OnUnloadData();
			// The null check covers an unload that runs without a preceding load.
			if (_offerDetailRowItem != null)
			{
				_offerDetailRowItem.PropertyChanged -= OnPropertyChanged;
				DisposeHelper.DisposeAndNullify(ref _offerDetailRowItem);
			}
		}
		
		public override bool IsDataChanged()
		{
			// Only the Modified state counts as a change.
			return _offerDetailRowItem.State == ObjectState.Modified;
		}

		public override void RejectDataChanges()
		{
			base.RejectDataChanges();
			_offerDetailRowItem.RejectChanges();
		}

		private void OnPropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			switch (e.PropertyName)
			{
				case "PriceFeedbackID":
					// The text field is enabled exactly when the selected ID is 0; Accepted is not
					// consulted here.
					View.SetItemEnabled("PriceFeedback", _offerDetailRowItem.PriceFeedbackID == 0);
					break;
				case "DeliveryFeedbackID":
					View.SetItemEnabled("DeliveryFeedback", _offerDetailRowItem.DeliveryFeedbackID == 0);
					break;
				// Only clearing Accepted is handled. That re-enables both combos and sets each
				// text field by its ID, while checking Accepted leaves the enabled states
				// unchanged.
				case "Accepted":
					if (_offerDetailRowItem.Accepted == false)
					{
						View.SetItemEnabled("PriceFeedbackID", true);
						View.SetItemEnabled("PriceFeedback", _offerDetailRowItem.PriceFeedbackID == 0);

						View.SetItemEnabled("DeliveryFeedbackID", true);
						View.SetItemEnabled("DeliveryFeedback", _offerDetailRowItem.DeliveryFeedbackID == 0);
					}
					break;
			}
		}

		#endregion

		/// <summary>
		/// The same reference that was given to SetDatasource.
		/// </summary>
		public OfferDetail ModifiedDetail => _detail;

		public void SetDatasource(OfferDetail detail)
		{
			_detail = detail;
		}
	}

	#endregion
}
