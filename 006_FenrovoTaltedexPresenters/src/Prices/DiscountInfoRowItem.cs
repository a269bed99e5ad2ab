using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Fenrovo.CompactFramework.BusinessObjects;
using Fenrovo.CompactFramework.Collections;
using Fenrovo.CompactFramework.ComponentModel;
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.CompactFramework.Utils;
using Fenrovo.Taltedex.Business.Common;
using Fenrovo.Taltedex.Business.Model;
using Fenrovo.Taltedex.Business.Model.Documents;
using Fenrovo.Taltedex.Business.Model.Prices;
using Fenrovo.Taltedex.Presenters.Properties;

namespace Fenrovo.Taltedex.Presenters.Prices
{
	/// <summary>
	/// Represents an immutable discount information item in a view.
	/// </summary>
	public class DiscountInfoRowItem : RowItem<DiscountInfoRowItem, DiscountInfo>, ISelectableObject
	{
		#region Fields

		private AppliedDiscountResult _appliedDiscountResult = AppliedDiscountResult.None;
		private bool _used;
		private DiscountDetailInfo _appliedDiscountDetail;
		private decimal? _editedBonusValue;

		#endregion

		#region Constructor

		/// <summary>
		/// Initializes an instance of this type.
		/// </summary>
		/// <param name="discountInfo">The discount information.</param>
		public DiscountInfoRowItem(DiscountInfo discountInfo)
			:base(discountInfo)
		{
		}

		#endregion

		#region Public properties

		/// <summary>
		/// Used property name.
		/// </summary>
		public const string UsedProperty = "Used";

		/// <summary>
		/// Payment term property name.
		/// </summary>
		public const string PaymentTermProperty = "PaymentTerm";

		/// <summary>
		/// Name property name.
		/// </summary>
		public const string NameProperty = "Name";

		/// <summary>
		/// Condition property name.
		/// </summary>
		public const string ConditionProperty = "Condition";

		/// <summary>
		/// Bonus property name.
		/// </summary>
		public const string BonusProperty = "Bonus";

		/// <summary>
		/// Discount property name.
		/// </summary>
		public const string DiscountProperty = "Discount";

		/// <summary>
		/// IsExtended property name.
		/// </summary>
		public const string IsExtendedProperty = "IsExtended";
		
		/// <summary>
		/// Discount marked as used?
		/// </summary>
		public bool Used
		{
			get
			{
				return _used;
			}
			set
			{
				if (_used != value)
				{
					_used = value;
					OnPropertyChanged(UsedProperty);
				}
			}
		}

		/// <summary>
		/// Gets the business object name.
		/// </summary>
		public string Name
		{
			get { return BusinessObject.Name; }
		}

		/// <summary>
		/// Gets additional information about a discount.
		/// </summary>
		public string Info
		{
			get
			{
				StringBuilder sbInfo = new StringBuilder(BusinessObject.Comment);
				if(sbInfo.Length>0)
				{
					sbInfo.Append(Environment.NewLine);
				}

				sbInfo.Append(BusinessObject.GetPropertiesText());
				return sbInfo.ToString();
			}
		}

		/// <summary>
		/// Gets the name of an image representing this discount flag including IsMandatory and IsExclusive.
		/// </summary>
		public string Image
		{
			get
			{
				if (IsMandatory)
					return "DiscountMandatory";
				else if (IsExclusive)
					return "DiscountExclusive";

				return null;
			}
		}

		/// <summary>
		/// Gets the whether discount is valid for the specified country.
		/// </summary>
		public bool IsGlobal
		{
			get { return BusinessObject.IsGlobal; }
		}

		/// <summary>
		/// Gets whether this discount is extended.
		/// </summary>
		public bool IsExtended
		{
			get { return BusinessObject.IsExtended; }
		}

		/// <summary>
		/// Gets whether this discount is mandatory (not NOT can be deselected by a user).
		/// </summary>
		public bool IsMandatory
		{
			get { return BusinessObject.IsMandatory; }
		}

		/// <summary>
		/// Gets whether discount bonus is modifiable.
		/// </summary>
		public bool IsModifiable
		{
			get { return BusinessObject.IsModifiable; }
		}

		/// <summary>
		/// Gets whether this discount is exclusive (cannot be combined with other discounts).
		/// </summary>
		public bool IsExclusive
		{
			get { return BusinessObject.IsExclusive; }
		}

		/// <summary>
		/// Gets whether this discount is selected (selectable by the user).
		/// </summary>
		public bool IsSelected
		{
			get { return BusinessObject.IsSelected; }
		}

		/// <summary>
		/// Gets whether this discount is iterative.
		/// </summary>
		public bool IsIterative
		{
			get { return BusinessObject.IsIterative; }
		}

		/// <summary>
		/// Gets whether this discount is handled as rebate on a header or a position.
		/// </summary>
		public bool IsRebate
		{
			get { return BusinessObject.IsRebate; }
		}

		/// <summary>
		/// Gets whether discount must be approved by a supervisor.
		/// </summary>
		public bool NeedsDerogation
		{
			get { return BusinessObject.NeedsDerogation; }
		}

		/// <summary>
		/// Gets whether discount affects price list.
		/// </summary>
		public bool AffectsPriceList
		{
			get { return BusinessObject.AffectsPriceList; }
		}
		/// <summary>
		/// Gets the optional payment term (maturity).
		/// </summary>
		public int? PaymentTerm
		{
			get { return BusinessObject.PaymentTerm; }
		}

		/// <summary>
		/// Gets the free discount product id.
		/// </summary>
		public int? ProductID
		{
			get { return BusinessObject.DiscountProductID; }
		}

		/// <summary>
		/// Gets or sets the applied discount result.
		/// </summary>
		public AppliedDiscountResult AppliedDiscountResult
		{
			get 
			{ 
				return _appliedDiscountResult; 
			}
			set
			{
				if (_appliedDiscountResult != value)
				{
					_appliedDiscountResult = value;
					// take detail from business object rather from modified value that is not set in the detail
					_appliedDiscountDetail = (_appliedDiscountResult == AppliedDiscountResult.None)
						? null
						: BusinessObject.Details.FirstOrDefault(d => d.ID == _appliedDiscountResult.DiscountDetailID);
					// A result's modified value becomes the edit baseline, and setting None clears
					// any edit.
					_editedBonusValue = (_appliedDiscountResult == AppliedDiscountResult.None)
						? default(decimal?)
						: _appliedDiscountResult.ModifiedBonusValue;
				}
			}
		}

		/// <summary>
		/// Gets the discount condition.
		/// </summary>
		public string Condition
		{
			get 
			{
				return (_appliedDiscountDetail == null) 
					? string.Empty
					: _appliedDiscountDetail.GetConditionText();
			}
		}

		/// <summary>
		/// Gets the discount bonus (eg. +3.5 % or - 11.50 €).
		/// </summary>
		public string Bonus
		{
			get 
			{
				return (_appliedDiscountDetail == null)
					? string.Empty
					: DiscountDetailInfo.GetBonusText(string.Empty, _appliedDiscountDetail.BonusType, BonusValue);
			}
		}

		/// <summary>
		/// Gets the discount bonus type.
		/// </summary>
		public DiscountBonusType? BonusType
		{
			get 
			{
				return _appliedDiscountDetail?.BonusType;
			}
		}

		/// <summary>
		/// Gets the discount bonus value.
		/// </summary>
		private decimal BonusValue
		{
			get
			{
				if (_editedBonusValue != null)
				{
					return _editedBonusValue.Value;
				}

				// An edited value wins over the result's modified value; otherwise the detail's
				// bonus is multiplied by the counter, e.g. a bonus of 2 with counter 3 gives 6.
				return (_appliedDiscountDetail == null)
					? decimal.Zero
					: _appliedDiscountResult.ModifiedBonusValue 
					?? (_appliedDiscountDetail.Bonus * _appliedDiscountResult.Counter);
			}
		}

		/// <summary>
		/// Gets discount percent formatted together with the percent sign and decimal sign from regional settings
		/// or an empty string if discount is null.
		/// </summary>
		public string FormattedDiscount
		{
			get
			{
				return (_appliedDiscountDetail == null) 
					? (Used ? Utilities.FormatPercentValue(decimal.Zero) : string.Empty)
					:  Utilities.FormatPercentValue(AppliedDiscountResult.Percent);
			}
		}

		#endregion

		#region ISelectableObject members

		bool ISelectableObject.Selected
		{
			get
			{
				return Used;
			}
			set
			{
				Used = value;
			}
		}

		#endregion

		#region Public methods

		/// <summary>
		/// Relative discounts are stored as fractions and edited as percents, e.g. 0.035 is shown
		/// as 3.5. Requires an applied detail.
		/// </summary>
		private decimal GetEditableBonusValue()
		{
			decimal bonusValue = BonusValue;
			if (_appliedDiscountDetail.BonusType == DiscountBonusType.Percent)
			{
				bonusValue *= 100;
			}
			return bonusValue;
		}

		public decimal? GetModifiedBonusValue()
		{
			// Returns null when no detail is applied, even if an edited value remains.
			return _appliedDiscountDetail == null
				? null
				: _editedBonusValue;
		}

		public bool CanEditBonusValue(out string proposedValue)
		{
			proposedValue = string.Empty;
			bool canEditValue = false;
			if (_appliedDiscountDetail != null)
			{
				if (BusinessObject.IsModifiable)
				{
					canEditValue = true;
					proposedValue = GetEditableBonusValue().ToString(System.Globalization.CultureInfo.CurrentCulture);
				}
			}
			return canEditValue;
		}
		
		public void SetEditedBonusValue(string editedBonus, bool considerDerogationLimit, out string reason)
		{
			reason = string.Empty;
			if (_appliedDiscountDetail == null)
			{
				return;
			}

			if (string.IsNullOrEmpty(editedBonus))
			{
					reason = Resources.Discounts_MandatoryBonus;
					return;
			}

			// Input that cannot be converted to a decimal is silently ignored: no reason is
			// returned and the old value is kept.
			var convertedValue = TypeHelper.ConvertValue(editedBonus, typeof(decimal?)) as decimal?;
			if (convertedValue != null)
			{
				// Converts the entered percent back to a fraction for relative discounts, e.g. 3.5
				// becomes 0.035, before it is checked against the limits.
				decimal enteredBonus = convertedValue.Value/ (_appliedDiscountDetail.BonusType == DiscountBonusType.Percent ? 100 : 1);
				var result = ValidateBonusValue(enteredBonus, considerDerogationLimit);
				if (result.IsValid)
				{
					_editedBonusValue = enteredBonus;
				}
				else
				{
					reason = result.Message;
				}
			}
		}

		/// <summary>
		/// Requires an applied detail whose MinBonus and MaxBonus have values; otherwise .Value
		/// throws. It repeats the limit calculation in ValidateBonusValue, so the two must be kept
		/// in step.
		/// </summary>
		public Tuple<decimal, decimal, decimal?> GetBonusLimits(bool considerDerogationLimit)
		{
			decimal minDiscount = _appliedDiscountDetail.MinBonus.Value;
			// The maximum and the derogation limit scale with the counter; the minimum does not.
			decimal maxDiscount = _appliedDiscountDetail.MaxBonus.Value * _appliedDiscountResult.Counter;
			decimal? lastDiscount = (!considerDerogationLimit || !_appliedDiscountDetail.LastBonus.HasValue)
				? (decimal?)null
				: _appliedDiscountDetail.LastBonus.Value * _appliedDiscountResult.Counter;

			if (_appliedDiscountDetail.BonusType == DiscountBonusType.Percent)
			{
				// For relative discounts every limit is capped by MaxDiscountPercent.
				minDiscount = Math.Min(minDiscount, _appliedDiscountDetail.MaxDiscountPercent);
				maxDiscount = Math.Min(maxDiscount, _appliedDiscountDetail.MaxDiscountPercent);
				if (lastDiscount.HasValue)
				{
					lastDiscount = Math.Min(lastDiscount.Value, _appliedDiscountDetail.MaxDiscountPercent);
				}
			}
			return new Tuple<decimal, decimal, decimal?>(minDiscount, maxDiscount, lastDiscount);
		}

		public ValidationResult ValidateBonusValue(decimal bonusValue, bool considerDerogationLimit)
		{
			ValidationResult result = new ValidationResult(true);

			decimal minDiscount = _appliedDiscountDetail.MinBonus.Value;
			decimal maxDiscount = _appliedDiscountDetail.MaxBonus.Value*_appliedDiscountResult.Counter;
			decimal? lastDiscount = (!considerDerogationLimit || !_appliedDiscountDetail.LastBonus.HasValue) 
				? (decimal?)null
				: _appliedDiscountDetail.LastBonus.Value * _appliedDiscountResult.Counter;

			if (_appliedDiscountDetail.BonusType == DiscountBonusType.Percent)
			{
				minDiscount = Math.Min(minDiscount, _appliedDiscountDetail.MaxDiscountPercent);
				maxDiscount = Math.Min(maxDiscount, _appliedDiscountDetail.MaxDiscountPercent);
				if (lastDiscount.HasValue)
				{
					lastDiscount = Math.Min(lastDiscount.Value, _appliedDiscountDetail.MaxDiscountPercent);
				}
			}

			// When a derogation limit exists it replaces the maximum as the upper bound, though
			// the message still shows both.
			if ((bonusValue < minDiscount) || (bonusValue > (lastDiscount ?? maxDiscount)))
			{
				result.IsValid = false;
				if (_appliedDiscountDetail.BonusType == DiscountBonusType.Percent)
				{
					result.Message = lastDiscount == null
						? string.Format(Resources.Discounts_InvalidBonusLimits,
							Utilities.FormatPercentValue(minDiscount),
							Utilities.FormatPercentValue(maxDiscount))
						: string.Format(Resources.Discounts_InvalidBonusLimitsDerogation,
							Utilities.FormatPercentValue(minDiscount),
							Utilities.FormatPercentValue(lastDiscount.Value),
							Utilities.FormatPercentValue(maxDiscount));
				}
				else
				{
					result.Message = lastDiscount == null
						? string.Format(Resources.Discounts_InvalidBonusLimits,
							minDiscount, maxDiscount)
						: string.Format(Resources.Discounts_InvalidBonusLimitsDerogation,
							minDiscount, lastDiscount.Value, maxDiscount);
				}
			}

			return result;
		}

		/// <summary>
		/// Gets the percent points that are subtracted by discount in any case.
		/// </summary>
		/// <returns>The percent value of the discount that is subtracted by discount in any case.</returns>
		/// <remarks>Needed for discounts that affect price list.</remarks>
		public decimal GetAffectedPriceListPercent()
		{
			decimal result = 0;

			if (AffectsPriceList)
			{
				// Only the first detail is used, and only when its bonus is relative.
				DiscountDetailInfo discount = BusinessObject.Details.FirstOrDefault();
				if ((discount != null) && (discount.BonusType == DiscountBonusType.Percent))
				{
					result = discount.Bonus;
				}
			}
			return result;
		}

		/// <summary>
		/// Returns a string that represents the current list row.
		/// </summary>
		/// <returns>A string that represents the current item.</returns>
		public override string ToString()
		{
			return string.Format("Used={0}; ID={1}; Name={2}; Condition={3}; Bonus={4}",
				Used, ID, Name, Condition, Bonus);
		}

		public static void ResetDiscountsUsage(IEnumerable<DiscountInfoRowItem> discounts)
		{
			foreach (var discount in discounts)
			{
				// Mandatory discounts stay used, and every applied result is cleared.
				discount.Used = discount.IsMandatory;
				discount.AppliedDiscountResult = AppliedDiscountResult.None;
			}
		}

		public static void SetDefaultDiscountsUsage(IEnumerable<DiscountInfoRowItem> discounts)
		{
			foreach (var discount in discounts)
			{
				discount.Used = discount.IsMandatory || discount.IsSelected;
				discount.AppliedDiscountResult = AppliedDiscountResult.None;
			}
		}

		public static void SetGlobalDiscountsUsage(UHeader header, ref BusinessObjectCollection<DiscountInfoRowItem> discounts)
		{
			// If an exclusive discount is applied to the header, mandatory discounts are not
			// switched on automatically.
			bool exclusiveDiscountApplied = discounts.Where(d => d.IsExclusive)
				.Any(exclusiveDiscount => header.IsGlobalDiscountApplied(exclusiveDiscount.BusinessObject));

			foreach (var discount in discounts)
			{
				AppliedDiscountResult appliedDiscountResult;
				// Discounts are never set to unused here, and appliedDiscountResult comes from the
				// out parameter on every pass.
				if (header.IsGlobalDiscountApplied(discount.BusinessObject, out appliedDiscountResult)
				    || discount.IsMandatory && !exclusiveDiscountApplied)
				{
					discount.Used = true;
				}
				discount.AppliedDiscountResult = appliedDiscountResult;
			}
		}

		public static void SetLineDiscountsUsage(UDetail detail, IEnumerable<DiscountInfoRowItem> discounts, bool resetUsed)
		{
			bool globalExclusiveDiscountApplied = false;
			if (resetUsed)
			{
				// Detail-level exclusive discounts are only checked when usage is reset; otherwise
				// only user-selected exclusive ones block mandatory discounts.
				globalExclusiveDiscountApplied = discounts.Where(d => d.IsExclusive)
					.Any(exclusiveDiscount => detail.IsDiscountApplied(exclusiveDiscount.BusinessObject));
			}

			bool exclusiveDiscountSelected = discounts.Where(d => d.IsExclusive)
				.Any(exclusiveDiscount => exclusiveDiscount.Used);

			foreach (var discount in discounts)
			{
				AppliedDiscountResult appliedDiscountResult;
				if (detail.IsDiscountApplied(discount.BusinessObject, out appliedDiscountResult)
					|| discount.IsMandatory && !(exclusiveDiscountSelected || globalExclusiveDiscountApplied))
				{
					discount.Used = true;
				}
				else if (resetUsed)
				{
					discount.Used = false;
				}
				discount.AppliedDiscountResult = appliedDiscountResult;
			}
		}

		public static void SetLineDiscountsUsage(IList<int> usedDiscountIDs, IEnumerable<DiscountInfoRowItem> discounts)
		{
			foreach (var discount in discounts)
			{
				discount.Used = usedDiscountIDs.Contains(discount.ID);
				// An applied result is kept only for a used, modifiable discount that has an
				// edited bonus value.
				if (!discount.Used || !discount.IsModifiable || (discount.AppliedDiscountResult.ModifiedBonusValue == null))
				{
					discount.AppliedDiscountResult = AppliedDiscountResult.None;
				}
			}
		}

		/// <summary>
		/// Sets the usage of a discount.
		/// </summary>
		/// <param name="discountInfo">The discount for which the used flag is set.</param>
		/// <param name="discounts">The available discount items.</param>
		public static bool UpdateDiscountsUsage(DiscountInfoRowItem discountInfo, ref BusinessObjectCollection<DiscountInfoRowItem> discounts)
		{
			bool doValidation = true;

			// Toggles the used flag. Returns false only when a mandatory discount was clicked, so
			// it stays used.
			if (discountInfo.Used)
			{
				// mandatory discounts can not be changed
				if (discountInfo.IsMandatory)
				{
					doValidation = false;
				}

				// for exclusive discounts enable mandatory discounts
				else if (discountInfo.IsExclusive)
				{
					// Clearing an exclusive discount turns the mandatory discounts of the same
					// level back on. Levels are compared through IsExtended.
					foreach (DiscountInfoRowItem mandatoryDiscount in discounts.Where(d => d.IsExtended == discountInfo.IsExtended))
					{
						if (mandatoryDiscount.IsMandatory)
						{
							mandatoryDiscount.Used = true;
						}
					}
				}

				// only if doValidation is true, discount is marked as unused, otherwise
				// the return flag ensures, that it remains marked as used
				if (doValidation)
				{
					discountInfo.Used = false;
				}
			}
			else
			{
				// mark all other discounts as unused if exclusive was set
				if (discountInfo.IsExclusive)
				{
					// Selecting an exclusive discount clears every discount of the same level,
					// including mandatory ones, before it is marked used.
					foreach (DiscountInfoRowItem disc in discounts.Where(d => d.IsExtended == discountInfo.IsExtended))
					{
						disc.Used = false;
					}
				}
				else
				{
					foreach (DiscountInfoRowItem item in discounts.Where(d => d.IsExtended == discountInfo.IsExtended))
					{
						// Selecting a normal discount clears any used exclusive discount and
						// restores the mandatory ones.
						if (item.Used && item.IsExclusive)
						{
							item.Used = false;
						}
						else if (item.IsMandatory)
						{
							item.Used = true;
						}
					}
				}

				discountInfo.Used = true;
			}

			return doValidation;
		}

		#endregion
	}
}
