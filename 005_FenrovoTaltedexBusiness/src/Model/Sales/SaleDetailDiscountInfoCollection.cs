/*
 * Holds the discount-info children of one SaleDetail and saves each one through
 * SaleDetailDiscountInfo.Save. DeepClone wraps a deep copy of the inner list in a new collection,
 * but that collection shares the same _parent reference.
 */
using System.ComponentModel;
using Fenrovo.CompactFramework;
using Fenrovo.CompactFramework.Collections;

namespace Fenrovo.Taltedex.Business.Model.Sales
{
    public class SaleDetailDiscountInfoCollection :
		TaltedexBusinessObjectCollection<SaleDetail, SaleDetailDiscountInfo>, IDeepCloneable<SaleDetailDiscountInfoCollection>
    {
        public SaleDetailDiscountInfoCollection( SaleDetail saleDetail )
            : base( saleDetail )
        {
        }
        public SaleDetailDiscountInfoCollection( SaleDetail saleDetail, BindingList<SaleDetailDiscountInfo> links )
            : base( saleDetail, links )
        {
        }

        #region Inherited members

        /// <summary>
        /// Save returns null for a deleted item and the same instance otherwise.
        /// </summary>
        protected override SaleDetailDiscountInfo SaveItem( SaleDetailDiscountInfo item )
        {
            return SaleDetailDiscountInfo.Save( item );
        }
        #endregion

		public SaleDetailDiscountInfoCollection DeepClone()
		{
			return new SaleDetailDiscountInfoCollection( _parent, InnerList.DeepClone() as BindingList<SaleDetailDiscountInfo> );
		}
    }
}
