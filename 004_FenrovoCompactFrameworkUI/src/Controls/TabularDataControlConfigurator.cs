/*
 * Supplies the adapter with row layout descriptions and per-row choices. Subclasses must provide
 * the row infos; the virtual defaults give one row type, no expansion, no actions and no holder
 * unless the row info has a creator. Both info collections are built on first read and kept until
 * Reset.
 */
using System.Collections.Generic;
using AView = Android.Views.View;

namespace Fenrovo.CompactFramework.UI.Controls
{
    public abstract class TabularDataControlConfigurator : ITabularDataControlConfigurator
    {
        private IList<TabularDataRowInfo> _rowsInfo;
        private IDictionary<string, TabularDataRowInfo> _expandedRowsInfo;

        protected TabularDataControlConfigurator()
        { }

        /// <summary>
        /// Built by the provider on first read and cached, so later changes in the provider take
        /// effect only after Reset.
        /// </summary>
        public IList<TabularDataRowInfo> RowsInfo => _rowsInfo ?? (_rowsInfo = ProvideListRowsInfo());

        public IDictionary<string, TabularDataRowInfo> ExpandedRowsInfo => _expandedRowsInfo ?? (_expandedRowsInfo = ProvideListExpandedRowsInfo());

        protected abstract IList<TabularDataRowInfo> ProvideListRowsInfo();

        protected virtual IDictionary<string, TabularDataRowInfo> ProvideListExpandedRowsInfo()
        {
            return null;
        }

        /// <summary>
        /// Must return an index into RowsInfo; the adapter uses it as the view type.
        /// </summary>
        public virtual int GetRowInfoIndex(int rowIndex)
        {
            return TabularDataControlAdapter.DefaultViewType;
        }
        /// <summary>
        /// Null or empty means the row does not expand; the order of the keys is the order of the
        /// detail rows.
        /// </summary>
        public virtual IList<string> GetExpandedRowsKeys(int rowIndex)
        {
            return null;
        }

        public virtual IList<TabularDataRowAction> GetRowActions(TabularDataRowInfo rowInfo)
        {
            return null;
        }

        /// <summary>
        /// Returns null without a creator, which makes the adapter throw when building the holder.
        /// </summary>
        public virtual TabularDataRowViewHolder CreateRowViewHolder(TabularDataRowInfo rowInfo, AView rowView)
        {
            // Use rowInfo delegate if available
            if (rowInfo.ViewHolderCreator != null)
                return rowInfo.ViewHolderCreator(rowView);

            return null;
        }

        /// <summary>
        /// Writable collections are emptied in place before being dropped, so the next read calls
        /// the providers again.
        /// </summary>
        public void Reset()
        {
            if (_rowsInfo != null)
            {
                if (!_rowsInfo.IsReadOnly)
                    _rowsInfo.Clear();

                _rowsInfo = null;
            }

            if (_expandedRowsInfo != null)
            {
                if (!_expandedRowsInfo.IsReadOnly)
                    _expandedRowsInfo.Clear();

                _expandedRowsInfo = null;
            }
        }

        public Presentation.SelectionMode SelectionMode { get; set; }

        public virtual string SearchText => null;
    }
}
