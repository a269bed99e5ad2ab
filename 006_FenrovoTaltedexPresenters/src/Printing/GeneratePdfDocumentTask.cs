/*
 * Builds a PDF for an order or sale from a per-operation layout configuration. ExecAsync loads
 * that layout, resolves the header and footer images, and can ask the user for a contact name and
 * a signature through modal views. It then registers two text styles and hands the drawing to
 * ProcessDocument on a worker thread. ProcessDocument draws the title, header fields, configurable
 * header areas (in one or two columns), the detail table, subtotals and footer, in that order.
 * GetAreaDatasource supplies each area's bound object and DrawItem formats and draws one item,
 * reading the contact name and signature path that ExecAsync stored first.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using Fenrovo.CompactFramework.BusinessObjects;
using Fenrovo.CompactFramework.ComponentModel;
using Fenrovo.CompactFramework.Pdf;
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.Taltedex.Business.Model;
using Fenrovo.Taltedex.Business.Model.Customers;
using Fenrovo.Taltedex.Business.Services;

namespace Fenrovo.Taltedex.Presenters.Printing
{
    /// <summary>
    /// Presentation task whose work is done by ExecAsync rather than by the base ExecuteAsync; the
    /// view passed to the base is used to show the contact and signature prompts.
    /// </summary>
    class GeneratePdfDocumentTask : PresentationViewTask
    {
        private readonly IPdfService _pdfService;
        private readonly IOperationService _operationService;
        private readonly string _filename;
        /// <summary>
        /// Operation type that picks the layout configuration and decides whether the data item is
        /// read as an order or a sale row.
        /// </summary>
        private readonly Operation _documentType;
        /// <summary>
        /// Copied from the operation service in the constructor, so later changes on the service do
        /// not affect a document already being built.
        /// </summary>
        private readonly bool _useDistributors;
        private readonly bool _useCurrencyPrices;

        private const string HeaderStyleName = "ClearHeader";
        private const string DiscountStyleName = "Discount";

        /// <summary>
        /// The order or sale row item being printed; GetAreaDatasource casts it to OrderRowItem or
        /// SaleRowItem depending on the area.
        /// </summary>
        private object _dataSource;
        /// <summary>
        /// Filled by the contact prompt in ExecAsync and read by DrawItem for the pdfContactName
        /// item; stays empty when the prompt is off or cancelled.
        /// </summary>
        private string _contactName;
        /// <summary>
        /// Path of the captured signature image, empty unless the signature prompt was confirmed
        /// with OK.
        /// </summary>
        private string _signaturePath;

        public GeneratePdfDocumentTask(IPresentationView view, 
            IPdfService pdfService, IOperationService operationService, 
            string filename, Operation documentType, object item)
            : base(view)
        {
            _pdfService = pdfService;
            _operationService = operationService;
            _filename = filename;
            _documentType = documentType;
            _dataSource = item;
            // Both flags feed ShouldExcludeItem, which hides distributor and bank fields from the
            // document area.
            _useDistributors = _operationService.UseDistributors;
            _useCurrencyPrices = _operationService.UseCurrencyPrices;
        }

        #region Overiden methods

        /// <summary>
        /// Always completes with false and does no work; callers get the document through
        /// ExecAsync.
        /// </summary>
        public override Task<bool> ExecuteAsync()
        {
            return Task.FromResult(false);
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Returns the finished document, which holds all drawn content once the background drawing
        /// step has completed.
        /// </summary>
        public async Task<IPdfDocument> ExecAsync()
        {
            #region Prepare configuration

            PdfDocumentConfiguration documentConfiguration;
            // The configurator is disposed as soon as the configuration is read; the read itself
            // runs through Task.Run so the calling context is not blocked.
            using (var documentConfigurator = new PdfDocumentConfigurator(_documentType, _operationService.ConfigurationService.ConfigurationManager))
            {
                documentConfiguration = await Task.Run(() =>
                {
                    return documentConfigurator.ProvideDocumentConfiguration();
                });
            }

            #endregion

            // The header image path comes from the fixed text of the pdfHeader item in the header
            // area, resolved to a full path when present.
            string headerPath = documentConfiguration.GetItem("pdfHeaderArea", "pdfHeader")?.FixedText;
            if (!string.IsNullOrEmpty(headerPath))
            {
                headerPath = _operationService.DocumentManager.ProvideFullFilePath(headerPath, true);
            }
            // The default image is used only when the result is null, i.e. the item or its text is
            // missing or resolving returned null; an empty configured text is passed on unchanged.
            if (headerPath == null) 
                headerPath = _operationService.DocumentManager.ProvideFullFilePath("pdfHeader.png", true);
            string footerPath = documentConfiguration.GetItem("pdfFooterArea", "pdfFooter")?.FixedText;         
            if (!string.IsNullOrEmpty(footerPath))
            {
                footerPath = _operationService.DocumentManager.ProvideFullFilePath(footerPath, true);
            }
            if (footerPath == null) 
                footerPath = _operationService.DocumentManager.ProvideFullFilePath("pdfFooter.png", true);

            // Header and footer images are handed over when the document is created, which is why
            // the pdfFooter item is skipped later in the footer loop.
            var pdfDocument = _pdfService.CreateDocument(_filename, headerPath, footerPath);
            _contactName = string.Empty;

            var isContactVisible = documentConfiguration.GetItem("pdfFooterArea", "pdfContactName")?.FixedText;
            // The prompt appears only when the configured text parses to 1; any other number
            // leaves the contact name empty.
            if (!string.IsNullOrEmpty(isContactVisible) && Convert.ToInt16(isContactVisible) == 1)
            {
                using (var detailView = base.GetView<Customers.IContactDetailView>())
                {
                    if (await ((IPresentationViewInvoker)base.View).DisplayPresentationViewAsync(
                            detailView,  
                            PredefinedButtons.OK | PredefinedButtons.Cancel, 
                            PresentationMode.Default, null) == ViewResult.OK)
                    {
                        // The response is read from the concrete contact presenter, so the view
                        // must be backed by ContactDetailPresenter.
                        _contactName = ((Customers.ContactDetailPresenter)detailView.Presenter).Response;
                    }
                }
                // A 250 ms pause follows the closed view before the next prompt or drawing starts.
                await Task.Delay(250);
            }

            _signaturePath = string.Empty;
            var displaySignature = documentConfiguration.GetItem("pdfFooterArea", "pdfSignature")?.FixedText;
            // Same switch rule as the contact prompt: the signature view is shown only for a
            // configured value of 1.
            if (!string.IsNullOrEmpty(displaySignature) && Convert.ToInt16(displaySignature) == 1)
            {
                using (var signatureView = base.GetView<Documents.ISignatureView>())
                {
                    signatureView.Title = Properties.Resources.Signature_ContactSignature;
                    if (await ((IPresentationViewInvoker)base.View).DisplayPresentationViewAsync(
                        signatureView,
                        PredefinedButtons.OK | PredefinedButtons.Cancel,
                        PresentationMode.Default, null) == ViewResult.OK)
                    {
                        // DrawItem later draws this image under the pdfSignature item when the
                        // path is not empty.
                        _signaturePath = ((Documents.SignaturePresenter)signatureView.Presenter).SignaturePath;
                    }
                }
                await Task.Delay(250);
            }

            // Detail rows generated from discount products are drawn in this blue cell style by
            // the style selector in ProcessDocument.
            var discountStyle = new PdfTextStyle(DiscountStyleName, PdfTextStyle.Cell) {TextColor = CompactFramework.UI.UXColor.Blue};
            pdfDocument.Styles.Add(discountStyle);

            // Most header, subtotal and footer cells use this 11-point cell style, looked up by
            // its name through pdfDocument.Styles.
            var headerStyle = new PdfTextStyle(HeaderStyleName, PdfTextStyle.Cell) { FontSize = 11 };
            pdfDocument.Styles.Add(headerStyle);

            // PrepareDocument must run before any drawing; the captured local is what ExecAsync
            // returns, so a replacement made through the ref parameter would be returned too.
            await Task.Run(() =>
            {
                _pdfService.PrepareDocument(pdfDocument);
                ProcessDocument(ref pdfDocument, documentConfiguration);
            });
            
            return pdfDocument;
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Maps an area's bound object name to the object its items read from; any unlisted name
        /// gives null, which DrawItem then receives as the datasource.
        /// </summary>
        private object GetAreaDatasource(PdfArea documentArea)
        {
            var boName = documentArea.BindedObjectName;
            switch (boName)
            {
                case "OrderRowItem":
                case "SaleRowItem":
                    return _dataSource;
                case "Customer":
                    // For orders the customer is looked up by the order's CustomerID, for every
                    // other type by the sale's CustomerID.
                    if (_documentType == Operation.Order)
                        return Customer.GetByID((_dataSource as Orders.OrderRowItem).BusinessObject.CustomerID);
                    return Customer.GetByID((_dataSource as Sales.SaleRowItem).BusinessObject.CustomerID);
                case "EmployeeInfo":
                    return Business.Common.ApplicationContext.Current.CurrentEmployeeInfo;                    
                case "OrderDetailRowItem":
                    {
                        // A new collection of wrapper rows is built on each call and sorted by
                        // LineNo ascending, so table rows follow line numbers, not storage order.
                        var detailsItems = new BindingList<Orders.OrderDetailRowItem>();
                        foreach (var detail in (_dataSource as Orders.OrderRowItem).BusinessObject.Details)
                            detailsItems.Add(new Orders.OrderDetailRowItem(detail));
                        var collection = new BusinessObjectCollection<Orders.OrderDetailRowItem>(detailsItems);
                        collection.ApplySort(new PropertySortDescriptor("LineNo", SortDirection.Ascending));
                        return collection;
                    }
                case "SaleDetailRowItem":
                    {
                        var detailsItems = new BindingList<Sales.SaleDetailRowItem>();
                        foreach (var detail in (_dataSource as Sales.SaleRowItem).BusinessObject.Details)
                            detailsItems.Add(new Sales.SaleDetailRowItem(detail));
                        var collection = new BusinessObjectCollection<Sales.SaleDetailRowItem>(detailsItems);
                        collection.ApplySort(new PropertySortDescriptor("LineNo", SortDirection.Ascending));
                        return collection;
                    }
            }

            return null;
        }

        /// <summary>
        /// Builds one cell's text as an optional label prefix plus a value taken from the
        /// datasource or fixed text, then always draws that cell, even when the text is empty.
        /// </summary>
        private void DrawItem(ref IPdfDocument pdfDocument, PdfItem pdfItem, IBusinessObject datasource, float width, HorizontalAlignment alignment, string styleName, bool drawLabel = true)
        {
            //Content
            string text = "";
            if (pdfItem != null)
            {
                //Label
                text = !string.IsNullOrEmpty(pdfItem.Label) & drawLabel ? $"{pdfItem.Label}: " : "";

                //Value
                if (!string.IsNullOrEmpty(pdfItem.DataMember))
                {
                    string propertyValue = string.Empty;
                    if ((datasource != null) && datasource.HasProperty(pdfItem.DataMember))
                    {
                        // A property that exists but holds null yields a null value, which later
                        // counts as empty.
                        propertyValue = datasource.GetPropertyValue(pdfItem.DataMember)?.ToString();
                    }

                    //Check if property has fixed text and combine them if it's case
                    if (!string.IsNullOrEmpty(pdfItem.FixedText))
                    {
                        // For the number item the fixed text selects a mode: "abs" turns a parsed
                        // integer such as -42 into 42 and leaves non-integers as they are, while
                        // "sec" and "time" replace the value with SecNumber or TimeNumber.
                        if (pdfItem.PropertyName == "pdfNo")
                        {
                            switch (pdfItem.FixedText.ToLower())
                            {
                                case "abs":
                                    if (int.TryParse(propertyValue, out int noAbs))
                                    {
                                        noAbs = Math.Abs(noAbs);
                                        propertyValue = noAbs.ToString();
                                    }
                                    break;
                                case "sec":                                    
                                    propertyValue = datasource.GetPropertyValue("SecNumber").ToString();
                                    break;
                                case "time":
                                    propertyValue = datasource.GetPropertyValue("TimeNumber").ToString();
                                    break;
                            }
                        }
                        else if (pdfItem.PropertyName == "pdfComment" && pdfItem.FixedText.Contains("{0}"))
                        {
                            // The fixed text acts as a format pattern only when there is a value;
                            // for example "Note: {0}" with "late" gives "Note: late", and an empty
                            // value keeps the item empty.
                            if (!string.IsNullOrEmpty(propertyValue))
                            {
                                propertyValue = string.Format(pdfItem.FixedText, propertyValue);
                            }
                        }
                        else if (pdfItem.PropertyName != "pdfDetailsSubtotalsValue" && 
                                 pdfItem.PropertyName != "pdfDetailsSubtotalsVATValue" &&
                                 pdfItem.PropertyName != "pdfDetailsSubtotalsTotalValue")
                        {
                            // Any other item gets its fixed text in front of the value, but the
                            // three subtotal values are left bare because the subtotal loop
                            // already draws their fixed text as the label.
                            propertyValue = $"{pdfItem.FixedText} {propertyValue}";
                        }
                    }

                    //Check property 
                    if (pdfItem.PropertyName == "pdfDocumentPaymentTerm")
                    {
                        // The payment term replaces the whole text, label included: a negative
                        // term shows only the payment type, 0 adds "(0 days)", 1 uses the singular
                        // day word and larger numbers the plural; a null term falls into the last
                        // branch.
                        var paymentValue = (int?)datasource.GetPropertyValue(pdfItem.DataMember);
                        if (paymentValue < 0)
                            text = $"{Properties.Resources.CommonTexts_PaymentType}: {datasource.GetPropertyValue("PaymentType")}";
                        else if (paymentValue == 0)
                            text = $"{Properties.Resources.CommonTexts_PaymentType}: {datasource.GetPropertyValue("PaymentType")} (0 {Properties.Resources.CommonTexts_DayPlural.ToLower()})";
                        else
                        {
                            text = $"{Properties.Resources.Operations_PaymentTerm}: {paymentValue} {((paymentValue == 1)? Properties.Resources.CommonTexts_Day.ToLower() : Properties.Resources.CommonTexts_DayPlural.ToLower())}";
                        }
                    }
                    else
                    {
                        if (pdfItem.PropertyName == "pdfEmployeePhone")
                        {
                            // The phone falls back to the mobile number when the phone is empty.
                            propertyValue = datasource.GetPropertyValue("Phone").ToString();
                            if (string.IsNullOrEmpty(propertyValue))
                                propertyValue = datasource.GetPropertyValue("Mobile").ToString();
                        }
                        else if (pdfItem.PropertyName == "pdfCustomerCity" || pdfItem.PropertyName == "pdfCustomerCounty")
                        {
                            propertyValue = datasource.GetPropertyValue(pdfItem.DataMember).ToString();
                        }
                        // An empty value drops the label as well, so the cell is drawn blank
                        // instead of showing a dangling "Label: ".
                        text = (!string.IsNullOrEmpty(propertyValue)) ? $"{text}{propertyValue}" : string.Empty;
                    }
                }
                else
                {
                    //Text
                    switch (pdfItem.PropertyName)
                    {
                        case "pdfSeries":
                            if (_documentType == Operation.Order)
                            {
                                // For orders the series text is hidden only when the row reports
                                // IsUnfinished as false; a missing row or an unfinished one shows
                                // the fixed text, and other types get no series text.
                                text = ((_dataSource as Orders.OrderRowItem)?.IsUnfinished == false ? string.Empty : pdfItem.FixedText) ?? string.Empty;
                            }
                            break;
                        default:
                            // The contact item shows the name gathered in ExecAsync in place of
                            // its fixed text, and the signature item adds no text because its
                            // image is drawn below.
                            if (!string.IsNullOrEmpty(pdfItem.FixedText) && pdfItem.PropertyName != "pdfSignature")
                            {
                                text += (pdfItem.PropertyName == "pdfContactName") ? _contactName : pdfItem.FixedText;
                            }
                            break;
                    }
                }
            }

            // Drawing even an empty string keeps the cell, which keeps the left and right cells of
            // the two-column header aligned.
            pdfDocument.DrawText(text, width, -1, false, alignment, pdfDocument.Styles[styleName]);

            // The signature image is drawn at 100 by 70, centred, right after the signature item's
            // text cell.
            if (pdfItem?.PropertyName == "pdfSignature")
            {
                if (!string.IsNullOrEmpty(_signaturePath))
                {
                    pdfDocument.DrawImage(_signaturePath, 100, 70, HorizontalAlignment.Center, true, true);
                }
            }
        }

        /// <summary>
        /// Only the pdfDocumentArea is filtered: distributor depot and operator items are dropped
        /// when distributors are off, and the bank item when currency prices are off.
        /// </summary>
        private bool ShouldExcludeItem(string areaName, string propertyName)
        {
            if (areaName == "pdfDocumentArea")
            {
                if (!_useDistributors)
                { 
                    if (propertyName == "pdfDocumentDistributorDepot" || propertyName == "pdfDocumentOperator")
                    {
                        return true;
                    }
                }
                if (!_useCurrencyPrices)
                {
                    if (propertyName == "pdfDocumentBank")
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Draws the whole body top to bottom; each section switches the shared datasource variable
        /// to its own area's bound object before its items are drawn.
        /// </summary>
        private void ProcessDocument(ref IPdfDocument pdfDocument, PdfDocumentConfiguration documentConfiguration)
        {
            // This header datasource serves the title, number, series and date drawn just below.
            IBusinessObject areaDatasource = (IBusinessObject)GetAreaDatasource(documentConfiguration.GetDocumentArea("pdfHeaderArea"));

            //Generate title
            DrawItem(ref pdfDocument, documentConfiguration.GetItem("pdfHeaderArea", "pdfTitle"), areaDatasource,
                    -1f, HorizontalAlignment.Left, PdfTextStyle.Title.Name);

            //Generate header
            float colWidth = (pdfDocument.PageSize.Width - 30) / 3;
            pdfDocument.DrawEmptyLine();
            // Number and series share a row with the date; for example, a 595-wide page gives (595
            // - 30) / 3 ≈ 188.3 for each of the first two cells, and the date is drawn with width
            // -1.
            DrawItem(ref pdfDocument, documentConfiguration.GetItem("pdfHeaderArea", "pdfNo"), areaDatasource,
                colWidth, HorizontalAlignment.Center, HeaderStyleName);
            DrawItem(ref pdfDocument, documentConfiguration.GetItem("pdfHeaderArea", "pdfSeries"), areaDatasource,
                colWidth, HorizontalAlignment.Center, HeaderStyleName);
            DrawItem(ref pdfDocument, documentConfiguration.GetItem("pdfHeaderArea", "pdfDate"), areaDatasource,
                -1f, HorizontalAlignment.Center, HeaderStyleName);

            // Configurable header areas are split by the first value of their position into column
            // 1 and column 2; the second value orders areas within a column.
            var configurableAreas1 = documentConfiguration.DocumentAreas.Where(area => area.IsConfigurableHeaderArea && area.AreaPosition.Item1 == 1).ToList();
            var configurableAreas2 = documentConfiguration.DocumentAreas.Where(area => area.IsConfigurableHeaderArea && area.AreaPosition.Item1 == 2).ToList();

            // Two columns are used only when both lists have areas, each (width - 30) / 2 wide,
            // e.g. 282.5 on a 595-wide page; otherwise width -1 is used.
            if (configurableAreas2.Count > 0 && configurableAreas1.Count > 0)
            {
                colWidth = (pdfDocument.PageSize.Width - 30) / 2;
            }
            else
            {
                colWidth = -1;
            }

            if (configurableAreas2.Count == 0 || configurableAreas1.Count == 0)
            {
                // With one column empty the other is drawn alone; when both are empty the first,
                // empty list is picked and nothing is drawn.
                var configurableAreas = (configurableAreas2.Count == 0) ? configurableAreas1 : configurableAreas2;
                foreach (var area in configurableAreas.OrderBy(area => area.AreaPosition.Item2))
                {
                    pdfDocument.DrawEmptyLine();
                    if (!string.IsNullOrEmpty(area.Title))
                        pdfDocument.DrawText(area.Title, colWidth, -1, false, HorizontalAlignment.Center, PdfTextStyle.Header);
                    // Each area reads from its own bound object, so customer and employee areas
                    // can follow one another.
                    areaDatasource = (IBusinessObject)GetAreaDatasource(area);
                    foreach (var areaItem in area.AreaItems.OrderBy(i => i.Position))
                    {
                        if (!ShouldExcludeItem(area.AreaName, areaItem.PropertyName))
                        {
                            DrawItem(ref pdfDocument, areaItem, areaDatasource,
                                colWidth, HorizontalAlignment.Center, HeaderStyleName);
                        }
                    }
                }
            }
            else
            {
                // In two-column mode each column is flattened into one item list, with an optional
                // title entry and a blank separator entry per area, and the rows are then drawn
                // pairwise.
                List<PdfItem> items1 = new List<PdfItem>();
                List<PdfItem> items2 = new List<PdfItem>();
                foreach (var area in configurableAreas1.OrderBy(area => area.AreaPosition.Item2))
                {
                    if (!string.IsNullOrEmpty(area.Title))
                        items1.Add(new PdfItem(area.AreaTitleName, 0, null, area.Title));
                    items1.AddRange(area.AreaItems.Where(i => !ShouldExcludeItem(area.AreaName, i.PropertyName)).OrderBy(i => i.Position));
                    items1.Add(new PdfItem("blank", 0, null, string.Empty));
                }

                foreach (var area in configurableAreas2.OrderBy(area => area.AreaPosition.Item2))
                {
                    if (!string.IsNullOrEmpty(area.Title))
                        items2.Add(new PdfItem(area.AreaTitleName, 0, null, area.Title));
                    items2.AddRange(area.AreaItems.Where(i => !ShouldExcludeItem(area.AreaName, i.PropertyName)).OrderBy(i => i.Position));
                    items2.Add(new PdfItem("blank", 0, null, string.Empty));
                }

                // The longer list sets the row count, and the shorter side is padded with empty
                // cells so the following rows stay paired.
                int areaItemsCount = Math.Max(items1.Count, items2.Count);
                // Both lists are known to hold at least one entry here, since each column has an
                // area and every area adds a blank separator.
                PdfArea pdfArea1 = documentConfiguration.GetMostProbableDocumentArea(items1[0].PropertyName);
                IBusinessObject datasource1 = (IBusinessObject)GetAreaDatasource(pdfArea1);
                PdfArea pdfArea2 = documentConfiguration.GetMostProbableDocumentArea(items2[0].PropertyName);
                IBusinessObject datasource2 = (IBusinessObject)GetAreaDatasource(pdfArea2);
                for (int i = 0; i < areaItemsCount; ++i)
                {
                    if (i < items1.Count)
                    {
                        // The datasource changes only when the item's area binds a different
                        // object; when no area is found the previous datasource is kept.
                        var currentArea = documentConfiguration.GetMostProbableDocumentArea(items1[i].PropertyName);
                        if (currentArea != null && currentArea.BindedObjectName != pdfArea1.BindedObjectName)
                        {
                            pdfArea1 = currentArea;
                            datasource1 = (IBusinessObject)GetAreaDatasource(pdfArea1);
                        }
                        DrawItem(ref pdfDocument, items1[i], datasource1, colWidth,
                            HorizontalAlignment.Center, HeaderStyleName);
                    }
                    else
                    {
                        pdfDocument.DrawText(string.Empty, colWidth, -1, false, HorizontalAlignment.Left, pdfDocument.Styles[HeaderStyleName]);
                    }

                    if (i < items2.Count)
                    {
                        var currentArea = documentConfiguration.GetMostProbableDocumentArea(items2[i].PropertyName);
                        if (currentArea != null && currentArea.BindedObjectName != pdfArea2.BindedObjectName)
                        {
                            pdfArea2 = currentArea;
                            datasource2 = (IBusinessObject)GetAreaDatasource(pdfArea2);
                        }
                        // The right cell uses width -1, as the row-ending cells elsewhere in this
                        // file do, while the left cell keeps the half-page width.
                        DrawItem(ref pdfDocument, items2[i], datasource2, -1f,
                            HorizontalAlignment.Center, HeaderStyleName);
                    }
                    else
                    {
                        pdfDocument.DrawText(string.Empty, -1f, -1, false, HorizontalAlignment.Left, pdfDocument.Styles[HeaderStyleName]);
                    }
                }
            }

            //Generate details
            var detailArea = documentConfiguration.GetDocumentArea("pdfDetailsArea");
            var tableDesc = new PdfTableDescription();
            // Only items with a data member become columns; the item whose Position equals this
            // count gets width -1, so positions are expected to run 1 to n, e.g. the fifth of five
            // columns.
            int itemCount = detailArea.AreaItems.Where(i => !string.IsNullOrEmpty(i.DataMember)).Count();
            float width = 0;
            foreach (var item in detailArea.AreaItems.Where(i => !string.IsNullOrEmpty(i.DataMember)).OrderBy(i => i.Position))
            {
                // Items reached once the running width has hit the usable page width are skipped,
                // so later columns are dropped, not wrapped.
                if (width < pdfDocument.PageSize.Width - 30)
                {
                    float itemWidth = item.GetDefaultWidth();
                    if (item.Position == itemCount)
                    {
                        itemWidth = -1f;
                    }
                    else
                    {                        
                        if (width + itemWidth > pdfDocument.PageSize.Width - 30)
                        {
                            // When a column would overflow, its width becomes the room left. For
                            // example, a 535-wide usable page with width at 500 gives 535 - 500 = 35.
                            itemWidth = pdfDocument.PageSize.Width - 30 - width;                            
                        }
                    }
                    // Each column binds its data member, shows the item's label as header and is
                    // marked numeric per item.
                    tableDesc.AddColumnDescription(new PdfColumnDescription(item.DataMember, item.Label, itemWidth, item.IsNumeric()));
                    // The running width grows by each column width, so the guard above stops
                    // adding columns once the page limit is reached.
                    width += itemWidth;
                }
            }

            // The detail area's bound object name must be one of the two detail row types so that
            // this cast gets a sorted collection.
            var detailDataSource = (IBindingListView)GetAreaDatasource(detailArea);
            pdfDocument.DrawEmptyLine();
            // The selector returns a style name per row: discount-generated sale rows get the blue
            // style, every other row the plain cell style.
            pdfDocument.DrawTable(tableDesc, detailDataSource, (item) =>
            {
                if (item is Sales.SaleDetailRowItem saleItem && saleItem.IsGeneratedFromDiscountProduct)
                {
                    return DiscountStyleName;
                }
                return PdfTextStyle.Cell.Name;
            }, detailArea.HasBorders, true);

            //Generate subtotals
            var subtotalsArea = documentConfiguration.GetDocumentArea("pdfSubtotalsArea");
            areaDatasource = (IBusinessObject)GetAreaDatasource(subtotalsArea);
            // Each subtotal row is a 300-wide blank spacer, a 100-wide label cell, and the value
            // right-aligned in the remaining width.
            width = 300;
            pdfDocument.DrawEmptyLine();
            foreach (var item in subtotalsArea.AreaItems.OrderBy(i => i.Position))
            {
                //Cheating totals:) to look better
                if (item.PropertyName == "pdfDetailsSubtotalsTotalValue")
                {
                    // Before the total value, an extra spacer and a line drawn with width -1 are
                    // added above that row.
                    pdfDocument.DrawText(string.Empty, width, -1, false, HorizontalAlignment.Left, PdfTextStyle.Normal);
                    pdfDocument.DrawLine(-1);
                }

                //Label
                pdfDocument.DrawText(string.Empty, width, -1, false, HorizontalAlignment.Left, PdfTextStyle.Normal);
                // The label prefers the fixed text over the item label, and the value is drawn
                // without its label so the name does not appear twice.
                pdfDocument.DrawText($"{item.FixedText ?? item.Label}: ", 100, -1, false, HorizontalAlignment.Center, pdfDocument.Styles[HeaderStyleName]);

                //Value                                         
                DrawItem(ref pdfDocument, item, areaDatasource, -1f,
                    HorizontalAlignment.Right, HeaderStyleName, drawLabel: false);
            }

            //Generate footer
            var footerArea = documentConfiguration.GetDocumentArea("pdfFooterArea");
            areaDatasource = (IBusinessObject)GetAreaDatasource(footerArea);
            pdfDocument.DrawEmptyLine();
            // The pdfFooter item is left out because it only holds the footer image path already
            // given to CreateDocument.
            foreach (var item in footerArea.AreaItems.Where(it => it.PropertyName != "pdfFooter").OrderBy(i => i.Position))
            {
                if (item.PropertyName == "pdfSignature")
                {
                    // Without a contact name an extra empty line is added, giving the signature
                    // the spacing the contact line would otherwise provide.
                    if (string.IsNullOrEmpty(_contactName)) pdfDocument.DrawEmptyLine();
                    DrawItem(ref pdfDocument, item, areaDatasource,
                        -1f, HorizontalAlignment.Center, HeaderStyleName);
                }
                else if (item.PropertyName == "pdfContactName")
                {
                    // The contact name line is preceded by an empty line and uses the header
                    // style, unlike the plain footer items.
                    pdfDocument.DrawEmptyLine();
                    DrawItem(ref pdfDocument, item, areaDatasource,
                        -1f, HorizontalAlignment.Center, HeaderStyleName);
                }
                else
                {
                    // All remaining footer items are drawn centred in the normal style.
                    DrawItem(ref pdfDocument, item, areaDatasource,
                        -1f, HorizontalAlignment.Center, PdfTextStyle.Normal.Name);
                }
            }
        }

        #endregion
    }
}
