/*
 * Drives the order-taking screen by specializing the shared operation presenter for orders. It
 * adds order header fields: a delivery date, an optional delivery address, payment settings,
 * depots, a distributor and operator pair, and a comment. It also adds four navigation actions
 * that open order proposals, undelivered proposals, real sales and sales potential. Both proposal
 * flows rebuild the order's products from the rows the user selects. The distributor and operator
 * lookup lists are loaded in PrepareHeaderData and cleared in OnUnloadData, and the methods that
 * pick and list distributors and operators filter those lists. ValidateDataAsync runs a chain of
 * order checks and stops at the first one that fails.
 */
using System;
using System.Threading.Tasks;
using System.Collections.Generic;
using System.Linq;
using Fenrovo.CompactFramework.ComponentModel.Commands;
using Fenrovo.CompactFramework.Collections;
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.Taltedex.Business.Common;
using Fenrovo.Taltedex.Business.Model;
using Fenrovo.Taltedex.Business.Model.Customers;
using Fenrovo.Taltedex.Business.Model.Documents;
using Fenrovo.Taltedex.Business.Model.Products;
using Fenrovo.Taltedex.Business.Model.Organization;
using Fenrovo.Taltedex.Business.Model.Reports;
using Fenrovo.Taltedex.Business.Model.Orders;
using Fenrovo.Taltedex.Business.Services;
using Fenrovo.Taltedex.Presenters.Operations;
using Fenrovo.Taltedex.Presenters.Customers;
using Fenrovo.Taltedex.Presenters.Reports;
using Fenrovo.Taltedex.Presenters.Properties;
using Fenrovo.CompactFramework.ComponentModel;
using Fenrovo.CompactFramework.Utils;
using Fenrovo.CompactFramework.Scanning;
using Fenrovo.Taltedex.Presenters.Documents;

namespace Fenrovo.Taltedex.Presenters.Orders
{
	/// <summary>
	/// Presenter for the Order operation. Each override calls its base member and then adds
	/// order-specific header items, actions, defaults and checks.
	/// </summary>
	public class TakeOrderPresenter : OperationPresenter<ITakeOrderView>
	{

		#region Variables

		/// <summary>
		/// Active distributor depots sorted by name. Loaded only when the header has a
		/// DistributorDepotID item, and filtered by depot ID to choose and list the header's
		/// distributor. Null after OnUnloadData.
		/// </summary>
		private List<DistributorDepotInfo> _distributorDepots;
		/// <summary>
		/// Active operators sorted by name. Loaded only when the header has an OperatorID item, and
		/// filtered by DistributorDepotID to choose and list the header's operator. Null after
		/// OnUnloadData.
		/// </summary>
		private List<OperatorInfo> _operators;

		#endregion

		#region Constructors

		/// <summary>
		/// Passes both services to the base presenter; the order logic uses the operation service's
		/// OrderManager and UseDistributors.
		/// </summary>
		public TakeOrderPresenter(IOperationService operationService, IBarcodeService barcodeService)
			: base(operationService, barcodeService)
		{ }
		
		#endregion

		#region Protected constants

		/// <summary>
		/// Action names are used both when registering the actions and when PerformActionAsync and
		/// OnRefreshNavigationActions look them up, so all three places must use the same
		/// constants.
		/// </summary>
		protected const string NavigationActionOrderProposal = "OrderProposal";
		protected const string NavigationActionUndeliveredProposal = "UndeliveredProposal";
		protected const string NavigationActionRealSales = "RealSales";
		protected const string NavigationActionPotentialSales = "PotentialSales";

		#endregion

		#region Overrides

		protected override Operation Operation => Operation.Order;

		protected override byte SaleTypeID => 0;

		/// <summary>
		/// The setting is read again on every access and defaults to false when it is absent.
		/// </summary>
		protected override bool AllowOperationInFullLockMode => ApplicationContext.Current.GetSetting<bool>("OrderInFullLockMode", false);

		public override bool UseProductsMinimalLayout => ApplicationContext.Current.GetSetting<bool>("OrderMinimalLayout", false);

		/// <summary>
		/// Registers ShowLinkedEntity after the base setup; header link items name this command in
		/// their CommandName to open their linked entity.
		/// </summary>
		public override void ConfigureView()
		{
			base.ConfigureView();

			// The string parameter is the data member of the link item that was tapped;
			// ShowLinkedEntityAsync acts only on "DeliveryAddress".
			base.RegisterCommand("ShowLinkedEntity", new RelayCommand<string>(async dataMember => await ShowLinkedEntityAsync(dataMember)));
		}

		/// <summary>
		/// Adds the order header items between BeginUpdateHeaderLayout and EndUpdateHeaderLayout,
		/// so the layout is rebuilt once after all items are in place.
		/// </summary>
		protected override void ConfigureHeaderView()
		{
			this.View.BeginUpdateHeaderLayout();

			this.View.AddHeaderDateTimeItem(new DetailDateTimeItemDescriptor(Resources.Operations_DeliveryDate, "DeliveryDate")
			{
				ImageName = "OperationDeliveryDate"
			});

			// The delivery address item exists only under this setting. ValidateDataAsync checks
			// for the item with HasHeaderItem before it requires an address.
			if (ApplicationContext.Current.GetSetting<bool>("DeliveryAddressInOrder", false))
			{
				View.AddHeaderLinkItem(new DetailLinkItemDescriptor(Resources.CommonTexts_DeliveryAddress, "DeliveryAddress")
				{
					ImageName = "ReceiptsAddress",
					Mandatory = true,
					CommandName = "ShowLinkedEntity"
				});
			}

			ConfigurePaymentTypes();
			ConfigurePaymentTerm();
			ConfigurePaymentModes();
			ConfigureBanks();
			// ConfigureDistributors adds nothing when distributors are off. PrepareHeaderData then
			// finds no DistributorDepotID or OperatorID item and leaves both lookup lists
			// unloaded.
			ConfigureDepots();
			ConfigureDistributors();
			ConfigureComment();

			this.View.EndUpdateHeaderLayout(false);
		}

		/// <summary>
		/// Opens the delivery address list for a customer freshly loaded by ID, preselecting the
		/// header's current address. When the user confirms with OK, the chosen address goes to the
		/// header, the customer's address list is replaced and saved, and the saved customer
		/// replaces the selected customer's business object. ResetDeliveryAddresses runs whatever
		/// the result.
		/// </summary>
		private async Task ShowLinkedEntityAsync(string dataMember)
		{
			if (dataMember == "DeliveryAddress")
			{
				using (IDeliveryAddressesView view = base.GetView<IDeliveryAddressesView>())
				{
					Customer customer = Customer.GetByID(View.SelectedCustomer.ID);

					view.Title = Resources.Customer_AddressInfo;
					view.AllowAddNew = true;
					view.AllowUpdate = true;
					view.MetadataType = EntityMetadataType.Customer;
					view.Customer = customer;
					view.ShouldSaveDataChanges = true;
					((DeliveryAddressesPresenter)view.Presenter).SelectedAddressInfo = CurrentHeader.DeliveryAddress;

					// AllowUpdate was set true just above, so the buttons shown are OK and Back.
					await View.DisplayPresentationViewAsync(view, ((view.AllowUpdate ? PredefinedButtons.OK : PredefinedButtons.None) | PredefinedButtons.Back), PresentationMode.Default);

					DeliveryAddressesPresenter presenter = (DeliveryAddressesPresenter)view.Presenter;

					if ((view.Result == ViewResult.OK))
					{
						CurrentHeader.DeliveryAddress = presenter.SelectedAddressInfo;
						customer.SetDeliveryAddresses(presenter.DeliveryAddresses);
						customer = Customer.Save(customer);
						// Storing the saved instance keeps later reads of the selected customer,
						// such as CreateHeader's default address, in step with what was saved.
						View.SelectedCustomer.BusinessObject = customer;
					}

					presenter.ResetDeliveryAddresses();
				}
			}
		}

		/// <summary>
		/// Proposals make sense only when at least one kind of quantity, main or retail, is shown.
		/// </summary>
		protected bool ShouldDisplayOrderProposal => ShouldDisplayMainQuantities || ShouldDisplayRetailQuantities;

		/// <summary>
		/// Real sales are offered only when SalesInfoDays is positive; zero or a missing setting
		/// hides the action.
		/// </summary>
		protected bool ShouldDisplayRealSales => ApplicationContext.Current.GetSetting<int>("SalesInfoDays", false) > 0;

		protected bool ShouldDisplayPotentialSales => ApplicationContext.Current.GetSetting<int>("SalesPotentialAttribute", false) != 0;

		/// <summary>
		/// Can only narrow the base permissions. An editable quantity kind stays editable only when
		/// its header passes ValidateDistributorDepot. A missing header gives false, and with
		/// distributors off an existing header keeps its permission.
		/// </summary>
		protected override void UpdateQuantitiesPermissions()
		{
			base.UpdateQuantitiesPermissions();

			if (this._operationTask.Permissions.CanEditMainQuantities)
			{
				this._operationTask.Permissions.CanEditMainQuantities = ValidateDistributorDepot(this._mainHeader);
			}

			if (this._operationTask.Permissions.CanEditRetailQuantities)
			{
				this._operationTask.Permissions.CanEditRetailQuantities = ValidateDistributorDepot(this._retailHeader);
			}
		}

		protected override IOperationProductView GetOperationProductView()
		{
			return GetView<ITakeOrderProductView>();
		}

		protected override IOperationPromotionsView GetOperationPromotionsView()
		{
			return GetView<ITakeOrderPromotionsView>();
		}

		protected override IPreviewOperationView GetPreviewOperationView()
		{
			return GetView<IPreviewOrderView>();
		}

		/// <summary>
		/// The four order actions start hidden; OnRefreshNavigationActions decides their visibility
		/// each time the category changes.
		/// </summary>
		protected override List<NavigationAction> ProvideNavigationActions()
		{
			List<NavigationAction> actions = base.ProvideNavigationActions();
			
			actions.Add(new NavigationAction(NavigationActionOrderProposal, Resources.Operations_OrderProposal) { Visible = false });
			actions.Add(new NavigationAction(NavigationActionUndeliveredProposal, Resources.Operations_UndeliveredProposal) { Visible = false });
			actions.Add(new NavigationAction(NavigationActionRealSales, Resources.NavigationItem_ViewRealSales) { Visible = false });
			actions.Add(new NavigationAction(NavigationActionPotentialSales, Resources.NavigationItem_ViewSalesPotential) { Visible = false });

			return actions;
		}

		/// <summary>
		/// All four actions appear only in a details category. The undelivered proposal needs
		/// nothing more, while the other three also need their display condition.
		/// </summary>
		protected override void OnRefreshNavigationActions(string category, bool isDetailsCategory)
		{
			base.OnRefreshNavigationActions(category, isDetailsCategory);

			View.GetNavigationAction(NavigationActionOrderProposal).Visible = (isDetailsCategory && ShouldDisplayOrderProposal);
			View.GetNavigationAction(NavigationActionUndeliveredProposal).Visible = isDetailsCategory;
			View.GetNavigationAction(NavigationActionRealSales).Visible = (isDetailsCategory && ShouldDisplayRealSales);
			View.GetNavigationAction(NavigationActionPotentialSales).Visible = (isDetailsCategory && ShouldDisplayPotentialSales);
		}

		/// <summary>
		/// Unknown action names fall through to the base presenter.
		/// </summary>
		public override async Task PerformActionAsync(NavigationAction action)
		{
			switch (action.Name)
			{
				case NavigationActionOrderProposal:

					// Passing null makes ShowOrderProposalAsync look up the proposal types itself
					// and report when none are available.
					await ShowOrderProposalAsync(null);
					break;

				case NavigationActionUndeliveredProposal:

					await ShowUndeliveredProposalAsync(true);
					break;

				case NavigationActionRealSales:

					await ShowRealSalesAsync();
					break;

				case NavigationActionPotentialSales:

					await ShowPotentialSalesAsync();
					break;

				default:

					await base.PerformActionAsync(action);
					break;
			}
		}

		/// <summary>
		/// With null types, the available proposal types are looked up, but only for a working,
		/// validated current header; otherwise, or when none come back, an info message is shown.
		/// Types passed in by LoadDepotDataAsync skip that lookup.
		/// </summary>
		private async Task ShowOrderProposalAsync(List<OrderProposalType> proposalTypes)
		{
			if (proposalTypes == null)
			{
				if (IsWorkingHeader(CurrentHeader) && IsHeaderValidated(CurrentHeader))
				{
					proposalTypes = this._operationService.OrderManager.GetAvailableOrderProposalTypes(CurrentHeader.CustomerID, CurrentHeader.DepotID, LocalSettings.Instance.HideProductsWithoutStock);
				}

				if ((proposalTypes == null || proposalTypes.Count == 0))
				{
					await View.ShowInfoAsync(Resources.Operations_OrderProposalUnavailable);
					return;
				}
			}

			using (IOrderProposalsView view = GetView<IOrderProposalsView>())
			{
				view.AvailableProposalTypes = proposalTypes;
				view.CustomerID = CurrentHeader.CustomerID;
				view.DepotID = CurrentHeader.DepotID;
				// Tells the proposals view whether the operation already has details, since
				// accepting a proposal rebuilds them.
				view.DisplayOrderReplaceMessage = OperationHasDetails;

				((OrderProposalsPresenter)view.Presenter).SetPerformingTask(this._operationTask);

				ViewResult result = await View.DisplayPresentationViewAsync(view, (PredefinedButtons.OK | PredefinedButtons.Cancel), PresentationMode.Default);
				// Hands the task back to this view after the child view closes, whether or not the
				// user confirmed.
				this._operationTask.SetCurrentView(this.View);

				if ((result == ViewResult.OK))
				{
					IList<OrderProposalRowItem> orderProposals = view.SelectedProposals;

					if (!orderProposals.IsNullOrEmpty())
					{
						// The proposal type of the first selected row decides how the quantities
						// of every selected row are computed.
						OrderProposalType proposalType = orderProposals[0].BusinessObject.ProposalType;

						View.ShowOverlayView(Resources.Operations_GeneratingOrder);

						// Filters and generated headers are cleared before regeneration and
						// restored afterwards. The details are prepared once before
						// GenerateUHeadersAsync and prepared and loaded again after it so the view
						// shows the new lines.
						ResetFilters();
						this._operationTask.ResetUHeaders();

						await this.PrepareDetailsDataAsync();

						IList<UProduct> products = Business.Model.Products.UProduct.GetByIDs(orderProposals.Select(p => p.ID).ToArray());

						switch (proposalType)
						{
							case OrderProposalType.LastOrder:
							case OrderProposalType.LastWeekOrder:
							case OrderProposalType.AverageSales:

								foreach (OrderProposalRowItem orderProposal in orderProposals)
								{
									Business.Model.Products.UProduct product = products.FirstOrDefault(p => p.ID == orderProposal.ID);

									if (product != null)
									{
										decimal customerStock = orderProposal.CustomerStock.GetValueOrDefault();
										// Ordered amount is the proposed quantity minus the
										// customer's stock, floored at zero, then converted from
										// basic units. For example, a proposal of 10 and stock of
										// 4 gives 6, and stock of 12 gives 0. A missing stock
										// counts as 0 here.
										product.Quantity = product.ConvertFromBasicQuantity(ShouldDisplayMainQuantities ? Math.Max(decimal.Zero, orderProposal.Quantity - customerStock) : decimal.Zero);
										product.RetailQuantity = product.ConvertFromBasicQuantity(ShouldDisplayRetailQuantities ? Math.Max(decimal.Zero, orderProposal.RetailQuantity - customerStock) : decimal.Zero);
										// -1 is stored when the proposal row has no customer stock
										// value.
										product.CustomerStock = (orderProposal.CustomerStock.HasValue ? orderProposal.CustomerStock.GetValueOrDefault() : -1);
									}
								}
								break;

							// For counter proposals the subtraction is reversed: customer stock
							// minus the row's quantity, floored at zero. For example, stock of 10
							// and a quantity of 3 orders 7. Main quantities take precedence, and
							// retail is set only when main is not displayed. When neither is
							// displayed, the product's quantities are left as they were.
							case OrderProposalType.ProductCounter:

								foreach (OrderProposalRowItem orderProposal in orderProposals)
								{
									Business.Model.Products.UProduct product = products.FirstOrDefault(p => p.ID == orderProposal.ID);

									if (product != null)
									{
										decimal customerStock = orderProposal.CustomerStock.GetValueOrDefault();

										if (this._operationTask.Permissions.ShouldDisplayMainQuantities)
										{
											product.Quantity = product.ConvertFromBasicQuantity(Math.Max(decimal.Zero, customerStock - orderProposal.Quantity));
											product.RetailQuantity = decimal.Zero;
										}
										else if (this._operationTask.Permissions.ShouldDisplayRetailQuantities)
										{
											product.Quantity = decimal.Zero;
											product.RetailQuantity = product.ConvertFromBasicQuantity(Math.Max(decimal.Zero, customerStock - orderProposal.RetailQuantity));
										}

										product.CustomerStock = (orderProposal.CustomerStock.HasValue ? orderProposal.CustomerStock.GetValueOrDefault() : -1);
									}
								}
								break;
						}

						await this._operationTask.GenerateUHeadersAsync(products, true);

						RestoreFilters();

						// After regeneration the product list is switched to show only products
						// that are in use.
						this.View.ProductFilters = UProductFilters.Used;

						await this.PrepareDetailsDataAsync();
						await this.LoadDetailsDataAsync();

						RefreshDepots(false);
						RefreshBank();
						UpdateTotals();

						await this.View.HideOverlayViewAsync();

						// Moves to the tab at index 1 once the order is generated; the undelivered
						// flow does not change tab.
						this.View.SelectTab(1);
					}
				}
			}
		}

		/// <summary>
		/// When called with true, the flow first checks with OrderManager that an undelivered
		/// proposal exists for the current header's customer and depot.
		/// </summary>
		private async Task ShowUndeliveredProposalAsync(bool verifyAvailability)
		{
			if ((verifyAvailability) && (!VerifyUndeliveredProposalAvailability(CurrentHeader)))
			{
				await View.ShowInfoAsync(Resources.Operations_UndeliveredProposalUnavailable);
				return;
			}

			using (IUndeliveredProposalsView view = GetView<IUndeliveredProposalsView>())
			{
				view.CustomerID = CurrentHeader.CustomerID;
				view.DepotID = CurrentHeader.DepotID;
				view.DisplayOrderReplaceMessage = OperationHasDetails;

				((UndeliveredProposalsPresenter)view.Presenter).SetPerformingTask(this._operationTask);

				ViewResult result = await View.DisplayPresentationViewAsync(view, (PredefinedButtons.OK | PredefinedButtons.Cancel), PresentationMode.Default);
				this._operationTask.SetCurrentView(this.View);

				if ((result == ViewResult.OK))
				{
					// GetSelectedItems may return null, which yields a null list that
					// IsNullOrEmpty treats as nothing selected.
					List<UndeliveredProposalRowItem> undeliveredProposals = view.GetSelectedItems()?.Cast<UndeliveredProposalRowItem>().ToList();

					if (!undeliveredProposals.IsNullOrEmpty())
					{
						View.ShowOverlayView(Resources.Operations_GeneratingOrder);

						ResetFilters();
						this._operationTask.ResetUHeaders();

						await this.PrepareDetailsDataAsync();

						IList<Business.Model.Products.UProduct> products = Business.Model.Products.UProduct.GetByIDs(undeliveredProposals.Select(p => p.ID).ToArray());

						foreach (UndeliveredProposalRowItem undeliveredProposal in undeliveredProposals)
						{
							Business.Model.Products.UProduct product = products.FirstOrDefault(p => p.ID == undeliveredProposal.ID);

							if (product != null)
							{
								// Undelivered amounts are used as they are, with no subtraction of
								// customer stock, and are converted from basic units only for the
								// quantity kinds that are displayed.
								product.Quantity = product.ConvertFromBasicQuantity(ShouldDisplayMainQuantities ? undeliveredProposal.Undelivered : decimal.Zero);
								product.RetailQuantity = product.ConvertFromBasicQuantity(ShouldDisplayRetailQuantities ? undeliveredProposal.RUndelivered : decimal.Zero);
								product.CustomerStock = (undeliveredProposal.CustomerStock.HasValue ? undeliveredProposal.CustomerStock.GetValueOrDefault() : -1);
							}
						}

						await this._operationTask.GenerateUHeadersAsync(products, true);

						RestoreFilters();

						this.View.ProductFilters = UProductFilters.Used;

						await this.PrepareDetailsDataAsync();
						await this.LoadDetailsDataAsync();

						RefreshDepots(false);
						RefreshBank();
						UpdateTotals();

						await this.View.HideOverlayViewAsync();
					}
				}
			}
		}

		/// <summary>
		/// Availability also depends on the stock-hiding local setting and the view's allowed
		/// operation types.
		/// </summary>
		private bool VerifyUndeliveredProposalAvailability(UHeader header)
		{
			return this._operationService.OrderManager.IsUndeliveredProposalAvailable(header.CustomerID, header.DepotID, LocalSettings.Instance.HideProductsWithoutStock, View.AllowedOperationTypes);
		}

		/// <summary>
		/// Checks for real-sales data for the current customer before opening the read-only view,
		/// which has only a Back button.
		/// </summary>
		private async Task ShowRealSalesAsync()
		{
			if (!RealSaleProductInfo.HasValues(CurrentCustomer.ID))
			{
				await this.View.ShowInfoAsync(Resources.Operations_RealSalesUnavailable);
				return;
			}

			using (IRealSalesView view = GetView<IRealSalesView>())
			{
				view.SelectedCustomerID = CurrentCustomer.ID;

				await this.View.DisplayPresentationViewAsync(view, PredefinedButtons.Back, PresentationMode.Default);
			}
		}

		/// <summary>
		/// Sales potential data is checked for the current employee day's date and the selected
		/// customer.
		/// </summary>
		private async Task ShowPotentialSalesAsync()
		{
			if (SalesPotentialValueInfo.HasValues(ApplicationContext.Current.CurrentEmployeeDay.Date, this.View.SelectedCustomer.ID))
			{
				using (ISalesPotentialView view = GetView<ISalesPotentialView>())
				{
					view.SelectedCustomer = this.View.SelectedCustomer;

					await this.View.DisplayPresentationViewAsync(view, PredefinedButtons.Back, PresentationMode.Default);
				}
			}
			else
			{
				await this.View.ShowInfoAsync(Resources.Operations_SalesPotentialUnavailable);
			}
		}

		/// <summary>
		/// Loads each lookup list only when its header item was added, which happens only when
		/// distributors are in use.
		/// </summary>
		protected override void PrepareHeaderData()
		{
			base.PrepareHeaderData();

			if (base.View.HasHeaderItem("DistributorDepotID"))
			{
				_distributorDepots = DistributorDepotInfo.GetList(DistributorDepotInfo.ActiveObjectFilter, new PropertySortDescriptor("Name"));
			}

			if (base.View.HasHeaderItem("OperatorID"))
			{
				_operators = OperatorInfo.GetList(OperatorInfo.ActiveObjectFilter, new PropertySortDescriptor("Name"));
			}
		}

		/// <summary>
		/// Releases the lookup lists after the base unload; they are loaded again on the next
		/// PrepareHeaderData.
		/// </summary>
		protected override void OnUnloadData()
		{
			base.OnUnloadData();

			if (_distributorDepots != null)
			{
				_distributorDepots.Clear();
				_distributorDepots = null;
			}

			if (_operators != null)
			{
				_operators.Clear();
				_operators = null;
			}
		}

		/// <summary>
		/// After the base loads depot data for a new order with a working, validated header, asks
		/// the user whether to use the available proposal types. The overlay is hidden before the
		/// yes/no question, and the found types are passed on so ShowOrderProposalAsync does not
		/// query them again.
		/// </summary>
		protected override async Task LoadDepotDataAsync(UHeader header, bool showNotifications = false)
		{
			await base.LoadDepotDataAsync(header, showNotifications);

			if ((AddNewMode && ShouldDisplayOrderProposal && IsWorkingHeader(header) && IsHeaderValidated(header)))
			{
				List<OrderProposalType> proposalTypes = this._operationService.OrderManager.GetAvailableOrderProposalTypes(header.CustomerID, header.DepotID, LocalSettings.Instance.HideProductsWithoutStock);

				if (proposalTypes?.Count > 0)
				{
					string confirmMessage;

					// One or two types are named through resources keyed
					// "Operations_OrderProposalType_" plus the enum name. Three or more are
					// reported only by their count written as text.
					switch (proposalTypes.Count)
					{
						case 1: confirmMessage = string.Format(Resources.Operations_OrderProposalConfirmation1, Resources.ResourceManager.GetString($"Operations_OrderProposalType_{proposalTypes[0]}")); break;
						case 2: confirmMessage = string.Format(Resources.Operations_OrderProposalConfirmation2, Resources.ResourceManager.GetString($"Operations_OrderProposalType_{proposalTypes[0]}"), Resources.ResourceManager.GetString($"Operations_OrderProposalType_{proposalTypes[1]}")); break;
						default: confirmMessage = string.Format(Resources.Operations_OrderProposalConfirmationX, Utilities.FormatDigitAsText(proposalTypes.Count)); break;
					}

					await View.HideOverlayViewAsync();

					if ((await View.ShowYesNoQuestionAsync(confirmMessage) == ViewResult.Yes))
					{
						await ShowOrderProposalAsync(proposalTypes);
					}
				}
			}
		}

		/// <summary>
		/// Builds a header with order defaults: the delivery date, the delivery address, the
		/// payment term, the distributor and operator, and the extra measure unit.
		/// </summary>
		protected override UHeader CreateHeader(bool main)
		{
			UHeader header = base.CreateHeader(main);

			int deliveryDays = ApplicationContext.Current.GetSetting<int>("DefaultDeliveryDays", false);
			int minDeliveryDays = ApplicationContext.Current.GetSetting<int>("MinDeliveryDays", false);

			// A negative minimum becomes 1. The default delivery days are then raised to the
			// minimum. For example, a default of 0 with a minimum of 2 gives delivery two days
			// after the header date, and a default of 0 with a minimum of -1 gives one day.
			if (minDeliveryDays < 0)
			{
				minDeliveryDays = 1;
			}

			if (deliveryDays < minDeliveryDays)
			{
				deliveryDays = minDeliveryDays;
			}

			header.DeliveryDate = header.Date.AddDays(deliveryDays);

			if (ApplicationContext.Current.GetSetting<bool>("DeliveryAddressInOrder", false))
			{
				// The customer's default delivery info is written to both the header and the
				// selected customer object; it is null when the customer has no default address.
				header.DeliveryAddress = View.SelectedCustomer.BusinessObject.DeliveryAddress = DeliveryAddress.GetCustomerDefault(this.View.SelectedCustomer.ID)?.DeliveryInfo;
			}

			if (header.PaymentTypeID == (int)PaymentTypes.PreferredDay)
			{
				InitializePaymentTerm(ref header);
			}

			if (_operationService.UseDistributors)
			{
				// The distributor must be set first, because InitializeOperator picks from the
				// operators of the header's distributor depot.
				InitializeDistributor(ref header);
				InitializeOperator(ref header);
			}

			// A positive OrderExtraUnitID sets the header's measure unit, which
			// ValidateMaxOrderQuantity later needs for its limit.
			int orderExtraUnitID = ApplicationContext.Current.GetSetting<int>("OrderExtraUnitID", false);
			if (orderExtraUnitID > 0)
			{
				header.MeasureUnitID = orderExtraUnitID;
			}

			return header;
		}

		/// <summary>
		/// Adds the distributor combo, which is mandatory and shows a "none" text for empty
		/// selection, followed by the optional operator combo. Both bind to the ID and Name of
		/// their items.
		/// </summary>
		private void ConfigureDistributors()
		{
			if (!_operationService.UseDistributors)
			{
				return;
			}

			var distributorDepotDescriptor = new DetailComboBoxItemDescriptor(Resources.Operations_Distributor, "DistributorDepotID")
			{
				ImageName = "OperationDistributorDepot",
				ValueMember = "ID",
				DisplayMember = "Name",
				EmptySelectionText = Resources.CommonTexts_NoneM,
				Mandatory = true,
			};

			View.AddHeaderComboBoxItem(distributorDepotDescriptor);

			var operatorDescriptor = new DetailComboBoxItemDescriptor(Resources.Operations_Operator, "OperatorID")
			{
				ImageName = "OperationOperator",
				ValueMember = "ID",
				DisplayMember = "Name",
			};

			View.AddHeaderComboBoxItem(operatorDescriptor);
		}

		/// <summary>
		/// The depot to match comes from the header when DistributorDepotBasedOn is Order, and
		/// otherwise from the customer, or 0 when the customer has none. The first active
		/// distributor depot for that depot is chosen, or null when none matches.
		/// </summary>
		private void InitializeDistributor(ref UHeader header)
		{
			int depotID = (ApplicationContext.Current.GetSetting<Fenrovo.Taltedex.Business.Model.DistributorDepotBasedOn>("DistributorDepotBasedOn", false) == Fenrovo.Taltedex.Business.Model.DistributorDepotBasedOn.Order ? header.DepotID : CurrentCustomer.DepotID.GetValueOrDefault());

			DistributorDepotInfo distributorDepot = (from x in _distributorDepots
													 where x.DepotID == depotID
													 select x).FirstOrDefault();

			header.DistributorDepotID = distributorDepot?.ID;
		}

		/// <summary>
		/// Limits the distributor choices to those for the same depot as InitializeDistributor
		/// uses. With a distributor set, the combo is enabled and cannot be emptied; without one,
		/// it is disabled and shows the no-distributor message.
		/// </summary>
		private void RefreshDistributors()
		{
			DetailComboBoxItemDescriptor descriptor = View.GetHeaderItemProperties<DetailComboBoxItemDescriptor>("DistributorDepotID");

			if (descriptor != null)
			{
				int depotID = (ApplicationContext.Current.GetSetting<Fenrovo.Taltedex.Business.Model.DistributorDepotBasedOn>("DistributorDepotBasedOn", false) == Fenrovo.Taltedex.Business.Model.DistributorDepotBasedOn.Order ? CurrentHeader.DepotID : CurrentCustomer.DepotID.GetValueOrDefault());

				descriptor.DataSource = (from x in _distributorDepots
										 where x.DepotID == depotID
										 select x).ToList();

				if (CurrentHeader.DistributorDepotID.HasValue)
				{
					descriptor.AllowEmptySelection = false;
					descriptor.ErrorMessage = string.Empty;
					descriptor.Enabled = true;
				}
				else
				{
					descriptor.AllowEmptySelection = true;
					descriptor.ErrorMessage = Resources.Operations_NoDistributorDepotAvailable;
					descriptor.Enabled = false;
				}

				View.UpdateHeaderItemProperties(descriptor);
			}
		}

		/// <summary>
		/// Picks the operator marked default among those of the header's distributor depot, or else
		/// the first one by name. The operator is null when there is no distributor or no operator.
		/// SingleOrDefault throws when more than one operator there is marked default.
		/// </summary>
		private void InitializeOperator(ref UHeader header)
		{
			int? operatorID = null;

			if (header.DistributorDepotID.HasValue)
			{
				int distributorDepotID = header.DistributorDepotID.Value;

				List<OperatorInfo> availableOperators = (from x in _operators
														 where x.DistributorDepotID == distributorDepotID
														 select x).ToList();

				if (!availableOperators.IsNullOrEmpty())
				{
					OperatorInfo _operator = availableOperators.SingleOrDefault(op => op.IsDefault);
					operatorID = (_operator != null ? _operator.ID : availableOperators[0].ID);
				}
			}

			header.OperatorID = operatorID;
		}

		/// <summary>
		/// Lists the operators of the header's distributor, or none when no distributor is set, and
		/// hides the combo while the header has no operator.
		/// </summary>
		private void RefreshOperators()
		{
			DetailComboBoxItemDescriptor descriptor = View.GetHeaderItemProperties<DetailComboBoxItemDescriptor>("OperatorID");

			if (descriptor != null)
			{
				int? operatorInfoID = CurrentHeader.DistributorDepotID;

				descriptor.DataSource = (operatorInfoID.HasValue ? (from x in _operators
																	where x.DistributorDepotID == operatorInfoID.Value
																	select x).ToList() : null);

				descriptor.Visible = CurrentHeader.OperatorID.HasValue;
				View.UpdateHeaderItemProperties(descriptor);
			}
		}

		/// <summary>
		/// Caps the delivery date at twelve months after the header date, refreshes payment types
		/// for preferred-day payment, and then refreshes the distributor and operator combos.
		/// </summary>
		protected override void RefreshCurrentHeader()
		{
			base.RefreshCurrentHeader();

			DetailDateTimeItemDescriptor dateDescriptor = base.View.GetHeaderItemProperties<DetailDateTimeItemDescriptor>("DeliveryDate");

			if (dateDescriptor != null)
			{
				dateDescriptor.MaxAllowedPeriod = new TimePeriod(CurrentHeader.Date, CurrentHeader.Date.AddMonths(12));
				View.UpdateHeaderItemProperties(dateDescriptor);
			}

			if (CurrentHeader.PaymentTypeID == (int)PaymentTypes.PreferredDay)
			{
				RefreshPaymentTypes();
			}

			RefreshDistributors();
			RefreshOperators();
		}

		/// <summary>
		/// Order-specific reactions run before the base handler. A depot change re-picks the
		/// distributor only when distributors are in use and depend on the order's depot. A
		/// distributor change re-picks the operator.
		/// </summary>
		protected override async Task HandleHeaderPropertyChanged(UHeader header, string propertyName)
		{
			switch(propertyName)
			{
				case "DepotID":

					if (_operationService.UseDistributors && IsWorkingHeader(header) && ApplicationContext.Current.GetSetting<DistributorDepotBasedOn>("DistributorDepotBasedOn", false) == DistributorDepotBasedOn.Order)
					{
						InitializeDistributor(ref header);
						RefreshDistributors();
					}
					break;

				case "DistributorDepotID":

					if (IsWorkingHeader(header))
					{
						InitializeOperator(ref header);
						RefreshOperators();
					}
					break;
			}

			await base.HandleHeaderPropertyChanged(header, propertyName);
		}

		/// <summary>
		/// Adds nothing to the base options.
		/// </summary>
		public override NavigationGroup GetProductNavigationOptions(UProductRowItem productItem)
		{
			return base.GetProductNavigationOptions(productItem);
		}

		/// <summary>
		/// A header counts as validated only when the base checks pass and it also satisfies the
		/// distributor requirement.
		/// </summary>
		protected override bool IsHeaderValidated(UHeader header)
		{
			bool isValidated = base.IsHeaderValidated(header);

			if (isValidated)
			{
				isValidated = ValidateDistributorDepot(header);
			}

			return isValidated;
		}

		/// <summary>
		/// A null header fails. With distributors off any header passes; with them on, the header
		/// needs a distributor depot.
		/// </summary>
		private bool ValidateDistributorDepot(UHeader header)
		{
			if (header != null)
			{
				if (_operationService.UseDistributors)
				{
					return header.DistributorDepotID.HasValue;
				}

				return true;
			}

			return false;
		}

		/// <summary>
		/// The minimum applies only to the first order of the visit for this header kind, as
		/// OrderManager reports, and needs the header's VisitID. The limit comes from MinOrderValue
		/// or MinRetailValue. An empty order passes. For example, with a minimum of 100, a total of
		/// 80 fails and a total of 0 passes.
		/// </summary>
		private bool ValidateMinOrderValue(UHeader header, out string reason)
		{
			reason = string.Empty;

			if (_operationService.OrderManager.IsFirstOrder(header.VisitID.Value, View.HeaderID, header.Main, out _))
			{
				decimal minOrderValue = ApplicationContext.Current.GetSetting<decimal>(header.Main ? "MinOrderValue" : "MinRetailValue", false);

				if ((header.TotalValue > 0) && (header.TotalValue < minOrderValue))
				{
					reason = string.Format(header.Main ? Resources.Operations_MainOrderMinValueRestriction : Resources.Operations_RetailOrderMinValueRestriction, Utilities.FormatCurrencyValue(minOrderValue));
					return false;
				}
			}

			return true;
		}

		/// <summary>
		/// Checks main before retail and skips retail once main fails, so the message is from the
		/// last header checked.
		/// </summary>
		private ValidationResult ValidateMinOrderValue()
		{
			ValidationResult result = new ValidationResult(true, string.Empty);
			string reason;

			if (_mainHeader != null)
			{
				result.IsValid = ValidateMinOrderValue(_mainHeader, out reason);
				result.Message = reason;
			}

			if (result.IsValid && (_retailHeader != null))
			{
				result.IsValid = ValidateMinOrderValue(_retailHeader, out reason);
				result.Message = reason;
			}

			return result;
		}

		/// <summary>
		/// Adds the weights of both headers and compares the sum with MaxOrderWeight; a limit of
		/// zero or less turns the check off. For example, 30 plus 25 against a limit of 50 fails.
		/// </summary>
		private ValidationResult ValidateMaxOrderWeight()
		{
			ValidationResult result = new ValidationResult(true, string.Empty);
			decimal maxWeight = ApplicationContext.Current.GetSetting<decimal>("MaxOrderWeight", false);

			if (maxWeight > decimal.Zero)
			{
				decimal weight = (_mainHeader != null ? _mainHeader.Weight : decimal.Zero) + (_retailHeader != null ? _retailHeader.Weight : decimal.Zero);

				if (weight > decimal.Zero && weight > maxWeight)
				{
					result.Message = string.Format(Resources.Orders_OrderMaxWeightExceeded, Utilities.FormatQuantityValue(maxWeight, MeasureUnitInfo.GetWeightMeasureUnit(), true));
					result.IsValid = false;
				}
			}

			return result;
		}

		/// <summary>
		/// The measure unit is read from the main header, or from the retail header when there is
		/// no main. The combined quantity of both headers is compared with MaxOrderExtraUnits, and
		/// a non-positive limit or an unknown unit skips the check.
		/// </summary>
		private ValidationResult ValidateMaxOrderQuantity()
		{
			ValidationResult result = new ValidationResult(true, string.Empty);

			if ((_mainHeader?.MeasureUnitID != null || _retailHeader?.MeasureUnitID != null))
			{
				MeasureUnitInfo measureUnit = MeasureUnitInfo.GetByID((_mainHeader ?? _retailHeader).MeasureUnitID.Value);
				decimal maxQuantity = ApplicationContext.Current.GetSetting<decimal>("MaxOrderExtraUnits", false);

				if ((measureUnit != null) && (maxQuantity > decimal.Zero))
				{
					decimal quantity = (_mainHeader != null ? _mainHeader.Quantity : decimal.Zero) + (_retailHeader != null ? _retailHeader.Quantity : decimal.Zero);

					if (quantity > decimal.Zero && quantity > maxQuantity)
					{
						result.Message = string.Format(Resources.Orders_OrderMaxQuantityExceeded, Utilities.FormatQuantityValue(maxQuantity, measureUnit, true));
						result.IsValid = false;
					}
				}
			}

			return result;
		}

		/// <summary>
		/// Counts whole calendar days between the header date and the delivery date, ignoring time
		/// of day. For example, a header on day 10 with delivery on day 11 and a minimum of 2
		/// fails, and the message gives day 12. Headers without a delivery date pass, and a
		/// negative minimum turns the check off.
		/// </summary>
		private ValidationResult ValidateMinOrderDeliveryDate()
		{
			ValidationResult result = new ValidationResult(true, string.Empty);

			int minDeliveryDays = ApplicationContext.Current.GetSetting<int>("MinDeliveryDays", false);

			if (minDeliveryDays >= 0)
			{
				if (_mainHeader != null)
				{
					if (_mainHeader.DeliveryDate.HasValue)
					{
						if (Convert.ToInt32(((_mainHeader.DeliveryDate.Value.Date) - (_mainHeader.Date.Date)).TotalDays) < minDeliveryDays)
						{
							result.IsValid = false;
							result.Message = string.Format(Resources.Orders_OrderMinDeliveryDate, Utilities.FormatShortDate(_mainHeader.Date.AddDays(minDeliveryDays)));
						}
					}
				}

				if (result.IsValid && (_retailHeader != null))
				{
					if (_retailHeader.DeliveryDate.HasValue)
					{
						if (Convert.ToInt32(((_retailHeader.DeliveryDate.Value.Date) - (_retailHeader.Date.Date)).TotalDays) < minDeliveryDays)
						{
							result.IsValid = false;
							result.Message = string.Format(Resources.Orders_OrderMinDeliveryDate, Utilities.FormatShortDate(_retailHeader.Date.AddDays(minDeliveryDays)));
						}
					}
				}
			}

			return result;
		}

		/// <summary>
		/// Runs the order checks in a fixed sequence and stops at the first failure, because each
		/// later step runs only while the result is still valid.
		/// </summary>
		public override async Task<ValidationResult> ValidateDataAsync()
		{
			ValidationResult result = await base.ValidateDataAsync();

			if (result.IsValid)
			{
				result = ValidateDetailsCount();
			}

			if (result.IsValid && (!ValidateDistributorDepot(CurrentHeader)))
			{
				result.IsValid = false;
				result.Message = Resources.Operations_NoDistributorDepotAvailable;
			}

			if (result.IsValid)
			{
				result = ValidateMinOrderValue();
			}

			if (result.IsValid)
			{
				// Only the validity is taken from the discount check; the message stays as the
				// previous step left it.
				result.IsValid = await ValidateMinValueForDiscountsAsync();
			}

			if (result.IsValid)
			{
				result = ValidateOverallDiscountLimit();
			}

			if (result.IsValid)
			{
				result = ValidateCredit();
			}

			// The delivery address is required only when its header item exists.
			if (result.IsValid && (this.View.HasHeaderItem("DeliveryAddress")) && (string.IsNullOrEmpty(CurrentHeader.DeliveryAddress)))
			{
				result.IsValid = false;
				result.Message = Resources.DeliveryAddresses_MandatorySelection;
			}

			if (result.IsValid)
			{
				result = ValidateMaxOrderWeight();
			}

			if (result.IsValid)
			{
				result = ValidateMaxOrderQuantity();
			}

			if (result.IsValid)
			{
				result = ValidateMinOrderDeliveryDate();
			}

			return result;
		}

		#endregion
	}
}
