/*
 * Sale documents list fragment. It rebuilds its filter values from the arguments
 * SaleDocumentsActivity wrote and sets the subtitle to the selected customer's name. The list is
 * non-selectable, with dividers, a footer and no header. Rows use the detail layout, with a holder
 * that is given this fragment's presenter.
 */
using System.Collections.Generic;
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.CompactFramework.Serialization;
using Fenrovo.CompactFramework.UI;
using Fenrovo.CompactFramework.UI.Controls;
using Fenrovo.Taltedex.Presenters.Customers;
using Fenrovo.Taltedex.Presenters.Documents;
using Fenrovo.Taltedex.Business.Model;

namespace Fenrovo.Taltedex.Documents
{
    public class SaleDocumentsFragment : Fenrovo.CompactFramework.UI.ListFragment<SaleDocumentsPresenter>, ISaleDocumentsView
    {
        #region internal members

        /// <summary>
        /// Does not call the base implementation. Each nullable ID is assigned only when its key is
        /// present, so an ID never written stays null instead of becoming 0.
        /// </summary>
        protected override void InitializeFromArguments(Android.OS.Bundle args)
        {
            SelectedCustomer = JsonHelper.DeserializeObject<CustomerRowItem>(args.GetString(SaleDocumentsViewProxy.SelectedCustomerKey, null));
            // If the key were missing, GetByte returns 0 and the enum gets its zero value.
            SaleDocumentType = (SaleDocumentType)unchecked((byte)args.GetByte(SaleDocumentsViewProxy.SaleDocumentTypeKey));
            if (args.ContainsKey(SaleDocumentsViewProxy.EmployeeIDKey))
                EmployeeID = args.GetInt(SaleDocumentsViewProxy.EmployeeIDKey);
            if(args.ContainsKey(SaleDocumentsViewProxy.CustomerIDKey))
                CustomerID = args.GetInt(SaleDocumentsViewProxy.CustomerIDKey);
            if(args.ContainsKey(SaleDocumentsViewProxy.OrderIDKey))
                OrderID = args.GetInt(SaleDocumentsViewProxy.OrderIDKey);

            // Update the subtitle
            Subtitle = SelectedCustomer?.Name;
        }

        protected override void InitializeWidgets(Android.Views.View view)
        {
            base.InitializeWidgets(view);
            // Selection is turned off here, which is why the row holder hides its checkbox on
            // every update.
            SelectionMode = SelectionMode.None;

            ListView.FooterVisible = true;
            ListView.HasDividers = true;
            ListView.HeaderVisible = false;
        }

        #endregion //methods

        #region Overrides

        protected override IList<TabularDataRowInfo> ProvideListRowsInfo()
        {
            // The factory reads Presenter each time a holder is created.
            return new[] { new TabularDataRowInfo(Resource.Layout.ListRowItemDetail, typeof(SaleDocumentRowItemHolder), itemView => new SaleDocumentRowItemHolder(itemView, Presenter)) };
        }

        #endregion

        #region ISaleDocumensView implementation

        public CustomerRowItem SelectedCustomer { get; set; }
        public int? EmployeeID { get; set; }
        public int? CustomerID { get; set; }
        public int? OrderID { get; set; }
        public SaleDocumentType SaleDocumentType { get; set; }

        #endregion
    }
}
