/*
 * Carries Operation and MaxAllowedItems for the mark-out discounts screen, and the base
 * constructor ties the proxy to MarkOutDiscountsActivity. SetDataBinding throws
 * NotSupportedException, because only the fragment has list views to bind.
 */
using Newtonsoft.Json;
using Fenrovo.CompactFramework.Serialization;
using Fenrovo.CompactFramework.UI;
using Fenrovo.Taltedex.Presenters.Prices;
using System;
using System.ComponentModel;
using Fenrovo.Taltedex.Business.Model;

namespace Fenrovo.Taltedex.Prices
{
    public class MarkOutDiscountsViewProxy : PresentationViewProxy, IMarkOutDiscountsView
    {
        /// <summary>
        /// These strings match the literals MarkOutDiscountsFragment.InitializeFromArguments reads;
        /// renaming one side loses the value.
        /// </summary>
        internal const string OperationKey = "Operation";
        internal const string MaxAllowedItemsKey = "MaxAllowedItems";

        public MarkOutDiscountsViewProxy()
            : base(typeof(MarkOutDiscountsActivity))
        {
        }
        public Operation Operation { get; set; }
        public int MaxAllowedItems { get; set; }
        void IMarkOutDiscountsView.SetDataBinding(IBindingListView entities, IBindingListView discountProducts)
        {
            throw new NotSupportedException();
        }
    }
}
