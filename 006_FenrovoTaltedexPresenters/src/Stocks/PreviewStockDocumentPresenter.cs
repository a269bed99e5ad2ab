/*
 * Shows a read-only preview of one stock document. The caller stores the document with
 * SetStockDocumentItem. That must happen before ConfigureView, the header setup, loading, Options
 * or CanUnloadReturns run, because they read _stockDocument without a null check. ConfigureView
 * builds the title, tabs, header fields and sort keys from the document type. OnLoadDataAsync
 * binds the header and loads the detail rows built by ProvideDetailsItems, which also refreshes
 * the set of product IDs with batches that ShouldDisplayBatches later checks. OnUnloadData
 * releases both the ID set and the document.
 */
using Fenrovo.CompactFramework.BusinessObjects;
using Fenrovo.CompactFramework.Collections;
using Fenrovo.CompactFramework.ComponentModel;
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.CompactFramework.Utils;
using Fenrovo.Taltedex.Business.Model;
using Fenrovo.Taltedex.Business.Model.Stocks;
using Fenrovo.Taltedex.Business.Services;
using Fenrovo.Taltedex.Presenters.Operations;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Fenrovo.Taltedex.Business.Common;

namespace Fenrovo.Taltedex.Presenters.Stocks
{
    public class PreviewStockDocumentPresenter : BaseOperationPresenter<IPreviewStockDocumentView>
    {
        /// <summary>
        /// The previewed document, set by SetStockDocumentItem and disposed in OnUnloadData. Most
        /// members here dereference it directly, so it must be set first.
        /// </summary>
        private StockDocumentRowItem _stockDocument;

        /// <summary>
        /// Product IDs that have batches. It starts empty, is replaced in ProvideDetailsItems for
        /// every type except stock requests, and is set to null on unload, which is why
        /// ShouldDisplayBatches uses null-conditional access.
        /// </summary>
        private List<int> _productsWithBatches = new List<int>();

        public PreviewStockDocumentPresenter(IOperationService operationService)
            : base(operationService)
        {
        }

        public override void ConfigureView()
        {
            // definirea titlului
            if (this._stockDocument.BusinessObject.DocumentType == StockDocumentTypes.StockRequest)
                View.Title = Properties.Resources.StockRequestDetails_Title;
            else
                View.Title = Properties.Resources.StockDocumentDetails_Title;

            View.NeedsSavingConfirmation = false;

            // adaugarea tab-urilor

            // 1. header
            AddTabs(null, Properties.Resources.CommonTexts_ProductPlural);

            // configurarea header-ului
            ConfigureHeaderView();

            // adaugarea proprietatilor de sortare
            View.DelayLoadDetails = false;

            // Each key is a property name on StockDocumentDetailRowItem, paired with its localized
            // label.
            List<PropertyNameInfo> sortingProperties = new List<PropertyNameInfo>()
            {
                new PropertyNameInfo("Code", Properties.Resources.CommonTexts_Code),
                new PropertyNameInfo("Product", Properties.Resources.CommonTexts_Name),
                new PropertyNameInfo("FormattedQuantity", Properties.Resources.Operations_Quantity),
            };

            // Sorting by damaged quantity is offered for every document type except stock notes.
            if (_stockDocument.BusinessObject.DocumentType != StockDocumentTypes.StockNote)
            {
                sortingProperties.Add(new PropertyNameInfo("FormattedDamaged", Properties.Resources.Operations_Damaged));
            }

            // setarea proprietatilor de sortare
            View.SetSortingProperties(sortingProperties, null);
        }

        protected override void ConfigureHeaderView()
        {
            View.BeginUpdateHeaderLayout(true);

            // Each descriptor binds a label to a header data source property by name. The source
            // itself is the row item given to SetHeaderDataSource in OnLoadDataAsync and
            // RebindData.
            View.AddHeaderLabelItem(new DetailTextItemDescriptor(Properties.Resources.CommonTexts_Date, "FormattedDate")
            {
                ImageName = "ReceiptsDate",
            });

            // The series is shown only for stock notes.
            View.AddHeaderLabelItem(new DetailTextItemDescriptor(Properties.Resources.CommonTexts_Series, "Series")
            {
                ImageName = "ReceiptsSerial",
                Visible = _stockDocument.BusinessObject.DocumentType == StockDocumentTypes.StockNote,
            });

            // The status is visible only for stock notes and unloading notes.
            View.AddHeaderLabelItem(new DetailTextItemDescriptor(Properties.Resources.CommonTexts_Status, "DocumentStatus")
            {
                ImageName = "ReceiptsDueDate",
                Visible = (_stockDocument.BusinessObject.DocumentType == StockDocumentTypes.StockNote) || (_stockDocument.BusinessObject.DocumentType == StockDocumentTypes.UnloadingNote)
            });

            // The same "Details" property is labelled Details for stock notes and Comment for
            // other types, and is hidden for stock requests.
            View.AddHeaderLabelItem(new DetailTextItemDescriptor((_stockDocument.BusinessObject.DocumentType == StockDocumentTypes.StockNote) ?
                Properties.Resources.Operations_Details :
                Properties.Resources.CommonTexts_Comment, "Details")
            {
                ImageName = "OperationComment",
                Visible = _stockDocument.BusinessObject.DocumentType != StockDocumentTypes.StockRequest,
            });

            View.EndUpdateHeaderLayout(false);
        }

        protected override void ConfigureNavigationActions()
        {
            // nu adaugam nici un buton la bara de navigare
        }

        protected override void OnRefreshNavigationActions(string category, bool isDetailsCategory)
        {
            // Sorting and search mode change inside this suppression bracket; the flag is restored
            // at the end so later action changes notify again.
            View.SuppressNavigationActionsChangeNotifications = true;

            // atunci cand printam detaliile permitem sortarea
            View.AllowSort = isDetailsCategory;

            // atunci cand printam detaliile permitem cautarea
            View.SetSearchMode(isDetailsCategory ? SearchMode.Simple : SearchMode.None);

            View.SuppressNavigationActionsChangeNotifications = false;
        }

        /// <summary>
        /// The steps are ordered: show the overlay, bind the header, await the details, then hide
        /// the overlay. ConfigureAwait(true) resumes on the captured context, so the view calls
        /// after the await run there.
        /// </summary>
        protected override async Task OnLoadDataAsync()
        {
            // afisam view-ul tranzitoriu
            View.ShowOverlayView(Properties.Resources.CommonTexts_Loading);

            // actualizarea titlului
            View.Subtitle = _stockDocument.DocumentType;

            // actualizarea datelor pentru header
            View.BeginUpdateHeaderLayout(false);
            View.SetHeaderDataSource(this._stockDocument);
            View.EndUpdateHeaderLayout(false);

            // se incarca datele pentru categoria de tip detalii
            await LoadDetailsDataAsync().ConfigureAwait(true);

            // ascundem view-ul tranzitoriu
            await View.HideOverlayViewAsync();

            // selectam tab-ul initial
            View.SelectTab(Items.Count == 0 ? 0 : 1);
        }

        /// <summary>
        /// Aceasta metoda trebuie suprascrisa in clasele derivate astfel incat sa se asigure crearea enumeratorului cu datele din detalii.
        /// </summary>
        protected override IBindingListViewEx ProvideDetailsItems()
        {
            // A plain BindingList is wrapped in a BusinessObjectCollection on return, which is the
            // type ApplyFilterCore casts Items back to.
            var detailItems = new System.ComponentModel.BindingList<StockDocumentDetailRowItem>();

            // Without a document, an empty collection is returned.
            if (this._stockDocument != null)
            {
                // The batch set is computed with the Options value for this document type. Stock
                // requests keep the previous list, which is initially empty.
                if (_stockDocument.BusinessObject.DocumentType != StockDocumentTypes.StockRequest)
                    _productsWithBatches = _operationService.StockManager.PrepareProductsWithBatches(Options);

                // ToList takes a snapshot of the details; each detail is wrapped in a new
                // StockDocumentDetail and then a row item.
                foreach (var document in this._stockDocument.BusinessObject.GetDetails().ToList())
                {
                    // A thumbnail path is looked up per detail from its product.
                    var rowItem = new StockDocumentDetailRowItem(new StockDocumentDetail(document));

                    // determinarea path-ului pentru thumbnail
                    rowItem.ImagePath = _operationService.PictureManager.GetThumbnailPath(document.Product);

                    detailItems.Add(rowItem);
                }
            }

            return new BusinessObjectCollection<StockDocumentDetailRowItem>(detailItems);
        }

        protected override void OnUnloadData()
        {
            // The null check lets a second unload pass without error once the list has already
            // been dropped.
            if (_productsWithBatches != null)
            {
                _productsWithBatches.Clear();
                _productsWithBatches = null;
            }

            if (this._stockDocument != null)
            {
                // The field is passed by ref so the helper can dispose it and clear it.
                DisposeHelper.DisposeAndNullify(ref this._stockDocument);
            }

            // apelam metoda din clasa de baza
            base.OnUnloadData();
        }

        /// <summary>
        /// Implementarea cautarii.
        /// </summary>
        protected override void ApplyFilterCore()
        {
            // eliminam filtrarea
            this.Items.RemoveFilter();

            // If the search text is empty, the predicate stays null, so after RemoveFilter all
            // rows show.
            IFilterSpecification<StockDocumentDetailRowItem> predicate = null;

            if (string.IsNullOrEmpty(View.SearchBarText) == false)
            {
                // A row is kept when either its Product or its Code property matches the search
                // text.
                predicate = BusinessObjectBase<StockDocumentDetailRowItem>.PropertyFilteredBy("Product", View.SearchBarText)
                    .Or(BusinessObjectBase<StockDocumentDetailRowItem>.PropertyFilteredBy("Code", View.SearchBarText));
            }

            // aplicam filtrul
            if (predicate != null)
            {
                ((BusinessObjectCollection<StockDocumentDetailRowItem>)Items).ApplyFilter(predicate);
            }
        }

        public override void RebindData()
        {
            // The header is rebound after the base rebinding, with the same row item used at load
            // time.
            base.RebindData();

            // reafisam datele din header
            View.SetHeaderDataSource(this._stockDocument);
        }

        protected override string FormatFooter(long count)
        {
            // The singular or plural product word is chosen from the count, e.g. 1 uses the
            // singular and 5 uses the plural.
            return Fenrovo.Taltedex.Business.Common.Utilities.FormatCount(count, Properties.Resources.CommonTexts_Product,
                Properties.Resources.CommonTexts_ProductPlural);
        }

        /// <summary>
        /// Must be called before ConfigureView and loading, since those read this field unguarded.
        /// </summary>
        public void SetStockDocumentItem(StockDocumentRowItem stocItem)
        {
            _stockDocument = stocItem;
        }

        public async Task ShowProductBatchesAsync(IStockItem stockItem)
        {
            // Items without batches return at once, without opening any view.
            if (stockItem.GetBatches().IsNullOrEmpty())
                return;

            // The using block disposes the batch view after the OK dialog completes.
            using (var view = GetView<IProductBatchesView>())
            {
                // The view is display-only: no edit mode, damaged quantities shown and available
                // quantities hidden.
                view.EditMode = BatchEditMode.None;
                view.ShowDamagedQuantity = true;
                view.ShowAvailableQuantity = false;

                ((view as IView).Presenter as ProductBatchesPresenter)
                    .SetStockItem(stockItem);

                // All options are passed here whatever the document type, unlike the Options
                // property used for the batch set.
                view.Options = StockUnloadOptions.All;

                await View.DisplayPresentationViewAsync(view, PredefinedButtons.OK);
            }
        }

        public bool ShouldDisplayDamaged
        {
            get
            {
                // Reads the flag from the row item, so a document must be set.
                return _stockDocument.IsUsingDamaged;
            }
        }

        public bool ShouldDisplayBatches(IStockItem stockItem)
        {
            if (stockItem == null)
                return false;

            // Returns false for a null item, after unload (null set), or when the product is not
            // in the batch set.
            return _productsWithBatches?.Contains(stockItem.ProductID) ?? false;
        }

        StockUnloadOptions Options
        {
            get
            {
                // An unloading note gives All unless CanUnloadReturns is true; then a Partial
                // inner type gives WithoutReturns and any other type gives OnlyReturns. If the
                // inner document is null, the comparison is false, so the result is OnlyReturns. A
                // stock adjustment gives All, and any other type gives None.
                switch (_stockDocument.BusinessObject.DocumentType)
                {
                    case StockDocumentTypes.UnloadingNote:
                        StockUnloadOptions options = StockUnloadOptions.All;
                        if (CanUnloadReturns)
                        {
                            options = (((UnloadingNote)_stockDocument.BusinessObject.InnerDocument)?.Type == (int)StockUnloadType.Partial) ?
                                StockUnloadOptions.WithoutReturns : StockUnloadOptions.OnlyReturns;
                        }

                        return options;

                    case StockDocumentTypes.StockAdjustment:
                        return StockUnloadOptions.All;

                    default:
                        return StockUnloadOptions.None;
                }
            }
        }

        bool CanUnloadReturns
        {
            get
            {
                // True only for unloading notes with the "UnloadReturns" setting on; false is
                // passed as the setting's default.
                return this._stockDocument.BusinessObject.DocumentType == StockDocumentTypes.UnloadingNote &&
                    ApplicationContext.Current.GetSetting("UnloadReturns", false);
            }
        }
    }
}
