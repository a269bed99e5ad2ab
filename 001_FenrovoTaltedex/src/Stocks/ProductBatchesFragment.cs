/*
 * Shows a product's batches in a header list styled by the edit mode read from the arguments.
 * Read-only mode (None) uses dividers and plain batch rows. Any editing mode uses cards and
 * editable rows, with one column on a phone. A single tab is added, and the tab strip is hidden
 * while only that tab exists. The nested configurator picks the row layout and creates row holders
 * bound to the presenter.
 */
using System;
using System.Collections.Generic;
using Android.OS;
using Android.Views;
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.CompactFramework.UI;
using Fenrovo.CompactFramework.UI.Controls;
using Fenrovo.Taltedex.Business.Model;
using Fenrovo.Taltedex.Operations;
using Fenrovo.Taltedex.Presenters.Stocks;

namespace Fenrovo.Taltedex.Stocks
{
    public class ProductBatchesFragment : BaseOperationFragment<ProductBatchesPresenter>, 
        IProductBatchesView
    {
        protected override void OnConfigureView()
        {
            ShouldAutoSizeHeaderDetailView = true;
            ExpandableHeaderListView = false;
            AddTabView(new TabInfo(TabHeader, TabHeader), false);

            base.OnConfigureView();
            // Runs after the base setup; with only the tab added above, TabCount is 1 and the
            // strip stays hidden.
            TabLayout.SetVisible(TabLayout.TabCount > 1);
        }

        protected override void InitializeFromArguments(Bundle args)
        {
            // Missing keys give 0 from GetInt and false from GetBoolean, so the enums fall back to
            // value 0 and both flags to false.
            EditMode = (BatchEditMode)args.GetInt("BatchEditMode");
            Options = (StockUnloadOptions)args.GetInt("StockUnloadOptions");
            ShowDamagedQuantity = args.GetBoolean(nameof(ShowDamagedQuantity));
            ShowAvailableQuantity = args.GetBoolean(nameof(ShowAvailableQuantity));

            // Without the key, MinRQuantity stays null. An unparsable string makes
            // Convert.ToDecimal throw FormatException.
            if (args.ContainsKey(nameof(MinRQuantity)))
            {
                MinRQuantity = Convert.ToDecimal(                               // Xamarin не поддерживает decimal
                                        args.GetString(nameof(MinRQuantity)));
            }
        }

        protected override int HeaderLayoutId => Resource.Layout.ProductBatchesHeader;
        protected override int DetailsLayoutId => 0;

        protected override void InitializeHeaderLayoutWidgets()
        {
            base.InitializeHeaderLayoutWidgets();

            HeaderDetailView.SetPagesHolder(TabLayout);
            // For example: a tablet in any mode gets 2 columns, a phone in None gets 2, and a
            // phone in an editing mode gets 1.
            HeaderDetailView.ColumnsCount = !IsRunningOnPhone || EditMode == BatchEditMode.None ? 
                                                                        (byte)2 : (byte)1;  // Для повторного использования списка
            HeaderListView.HasDividers = EditMode == BatchEditMode.None;
            HeaderListView.SetListBackground(EditMode == BatchEditMode.None ? Resource.Color.Gray_250 : Resource.Color.Gray_200);
            if (EditMode != BatchEditMode.None)
            {
                HeaderListView.ConfigureCardsStyle();
            }
            HeaderListView.FooterVisible = true;
            HeaderFloatingButton.SetVisible(false);
        }

        protected override ITabularDataControlConfigurator ProvideHeaderListConfigurator()
        {
            // The edit mode is captured here, so a later change to EditMode does not affect this
            // configurator.
            return new ProductBatchesListConfigurator(Presenter, KeyboardHandler, EditMode);
        }

        public BatchEditMode EditMode { get; set; }
        public StockUnloadOptions Options { get; set; }

        public bool ShowDamagedQuantity { get; set; }
        public bool ShowAvailableQuantity { get; set; }
        public decimal? MinRQuantity { get; set; }

        /// <summary>
        /// Chooses plain batch rows for None (no batch editing, read-only) and editable rows otherwise; the presenter is held
        /// weakly so the configurator does not keep it alive.
        /// </summary>
        internal class ProductBatchesListConfigurator : TabularDataControlConfigurator
        {
            private readonly WeakReference<ProductBatchesPresenter> _presenterRef;
            private readonly BatchEditMode _editMode;
            /// <summary>
            /// Given only to editable row holders; plain batch rows do not receive it.
            /// </summary>
            private readonly KeyboardHandler _keyboardHandler;

            public ProductBatchesListConfigurator(ProductBatchesPresenter presenter, KeyboardHandler keyboardHandler, BatchEditMode editMode)
            {
                _presenterRef = new WeakReference<ProductBatchesPresenter>(presenter);
                _keyboardHandler = keyboardHandler;
                _editMode = editMode;
            }

            protected override IList<TabularDataRowInfo> ProvideListRowsInfo()
            {
                if (_editMode == BatchEditMode.None)
                {
                    return new[]
                    {
                        new TabularDataRowInfo(Resource.Layout.BatchRowItem, typeof(BatchRowItemHolder)),
                    };
                }

                return new[]
                {
                    new TabularDataRowInfo(Resource.Layout.Editable_EmployeeProductStockRowItem, typeof(EditableBatchRowItemHolder)),
                };
            }

            public override TabularDataRowViewHolder CreateRowViewHolder(TabularDataRowInfo rowInfo, View rowView)
            {
                // Returns null when the presenter has been collected, or when the row info names
                // some other holder type.
                if (_presenterRef.TryGetTarget(out ProductBatchesPresenter presenter))
                {
                    if (rowInfo.ViewHolderType == typeof(BatchRowItemHolder))
                    {
                        return new BatchRowItemHolder(rowView, presenter);
                    }
                    else if (rowInfo.ViewHolderType == typeof(EditableBatchRowItemHolder))
                    {
                        return new EditableBatchRowItemHolder(rowView, presenter)
                        {
                            KeyboardHandler = _keyboardHandler
                        };
                    }
                }

                return null;
            }
        }
    }
}
