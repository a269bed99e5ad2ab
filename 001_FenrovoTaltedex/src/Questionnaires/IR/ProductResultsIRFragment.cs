/*
 * List fragment for product recognition results. It takes the questionnaire ids from its arguments
 * and supplies one row type whose holders receive this fragment's presenter.
 */
using System.Collections.Generic;
using Android.OS;
using Android.Views;
using Android.Widget;
using Fenrovo.CompactFramework.UI;
using Fenrovo.CompactFramework.UI.Controls;
using Fenrovo.Taltedex.Presenters.Questionnaires.IR;

namespace Fenrovo.Taltedex.Questionnaires.IR
{
    public class ProductResultsIRFragment : TabListFragment<ProductResultsIRPresenter>, IProductResultsIRView
    {
        public int[] IRQuestionnaires { get; set; }

        protected override void InitializeFromArguments(Bundle args)
        {
            // Null when the arguments lack the key, because Bundle.GetIntArray returns null for a
            // missing mapping.
            this.IRQuestionnaires = args.GetIntArray("IRQuestionnaires");
        }
        protected override void InitializeWidgets(View view)
		{
			base.InitializeWidgets(view);
		}

        protected override IList<TabularDataRowInfo> ProvideListRowsInfo()
        {
            // Only one row layout is registered, so every list row is built by
            // ProductResultIRRowItemHolder.
            TabularDataRowInfo[] result = new TabularDataRowInfo[]
            {
                new TabularDataRowInfo(Resource.Layout.productResultIRRowItem, typeof(ProductResultIRRowItemHolder), (itemView) => new ProductResultIRRowItemHolder(itemView, this.Presenter))
            };

            return result;
        }
    }
}
