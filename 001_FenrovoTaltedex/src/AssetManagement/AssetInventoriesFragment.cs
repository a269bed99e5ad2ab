/*
 * Shows asset inventories as a documents list with a single row layout, and gives each row a
 * holder that is bound to the fragment's presenter.
 */
using System.Collections.Generic;
using Fenrovo.CompactFramework.UI;
using Fenrovo.CompactFramework.UI.Controls;
using Fenrovo.Taltedex.Documents;
using Fenrovo.Taltedex.Presenters.AssetManagement;

namespace Fenrovo.Taltedex.AssetManagement
{
    public class AssetInventoriesFragment : DocumentsFragment<AssetInventoriesPresenter>, IAssetInventoriesView
    {
        public AssetInventoriesFragment()
        {
            // Set in the constructor, before any row exists, so that clicking a row does not show
            // its document.
            ShowDocumentOnRowClick = false;
        }

        #region ListFragment

        protected override IList<TabularDataRowInfo> ProvideListRowsInfo()
        {
            return new TabularDataRowInfo[]
            {
                new TabularDataRowInfo(Resource.Layout.asset_inventory_list_row,
                    typeof(AssetInventoryRowItemHolder))
            };
        }

        /// <summary>
        /// Only one row kind is declared above, so rowInfo is not checked and every row gets this
        /// holder.
        /// </summary>
        public override TabularDataRowViewHolder CreateRowViewHolder(TabularDataRowInfo rowInfo, Android.Views.View rowView)
        {
            return new AssetInventoryRowItemHolder(rowView, Presenter);
        }

        #endregion
    }
}
