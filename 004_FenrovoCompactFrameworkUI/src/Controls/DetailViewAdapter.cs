/*
 * Feeds a list of DetailItem objects to a RecyclerView. It uses one view type per position, so
 * each item gets its own holder, and it reuses a view the item already holds instead of inflating
 * a new one. A holder's view is resumed and its item bound only the first time the holder is
 * bound. GetItemViewOffset and ComputeItemsTotalHeight group measured item heights into rows of
 * columnsCount columns, with a row as tall as its tallest item, to find an item's vertical offset
 * or the height of all items.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Runtime;
using Android.Views;
using Android.Support.V7.Widget;

namespace Fenrovo.CompactFramework.UI.Controls
{
    public class DetailViewAdapter : RecyclerView.Adapter
    {
        protected DetailViewAdapter(IntPtr javaReference, JniHandleOwnership transfer) 
            : base(javaReference, transfer)
        {
        }

        private readonly IList<DetailItem> _items;

        public DetailViewAdapter(IList<DetailItem> items)
        {
            _items = items;
        }

        public override int ItemCount => _items.Count;

        public override int GetItemViewType(int position)
        {
            // Each position is its own view type, so OnCreateViewHolder can use viewType as an
            // index into _items. RecyclerView only reuses holders within the same view type, so
            // one item's holder is not handed to another position.
            return position;
        }

        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            var detailItem = _items[viewType];
            var itemView = detailItem.ItemView;
            // An item that already holds a view is wrapped again as it is, without being inflated
            // or initialized a second time.
            if (itemView == null)
            {
                itemView =
                    LayoutInflater.From(parent.Context)
                                  .Inflate(detailItem.ItemLayoutId, parent, false) as DetailItemView;
                // If the layout root is not a DetailItemView, the as cast gives null and none of
                // the setup below runs.
                if (itemView != null)
                {
                    itemView.Initialize(false);
                    (itemView as IActivityLifecycleAwareView)?.OnCreate(null);
                    detailItem.ItemView = itemView;
                    // A fixed preferred height replaces the inflated layout params with full width
                    // and that height. With WrapContent, the params from inflation are kept.
                    var height = itemView.PreferredHeight;
                    if (height != ViewGroup.LayoutParams.WrapContent)
                    {
                        itemView.LayoutParameters = new ViewGroup.LayoutParams(
                            ViewGroup.LayoutParams.MatchParent, height);
                    }
                }
            }

            return new DetailItemViewHolder(itemView);
        }

        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            var viewHolder = (DetailItemViewHolder) holder;
            // Binding happens once per holder, so later binds of the same position skip both
            // OnResume and BindData.
            if (!viewHolder.IsBinded)
            {
                (viewHolder.ItemView as IActivityLifecycleAwareView)?.OnResume();

                _items[position]?.BindData();
                viewHolder.IsBinded = true;
            }
        }

        public int GetItemViewOffset(DetailItem detailItem, byte columnsCount)
        {
            // With one column, the offset is the sum of the measured heights of all items before
            // detailItem, and an item without a view counts as 0. If detailItem is not in the
            // list, every item is summed.
            if (columnsCount == 1)
            {
                return _items.TakeWhile(item => !item.Equals(detailItem))
                             .Sum(item => item.ItemView?.MeasuredHeight ?? 0);
            }

            var offset = 0;
            var columnIndex = 0;
            var lineSize = 0;

            foreach (var item in _items)
            {
                // The loop stops at detailItem, so items in its own unfinished row are not added
                // and the result is the top of that row.
                if (item.Equals(detailItem)) break;

                var position = item.ItemView?.MeasuredHeight ?? 0;
                lineSize = Math.Max(lineSize, position);
                // A ColumnSpan of 0 fills a whole row. For example, with 2 columns and heights 40
                // (span 1), 60 (span 1), 30 (span 0): columnIndex reaches 2 after the second item
                // and the offset becomes 60, then the third item adds 30, so a fourth item sits at
                // 90.
                columnIndex += item.ColumnSpan == 0 ? columnsCount : item.ColumnSpan;
                if (columnIndex >= columnsCount)
                {
                    offset += lineSize;
                    columnIndex = 0;
                    lineSize = 0;
                }
            }

            return offset;
        }

        /// <summary>
        /// Same row grouping as GetItemViewOffset, but over all items; a trailing row that is not
        /// full is included in the total.
        /// </summary>
        public int ComputeItemsTotalHeight(byte columnsCount)
        {
            // With one column or at most one item, every row holds a single item, so the plain sum
            // of heights is the total.
            if (columnsCount == 1 || _items.Count <= 1)
            {
                return _items.Sum(item => item.ItemView?.MeasuredHeight ?? 0);
            }

            var totalHeight = 0;
            var columnIndex = 0;
            var lineSize = 0;

            foreach (var item in _items)
            {
                var position = item.ItemView?.MeasuredHeight ?? 0;
                lineSize = Math.Max(lineSize, position);
                columnIndex += item.ColumnSpan == 0 ? columnsCount : item.ColumnSpan;
                if (columnIndex >= columnsCount)
                {
                    totalHeight += lineSize;
                    columnIndex = 0;
                    lineSize = 0;
                }
            }

            // This adds the tallest item of a last row whose spans did not reach columnsCount.
            // After a completed row lineSize is 0, so nothing is counted twice.
            totalHeight += lineSize;
            return totalHeight;
        }

        public int GetItemPosition(DetailItem item)
        {
            // Gives -1 when the item is not in the list.
            return _items.IndexOf(item);
        }

        public DetailItem GetItem(int position)
        {
            return _items[position];
        }

    }
}
