/*
 * Shows the cash-register rows as a list with no selection, a visible right-aligned footer and
 * dividers between rows. Each row holder it builds shares the fragment's presenter and keyboard
 * handler.
 */
using System.Collections.Generic;
using Android.OS;
using Android.Views;
using Android.Widget;
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.CompactFramework.UI;
using Fenrovo.CompactFramework.UI.Controls;
using Fenrovo.CompactFramework.Utils;
using Fenrovo.Taltedex.Common;
using Fenrovo.Taltedex.Presenters.Receipts;

namespace Fenrovo.Taltedex.Receipts
{
    public class CashRegisterFragment : ListFragment<CashRegisterPresenter>, ICashRegisterView
    {
        public CashRegisterFragment()
        {
        }
        /// <summary>
        /// There is nothing to read here, because CashRegisterActivity only ever supplies an empty
        /// bundle.
        /// </summary>
        protected override void InitializeFromArguments(Bundle args)
        {

        }

        protected override void InitializeWidgets(View view)
        {
            base.InitializeWidgets(view);

            SelectionMode = SelectionMode.None;
            // The footer is treated as a TextView two lines below so that its text can be
            // right-aligned.
            ListView.FooterVisible = true;
            ListView.HasDividers = true;
            ListView.HeaderVisible = false;
            ((View)ListView).FocusableInTouchMode = true;
            (ListView.Footer as TextView).Gravity = GravityFlags.Right;
        }

        protected override IList<TabularDataRowInfo> ProvideListRowsInfo()
        {
            return new[]
            {
                new TabularDataRowInfo(Resource.Layout.CashRegisterRowItemView, typeof(CashRegisterRowItemHolder),
                    itemView => new CashRegisterRowItemHolder(itemView, Presenter) { KeyboardHandler = KeyboardHandler })
            };
        }
    }
}
