/*
 * List fragment for employee product stock that declares a single row type, mapping one row layout
 * to EmployeeProductStockRowItemHolder. Each holder is built with the fragment's presenter. Widget
 * setup and teardown only defer to the base list fragment.
 */
using System.Collections.Generic;
using Android.OS;
using Android.Support.V7.Widget;
using Android.Views;
using Fenrovo.CompactFramework.UI;
using Fenrovo.CompactFramework.UI.Controls;
using Fenrovo.Taltedex.Presenters.Stocks;


namespace Fenrovo.Taltedex.Stocks
{
   public class StocksFragment : ListFragment<StocksPresenter>, IStocksView
   {
      protected override void InitializeFromArguments(Bundle args) {}

      protected override void InitializeWidgets(View view)
      {
         base.InitializeWidgets(view);
      }

      public override void OnDestroyView()
      {
         base.OnDestroyView();
      }

      #region Implementation of IListBasedView

      protected override IList<TabularDataRowInfo> ProvideListRowsInfo()
      {
         return new[]
         {
            new TabularDataRowInfo(Resource.Layout.EmployeeProductStockRowItemHolderLayout, typeof(EmployeeProductStockRowItemHolder))
         };
      }

      public override TabularDataRowViewHolder CreateRowViewHolder(TabularDataRowInfo rowInfo, View rowView)
      {
         // rowInfo is not checked because ProvideListRowsInfo declares only this one row type.
         return new EmployeeProductStockRowItemHolder(rowView, this.Presenter);
      }

      #endregion
   }
}
