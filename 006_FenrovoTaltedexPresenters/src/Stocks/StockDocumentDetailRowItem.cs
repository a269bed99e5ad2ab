/*
 * Exposes a stock document detail as a read-only list row. The product and the measure unit are
 * resolved once, in the constructor, and then reused by the display and formatting properties.
 * Quantity columns are shown as formatted text but sorted by their decimal values.
 */
using System;
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.Taltedex.Business.Common;
using Fenrovo.Taltedex.Business.Model.Products;
using Fenrovo.Taltedex.Business.Model.Stocks;
using System.ComponentModel;

namespace Fenrovo.Taltedex.Presenters.Stocks
{
	public class StockDocumentDetailRowItem : RowItem<StockDocumentDetailRowItem, StockDocumentDetail>
	{
		private readonly ProductInfo _productInfo;
		private readonly MeasureUnitInfo _measureUnitInfo;

		public const string StockDocumentIDProperty = "StockDocumentID";
		public const string ProductProperty = "Product";
		public const string CodeProperty = "Code";
		public const string FormattedQuantityProperty = "FormattedQuantity";
		public const string FormattedDamagedProperty = "FormattedDamaged";

		public StockDocumentDetailRowItem()
		{
		}

		public StockDocumentDetailRowItem(StockDocumentDetail documentDetail)
			: base(documentDetail)
		{
			// The `as` cast yields null if Product is not a ProductInfo. Rows built that way, or
			// with the parameterless constructor, throw from Product and Code.
			_productInfo = documentDetail.Product as ProductInfo;
			_measureUnitInfo = MeasureUnitInfo.GetByID(documentDetail.MeasureUnitID);
		}

		public string Product
		{
			get { return _productInfo.DisplayName; }
		}

		public string Code
		{
			get { return _productInfo.Code; }
		}

		public string FormattedQuantity
		{
			get { return Utilities.FormatQuantityValue(BusinessObject.Quantity, _measureUnitInfo, true); }
		}

		public string FormattedDamaged
		{
			get { return Utilities.FormatQuantityValue(BusinessObject.Damaged, _measureUnitInfo, true); }
		}

		public decimal Damaged
		{
			get { return BusinessObject.Damaged; }
		}

		public string ImagePath { get; internal set; }

		public override Object GetCustomSortValue(PropertyDescriptor descriptor)
		{
			// Formatted columns would sort as text, putting "10" before "9", so the underlying
			// decimals are returned for them instead.
			switch (descriptor.Name)
			{
				case FormattedQuantityProperty:
					return BusinessObject.Quantity;
				case FormattedDamagedProperty:
					return BusinessObject.Damaged;
				default:
					return base.GetCustomSortValue(descriptor);
			}
		}

	}
}
