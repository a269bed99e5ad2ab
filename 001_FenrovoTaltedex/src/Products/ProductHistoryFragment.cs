/*
 * Lists a product's history for one customer, with one ProductHistoryRowItemHolder per row.
 * ProductHistoryViewProxy carries CustomerID and ProductID to ProductHistoryActivity. That
 * activity writes them into the argument Bundle, InitializeFromArguments reads them back here, and
 * the fragment exposes them through IProductHistoryView.
 */
using System;
using System.Collections.Generic;
using Android.OS;
using Android.Views;
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.CompactFramework.UI;
using Fenrovo.CompactFramework.UI.Controls;
using Fenrovo.CompactFramework.Utils;
using Fenrovo.Taltedex.Presenters.Products;

namespace Fenrovo.Taltedex.Products
{
    public class ProductHistoryFragment : ListFragment<ProductHistoryPresenter>, IProductHistoryView
    {
        #region Base members

        protected override void InitializeFromArguments(Bundle args)
        {
            CustomerID = args.GetInt("CustomerID");
            ProductID = args.GetInt("ProductID");
        }

        /// <summary>
        /// There is a single row type: each item is shown with the history row layout and bound by
        /// ProductHistoryRowItemHolder.
        /// </summary>
        protected override IList<TabularDataRowInfo> ProvideListRowsInfo()
        {
            return new[]
            {
               new TabularDataRowInfo(Resource.Layout.ProductHistoryRowItemView, typeof(ProductHistoryRowItemHolder), itemView => new ProductHistoryRowItemHolder(itemView))
            };
        }

        #endregion

        #region IProductHistoryView members

        public int CustomerID { get; set; }

        public int ProductID { get; set; }

        #endregion
    }

    [Serializable]
    public class ProductHistoryViewProxy : ListViewProxy, IProductHistoryView
    {
        #region Properties

        public int CustomerID { get; set; }

        public int ProductID { get; set; }

        #endregion

        #region Contructors

        public ProductHistoryViewProxy() : base(typeof(ProductHistoryActivity))
        {
        }

        #endregion
    }
}
