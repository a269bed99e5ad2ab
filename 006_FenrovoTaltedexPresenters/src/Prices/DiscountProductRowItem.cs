using System;
using System.Collections.Generic;
using Fenrovo.Taltedex.Business.Common;
using Fenrovo.Taltedex.Business.Model.Products;
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.CompactFramework.BusinessObjects;

namespace Fenrovo.Taltedex.Presenters.Prices
{
	/// <summary>
	/// Represents an immutable item, containing a product in a view.
	/// </summary>
	/// <remarks>
	/// Selected property used for grouping products displayed in the list.
	/// </remarks>
	public class DiscountProductRowItem : RowItem<DiscountProductRowItem, ProductInfo>, ISelectableObject
	{
		#region Fields

		// cached vat value
		private decimal? _vat;

		#endregion

		#region Constructor

		public DiscountProductRowItem(ProductInfo productInfo, bool isExtended)
			:base(productInfo)
		{
			IsExtended = isExtended;
			Grouped = false;
		}
		#endregion

		#region Public properties

		/// <summary>
		/// Grouped property name.
		/// </summary>
		public const string GroupedProperty = "Grouped";
		
		/// <summary>
		/// Gets or sets whether product is grouped.
		/// </summary>
		public Boolean Grouped { get; set; }

		/// <summary>
		/// Gets whether discount item is extended (discount on product level).
		/// </summary>
		public Boolean IsExtended { get; private set; }

		/// <summary>
		/// Indicates whether the product belongs to the default group.
		/// </summary>
		/// <remarks>
		/// Products not mapped to a group belong to the default group.
		/// </remarks>
		public bool IsDefaultGrouped { get; set; }

		/// <summary>
		/// Product name property.
		/// </summary>
		public const string NameProperty = "Name";

		/// <summary>
		/// Gets the business object name.
		/// </summary>
		public string Name
		{
			get { return BusinessObject.Name; }
		}

		/// <summary>
		/// VAT property name.
		/// </summary>
		public const string DisplayVATProperty = "DisplayVAT";

		/// <summary>
		/// Gets the VAT.
		/// </summary>
		public string DisplayVAT
		{
			get 
			{ 
				// The cached VAT, including one set through VAT, takes priority over the
				// recommended list.
				if (_vat.HasValue)
				{
					return Utilities.FormatPercentValue(_vat.Value);
				}

				// A VAT is shown only when exactly one is recommended; with several or none the
				// cell is empty. A null list throws.
				if (RecommendedVATs.Count == 1)
				{
					_vat = RecommendedVATs[0];
					return Utilities.FormatPercentValue(_vat.Value);
				}

				return String.Empty; 
			}
		}

		private List<decimal> _recommendedVATs;

		/// <summary>
		/// Gets the recommended VATs.
		/// </summary>
		public List<decimal> RecommendedVATs
		{
			get { return _recommendedVATs; }
			set
			{
				if(_recommendedVATs != value)
				{
					_recommendedVATs = value;

					// clear cached value if recommended VATs change
					_vat = null;
					FireResetEvent();
				}
			}
		}

		/// <summary>
		/// Gets the value added tax.
		/// </summary>
		public decimal VAT
		{
			// Returns 0 when no VAT has been picked or set yet.
			get { return _vat ?? 0; }
			set { _vat = value;}
		}

		#endregion

		#region ISelectableObject members

		/// <summary>
		/// Selected property name.
		/// </summary>
		public const string SelectedProperty = "Selected";

		/// <summary>
		/// The Selected property of ISelectableObject stands for grouping; setting it raises a
		/// change for SelectedProperty, not GroupedProperty.
		/// </summary>
		bool ISelectableObject.Selected
		{
			get
			{
				return Grouped;
			}
			set
			{
				if(Grouped != value)
				{
					Grouped = value;
					OnPropertyChanged(SelectedProperty);
				}
			}
		}

		#endregion
	}
}
