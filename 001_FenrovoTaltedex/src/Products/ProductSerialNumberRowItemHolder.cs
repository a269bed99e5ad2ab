/*
 * Renders one serial number row. InitializeViews hides every widget except the series text and the
 * options button. OnUpdate fills the text and asks the presenter which actions the row offers. The
 * properties panel is hidden, and the display-property hooks offer nothing: no keys, and null
 * label and value.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Android.Views;
using Android.Graphics;
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.CompactFramework.UI;
using Fenrovo.Taltedex.Documents;
using Fenrovo.Taltedex.Presenters.Products;

namespace Fenrovo.Taltedex.Products
{
    internal class ProductSerialNumberRowItemHolder : DocumentRowItemHolder<ProductSerialNumberRowItem, ProductSeriesPresenter>
    {
        // constructors and finalizer
        public ProductSerialNumberRowItemHolder(System.IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer)
            : base(javaReference, transfer)
        {
        }
        public ProductSerialNumberRowItemHolder(View itemView, ProductSeriesPresenter presenter)
            : base(itemView, presenter)
        {
            // On phones each property goes on its own line; other layouts keep them on one line,
            // separated by a space.
            PropertySeparator = IsRenderedOnPhone ? System.Environment.NewLine : " ";
        }
        // public members
        public override void InitializeViews()
        {
            base.InitializeViews();

            Info1Widget.SetVisible(false);
            Info2Widget.SetVisible(false);
            Info3Widget.SetVisible(false);

            IconWidget.SetVisible(false);
            IconSmallWidget.SetVisible(false);

            ButtonOptionsWidget.SetVisible(true);
            ButtonMoreWidget.SetVisible(false);

            ContainerPanel.SetVisible(false);
            SetPropertiesPanelVisible(false);

            SpaceBottomWidget.SetVisible(false);
        }

        protected override IList<string> ProvideDisplayProperties() => null;
        protected override (string, string, Color) GetDisplayPropertyInfo(ProductSerialNumberRowItem item, string dataMember) => (null, null, UIHelper.TextColor);

        /// <summary>
        /// A menu action picked on the row goes to the presenter together with the bound item.
        /// </summary>
        protected override async Task OnPerformMenuActionAsync(NavigationAction action, ProductSerialNumberRowItem item) => await Presenter.PerformActionAsync(action, item);

        /// <summary>
        /// Actions are fetched again on every rebind, so a reused row never keeps another item's
        /// menu. If the presenter or its result is null, the lifted comparison null &gt; 0 is false
        /// and the options button hides.
        /// </summary>
        protected override void OnUpdate(ProductSerialNumberRowItem item, bool isExpanded, string highlightedText)
        {
            // description
            Text1Widget.SetHighlightedText(item.Series, highlightedText);

            // row actions if any
            _documentActions = Presenter?.ProvideDocumentActions(item);

            // show options button only when there are actions
            ButtonOptionsWidget.SetVisible(_documentActions?.Items.Count > 0);
        }
    }
}
