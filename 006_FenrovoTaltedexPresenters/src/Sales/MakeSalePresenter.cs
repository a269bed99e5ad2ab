/*
 * Drives the sale and return entry screen on top of the shared operation presenter. The view's
 * IsReturn flag picks the operation, the layout setting and the document type: a delivery note
 * only when the customer is flagged for them and the user may deliver goods, otherwise an invoice.
 * Header setup adds a sale-type combo that is filled later from _saleTypes, by PrepareHeaderData
 * and then SetHeaderDataSources. When a depot loads for a new, validated main header, the user may
 * be offered a sale proposal, and accepting it rebuilds the details from the proposed products.
 * Validation adds sale-only limits on minimum value, discounts, credit and daily cash receipts to
 * the base checks.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Collections.Generic;
using Fenrovo.CompactFramework.BusinessObjects;
using Fenrovo.CompactFramework.Collections;
using Fenrovo.CompactFramework.ComponentModel;
using Fenrovo.CompactFramework.Scanning;
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.CompactFramework.ComponentModel.Commands;
using Fenrovo.Taltedex.Business.Services;
using Fenrovo.Taltedex.Business.Model;
using Fenrovo.Taltedex.Business.Model.Customers;
using Fenrovo.Taltedex.Business.Model.Documents;
using Fenrovo.Taltedex.Business.Model.Products;
using Fenrovo.Taltedex.Business.Model.Receipts;
using Fenrovo.Taltedex.Business.Model.Sales;
using Fenrovo.Taltedex.Business.Common;
using Fenrovo.Taltedex.Presenters.Properties;
using Fenrovo.Taltedex.Presenters.Operations;

namespace Fenrovo.Taltedex.Presenters.Sales
{
	public class MakeSalePresenter : OperationPresenter<IMakeSaleView>
	{
		/// <summary>
		/// Sale types for the current direction and delivery-note mode; PrepareHeaderData fills it
		/// and SetHeaderDataSources binds it to the SaleTypeID combo, so it is null until the first
		/// prepare.
		/// </summary>
		private List<SaleTypeInfo> _saleTypes;

		public MakeSalePresenter(IOperationService operationService, IBarcodeService barcodeService)
			: base(operationService, barcodeService)
		{
		}

		protected override Operation Operation
		{
			get
			{
				return (View.IsReturn ? Operation.Return : Operation.Sale);
			}
		}

		protected override byte SaleTypeID
		{
			get
			{
				if (UseDeliveryNotes)
				{
					// Boxing to object lets the conditional mix the two enum types; Convert.ToByte
					// then reads the underlying numeric value of the boxed enum.
					return Convert.ToByte(!View.IsReturn ? (object)SaleType.DeliveryNote : ReturnType.DeliveryNote);
				}
				return Convert.ToByte(!View.IsReturn ? (object)SaleType.Invoice : ReturnType.Invoice);
			}
		}

		protected override bool AllowOperationInFullLockMode
		{
			get { return false; }
		}

		public override bool UseProductsMinimalLayout
		{
			get
			{
				// Returns and sales keep separate minimal-layout settings, each false when unset.
				return ApplicationContext.Current.GetSetting(View.IsReturn ? "ReturnMinimalLayout" : "SaleMinimalLayout", false);
			}
		}

		protected bool UseDeliveryNotes
		{
			get
			{
				// Both conditions must hold, the customer's delivery-notes flag and the
				// authorization to deliver goods; otherwise SaleTypeID falls back to invoices.
				return (CurrentCustomer.PropertiesMask.HasFlag(CustomerProperties.UseDeliveryNotes) && _operationService.ConfigurationService.Authorization.CanDeliverGoods());
			}
		}

		protected bool ShouldDisplaySaleProposal
		{
			// Proposals apply only to sales, never returns, and only when main quantities are
			// shown, because proposed quantities are set in main units.
			get { return (ShouldDisplayMainQuantities && Operation == Operation.Sale); }
		}

		#region Configuring

		protected override void ConfigureHeaderView()
		{
			View.BeginUpdateHeaderLayout(true);
			ConfigureSaleTypes();
			ConfigurePaymentTypes();
			ConfigurePaymentTerm();
			ConfigurePaymentModes();
			ConfigureBanks();
			ConfigureDepots();
			ConfigureComment();
			View.EndUpdateHeaderLayout(false);
		}

		private void ConfigureSaleTypes()
		{
			// Bound to the header's SaleTypeID property and labelled by direction; its items come
			// later from _saleTypes, matched by ID and shown by Name.
			DetailComboBoxItemDescriptor saleTypesComboBox = new DetailComboBoxItemDescriptor(View.IsReturn ? Resources.Operations_ReturnType : Resources.Operations_SaleType, "SaleTypeID")
			{
				ValueMember = "ID",
				DisplayMember = "Name"
			};
			View.AddHeaderComboBoxItem(saleTypesComboBox);
		}

		#endregion

		#region Providers

		protected override IOperationProductView GetOperationProductView()
		{
			return GetView<IMakeSaleProductView>();
		}

		protected override IOperationPromotionsView GetOperationPromotionsView()
		{
			return GetView<IMakeSalePromotionsView>();
		}

		protected override IPreviewOperationView GetPreviewOperationView()
		{
			return GetView<IPreviewSaleView>();
		}

		#region Navigation

		protected const string NavigationActionSaleProposal = "SaleProposal";

		protected override List<NavigationAction> ProvideNavigationActions()
		{
			List<NavigationAction> actions = base.ProvideNavigationActions();
			// Starts hidden; OnRefreshNavigationActions shows it only on the details category when
			// proposals apply.
			actions.Add(new NavigationAction(NavigationActionSaleProposal, Resources.Operations_SaleProposal, null, null) { Visible = false });
			return actions;
		}

		protected override void OnRefreshNavigationActions(string category, bool isDetailsCategory)
		{
			base.OnRefreshNavigationActions(category, isDetailsCategory);
			View.GetNavigationAction(NavigationActionSaleProposal).Visible = (isDetailsCategory && ShouldDisplaySaleProposal);
		}

		public override async Task PerformActionAsync(NavigationAction action)
		{
			// The proposal action passes no preset types, so ShowSaleProposalAsync looks them up
			// itself; every other action goes to the base.
			if (action.Name == NavigationActionSaleProposal)
			{
				await ShowSaleProposalAsync(null);
				return;
			}
			await base.PerformActionAsync(action);
		}

		#endregion Navigation

		#endregion

		#region Views

		#region Sale Proposal View

		/// <summary>
		/// Opens the proposal picker and, on OK with a selection, replaces the document's details
		/// with the proposed products. A null list means the caller has not yet looked up the
		/// proposal types.
		/// </summary>
		private async Task ShowSaleProposalAsync(List<SaleProposalType> proposalTypes)
		{
			List<SaleProposalType> proposalTypesRef = proposalTypes;

			#region Validations

			if (proposalTypesRef == null)
			{
				// Types are looked up only for a working, main and validated header; otherwise the
				// list stays null and the user sees the unavailable message.
				if (IsWorkingHeader(CurrentHeader) && CurrentHeader.Main && IsHeaderValidated(CurrentHeader))
				{
					proposalTypesRef = _operationService.SaleManager.GetAvailableSaleProposalTypes(CurrentHeader.CustomerID, CurrentHeader.DepotID, LocalSettings.Instance.HideProductsWithoutStock);
				}

				if ((proposalTypesRef == null) || (proposalTypesRef.Count == 0))
				{
					await View.ShowInfoAsync(Resources.Operations_SaleProposalUnavailable);
					return;
				}
			}

			#endregion

			using (ISaleProposalsView view = GetView<ISaleProposalsView>())
			{
				view.AvailableProposalTypes = proposalTypesRef;
				view.CustomerID = CurrentHeader.CustomerID;
				view.DepotID = CurrentHeader.DepotID;
				// The picker is told to warn about replacing lines only when the operation already
				// has details.
				view.DisplaySaleReplaceMessage = OperationHasDetails;

				((SaleProposalsPresenter)view.Presenter).SetPerformingTask(_operationTask);
				ViewResult result = await View.DisplayPresentationViewAsync(view, (PredefinedButtons.OK | PredefinedButtons.Cancel));
				// Once the modal picker closes, the task's current view is set back to this
				// screen.
				_operationTask.SetCurrentView(View);
				if (result == ViewResult.OK)
				{
					IList<SaleProposalRowItem> saleProposals = view.SelectedProposals;
					if (saleProposals.IsNullOrEmpty() == false)
					{
						// The first selected row's proposal type decides how quantities are
						// computed for every selected product.
						SaleProposalType saleProposalType = saleProposals[0].BusinessObject.ProposalType;

						View.ShowOverlayView(Resources.Operations_GeneratingSale);
						// Filters and headers are cleared before the details are prepared, then
						// the filters are restored after the headers are generated.
						ResetFilters();
						_operationTask.ResetUHeaders();
						await PrepareDetailsDataAsync();

						// Products are fetched in one call by ID; a row whose product is not
						// returned is skipped.
						IList<UProduct> proposedProducts = UProduct.GetByIDs(saleProposals.Select(p => p.ID).ToArray());
						foreach (SaleProposalRowItem saleProposal in saleProposals)
						{
							UProduct product = proposedProducts.FirstOrDefault(p => (p.ID == saleProposal.ID));
							if (product != null)
							{
								// Missing customer stock counts as zero for the quantity math but
								// is stored as -1 on the product below.
								decimal customerStock = saleProposal.CustomerStock ?? 0;
								UProductRowItem productItem = new UProductRowItem(product);
								decimal quantity = 0;
								if (ShouldDisplayMainQuantities)
								{
									// Example: a proposal of 10 with customer stock 4 gives 6
									// basic units for the sales-based types; for ProductCounter,
									// stock 12 against 5 gives 7. A negative difference becomes 0,
									// and the result is converted to the product's unit. Any other
									// type, or hidden main quantities, leaves 0.
									switch (saleProposalType)
									{
										case SaleProposalType.AverageSales:
										case SaleProposalType.LastSale:
										case SaleProposalType.LastWeekSale:
											quantity = product.ConvertFromBasicQuantity(Math.Max(0, saleProposal.Quantity - customerStock));
											break;
										case SaleProposalType.ProductCounter:
											quantity = product.ConvertFromBasicQuantity(Math.Max(0, customerStock - saleProposal.Quantity));
											break;
									}
								}
								product.CustomerStock = saleProposal.CustomerStock ?? -1;
								bool hasBatches = _operationTask.HasBatches(productItem);
								bool shouldEditSeries = _operationTask.HasSeries(productItem);
								// A batched product starts at zero and carries the amount as a
								// requested quantity on the employee stock, for the batch editor
								// below to distribute.
								if (hasBatches == false)
								{
									product.Quantity = quantity;
								}
								else
								{
									product.Quantity = 0;
									product.EmployeeStock.RQuantity = quantity;
								}
								if (hasBatches || shouldEditSeries)
								{
									// The batch and series editors open only if the view lock can
									// be taken; otherwise the product keeps the quantities set
									// above.
									if (AquireViewLock(true))
									{
										try
										{
											if (hasBatches)
											{
												await _operationTask.EditBatchesAsync(productItem);
											}
											if (shouldEditSeries)
											{
												await _operationTask.EditProductSeriesAsync(productItem);
											}
										}
										finally
										{
											ReleaseViewLock();
										}
									}
									// Short pause after each product that needs batch or series
									// editing, whether or not the editors opened.
									await Task.Delay(250);
								}
							}
						}

						// Headers are generated from all fetched products. The details are then
						// reloaded with the used-products filter, depots, bank and totals are
						// refreshed, and the second tab is selected.
						await _operationTask.GenerateUHeadersAsync(proposedProducts, true);
						RestoreFilters();
						View.ProductFilters = UProductFilters.Used;
						await PrepareDetailsDataAsync();
						await LoadDetailsDataAsync();
						RefreshDepots(false);
						RefreshBank();
						UpdateTotals();
						await View.HideOverlayViewAsync();
						View.SelectTab(1);
					}
				}
			}
		}

		#endregion

		#endregion

		protected override void PrepareHeaderData()
		{
			base.PrepareHeaderData();
			// Must run before SetHeaderDataSources, which binds this list; the list depends on the
			// return flag and on the current customer's delivery-note mode.
			_saleTypes = SaleTypeInfo.GetAll(View.IsReturn, UseDeliveryNotes);
		}

		protected override void SetHeaderDataSources()
		{
			base.SetHeaderDataSources();

			DetailComboBoxItemDescriptor saleTypesComboBox = View.GetHeaderItemProperties<DetailComboBoxItemDescriptor>("SaleTypeID");
			// The combo exists only if ConfigureSaleTypes added it; otherwise no data source is
			// set.
			if (saleTypesComboBox != null)
			{
				saleTypesComboBox.DataSource = _saleTypes;
				View.UpdateHeaderItemProperties(saleTypesComboBox);
			}
		}

		protected override async Task LoadDepotDataAsync(UHeader header, bool showNotifications = false)
		{
			await base.LoadDepotDataAsync(header, showNotifications);
			// The proposal offer is made only in add-new mode, for sales showing main quantities,
			// on the working main header once it is validated.
			if (AddNewMode && ShouldDisplaySaleProposal && IsWorkingHeader(header))
			{
				if (header.Main && IsHeaderValidated(header))
				{
					List<SaleProposalType> proposalTypes = _operationService.SaleManager.GetAvailableSaleProposalTypes(header.CustomerID, header.DepotID, LocalSettings.Instance.HideProductsWithoutStock);
					if ((proposalTypes != null) && (proposalTypes.Count > 0))
					{
						string confirmMessage = Resources.Operations_SaleProposalConfirmation;
						// Two and three types have their own wording; any other count keeps the
						// general message.
						switch (proposalTypes.Count)
						{
							case 2:
								confirmMessage = Resources.Operations_SaleProposalConfirmation2;
								break;
							case 3:
								confirmMessage = Resources.Operations_SaleProposalConfirmation3;
								break;
						}
						// The loading overlay is hidden first so the question is not covered.
						await View.HideOverlayViewAsync();
						ViewResult result = await View.ShowYesNoQuestionAsync(confirmMessage);
						if (result == ViewResult.Yes)
						{
							// The types already fetched are passed on, so the picker does not
							// query them again.
							await ShowSaleProposalAsync(proposalTypes);
						}
					}
				}
			}
		}

		protected override UHeader CreateHeader(bool main)
		{
			return base.CreateHeader(main);
		}

		#region Validations

		private ValidationResult ValidateMinSaleValue()
		{
			ValidationResult result;
			// Starts valid and fails only when the total is below the MinInvoiceValue setting;
			// e.g. a total of 40 against a minimum of 50 fails, with 50 formatted as currency.
			result = new ValidationResult(true, string.Empty);
			decimal minInvoiceValue = ApplicationContext.Current.GetSetting<decimal>("MinInvoiceValue");
			if (CurrentHeader.TotalValue < minInvoiceValue)
			{
				result.IsValid = false;
				result.Message = string.Format(Resources.Operations_SaleMinValueRestriction, Utilities.FormatCurrencyValue(minInvoiceValue));
			}
			return result;
		}

		private ValidationResult ValidateMaxValueGenerateReceipts(ValidationResult prevResult)
		{
			ValidationResult result = prevResult;
			// Applies only to an invoice with zero payment term that is not a return, and only
			// after an earlier valid result; otherwise prevResult is returned as is.
			if (result.IsValid && (CurrentHeader.PaymentTerm == 0) && (CurrentHeader.SaleType.IsReturn == false) && (CurrentHeader.SaleType.DocumentType == DocumentType.Invoice))
			{
				PaymentModeInfo paymentMode = PaymentModeInfo.GetByID(CurrentHeader.PaymentModeID);

				if (paymentMode != null)
				{
					// The limit is checked only for payment modes flagged as cash that produce
					// receipts.
					if ((paymentMode.PropertiesMask.HasFlag(PaymentModeProperties.Cash)) && (paymentMode.DocumentType == DocumentType.Receipt))
					{
						bool applyForNaturalPerson = false;

						int naturalPersonAttrID = ApplicationContext.Current.GetSetting<int>("CustomerNaturalPersonAttributeID");
						// The natural-person flag is read from a configured customer attribute,
						// taken from the owner when the customer is not itself an owner; a setting
						// of zero or less applies the legal-person limit.
						if (naturalPersonAttrID > 0)
						{
							object attValue = CurrentCustomer.IsOwner ? CurrentCustomer.GetPropertyValue<object>("Attribute" + naturalPersonAttrID) : CurrentCustomer.Owner.GetPropertyValue<object>("Attribute" + naturalPersonAttrID);
							applyForNaturalPerson = ((attValue != null) && Convert.ToBoolean(attValue));
						}

						decimal maxReceiptsValue = applyForNaturalPerson ? ApplicationContext.Current.GetSetting<decimal>("MaxReceiptValue4NaturalPerson") : ApplicationContext.Current.GetSetting<decimal>("MaxReceiptValue4LegalPerson");
						decimal receiptsValue = 0;
						// An owner that owns no other customers counts only its own cash receipts
						// for today; otherwise the receipts of every customer under the same owner
						// are summed.
						if (CurrentCustomer.IsOwner && (CurrentCustomer.IsOwnerForOtherCustomers == false))
						{
							receiptsValue = _operationService.ReceiptManager.GetReceiptsCashValue(DateTime.Today, CurrentCustomer.ID);
						}
						else
						{
							IList<CustomerInfo> customerInfos = CustomerInfo.GetByOwner(CurrentCustomer.OwnerID);
							if (customerInfos.IsNullOrEmpty() == false)
							{
								receiptsValue = _operationService.ReceiptManager.GetReceiptsCashValue(DateTime.Today, customerInfos.Select(x => x.ID).ToArray());
							}
						}

						// Remaining allowance for today; e.g. a limit of 1000 with 800 received
						// leaves 200, so a total of 250 fails and 200 is quoted. At 1000 or more
						// received the allowance is 0 and the limit-reached message is used.
						decimal diffValue = (receiptsValue >= maxReceiptsValue) ? 0 : (maxReceiptsValue - receiptsValue);
						if (CurrentHeader.TotalValue > diffValue)
						{
							result = new ValidationResult(false, diffValue == 0 ? Resources.ReceiptValidation_MaximumCashValueReached : String.Format(Resources.ReceiptValidation_MaximumCashAllowed, diffValue));
						}
					}
				}
			}
			return result;
		}

		public override async Task<ValidationResult> ValidateDataAsync()
		{
			// Each check runs only while the result is still valid, so the first failing result is
			// returned.
			ValidationResult result = await base.ValidateDataAsync();

			if (result.IsValid)
			{
				result = ValidateDetailsCount();
			}

			if (result.IsValid)
			{
				// Returns skip the sale-only limits below.
				if (View.IsReturn == false)
				{
					if (result.IsValid)
					{
						result = ValidateMinSaleValue();
					}

					if (result.IsValid)
					{
						bool shouldCheckDiscounts = await ValidateMinValueForDiscountsAsync();
						// The discount check yields only a bool, so it sets just IsValid on the
						// current result.
						result.IsValid = shouldCheckDiscounts;
					}

					if (result.IsValid)
					{
						result = ValidateOverallDiscountLimit();
					}

					if (result.IsValid)
					{
						result = ValidateCredit();
					}

					// Called in every sale case, but it acts only when the result is still valid.
					result = ValidateMaxValueGenerateReceipts(result);
				}
			}

			return result;
		}

		#endregion
	}
}
