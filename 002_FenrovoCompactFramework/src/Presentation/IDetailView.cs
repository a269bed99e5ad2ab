/*
 * A form-style view built from item descriptors. There is one Add method for each item kind, each
 * taking its own descriptor type. AddCustomItem is generic and accepts any DetailItemDescriptor
 * subclass. Once added, items are addressed by string key: to set errors, images, enabled and
 * visible state, to select, rebind or query them, and to read or update their descriptor.
 * DataSource holds the bound object, and AllowUpdate holds whether it may be edited.
 */
using System.Collections.Generic;

namespace Fenrovo.CompactFramework.Presentation {
    public interface IDetailView : IPresentationView {

        object DataSource { get; set; }
        bool AllowUpdate { get; set; }

        string Caption { get; set; }

        /// <summary>
        /// BeginUpdateLayout and EndUpdateLayout enclose a batch of Add calls. clearItems and
        /// rebind both default to false, so calling the pair with no arguments neither clears the
        /// existing items nor rebinds.
        /// </summary>
        void BeginUpdateLayout(bool clearItems = false);
        void EndUpdateLayout(bool rebind = false);

        void ClearItems();

        /// <summary>
        /// Label, HTML and page-break items take the base DetailItemDescriptor type rather than a
        /// subclass of their own.
        /// </summary>
        void AddLabelItem(DetailItemDescriptor descriptor);
        void AddSeparatorItem(DetailSeparatorItemDescriptor descriptor);
        void AddTextItem(DetailTextItemDescriptor descriptor);
        void AddNumericItem(DetailNumericItemDescriptor descriptor);
        void AddCheckBoxItem(DetailCheckBoxItemDescriptor descriptor);
        void AddComboBoxItem(DetailComboBoxItemDescriptor descriptor);
        void AddDateTimeItem(DetailDateTimeItemDescriptor descriptor);
        void AddPeriodItem(DetailPeriodItemDescriptor descriptor);
        void AddButtonItem(DetailButtonItemDescriptor descriptor);
        void AddUpDownItem(DetailUpDownItemDescriptor descriptor);
        void AddLinkItem(DetailLinkItemDescriptor descriptor);
        void AddMapItem(DetailMapItemDescriptor descriptor);
        void AddHtmlItem(DetailItemDescriptor descriptor);
        void AddPageBreakItem(DetailItemDescriptor descriptor);
        void AddCustomItem<T>(T descriptor) where T : DetailItemDescriptor;

        /// <summary>
        /// clearExisting is true when it is left out.
        /// </summary>
        void SetErrors(IDictionary<string, string> errors, bool clearExisting = true);
        void SetItemError(string key, string errorMessage);
        void SetItemImage(string key, string imageName);
        void SetItemEnabled(string key, bool enabled);
        void SetItemVisible(string key, bool visible);

        bool IsItemVisible(string key);
        bool SelectItem(string key);

        void RebindItem(string key);

        bool HasItem(string key);
        /// <summary>
        /// T must be DetailItemDescriptor or a subclass of it. GetItemProperties returns the
        /// descriptor typed as T, and UpdateItemProperties takes a descriptor back.
        /// </summary>
        T GetItemProperties<T>(string key) where T : DetailItemDescriptor;
        void UpdateItemProperties(DetailItemDescriptor descriptor);

    }
}
