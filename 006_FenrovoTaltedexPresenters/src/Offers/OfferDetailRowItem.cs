/*
 * Presents one offer line as a grid row. It wraps an OfferDetail, reached as BusinessObject, and
 * turns its raw numbers into display strings. GetCustomSortValue maps formatted column names back
 * to the underlying values, so sorting compares amounts and numbers rather than text. Measure-unit
 * lookups happen on first use and are cached in two fields. The computed price strings all go
 * through ComputePrice, which scales by the product's conversion factor and rounds to the currency
 * precision. The feedback and acceptance setters write through to the business object and raise
 * change notifications, and UpdateFrom copies those values from another OfferDetail through the
 * same setters.
 */
using System.ComponentModel;

using Fenrovo.CompactFramework.BusinessObjects;
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.Taltedex.Business.Common;
using Fenrovo.Taltedex.Business.Model;
using Fenrovo.Taltedex.Business.Model.Offers;
using Fenrovo.Taltedex.Business.Model.Prices;
using Fenrovo.Taltedex.Business.Model.Products;
using Fenrovo.Taltedex.Presenters.Properties;

namespace Fenrovo.Taltedex.Presenters.Offers
{
	public class OfferDetailRowItem: RowItem<OfferDetailRowItem, OfferDetail>
	{ 
		#region Constants
	
		/// <summary>
		/// Keys for change notifications and for the switch in GetCustomSortValue, which compares
		/// descriptor.Name against them, so a key must match the name of the property it stands
		/// for.
		/// </summary>
		public const string LineNoProperty								= "LineNo";
		public const string ProductProperty								= "Product";
		public const string ProductCodeProperty							= "ProductCode";
		public const string FormattedCurrencyEntryPriceProperty			= "FormattedCurrencyEntryPrice";
		public const string FormattedCurrencyPriceProperty				= "FormattedCurrencyPrice";
		public const string FormattedEntryPriceProperty					= "FormattedEntryPrice";
		public const string FormattedPriceProperty						= "FormattedPrice";
		public const string FormattedVATProperty						= "FormattedVAT";
		public const string FormattedPriceWithVATProperty				= "FormattedPriceWithVAT";
		public const string MeasureUnitProperty							= "MeasureUnit";
		public const string FormattedQuantityProperty					= "FormattedQuantity";
		public const string BasicMeasureUnitProperty					= "BasicMeasureUnit";
		public const string FormattedBasicQuantityProperty				= "FormattedBasicQuantity";
		public const string FormattedDiscountProperty					= "FormattedDiscount";
		public const string DeliveryDaysProperty						= "DeliveryDays";
		public const string FormattedValueProperty						= "FormattedValue";
		public const string FormattedVATValueProperty					= "FormattedVATValue";
		public const string FormattedValueWithVATProperty				= "FormattedValueWithVAT";
		public const string CommentProperty								= "Comment";
		public const string PriceFeedbackProperty						= "PriceFeedback";
		public const string DeliveryFeedbackProperty					= "DeliveryFeedback";
		public const string AcceptedProperty							= "Accepted";
		public const string MeasureUnitIDProperty						= "MeasureUnitID";
		public const string PriceFeedbackIDProperty						= "PriceFeedbackID";
		public const string DeliveryFeedbackIDProperty					= "DeliveryFeedbackID";
		public const string Filter1IDProperty							= "Filter1ID";
		public const string Filter2IDProperty							= "Filter2ID";
		public const string Filter3IDProperty							= "Filter3ID";

		#endregion

		#region Fields

		/// <summary>
		/// Filled on first access by ProductMeasureUnit and MeasureUnitInfo and never cleared in
		/// this class, so they keep reflecting the product and unit seen at that first access.
		/// </summary>
		ProductMeasureUnitInfo			_productMeasureUnit;
		MeasureUnitInfo					_measureUnitInfo;

		#endregion

		#region Constructors

		public OfferDetailRowItem() { }

		public OfferDetailRowItem(OfferDetail offerDetail) : base(offerDetail) { }

		#endregion

		#region Properties

		public string LineNo
		{
			get { return string.Format("#{0}", BusinessObject.LineNo); }
		}

		public string Product
		{
			get { return BusinessObject.Product.DisplayName; }
		}

		public string ProductCode
		{
			get { return BusinessObject.Product.Code; }
		}

		public string FormattedCurrencyEntryPrice
		{
			get
			{
				// A missing currency entry price shows as an empty string rather than as a zero
				// amount.
				if (!BusinessObject.CurrencyEntryPrice.HasValue)
					return string.Empty;

				return Utilities.FormatCurrencyValue(BusinessObject.CurrencyEntryPrice.Value, CurrencyInfo);
			}
		}

		public string FormattedCurrencyPrice
		{
			// Currency price per chosen measure unit, without VAT.
			get { return Utilities.FormatCurrencyValue(ComputePrice(false, false, true)); }
		}

		public string FormattedEntryPrice
		{
			get { return Utilities.FormatCurrencyValue(BusinessObject.EntryPrice); }
		}

		public string FormattedPrice
		{
			// Base price per chosen measure unit, without VAT.
			get { return Utilities.FormatCurrencyValue(ComputePrice(false, false, false)); }
		}

		public string FormattedPriceWithVAT
		{
			// Same as FormattedPrice, except that VAT is applied before scaling and rounding.
			get { return Utilities.FormatCurrencyValue(ComputePrice(false, true, false)); }
		}

		public string FormattedVAT
		{
			get { return Utilities.FormatPercentValue(BusinessObject.VAT); }
		}

		public string MeasureUnit
		{
			get
			{
				// Prefers the product-specific unit name and falls back to the general unit
				// record; when both lookups return null, the result is an empty string.
				if (ProductMeasureUnit == null)
				{
					if (MeasureUnitInfo == null)
						return string.Empty;

					return MeasureUnitInfo.Name;
				}

				return ProductMeasureUnit.Name;
			}
		}

		public int MeasureUnitID
		{
			get { return BusinessObject.MeasureUnitID; }
		}

		public string FormattedQuantity
		{
			get
			{
				// Uses the same fallback order as MeasureUnit, so the quantity is formatted with
				// whichever unit record was found.
				if (ProductMeasureUnit != null)
					return Utilities.FormatQuantityValue(BusinessObject.Quantity, ProductMeasureUnit);
				
				if (MeasureUnitInfo != null)
					return Utilities.FormatQuantityValue(BusinessObject.Quantity, MeasureUnitInfo);
				
				return string.Empty;
			}
		}

		public string FormattedDiscount
		{
			get { return Utilities.FormatPercentValue(BusinessObject.Discount); }
		}

		public int? DeliveryDays
		{
			get { return BusinessObject.DeliveryDays; }
		}

		public string FormattedDeliveryDays
		{
			get
			{
				if (!DeliveryDays.HasValue)
					return string.Empty;

				// Only values above 1 take the plural word: 1 gives the singular, 2 gives the
				// plural, and 0 or negative values also get the singular.
				return string.Format("{0} {1}", DeliveryDays.Value, DeliveryDays.Value > 1 ? Resources.CommonTexts_DayPlural : Resources.CommonTexts_Day);
			}
		}

		public string FormattedValue
		{
			get { return Utilities.FormatCurrencyValue(BusinessObject.Value); }
		}

		public string FormattedVATValue
		{
			get { return Utilities.FormatCurrencyValue(BusinessObject.VATValue); }
		}

		public string FormattedValueWithVAT
		{
			// Net value plus VAT amount. No case in GetCustomSortValue handles this column, so
			// sorting by it is left to the base class.
			get { return Utilities.FormatCurrencyValue(BusinessObject.VATValue + BusinessObject.Value); }
		}

		public string Comment
		{
			get { return BusinessObject.Comment; }
		}

		#endregion
	
		#region Bindable properties

		public int? Filter1ID
		{
			get { return BusinessObject.Product.Filter1ID; }
		}

		public int? Filter2ID
		{
			get { return BusinessObject.Product.Filter2ID; }
		}

		public int? Filter3ID
		{
			get { return BusinessObject.Product.Filter3ID; }
		}

		public string PriceFeedback
		{
			get
			{ 
				// A null or 0 ID means free-text feedback, so the stored text is returned. Any
				// other ID resolves to the option's name, which then wins over the stored text.
				if (!BusinessObject.PriceFeedbackID.HasValue || BusinessObject.PriceFeedbackID.Value == 0)
					return BusinessObject.PriceFeedback;

				OfferFeedbackOption option = OfferFeedbackOption.GetByID(BusinessObject.PriceFeedbackID.Value);

				return option.Name;
			}
			set
			{ 
				// The write is skipped only when a non-null value equals the stored text.
				// Assigning null always writes and notifies, which is how the ID setter clears the
				// text.
				if (value != null && value == BusinessObject.PriceFeedback)
					return;

				BusinessObject.PriceFeedback = value;
				OnPropertyChanged(PriceFeedbackProperty);
			}
		}

		public int? PriceFeedbackID
		{
			get { return BusinessObject.PriceFeedbackID; }
			set
			{ 
				if (value == BusinessObject.PriceFeedbackID)
					return;

				BusinessObject.PriceFeedbackID = value;
				OnPropertyChanged(PriceFeedbackIDProperty);
				
				// Keeps the text in step with the new ID. ID 0 clears the text, and any other ID
				// copies that option's name into it, for example ID 5 stores option 5's name and
				// raises both notifications. A null ID leaves the text untouched.
				if (PriceFeedbackID != null)
					PriceFeedback = PriceFeedbackID == 0 ? (string) null : OfferFeedbackOption.GetByID(PriceFeedbackID.Value).Name;
			}
		}

		public string DeliveryFeedback
		{
			get
			{ 
				// Same rules as PriceFeedback: a null or 0 ID returns the free text, and any other
				// ID returns the option name.
				if (!BusinessObject.DeliveryFeedbackID.HasValue || BusinessObject.DeliveryFeedbackID.Value == 0)
					return BusinessObject.DeliveryFeedback;

				OfferFeedbackOption option = OfferFeedbackOption.GetByID(BusinessObject.DeliveryFeedbackID.Value);

				return option.Name;
			}
			set
			{ 
				if (value != null && value == BusinessObject.DeliveryFeedback)
					return;

				BusinessObject.DeliveryFeedback = value;
				OnPropertyChanged(DeliveryFeedbackProperty);
			}
		}

		public int? DeliveryFeedbackID
		{
			get { return BusinessObject.DeliveryFeedbackID; }
			set
			{ 
				if (value == BusinessObject.DeliveryFeedbackID)
					return;

				BusinessObject.DeliveryFeedbackID = value;
				OnPropertyChanged(DeliveryFeedbackIDProperty);
				
				// Mirrors the PriceFeedbackID sync: 0 clears the text, another ID copies the
				// option name, and null leaves the text as it is.
				if (DeliveryFeedbackID != null)
					DeliveryFeedback = DeliveryFeedbackID == 0 ? (string) null : OfferFeedbackOption.GetByID(DeliveryFeedbackID.Value).Name;
			}
		}

		public bool Accepted
		{
			get { return BusinessObject.Accepted; }
			set
			{ 
				if (value == BusinessObject.Accepted)
					return;

				BusinessObject.Accepted = value;
				OnPropertyChanged(AcceptedProperty);
			}
		}

		#endregion

		#region Private properties

		private ProductMeasureUnitInfo ProductMeasureUnit
		{
			// A null result is not remembered by the ?? pattern, so while no product-unit pair
			// exists, the cache is queried again on every access.
			get { return _productMeasureUnit ?? (_productMeasureUnit = ProductMeasureUnitInfoCache.Instance.GetProductMeasureUnit(BusinessObject.ProductID, BusinessObject.MeasureUnitID)); }
		}

		private MeasureUnitInfo MeasureUnitInfo
		{
			// Also retried on every access while GetByID returns null.
			get { return _measureUnitInfo ?? (_measureUnitInfo = MeasureUnitInfo.GetByID(BusinessObject.MeasureUnitID)); }
		}

		private CurrencyInfo CurrencyInfo
		{
			get
			{
				// Reuses the default currency object when the IDs match, and otherwise looks the
				// currency up by ID on each call.
				if (BusinessObject.CurrencyID == ApplicationContext.Current.DefaultCurrency.ID)
					return ApplicationContext.Current.DefaultCurrency;

				return CurrencyInfo.GetByID(BusinessObject.CurrencyID);
			}
		}

		#endregion

		#region Methods

		public override object GetCustomSortValue(PropertyDescriptor descriptor)
		{
			// Returns the raw value behind a formatted column. FormattedPrice, for example, sorts
			// by Price rather than by the per-unit rounded figure. Names not listed here go to the
			// base implementation.
			switch (descriptor.Name)
			{
				case LineNoProperty:
					return BusinessObject.LineNo;
				case ProductProperty:
					return Product;
				case FormattedCurrencyEntryPriceProperty:
					return BusinessObject.CurrencyEntryPrice;
				case FormattedCurrencyPriceProperty:
					return BusinessObject.CurrencyPrice;
				case FormattedEntryPriceProperty:
					return BusinessObject.EntryPrice;
				case FormattedPriceProperty:
					return BusinessObject.Price;
				case FormattedVATProperty:
					return BusinessObject.VAT;
				case FormattedQuantityProperty:
					return BusinessObject.Quantity;
				case FormattedDiscountProperty:
					return BusinessObject.Discount;
				case FormattedValueProperty:
					return BusinessObject.Value;
				case FormattedVATValueProperty:
					return BusinessObject.VATValue;
				case MeasureUnitProperty:
					return MeasureUnit;
				case DeliveryDaysProperty:
					return DeliveryDays;
				case CommentProperty:
					return Comment;
				case PriceFeedbackProperty:
					return PriceFeedback;
				case DeliveryFeedbackProperty:
					return DeliveryFeedback;
				case AcceptedProperty:
					return Accepted;
				default:
					return base.GetCustomSortValue(descriptor);
			}
		}

		public void UpdateFrom(OfferDetail instance)
		{
			// Each ID is set before its text because the ID setter overwrites the text with the
			// option name. The text assignment that follows then restores the incoming text.
			PriceFeedbackID   = instance.PriceFeedbackID;
			PriceFeedback     = instance.PriceFeedback;
			DeliveryFeedbackID= instance.DeliveryFeedbackID;
			DeliveryFeedback  = instance.DeliveryFeedback;
			Accepted          = instance.Accepted;
		}

		private decimal ComputePrice(bool basicPrice, bool withVAT, bool currencyPrice)
		{
			// Stays 1 when basicPrice is true or no product unit is found, which leaves the price
			// per basic unit.
			decimal	unitAmount = 1;

			if (!basicPrice)
				unitAmount = ProductMeasureUnit == null ? 1 : ProductMeasureUnit.ConversionFactor;

			decimal price = currencyPrice ? BusinessObject.CurrencyPrice : BusinessObject.Price;

			if (withVAT)
				price *= (1 + BusinessObject.VAT);

			// Price 2.50, VAT 0.2 and conversion factor 12 give 2.50 × 1.2 × 12 = 36.00, which is
			// then rounded to the currency's precision.
			return Fenrovo.CompactFramework.Utils.MathHelper.Round(price * unitAmount, CurrencyInfo.Precision);
		}

		#endregion
	}
}
