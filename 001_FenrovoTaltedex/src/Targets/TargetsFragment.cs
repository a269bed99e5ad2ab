/*
 * Shows targets as a tabbed list without dividers, each row built as a TargetInfoRowItemHolder
 * bound to the presenter. It reads the optional customer id from its launch arguments.
 */
using System.Collections.Generic;
using Android.OS;
using Android.Support.V4.App;
using Android.Views;
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.CompactFramework.UI;
using Fenrovo.CompactFramework.UI.Controls;
using Fenrovo.Taltedex.Business.Model;
using Fenrovo.Taltedex.Presenters.Targets;

namespace Fenrovo.Taltedex.Targets
{
    public class TargetsFragment : TabListFragment<TargetsPresenter>, ITargetsView
    {
        public int? CustomerID { get; set; }

        protected override void OnConfigureView()
        {
            base.OnConfigureView();
        }

        protected override void InitializeWidgets(View view)
        {
            base.InitializeWidgets(view);
            ListView.HasDividers = false;
            // Rows draw their background from the selector set on the list.
            ListView.SetListBackground(Resource.Drawable.rowitem_bg_selector);
        }

        protected override void InitializeFromArguments(Bundle args)
        {
            // ContainsKey keeps an absent id as null instead of the 0 that GetInt returns for a
            // missing key.
            CustomerID = args.ContainsKey("CustomerID") ? args.GetInt("CustomerID") : (int?)null;
        }
        //
        protected override IList<TabularDataRowInfo> ProvideListRowsInfo()
        {
            return new[]
            {
                new TabularDataRowInfo(Resource.Layout.TargetInfoRowItem, typeof(TargetInfoRowItemHolder), itemView => new TargetInfoRowItemHolder(itemView, Presenter))
            };
        }
        //
    }
}
