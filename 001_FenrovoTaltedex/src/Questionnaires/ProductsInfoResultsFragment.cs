/*
 * A list screen of product-info questionnaire results. It declares one row layout and builds every
 * row as a ProductInfoResultRowItemHolder bound to the presenter.
 */
using System.Collections.Generic;
using Android.Views;
using Fenrovo.Taltedex.Documents;
using Fenrovo.CompactFramework.UI;
using Fenrovo.CompactFramework.UI.Controls;
using Fenrovo.Taltedex.Presenters.Questionnaires;

namespace Fenrovo.Taltedex.Questionnaires
{
    public class ProductsInfoResultsFragment : DocumentsFragment<ProductsInfoResultsPresenter>, IProductsInfoResultView
    {
        protected override void InitializeWidgets(View view)
        {
            base.InitializeWidgets(view);
        }

        protected override IList<TabularDataRowInfo> ProvideListRowsInfo()
        {
            // Unlike ProductsCollectQRFragment, the row info is declared without a factory, so
            // holders come from CreateRowViewHolder instead.
            return new TabularDataRowInfo[]
            {
                new TabularDataRowInfo(Resource.Layout.view_tabular_product_info_result_row, typeof(ProductInfoResultRowItemHolder))
            };
        }

        public override TabularDataRowViewHolder CreateRowViewHolder(TabularDataRowInfo rowInfo, View rowView)
        {
            // Returns the same holder type for every row info, since only one layout is declared.
            return new ProductInfoResultRowItemHolder(rowView, Presenter);
        }
    }
}
