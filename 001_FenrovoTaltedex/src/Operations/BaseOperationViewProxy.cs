/*
 * Carries an operation view's state when there is no live UI: it keeps the selected customer and a
 * details-loading flag, and writes and reads them as JSON alongside whatever the TabViewProxy base
 * serializes. Every explicit IBaseOperationView member covering header tabs, header items, the
 * header list, the search bar and the details list throws NotSupportedException. SearchBarText is
 * the one explicit member that answers, returning null. Callers can therefore use the proxy only
 * to hold and serialize state. The JSON hooks share SelectedCustomerKey, so a written proxy reads
 * back into the same property.
 */
#region Using directives

using System;
using Newtonsoft.Json;
using Fenrovo.Taltedex.Business.Services;
using Fenrovo.Taltedex.Presenters.Customers;
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.CompactFramework.Serialization;
using Fenrovo.CompactFramework.UI;
using Fenrovo.Taltedex.Presenters.Operations;

#endregion

namespace Fenrovo.Taltedex.Operations
{
    /// <summary>
    /// Implements IBaseOperationView explicitly, so the throwing members can be reached only
    /// through the interface and not through a reference typed as this class.
    /// </summary>
    class BaseOperationViewProxy : TabViewProxy, IBaseOperationView
    {
        #region Construction

        /// <summary>
        /// The view type goes straight to the TabViewProxy base. SelectedCustomer starts null and
        /// DelayLoadDetails starts false until they are set or read back from JSON.
        /// </summary>
        public BaseOperationViewProxy(Type viewType) : base(viewType) { }

        #endregion

        #region Properties

        /// <summary>
        /// The only state this class adds to the JSON: OnWriteJson writes it and OnReadJson
        /// restores it under SelectedCustomerKey.
        /// </summary>
        public CustomerRowItem SelectedCustomer { get; set; }

        #endregion

        #region IBaseOperationView view members

        /// <summary>
        /// Like every other explicit member in this region except SearchBarText, it throws whatever
        /// the argument. Presenter code that builds layout therefore fails if it is given this
        /// proxy in place of a real view.
        /// </summary>
        void IBaseOperationView.AddHeaderTab(string title)
        {
            throw new NotSupportedException();
        }

        void IBaseOperationView.AddDetailsTab(string title)
        {
            throw new NotSupportedException();
        }

        bool IBaseOperationView.HasDetailsTab
        {
            get { throw new NotSupportedException(); }
        }

        void IBaseOperationView.BeginUpdateHeaderLayout(bool clearItems)
        {
            throw new NotSupportedException();
        }

        void IBaseOperationView.EndUpdateHeaderLayout(bool rebind)
        {
            throw new NotSupportedException();
        }

        void IBaseOperationView.SetHeaderDataSource(object dataSource)
        {
            throw new NotSupportedException();
        }

        void IBaseOperationView.AddHeaderLabelItem(DetailItemDescriptor descriptor)
        {
            throw new NotSupportedException();
        }

        void IBaseOperationView.AddHeaderSeparatorItem(DetailSeparatorItemDescriptor descriptor)
        {
            throw new NotSupportedException();
        }

        void IBaseOperationView.AddHeaderTextItem(DetailTextItemDescriptor descriptor)
        {
            throw new NotSupportedException();
        }

        void IBaseOperationView.AddHeaderNumericItem(DetailNumericItemDescriptor descriptor, string afterItemKey)
        {
            throw new NotSupportedException();
        }

        void IBaseOperationView.AddHeaderCheckBoxItem(DetailCheckBoxItemDescriptor descriptor)
        {
            throw new NotSupportedException();
        }

        void IBaseOperationView.AddHeaderComboBoxItem(DetailComboBoxItemDescriptor descriptor)
        {
            throw new NotSupportedException();
        }

        void IBaseOperationView.AddHeaderUpDownItem(DetailUpDownItemDescriptor descriptor)
        {
            throw new NotSupportedException();
        }

        void IBaseOperationView.AddHeaderDateTimeItem(DetailDateTimeItemDescriptor descriptor)
        {
            throw new NotSupportedException();
        }

        void IBaseOperationView.AddHeaderPeriodItem(DetailPeriodItemDescriptor descriptor)
        {
            throw new NotSupportedException();
        }

        void IBaseOperationView.AddHeaderLinkItem(DetailLinkItemDescriptor descriptor, string afterItemKey)
        {
            throw new NotSupportedException();
        }

        void IBaseOperationView.AddHeaderCustomItem<T>(T descriptor)
        {
            throw new NotSupportedException();
        }

        void IBaseOperationView.AddHeaderPageBreakItem(DetailItemDescriptor descriptor)
        {
            throw new NotSupportedException();
        }

        void IBaseOperationView.RemoveHeaderItem(string key)
        {
            throw new NotSupportedException();
        }

        bool IBaseOperationView.HasHeaderItem(string key)
        {
            throw new NotSupportedException();
        }

        void IBaseOperationView.SetHeaderItemVisible(string key, bool visible)
        {
            throw new NotSupportedException();
        }

        void IBaseOperationView.SetHeaderItemError(string key, string errorMessage)
        {
            throw new NotSupportedException();
        }

        void IBaseOperationView.SetHeaderItemImage(string key, string imageName)
        {
            throw new NotSupportedException();
        }

        void IBaseOperationView.RebindHeaderItem(string key)
        {
            throw new NotSupportedException();
        }

        T IBaseOperationView.GetHeaderItemProperties<T>(string key)
        {
            throw new NotSupportedException();
        }

        void IBaseOperationView.UpdateHeaderItemProperties(DetailItemDescriptor descriptor)
        {
            throw new NotSupportedException();
        }

        void IBaseOperationView.SetHeaderListTitle(string title)
        {
            throw new NotSupportedException();
        }

        void IBaseOperationView.SetHeaderListDataBinding(System.ComponentModel.IBindingListView dataSource)
        {
            throw new NotSupportedException();
        }

        void IBaseOperationView.UpdateHeaderListFooter(string footerText)
        {
            throw new NotSupportedException();
        }

        void IBaseOperationView.RebindHeaderList()
        {
            throw new NotSupportedException();
        }

        void IBaseOperationView.SetSearchMode(SearchMode searchMode, string hint)
        {
            throw new NotSupportedException();
        }

        void IBaseOperationView.SetSearchHint(string hint)
        {
            throw new NotSupportedException();
        }

        void IBaseOperationView.SetSearchText(string text, bool applyFilter)
        {
            throw new NotSupportedException();
        }

        void IBaseOperationView.SetSearchBarVisible(bool visible)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Returns null instead of throwing, so a caller reading the search text from the proxy
        /// gets no text rather than an exception.
        /// </summary>
        string IBaseOperationView.SearchBarText
        {
            get { return null; }
        }

        /// <summary>
        /// A plain settable flag that OnWriteJson does not write, so a proxy freshly read from JSON
        /// has it false.
        /// </summary>
        public bool DelayLoadDetails { get; set; }

        void IBaseOperationView.SetDetailsDataBinding(System.ComponentModel.IBindingListView dataSource)
        {
            throw new NotSupportedException();
        }

        void IBaseOperationView.ResetDetailsDataBinding()
        {
            throw new NotSupportedException();
        }

        void IBaseOperationView.RebindDetailsList()
        {
            throw new NotSupportedException();
        }

        void IBaseOperationView.BeginLoadDetailsItems()
        {
            throw new NotSupportedException();
        }

        void IBaseOperationView.EndLoadDetailsItems(long expectedCount)
        {
            throw new NotSupportedException();
        }

        void IBaseOperationView.UpdateDetailsLoadingIndicator(bool visible)
        {
            throw new NotSupportedException();
        }

        void IBaseOperationView.UpdateDetailsFooter(string text)
        {
            throw new NotSupportedException();
        }

        #endregion

        #region Json serialization members

        /// <summary>
        /// Base properties are written first and the customer last. Order does not matter on read,
        /// because OnReadJson dispatches on each property name as it meets it. A null
        /// SelectedCustomer is passed to WritePropertyObject as it is.
        /// </summary>
        protected override void OnWriteJson(JsonTextWriter writer)
        {
            base.OnWriteJson(writer);
            writer.WritePropertyObject(SelectedCustomerKey, SelectedCustomer);
        }

        /// <summary>
        /// Called once per property name. "SelectedCustomer" is claimed here and read as a
        /// CustomerRowItem; every other name goes to the base. Without that else branch, the base
        /// class's own properties would never be restored.
        /// </summary>
        protected override void OnReadJson(JsonTextReader reader, string currentProperty)
        {
            if (currentProperty == SelectedCustomerKey)
                SelectedCustomer = reader.ReadPropertyObject<CustomerRowItem>();
            else
                base.OnReadJson(reader, currentProperty);
        }

        #endregion

        #region Json support members

        /// <summary>
        /// Shared by the writer and the reader. Changing it changes the JSON property name, so JSON
        /// written under the old name would no longer fill SelectedCustomer.
        /// </summary>
        internal const string SelectedCustomerKey = "SelectedCustomer";

        #endregion
    }
}
