/*
 * These are the item-related IDetailView members of DetailViewProxy. Every method that builds,
 * changes or queries form items throws NotSupportedException. Only SetErrors and RebindItem accept
 * a call, and they do nothing. All of them are explicit interface implementations, so they are
 * reached only through an IDetailView reference. A caller that may hold the proxy must avoid the
 * throwing members or catch the exception.
 */
using System;
using System.Collections.Generic;
using Fenrovo.CompactFramework.Presentation;

namespace Fenrovo.CompactFramework.UI
{
    public partial class DetailViewProxy
    {
        #region IDetailView items

        /// <summary>
        /// The proxy holds no items: building or querying the form needs the real screen, as the
        /// other proxies' item and filter members do.
        /// </summary>
        void IDetailView.ClearItems() => throw new NotSupportedException();

        /// <summary>
        /// Each Add…Item member throws before looking at its descriptor, so a null descriptor gives
        /// the same NotSupportedException.
        /// </summary>
        void IDetailView.AddLabelItem(DetailItemDescriptor descriptor) => throw new NotSupportedException();

        void IDetailView.AddSeparatorItem(DetailSeparatorItemDescriptor descriptor) => throw new NotSupportedException();

        void IDetailView.AddTextItem(DetailTextItemDescriptor descriptor) => throw new NotSupportedException();

        void IDetailView.AddNumericItem(DetailNumericItemDescriptor descriptor) => throw new NotSupportedException();

        void IDetailView.AddCheckBoxItem(DetailCheckBoxItemDescriptor descriptor) => throw new NotSupportedException();

        void IDetailView.AddComboBoxItem(DetailComboBoxItemDescriptor descriptor) => throw new NotSupportedException();

        void IDetailView.AddDateTimeItem(DetailDateTimeItemDescriptor descriptor) => throw new NotSupportedException();

        void IDetailView.AddPeriodItem(DetailPeriodItemDescriptor descriptor) => throw new NotSupportedException();

        void IDetailView.AddButtonItem(DetailButtonItemDescriptor descriptor) => throw new NotSupportedException();

        void IDetailView.AddUpDownItem(DetailUpDownItemDescriptor descriptor) => throw new NotSupportedException();

        void IDetailView.AddLinkItem(DetailLinkItemDescriptor descriptor) => throw new NotSupportedException();

        void IDetailView.AddMapItem(DetailMapItemDescriptor descriptor) => throw new NotSupportedException();

        void IDetailView.AddHtmlItem(DetailItemDescriptor descriptor) => throw new NotSupportedException();

        void IDetailView.AddPageBreakItem(DetailItemDescriptor descriptor) => throw new NotSupportedException();

        /// <summary>
        /// The generic overload throws for any descriptor type T.
        /// </summary>
        void IDetailView.AddCustomItem<T>(T descriptor) => throw new NotSupportedException();

        void IDetailView.SetItemImage(string key, string imageName) => throw new NotSupportedException();

        void IDetailView.SetItemEnabled(string key, bool enabled) => throw new NotSupportedException();

        void IDetailView.SetItemVisible(string key, bool visible) => throw new NotSupportedException();

        /// <summary>
        /// The queries throw as well rather than answering false, so IsItemVisible, SelectItem and
        /// HasItem cannot be used to probe whether an item exists.
        /// </summary>
        bool IDetailView.IsItemVisible(string key) => throw new NotSupportedException();

        bool IDetailView.SelectItem(string key) => throw new NotSupportedException();

        bool IDetailView.HasItem(string key) => throw new NotSupportedException();

        T IDetailView.GetItemProperties<T>(string key) => throw new NotSupportedException();

        /// <summary>
        /// UpdateItemProperties throws whatever the descriptor holds.
        /// </summary>
        void IDetailView.UpdateItemProperties(DetailItemDescriptor descriptor) => throw new NotSupportedException();

        /// <summary>
        /// Item errors and rebinding have no effect while no real screen exists.
        /// </summary>
        void IDetailView.SetErrors(IDictionary<string, string> errors, bool clearExisting)
        {
        }

        /// <summary>
        /// The key is never read, so any key, including null, is accepted.
        /// </summary>
        void IDetailView.RebindItem(string key)
        {
        }

        #endregion
    }
}
