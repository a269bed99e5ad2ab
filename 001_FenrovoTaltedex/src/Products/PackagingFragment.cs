/*
 * Shows the packagings of one customer as a list. PackagingsViewProxy carries the CustomerID and
 * names PackagingsActivity. That activity copies the ID into the fragment's argument Bundle, and
 * PackagingFragment reads it back in InitializeFromArguments and exposes it through
 * IPackagingsView. Each row uses the packaging row layout bound by a PackagingRowItemHolder.
 */
using System;
using System.Collections.Generic;
using Android.OS;
using Android.Views;
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.CompactFramework.UI;
using Fenrovo.CompactFramework.UI.Controls;
using Fenrovo.Taltedex.Presenters.Products;

namespace Fenrovo.Taltedex.Products
{
    public class PackagingFragment : ListFragment<PackagingsPresenter>, IPackagingsView
    {
        #region Base members

        /// <summary>
        /// Reads the key that PackagingsActivity.CreateFragmentArguments writes; Bundle.GetInt
        /// yields 0 when the key is absent.
        /// </summary>
        protected override void InitializeFromArguments(Bundle args)
        {
            CustomerID = args.GetInt("CustomerID");
        }

        protected override IList<TabularDataRowInfo> ProvideListRowsInfo()
        {
            return new[]
            {
                new TabularDataRowInfo(Resource.Layout.PackagingRowItemView, typeof(PackagingRowItemHolder), itemView => new PackagingRowItemHolder(itemView))
            };
        }

        protected override void OnConfigureView()
        {
            base.OnConfigureView();
        }

        #endregion

        #region IPackagingView members

        public int CustomerID { get; set; }

        #endregion
    }

    [Serializable]
    public class PackagingsViewProxy : ListViewProxy, IPackagingsView
    {
        #region Properties

        public int CustomerID { get; set; }

        #endregion

        #region Contructors

        public PackagingsViewProxy() : base(typeof(PackagingsActivity))
        {
        }

        #endregion
    }
}
