/*
 * Tells the GridLayoutManager how many columns each position spans. It uses the item's ColumnSpan
 * when that lies between 1 and the DetailView's ColumnsCount. It uses the whole row when the span
 * is 0 or too large, or when no adapter or item is available.
 */
using Android.Support.V7.Widget;

namespace Fenrovo.CompactFramework.UI.Controls
{
    internal class DetailViewSpanLookup : GridLayoutManager.SpanSizeLookup
    {
        private readonly DetailView _detailView;

        public DetailViewSpanLookup(DetailView detailView)
        {
            _detailView = detailView;
        }

        public override int GetSpanSize(int position)
        {
            var item = _detailView.GetAdapter()?.GetItem(position);
            return item == null
                ? _detailView.ColumnsCount
                : item.ColumnSpan > 0 && item.ColumnSpan <= _detailView.ColumnsCount
                    ? item.ColumnSpan
                    : _detailView.ColumnsCount;
        }
    }
}
