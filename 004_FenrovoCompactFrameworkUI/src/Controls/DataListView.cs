using System;
using System.Collections;
using System.Collections.Generic;

using Android.Content;
using Android.Runtime;
using Android.Util;

using Fenrovo.CompactFramework.ComponentModel;

namespace Fenrovo.CompactFramework.UI.Controls
{
    /// <summary>
    /// The list control of the list screens: a TabularDataControl over a list, or over a presenter
    /// that hands its rows out one at a time (IDelayedEnumerator).
    /// </summary>
    public class DataListView : TabularDataControl
    {
        protected DataListView(IntPtr javaReference, JniHandleOwnership transfer)
            : base(javaReference, transfer)
        {
        }

        public DataListView(Context context)
            : this(context, null)
        {
        }

        public DataListView(Context context, IAttributeSet attrs)
            : this(context, attrs, 0)
        {
        }

        public DataListView(Context context, IAttributeSet attrs, int defStyle)
            : base(context, attrs, defStyle)
        {
        }

        protected override int LayoutId => Resource.Layout.DataListView;

        protected override int DefaultHeaderLayoutId => Resource.Layout.DataListViewHeader;

        protected override int DefaultFooterLayoutId => Resource.Layout.DataListViewFooter;

        /// <summary>
        /// Rows shown as separate cards: no dividers, the list padded by the default padding.
        /// </summary>
        public void ConfigureCardsStyle()
        {
            HasDividers = false;
            SetListDefaultPadding();
        }

        /// <summary>
        /// Rows shown as a plain list: dividers between rows, no padding around the list.
        /// </summary>
        public void ConfigureListStyle()
        {
            HasDividers = true;
            SetListPadding(0);
        }

        protected override TabularDataControlAdapter CreateDataAdapter(object dataSource, ITabularDataControlConfigurator configurator)
        {
            if (dataSource is IDelayedEnumerator enumerator)
                return new DataListViewAdapter(configurator, enumerator);
            if (dataSource is IList list)
                return new DataListViewAdapter(configurator, list);
            return null;
        }
    }

    /// <summary>
    /// The configurator a DataListView is given when a screen supplies none of its own: every row
    /// is the item's text (DataListTextRow).
    /// </summary>
    public class DataListViewDefaultConfigurator : TabularDataControlConfigurator
    {
        protected override IList<TabularDataRowInfo> ProvideListRowsInfo()
        {
            return new[]
            {
                new TabularDataRowInfo(
                    Resource.Layout.DataListTextRow,
                    typeof(DataListRowTextHolder),
                    itemView => new DataListRowTextHolder(itemView))
            };
        }
    }

    /// <summary>
    /// The adapter of a DataListView: all the row handling is the TabularDataControlAdapter's.
    /// </summary>
    public class DataListViewAdapter : TabularDataControlAdapter
    {
        protected DataListViewAdapter(IntPtr javaReference, JniHandleOwnership transfer)
            : base(javaReference, transfer)
        {
        }

        public DataListViewAdapter(ITabularDataControlConfigurator configurator, IList items)
            : base(configurator, items)
        {
        }

        public DataListViewAdapter(ITabularDataControlConfigurator configurator, IDelayedEnumerator enumerator)
            : base(configurator, enumerator)
        {
        }
    }
}
