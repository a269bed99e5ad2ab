/*
 * Finalizes an order, sale or return built from a main header, a retail header or both.
 * ExecuteAsync runs the dialogs in order: a confirmation, a product preparation step when
 * finalizing is forced, the print configuration, the mark-out discount selection and the
 * derogation edit. Any cancel returns false before anything is saved. It then saves each header on
 * a worker thread, splits finalized headers into SHeaders and generates orders or sales from them.
 * After that it prints, and may print linked receipts. _operationConfig carries the answers from
 * these steps to SaveHeader and PerformFinalize, so they must run before the save.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

using Fenrovo.CompactFramework.Presentation;
using Fenrovo.Taltedex.Business.Common;
using Fenrovo.Taltedex.Business.Model;
using Fenrovo.Taltedex.Business.Model.Documents;
using Fenrovo.Taltedex.Business.Model.Orders;
using Fenrovo.Taltedex.Business.Model.Organization;
using Fenrovo.Taltedex.Business.Model.Printing;
using Fenrovo.Taltedex.Business.Model.Prices;
using Fenrovo.Taltedex.Business.Model.Products;
using Fenrovo.Taltedex.Business.Model.Receipts;
using Fenrovo.Taltedex.Business.Model.Sales;
using Fenrovo.Taltedex.Business.Services;
using Fenrovo.Taltedex.Presenters.Orders;
using Fenrovo.Taltedex.Presenters.Prices;
using Fenrovo.Taltedex.Presenters.Printing;
using Fenrovo.Taltedex.Presenters.Properties;

namespace Fenrovo.Taltedex.Presenters.Operations
{
  /// <summary>
  /// The task passes itself to PrintingTask as the document provider, so the printed sales come
  /// from GetPrintDocuments.
  /// </summary>
  internal class FinalizeOperationTask : BaseOperationTask, IPrintDocumentProvider
  {
    private readonly Operation _operation;

    /// <summary>
    /// Either header may be null, but at least one must be set, or CurrentHeader.Operation throws
    /// in the constructor. Both are reassigned after saving because SaveHeader can return a
    /// different instance.
    /// </summary>
    private UHeader _mainHeader;
    private UHeader _retailHeader;

    /// <summary>
    /// Set to null when it carries no exceptions, may be replaced by the edited copy from the
    /// dialog, and is passed by ref to order generation.
    /// </summary>
    private Derogation _derogation;

    private readonly bool _forceFinalize;

    private readonly FinalizeOperationConfig _operationConfig;

    private PrintDocumentTask _printDocumentTask;

    public FinalizeOperationTask(IPresentationView view, IOperationService operationService,
      UHeader mainHeader, UHeader retailHeader, Derogation derogation, bool forceFinalize = false)
      : base(view, operationService)
    {
      _mainHeader = mainHeader;
      _retailHeader = retailHeader;
      _derogation = derogation;
      // A derogation with an empty exception mask is dropped. Otherwise its Value becomes the
      // combined total, e.g. main 100 plus retail 20 gives 120.
      if (_derogation != null)
      {
        if (_derogation.ExceptionsMask == OperationExceptionsMask.None)
        {
          _derogation = null;
        }
        else
        {
          _derogation.Value = (_mainHeader?.TotalValue ?? decimal.Zero) + (_retailHeader?.TotalValue ?? decimal.Zero);
        }
      }
      _forceFinalize = forceFinalize;
      _operation = CurrentHeader.Operation;
      _operationConfig = new FinalizeOperationConfig(_operation);
    }

    protected UHeader CurrentHeader => _mainHeader ?? _retailHeader;

    /// <summary>
    /// For orders, the question is asked only when the PendingOrders setting is on and no
    /// derogation exists, either on the header or passed in. Sales and returns follow PendingSales,
    /// and other operations keep true. A header that is already finalized is never confirmed again.
    /// </summary>
    protected bool ShouldConfirmFinalizeOperation
    {
      get
      {
        bool confirmationMessageEnabled = true;
        switch (_operation)
        {
          case Operation.Order:
            confirmationMessageEnabled = ApplicationContext.Current.GetSetting("PendingOrders", false) &&
                                         !CurrentHeader.DerogationID.HasValue && _derogation == null;
            break;
          case Operation.Sale:
          case Operation.Return:
            confirmationMessageEnabled = ApplicationContext.Current.GetSetting("PendingSales", false);
            break;
        }
        return confirmationMessageEnabled && !CurrentHeader.IsFinalized;
      }
    }

    protected PrintDocumentTask PrintingTask
    {
      get
      {
        // Built once and reused, so the configuration chosen in ExecuteAsync and the later
        // ShowPrintDocumentsAsync call share one task.
        if (_printDocumentTask == null)
        {
          SaleTypeInfo saleType = CurrentHeader.SaleType;
          bool printExtractedInvoice = false;
          // An extracted invoice is printed only for a non-return invoice or note with payment
          // term 0. Its payment mode must also be receipt-type and have the Cash flag.
          if (saleType != null && !saleType.IsReturn && ( saleType.DocumentType == DocumentType.Invoice || saleType.DocumentType == DocumentType.Note ) && 
            CurrentHeader.PaymentTerm == 0)
          {
            PaymentModeInfo paymentModeInfo = PaymentModeInfo.GetByID(CurrentHeader.PaymentModeID);
            printExtractedInvoice = paymentModeInfo != null && paymentModeInfo.DocumentType == DocumentType.Receipt && paymentModeInfo.PropertiesMask.HasFlag(PaymentModeProperties.Cash);
          }
          _printDocumentTask = new PrintDocumentTask(base.View, saleType.DocumentType, saleType.PrintOperation, printExtractedInvoice, this, false);
        }
        return _printDocumentTask;
      }
    }

    public override async Task<bool> ExecuteAsync()
    {
      // A forced finalize always asks, so the user can still decline.
      if (_forceFinalize || this.ShouldConfirmFinalizeOperation)
      {
        await ConfirmFinalizeOperationAsync();
      }

      if (_operationConfig.ShouldFinalizeOperation)
      {
        // On the forced path, products are prepared off the UI thread behind a wait overlay before
        // printing is configured.
        if (_forceFinalize)
        {
          View.UpdateOverlayView(Resources.CommonTexts_PleaseWait);
          await Task.Run(() =>
          {
            _operationService.ProductManager.PrepareUProducts(_operation, CurrentHeader.DepotID, 0, 0, 0, _mainHeader, _retailHeader);
          });
          await View.HideOverlayViewAsync();
        }

        if (_operationConfig.NeedsPrinting)
        {
          _operationConfig.PrintConfiguration = await PrintingTask.GetPrintConfigurationAsync();
          // A null configuration means printing was backed out of, so the task stops before saving
          // anything.
          if (_operationConfig.PrintConfiguration == null)
          {
            return false;
          }
        }

        await PrepareMarkoutDiscountsAsync();
        if (_operationConfig.IsCanceled)
        {
          return false;
        }
      }
      else if (_forceFinalize)
      {
        // A forced finalize that was declined ends without saving. A non-forced one still saves
        // the headers as unfinished.
        return false;
      }

      if (_derogation != null)
      {
        // Only credit-controller or payment-term exceptions open the edit dialog. Any result other
        // than Yes aborts before saving.
        if (_derogation.HasExceptions(DerogationType.CreditController) || _derogation.HasExceptions(DerogationType.PaymentTerm))
        {
          using (IEditDerogationView derogationView = GetView<IEditDerogationView>())
          {
            derogationView.AllowUpdate = true;

            derogationView.Derogation = _derogation;

            await View.HideOverlayViewAsync();
            await View.DisplayPresentationViewAsync(derogationView, (PredefinedButtons.OK | PredefinedButtons.Cancel));

            if (derogationView.SavingResult == ViewResult.Yes)
            {
              _derogation = ((EditDerogationPresenter) derogationView.Presenter).EditedDerogation;
            }
            else
            {
              return false;
            }
          }
        }
      }

      View.UpdateOverlayView(Resources.CommonTexts_PleaseWait);
      // Both headers are saved, main before retail. Only then does the derogation refresh read
      // their new totals.
      await Task.Run(() =>
      {
        if (_mainHeader != null)
        {
          _mainHeader = SaveHeader(_mainHeader);
        }
        if (_retailHeader != null)
        {
          _retailHeader = SaveHeader(_retailHeader);
        }

        if (_derogation == null)
        {
          // When no derogation is kept but the header still references one, that stored
          // derogation's Value is updated to the new combined total and saved.
          if (CurrentHeader.DerogationID.HasValue)
          {
            Derogation delDer = Derogation.GetByID(CurrentHeader.DerogationID.Value);
            delDer.Value = (_mainHeader?.TotalValue ?? decimal.Zero) + (_retailHeader?.TotalValue ?? decimal.Zero);
            Derogation.Save(delDer);
          }
        }
      });

      // Documents are printed only when the operation was actually finalized, never after a plain
      // save.
      if (_operationConfig.NeedsPrinting && _operationConfig.ShouldFinalizeOperation)
      {
        await PrintingTask.ShowPrintDocumentsAsync(_operationConfig.PrintConfiguration);

        // daca exista facturi cu plata cash print si chitanta
        if (this._operationService.ConfigurationService.Authorization.CanPrintReceipts())
        {
          // Linked documents that are already printed are wrapped as new print documents. The
          // receipt task takes its document type and operation from the first of them for the
          // whole list.
          List<PrintDocument> linkedDocuments =
            PrintingTask.PrintedDocuments.Where(p => ( p.LinkedDocument != null ) && ( p.LinkedDocument.Status == DocumentStatus.Printed ))
              .Select(p => new PrintDocument(p.LinkedDocument)).ToList();

          if ((linkedDocuments?.Count ?? 0) > 0)
          {
            var linkedDocPrint = new PrintListDocumentProvider(linkedDocuments);

            PrintDocumentTask ReceiptsPrintTask =
              new PrintDocumentTask(View, linkedDocuments[0].DocumentType, linkedDocuments[0].PrintOperation, false,
                linkedDocPrint);

            PrintConfigurationInfo printConfig = await ReceiptsPrintTask.GetPrintConfigurationAsync();
            // The chosen configuration is copied onto each receipt before printing. A null
            // configuration skips receipt printing without failing the task.
            if (printConfig != null)
            {
              foreach (PrintDocument doc in linkedDocuments)
              {
                doc.UpdateFrom(printConfig);
              }

              await ReceiptsPrintTask.ShowPrintDocumentsAsync(printConfig);

            }
          }
        }
      }

      await View.HideOverlayViewAsync();
      return true;
    }

    /// <summary>
    /// IsConfirmed is set whatever the answer is, and only a Yes enables finalizing. For operations
    /// other than the three listed, the question text stays null.
    /// </summary>
    private async Task ConfirmFinalizeOperationAsync()
    {
      string operationText = null;
      switch (_operation)
      {
        case Operation.Order:
          operationText = Resources.Operations_ConfirmFinalizeOrder;
          break;
        case Operation.Sale:
          operationText = Resources.Operations_ConfirmFinalizeSale;
          break;
        case Operation.Return:
          operationText = Resources.Operations_ConfirmFinalizeReturn;
          break;
      }

      var viewResult = await View.ShowYesNoQuestionAsync(operationText);
      _operationConfig.IsConfirmed = true;
      _operationConfig.ShouldFinalizeOperation = (viewResult == ViewResult.Yes);
    }

    /// <summary>
    /// Leaves the selections in one of three states that PerformFinalize passes on. They are null
    /// when highlighting is off, empty lists when nothing is marked out, or the user's picks.
    /// Cancelling the dialog sets IsCanceled, and ExecuteAsync then returns false.
    /// </summary>
    private async Task PrepareMarkoutDiscountsAsync()
    {
      if (_operationConfig.ShouldHighlightDiscounts)
      {
        if (HasMarkOutEntities())
        {
          using (IMarkOutDiscountsView markOutDiscountsView = GetView<IMarkOutDiscountsView>())
          {
            markOutDiscountsView.Operation = _operation;
            markOutDiscountsView.MaxAllowedItems = _operationConfig.MaxDetailsCount;
            var markOutPresenter = ((MarkOutDiscountsPresenter) markOutDiscountsView.Presenter);
            markOutPresenter.SetHeaders(_mainHeader, _retailHeader);
            var viewResult = await View.DisplayPresentationViewAsync(markOutDiscountsView, (PredefinedButtons.OK | PredefinedButtons.Cancel));
            if (viewResult == ViewResult.OK)
            {
              _operationConfig.SelectedMarkOutEntities = markOutPresenter.GetSelectedMarkOutEntities();
              _operationConfig.SelectedDiscountProducts = markOutPresenter.GetSelectedDiscountProducts();
            }
            else
            {
              _operationConfig.IsCanceled = true;
            }
          }
        }
        else
        {
          _operationConfig.SelectedMarkOutEntities = new List<MarkOutInfoRowItem>();
          _operationConfig.SelectedDiscountProducts = new List<DiscountProductRowItem>();
        }
      }
      else
      {
        _operationConfig.SelectedMarkOutEntities = null;
        _operationConfig.SelectedDiscountProducts = null;
      }
    }

    private bool HasMarkOutEntities()
    {
      // True when either present header has at least one mark-out discount or promotion.
      return _mainHeader != null && (_mainHeader.GetMarkOutDiscounts().Count > 0 || _mainHeader.GetMarkOutPromotions().Count > 0) ||
        _retailHeader != null && (_retailHeader.GetMarkOutDiscounts().Count > 0 || _retailHeader.GetMarkOutPromotions().Count > 0);
    }

    /// <summary>
    /// A header with no details is neither saved nor finalized, but its changes are still accepted.
    /// Only changed headers are saved as unfinished documents. Finalizing runs in modify mode only
    /// when an existing header had changes.
    /// </summary>
    private UHeader SaveHeader(UHeader header)
    {
      if (header.Details.Count > 0)
      {
        bool hasChanges = header.HasChanges();
        bool isNew = header.State == Fenrovo.CompactFramework.BusinessObjects.ObjectState.New;
        if (hasChanges)
        {
          header = _operationService.DocumentManager.SaveUnfinishedDocument(header, IsFeatureLicensed(SalesModule.TargetsFeature));
        }
        if (_operationConfig.ShouldFinalizeOperation)
        {
          PerformFinalize(header, hasChanges && !isNew);
        }
      }
      header.AcceptChanges();
      return header;
    }

    private void PerformFinalize(UHeader header, bool modifyMode)
    {
      // need to clasify into SHeaders
      if (!header.Main)
      {
        // Retail headers move every detail to the depot's retail management unit before grouping,
        // so they form separate SHeaders.
        int? depotRetailCostCenter = DepotInfo.GetByID(header.DepotID).RetailManagementUnitID;
        foreach (UDetail uDetail in header.Details)
        {
          uDetail.ManagementUnitID = depotRetailCostCenter;
        }
      }
      List<SHeader> sHeaders = new List<SHeader>();

      // Without a split by payment term, every detail gets one common term. For example, terms 0,
      // 30 and 60 become 60 under UseMaxPaymentTerm and 0 otherwise. Notifications are suppressed
      // only around the header assignment.
      if (!_operationConfig.ShouldSplitByPaymentTerm)
      {
        // adjust paymentTerm of the header and the details
        var paymentTerm = _operationConfig.UseMaxPaymentTerm ? header.Details.Max(d => d.PaymentTerm) : header.Details.Min(d => d.PaymentTerm);
        header.SuppressChangeNotifications = true;
        header.PaymentTerm = paymentTerm.Value;
        header.SuppressChangeNotifications = false;
        foreach (UDetail detail in header.Details)
        {
          detail.PaymentTerm = paymentTerm;
        }
      }
      // and group the details by MU and by PaymentTerm eventually
      foreach (var grp in header.Details.GroupBy(d => d, new UDetail.ManagementUnitPaymentTermSplitCriteriaComparer()))
      {
        // One SHeader is generated per group of the management-unit/payment-term comparer. It is
        // marked Modified in modify mode and New otherwise.
        SHeader newHeader = SHeader.GenerateFrom(header, modifyMode ? Fenrovo.CompactFramework.BusinessObjects.ObjectState.Modified : Fenrovo.CompactFramework.BusinessObjects.ObjectState.New);
        newHeader.ManagementUnitID = grp.Key.ManagementUnitID;
        newHeader.PaymentTerm = grp.Key.PaymentTerm.Value;
        // The due date is the header date plus the term in days, e.g. term 30 means 30 days later.
        newHeader.DueDate = newHeader.Date.AddDays(newHeader.PaymentTerm);
        foreach (UDetail detail in grp)
        {
          newHeader.Details.AddRange(SDetail.GenerateFrom(detail));
        }
        sHeaders.Add(newHeader);
      }

      List<SHeader> processedHeaders = new List<SHeader>();
      foreach (SHeader sHeader in sHeaders)
      {
        // Extended selections go to retail SHeaders and the others to main ones. A null selection
        // stays null for Process.
        var markOutDiscounts = _operationConfig.SelectedMarkOutEntities?
          .Where(d => d.IsExtended == !sHeader.Main)
          .Select(d => d.BusinessObject)
          .Cast<IMarkOutInfoBO>()
          .ToList();

        var discountProducts = _operationConfig.SelectedDiscountProducts?
          .Where(dp => dp.IsExtended == !sHeader.Main)
          .Select(dp => dp.BusinessObject)
          .ToList();

        // Process can return several headers per SHeader, using the split type, the maximum detail
        // count and the sort mode.
        processedHeaders.AddRange(sHeader.Process(_operationConfig.SplitItemsType, _operationConfig.MaxDetailsCount, _operationConfig.SortItemsMode, markOutDiscounts, discountProducts));
      }

      bool creditControllerFeature = IsFeatureLicensed(SalesModule.CreditControllerFeature);
      bool neededTotalsFeature = IsFeatureLicensed(SalesModule.TargetsFeature);
      // Order generation may change _derogation through ref. Sales also receive the print
      // configuration chosen earlier.
      if (_operationConfig.Operation == Operation.Order)
      {
        _operationService.OrderManager.GenerateOrders(processedHeaders, ref _derogation, creditControllerFeature, neededTotalsFeature);
      }
      else
      {
        _operationService.SaleManager.GenerateSales(processedHeaders, _operationConfig.PrintConfiguration, creditControllerFeature, neededTotalsFeature);
      }
    }

    #region Implementation of IPrintDocumentProvider

    /// <summary>
    /// Orders have no print documents. For other operations, each sale stored under the current
    /// header's ID becomes one PrintDocument.
    /// </summary>
    public IEnumerable<PrintDocument> GetPrintDocuments()
    {
      if (_operation == Operation.Order)
      {
        return null;
      }
      List<Sale> sales = Sale.GetList(Sale.PropertyEquals("UHeaderID", CurrentHeader.ID));
      List<PrintDocument> result = new List<PrintDocument>(sales.Count);
      result.AddRange(sales.Select(sale => new PrintDocument(sale)));
      return result;
    }

    #endregion
  }
}
