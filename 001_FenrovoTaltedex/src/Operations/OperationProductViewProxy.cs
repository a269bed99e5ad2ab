/*
 * Carries the product ID, the operation and the discounts-only flag for a product view before a
 * real fragment exists. The key constants name the Bundle entries that OperationProductFragment
 * reads. Calls that need a screen throw NotSupportedException, while UpdateProductInfo is silently
 * ignored.
 */
using System;
using System.Threading.Tasks;
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.CompactFramework.Serialization;
using Fenrovo.Taltedex.Business.Model;
using Fenrovo.Taltedex.Presenters.Operations;
using Fenrovo.Taltedex.Presenters.Prices;

namespace Fenrovo.Taltedex.Operations
{
    internal class OperationProductViewProxy : BaseOperationViewProxy, IOperationProductView
    {
        internal const string ProductIDKey = "ProductID";
        internal const string OperationKey = "Operation";
        internal const string ShowOnlyDiscountsKey = "ShowOnlyDiscounts";

        public OperationProductViewProxy(Type viewType) : base(viewType)
        {
        }
        public int ProductID { get; set; }

        public Operation Operation
        {
            get;
            set;
        }

        public bool ShowOnlyDiscounts
        {
            get;
            set;
        }

        /// <summary>
        /// The proxy has no screen, so opening a link is rejected.
        /// </summary>
        void IOperationProductView.OpenProductLink(string url)
        {
            throw new NotSupportedException();
        }

        public Task<InputDialogResult> EditDiscountPercentWithPrice(EditDiscountPriceConfig config)
        {
            throw new NotSupportedException();
        }

        void IOperationProductView.UpdateProductInfo(string name, string code, string imagePath)
        {
        }
    }
}
