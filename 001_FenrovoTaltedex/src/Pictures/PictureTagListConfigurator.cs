/*
 * Configures a picture-tag list with one row type, picking one of two row layouts from the
 * allowUpdate flag given at construction. Both layouts use PictureTagRowItemHolder.
 */
using System.Collections.Generic;
using Android.Content;
using Fenrovo.CompactFramework.UI.Controls;

namespace Fenrovo.Taltedex.Pictures
{
    class PictureTagListConfigurator : TabularDataControlConfigurator
    {
        private readonly int _rowLayoutId;

        public PictureTagListConfigurator(bool allowUpdate)
        {
            // True picks PictureTagRowItem and false picks PictureTagRowItemV. The choice is fixed
            // for the life of the configurator.
            _rowLayoutId = allowUpdate ? Resource.Layout.PictureTagRowItem : Resource.Layout.PictureTagRowItemV;
        }

        protected override IList<TabularDataRowInfo> ProvideListRowsInfo()
        {
            return new[]
                   {
                       new TabularDataRowInfo(_rowLayoutId, typeof(PictureTagRowItemHolder), itemView => new PictureTagRowItemHolder(itemView)),
                   };
        }
    }
}
