/*
 * Serial number screen. It shows a header list of series in card style with single selection, plus
 * a header detail area whose buttons the presenter adds through AddHeaderButtonItem. Rows are set
 * up by SerialNumberConfigurator, and the close button defaults to a dialog-cancel result.
 */
using Android.OS;

using Fenrovo.CompactFramework.UI;
using Fenrovo.CompactFramework.UI.Controls;
using Fenrovo.Taltedex.Presenters.Products;
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.Taltedex.Operations;

namespace Fenrovo.Taltedex.Products
{
    public class ProductSeriesFragment : BaseOperationFragment<ProductSeriesPresenter>, IProductSeriesView
    {
        public ProductSeriesFragment()
        {
            ShouldAutoSizeHeaderDetailView = true;
        }

        #region Header Control

        protected override int HeaderLayoutId => Resource.Layout.document_header;
        protected override int DetailsLayoutId => Resource.Layout.operation_input;

        protected override void InitializeDetailsLayoutWidgets()
        {
            base.InitializeDetailsLayoutWidgets();
            // Assigned after the base call, so this value wins over anything the base setup sets.
            CloseButtonDefaultViewResult = ViewResult.DialogCancel;
        }
        protected override void InitializeHeaderLayoutWidgets()
        {
            base.InitializeHeaderLayoutWidgets();

            HeaderDetailView.Enabled = true;
            HeaderListView.SetTitle(Properties.Resources.Product_Series);

            HeaderListView.SelectionMode = SelectionMode.Single;
            HeaderListView.ConfigureCardsStyle();
            // Tapping a row does not select it, even though single selection is on.
            HeaderListView.AllowRowClickSelection = false;
            HeaderFloatingButton.SetVisible(false);
            // Set again here, as in the constructor, so the value holds after the base header
            // setup.
            ShouldAutoSizeHeaderDetailView = true;
        }
        protected override void InitializeFromArguments(Bundle args)
        {
            base.InitializeFromArguments(args);
        }
        protected override ITabularDataControlConfigurator ProvideHeaderListConfigurator()
        {
            return new SerialNumberConfigurator(this, KeyboardHandler);
        }

        #endregion

        // IProductSeriesView

        public void AddHeaderButtonItem(DetailButtonItemDescriptor descriptor)
        {
            HeaderDetailView.Items.Add(new DetailButtonItem(descriptor));
        }
    }
}
