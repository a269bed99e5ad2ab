/*
 * Shows employees as a multi-select list bound to ChooseEmployeesPresenter. The list widget is
 * configured after the base setup, and one row layout is declared whose holders receive the
 * presenter.
 */
using System.Collections.Generic;
using Android.OS;
using Android.Views;
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.CompactFramework.UI;
using Fenrovo.CompactFramework.UI.Controls;
using Fenrovo.Taltedex.Common;
using Fenrovo.Taltedex.Presenters.Supervisors;
using Resources = Fenrovo.Taltedex.Properties.Resources;

namespace Fenrovo.Taltedex.Supervisors
{
    public class ChooseEmployeesFragment : ListFragment<ChooseEmployeesPresenter>, IChooseEmployeesView
    {
        protected override void InitializeFromArguments(Bundle args)
        {
        }

        protected override void InitializeWidgets(View view)
        {
            base.InitializeWidgets(view);
            // Extended selection lets several employee rows be chosen at once.
            SelectionMode = SelectionMode.Extended;
            ListView.FooterVisible = true;
            ListView.HasDividers = false;
            ListView.HeaderVisible = false;
            // Turns off selecting a row by tapping it.
            ListView.AllowRowClickSelection = false;
        }

        protected override IList<TabularDataRowInfo> ProvideListRowsInfo()
        {
            // There is a single row type: each row is inflated from ListRowItem and wrapped in an
            // EmployeeRowItemHolder that keeps a reference to the presenter.
            return new TabularDataRowInfo[] { 
                new TabularDataRowInfo(Resource.Layout.ListRowItem, typeof(EmployeeRowItemHolder), (itemView) => new EmployeeRowItemHolder(itemView, Presenter))
            };
        }
    }
}
