/*
 * Shows a finished receipt for viewing only: the unpaid-documents list has no selection and no
 * header. The operation header is laid out in two columns. In OnConfigureView, the date, series,
 * registration, fiscal code and address items are stretched across both columns, and any item that
 * is not present is skipped.
 */
using Android.OS;
using Android.Views;
using Android.Widget;

using Fenrovo.CompactFramework.Presentation;
using Fenrovo.CompactFramework.UI;
using Fenrovo.CompactFramework.UI.Controls;

using Fenrovo.Taltedex.Operations;
using Fenrovo.Taltedex.Presenters.Receipts;

namespace Fenrovo.Taltedex.Receipts
{
    public class PreviewReceiptFragment : BaseOperationFragment<PreviewReceiptPresenter>, IPreviewReceiptView
    {
        protected override int HeaderLayoutId => Resource.Layout.OperationHeaderView;

        protected override int DetailsLayoutId => Resource.Layout.Fragment_UnpaidDocumentList;

        protected override void InitializeDetailsLayoutWidgets()
        {
            base.InitializeDetailsLayoutWidgets();

            // Closing the preview reports Cancel by default, so no save is implied.
            CloseButtonDefaultViewResult = ViewResult.Cancel;

            DetailsListView.SelectionMode = SelectionMode.None;
            DetailsListView.HasDividers = true;
            DetailsListView.HeaderVisible = false;

            // Two columns here is what lets the ColumnSpan of 2 set below take a whole row.
            HeaderDetailView.ColumnsCount = 2;
        }

        protected override void OnConfigureView()
        {
            base.OnConfigureView();

            DetailItem item;

            // Each lookup is null-checked, so a header without that item keeps its layout and no
            // exception is thrown.
            item = HeaderDetailView.Items["ReceiptDate"];
            if (item != null) item.ColumnSpan = 2;

            item = HeaderDetailView.Items["DueDate"];
            if (item != null) item.ColumnSpan = 2;

            item = HeaderDetailView.Items["Series"];
            if (item != null) item.ColumnSpan = 2;

            item = HeaderDetailView.Items["RegistrationNo"];
            if (item != null) item.ColumnSpan = 2;

            item = HeaderDetailView.Items["FiscalCode"];
            if (item != null) item.ColumnSpan = 2;

            item = HeaderDetailView.Items["AddressInfo"];
            if (item != null) item.ColumnSpan = 2;
        }

        /// <summary>
        /// The configurator holds this fragment only weakly and builds rows that use its presenter.
        /// </summary>
        protected override ITabularDataControlConfigurator ProvideDetailsListConfigurator() => new UnpaidDocumentsConfigurator(this);
    }
}
