/*
 * VAT summary rows for one sale, computed in memory and never loaded from the database.
 * SaleVATInfoCollection groups the sale's details by VAT rate and sums Value, VATValue and
 * TotalValue for each rate. SaveItem returns the item unchanged and SetParent does nothing, so
 * saving the collection writes nothing.
 */
using System;
using System.Linq;
using Fenrovo.CompactFramework;
using Fenrovo.CompactFramework.BusinessObjects;
using Fenrovo.CompactFramework.Collections;
using Fenrovo.Taltedex.Business.Model.Products;
using Fenrovo.Taltedex.Business.Data;
using Fenrovo.Taltedex.Business.Common;

namespace Fenrovo.Taltedex.Business.Model.Sales
{
	public class SaleVATInfo : TaltedexBusinessObject<SaleVATInfo>, IChildBusinessObject<Sale>
	{
		protected SaleVATInfo()
		{

		}

		public Decimal VAT { get; set; }
		public Decimal VATValue { get; set; }
		public Decimal Value { get; set; }
		public Decimal TotalValue { get; set; }

		public string Quota
		{
			get
			{
				// Turns the VAT rate into percent text for display.
				return Fenrovo.Taltedex.Business.Common.Utilities.FormatPercentValue(this.VAT);
			}
		}

		public static SaleVATInfo CreateNew()
		{
			return new SaleVATInfo { OriginalState = ObjectState.New, Dirty = true };
		}

		#region IChildBusinessObject Members

		public void SetParent(Sale parent)
		{
		}

		#endregion

		#region IChildBusinessObject Members

		void IChildBusinessObject.SetParent(ITaltedexBusinessObject parent)
		{
			SetParent(parent as Sale);
		}

		#endregion
	}

	public class SaleVATInfoCollection : TaltedexBusinessObjectCollection<Sale, SaleVATInfo>
	{

		public SaleVATInfoCollection(Sale sale)
			: base(sale)
		{
			// The grouping uses decimal equality, so 20 and 20.00 fall into one group. Take
			// details at rates 20, 20 and 9 with values 10, 5 and 4: the result is two items, one
			// for rate 20 with value 15 and one for rate 9 with value 4, in the order each rate
			// first appears.
			var groupedDetails = from d in sale.Details group d by d.VAT;
			foreach (var group in groupedDetails)
			{
				SaleVATInfo item = SaleVATInfo.CreateNew();
				item.VAT = group.Key;
				item.Value = group.Sum(d => d.Value);
				item.VATValue = group.Sum(d => d.VATValue);
				item.TotalValue = group.Sum(d => d.TotalValue);
				Add(item);
			}
		}

		protected override SaleVATInfo SaveItem(SaleVATInfo item)
		{
			return item;
		}
	}
}
