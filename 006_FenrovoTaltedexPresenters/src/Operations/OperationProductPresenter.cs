/*
 * Drives a product-detail screen inside an operation: it builds the header editors and read-only
 * labels, loads one product with its sale measure units, and saves each edit through a
 * PerformOperationTask. SetPerformingTask must run before the view is configured or loaded,
 * because almost every member reads _operationTask without a null check. OnLoadDataAsync prepares
 * _productItem, _measureUnits and _links on a worker thread, then binds them to the view and
 * refreshes formats, captions and visibility. Only after that does it subscribe
 * OnProductItemPropertyChanged, which routes each changed property to the matching save and
 * refresh. OnUnloadData unsubscribes the handler and disposes the item.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;

using Fenrovo.CompactFramework.BusinessObjects;
using Fenrovo.CompactFramework.Collections;
using Fenrovo.CompactFramework.ComponentModel;
using Fenrovo.CompactFramework.ComponentModel.Commands;
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.CompactFramework.Utils;
using Fenrovo.Taltedex.Business.Common;
using Fenrovo.Taltedex.Business.Model;
using Fenrovo.Taltedex.Business.Model.Common;
using Fenrovo.Taltedex.Business.Model.Prices;
using Fenrovo.Taltedex.Business.Model.Products;
using Fenrovo.Taltedex.Business.Services;
using Fenrovo.Taltedex.Presenters.Prices;
using Fenrovo.Taltedex.Presenters.Properties;

namespace Fenrovo.Taltedex.Presenters.Operations
{
	/// <summary>
	/// The protected Configure* helpers add header items keyed by property names of
	/// UProductRowItem. The Refresh* methods later look these items up by the same names and skip
	/// any that are absent, so a subclass may configure only a subset of them.
	/// </summary>
	public abstract class OperationProductPresenter<V> : BaseOperationPresenter<V>, IOperationProductPresenter
		where V : class, IOperationProductView
	{
		#region Nested types

		/// <summary>
		/// Selects which group of read-only price labels ConfigurePriceInfoRegion adds.
		/// </summary>
		protected enum PriceInfoRegion
		{
			General,
			Main,
			Retail
		}

		#endregion

		#region Fields
		
		/// <summary>
		/// Created in PrepareHeaderData and disposed and set to null in OnUnloadData, so it is null
		/// before loading and after unloading.
		/// </summary>
		protected UProductRowItem _productItem;
		/// <summary>
		/// Holds only the product's sale units, sorted by name. It feeds the measure-unit combo box
		/// and supplies the packaging options.
		/// </summary>
		private BusinessObjectCollection<ProductMeasureUnitInfo> _measureUnits;

		/// <summary>
		/// Set by SetPerformingTask. It provides the permissions and performs every save,
		/// validation and dialog for the product.
		/// </summary>
		private PerformOperationTask _operationTask;

		/// <summary>
		/// Name given to the links separator so RefreshLinks can hide it; SeparatorAttributes plays
		/// the same role for the attributes separator.
		/// </summary>
		private const string SeparatorLinks = "Links";
		private const string SeparatorAttributes = "Attributes";
		/// <summary>
		/// The same name is used to create the action in ConfigureView and to recognise it in
		/// PerformActionAsync.
		/// </summary>
		public const string NavigationActionProductHistory = "ProductHistory";

		#endregion

		#region Constructors
		
		protected OperationProductPresenter(IOperationService operationService)
            : base(operationService)
		{
			_watcher = new ExecutionWatcher(Log);
		}

		#endregion

		#region Public & protected members

		/// <summary>
		/// The history action starts hidden; OnLoadDataAsync decides its visibility once the
		/// product is known.
		/// </summary>
		public override void ConfigureView()
		{
			View.Title = Resources.Operations_ProductDetails;

			var actionHistory = new NavigationAction(NavigationActionProductHistory, Resources.Operations_ProductHistory) { Visible = false };
			View.AddNavigationActions(new[] { actionHistory });

			ConfigureHeaderView();
		}

		/// <summary>
		/// Re-attaches the task to the replacement view so the task works against the view now
		/// shown.
		/// </summary>
		protected override void OnViewChanged()
		{
			base.OnViewChanged();

			_operationTask.SetCurrentView(View);
		}

		protected void ConfigureCode()
		{
			View.AddHeaderLabelItem(new DetailItemDescriptor(Resources.CommonTexts_Code, "Code")
			{
				ImageName = "OperationCode",
				Enabled = false
			});
		}

		/// <summary>
		/// The combo stays editable if either quantity kind may be edited. Its DataSource is set
		/// later in SetHeaderDataSources, and RefreshEditableMeasureUnits may disable it for batch
		/// or series products.
		/// </summary>
		protected void ConfigureMeasureUnits()
		{
			var pmuItem = new DetailComboBoxItemDescriptor(Resources.CommonTexts_MeasureUnit, "MeasureUnitID")
			{
				ImageName = "OperationMeasureUnit",
				ValueMember = "ID",
				DisplayMember = "Name",
				Enabled = _operationTask.Permissions.CanEditMainQuantities || _operationTask.Permissions.CanEditRetailQuantities
			};
			View.AddHeaderComboBoxItem(pmuItem);
		}
		
		protected void ConfigureQuantities()
		{
			// When both quantity kinds are shown, the captions tell "main" from "retail"; when
			// only one is shown, it gets the plain caption. For example, with only main quantities
			// displayed, the single editor is captioned Operations_Quantity.
			bool allPermissions = _operationTask.Permissions.ShouldDisplayMainQuantities && _operationTask.Permissions.ShouldDisplayRetailQuantities;

			if (_operationTask.Permissions.ShouldDisplayMainQuantities)
			{
				var qtyItem = new DetailNumericItemDescriptor(allPermissions ? Resources.Operations_MainQuantity : Resources.Operations_Quantity, "Quantity")
				{
					ImageName = "OperationQuantity",
					MinValue = 0M,
					Enabled = _operationTask.Permissions.CanEditMainQuantities
				};
			    View.AddHeaderNumericItem(qtyItem, null);
			}
			if (_operationTask.Permissions.ShouldDisplayRetailQuantities)
			{
				var qtyItem = new DetailNumericItemDescriptor(allPermissions ? Resources.Operations_RetailQuantity : Resources.Operations_Quantity, "RetailQuantity")
				{
					ImageName = "OperationQuantity",
					MinValue = 0M,
					Enabled = _operationTask.Permissions.CanEditRetailQuantities
				};
			    View.AddHeaderNumericItem(qtyItem, null);
			}
			// The damaged-quantity editor exists only for return operations.
			if (((IOperationProductView) View).Operation == Operation.Return)
			{
				var qtyItem = new DetailNumericItemDescriptor(Resources.Operations_Damaged, "Damaged")
				{
					ImageName = "OperationDamaged",
					MinValue = 0M
				};
			    View.AddHeaderNumericItem(qtyItem, null);
			}

			// Both branches bind the same FormattedStock property. Only the caption and icon
			// change: depot stock for supply, van stock for every other operation.
			if (((IOperationProductView) View).Operation != Operation.Supply)
			{
				View.AddHeaderLabelItem(new DetailItemDescriptor(Resources.Operations_VanStock, "FormattedStock")
				{
					ImageName = "OperationVanStock",
					Enabled = false
				});
			}
			else
			{
				View.AddHeaderLabelItem(new DetailItemDescriptor(Resources.Operations_DepotStock, "FormattedStock")
				{
					ImageName = "OperationDepot",
					Enabled = false,
				});
			}

			// AllowEmptyValue lets the customer stock stay blank, unlike the quantity editors.
			if (ShouldDisplayCustomerStock)
			{
				var qtyItem = new DetailNumericItemDescriptor(Resources.Operations_CustomerStock, "CustomerStock")
				{
					ImageName = "OperationCustomerStock",
					MinValue = 0M,
					AllowEmptyValue = true
				};
			    View.AddHeaderNumericItem(qtyItem, null);
			}
		}

		protected void ConfigureCurrencyPrices()
		{
			// Prices are editable only if the user may edit at least one quantity kind and the
			// authorization service allows price changes.
			bool prEnabled = (_operationTask.Permissions.CanEditMainQuantities || _operationTask.Permissions.CanEditRetailQuantities);
			prEnabled = prEnabled && _operationService.ConfigurationService.Authorization.CanChangePrice();

			var showPriceMode = ApplicationContext.Current.GetSetting<ShowPriceMode>("ShowPrice");
            // When prices are editable, exactly one of the two price editors is enabled. For
            // example, with prEnabled true and mode CurrencyWithVAT, CurrencyPrice is disabled and
            // CurrencyPriceWithVAT is enabled; with any other mode it is the reverse.
            bool showWithVAT = (showPriceMode == ShowPriceMode.CurrencyWithVAT || showPriceMode == ShowPriceMode.DefaultCurrencyWithVAT);
            
            var cpItem = new DetailNumericItemDescriptor(Resources.Operations_CurrencyPrice, "CurrencyPrice")
			{
				Enabled = prEnabled && !showWithVAT
			};
		    View.AddHeaderNumericItem(cpItem, null);

			var cpwvItem = new DetailNumericItemDescriptor(Resources.Operations_CurrencyPriceWithVAT, "CurrencyPriceWithVAT")
			{
				Enabled = prEnabled & showWithVAT
			};
		    View.AddHeaderNumericItem(cpwvItem, null);

			// The minimum price is shown only when the authorization service allows it.
			if (_operationService.ConfigurationService.Authorization.CanChangePriceAndShowMinPrice())
			{
				View.AddHeaderLabelItem(new DetailItemDescriptor(Resources.Operations_MinPrice, "FormattedCurrencyMinPrice")
				{
					ImageName = "OperationMinPrice",
					Enabled = false
				});
			}
		}

		protected void ConfigureVAT()
		{
			View.AddHeaderLabelItem(new DetailItemDescriptor(Resources.CommonTexts_VAT, "FormattedVAT")
			{
				ImageName = "OperationVAT",
				Enabled = false
			});
		}

		/// <summary>
		/// Follows the same caption and permission rules as ConfigureQuantities. Each comment is
		/// limited to 500 characters.
		/// </summary>
		protected void ConfigureComments()
		{
			bool allPermissions = _operationTask.Permissions.ShouldDisplayMainQuantities && _operationTask.Permissions.ShouldDisplayRetailQuantities;

			if (_operationTask.Permissions.ShouldDisplayMainQuantities)
			{
				View.AddHeaderTextItem(new DetailTextItemDescriptor(allPermissions ? Resources.Operations_MainComment : Resources.CommonTexts_Comment, "Comment")
				{
					ImageName = "OperationComment",
					Enabled = _operationTask.Permissions.CanEditMainQuantities,
					MaxLength = 500
				});
			}
			if (_operationTask.Permissions.ShouldDisplayRetailQuantities)
			{
				View.AddHeaderTextItem(new DetailTextItemDescriptor(allPermissions ? Resources.Operations_RetailComment : Resources.CommonTexts_Comment, "RetailComment")
				{
					ImageName = "OperationComment",
					Enabled = _operationTask.Permissions.CanEditRetailQuantities,
					MaxLength = 500
				});
			}
		}

        /// <summary>
        /// The Links separator gets the SeparatorLinks name so RefreshLinks can hide it. The other
        /// link items are later placed relative to the "ImageLink" item.
        /// </summary>
        protected void ConfigureImageLink()
        {
        	View.AddHeaderSeparatorItem(new DetailSeparatorItemDescriptor(Resources.Operations_Links) {Name = SeparatorLinks, Collapsible = true});

            View.AddHeaderLinkItem(new DetailLinkItemDescriptor(Resources.CommonTexts_Image, "ImageLink")
			{ 
				CommandName = "ShowImageCommand"
            });
        }

        /// <summary>
        /// Adds one link editor per product link. Each editor is bound to the dynamic property that
        /// PrepareHeaderData created through AddLinkProperties, and each is placed relative to
        /// "ImageLink". For example, links at positions 1 and 3 are added as "Link 3" and then
        /// "Link 1". When there are no links and no image link, both the Links and Attributes
        /// separators are hidden.
        /// </summary>
        protected void RefreshLinks()
        {
            if (!_links.IsNullOrEmpty())
            {
                if (!_links.IsNullOrEmpty())
                {
                    const string linkTextPattern = "Link {0}";
                    foreach (var link in _links.OrderByDescending(x => x.Position))
                    {
                        View.AddHeaderLinkItem(new DetailLinkItemDescriptor(string.Format(linkTextPattern, link.Position), UProductRowItem.GetLinkPropertyName(link.ID))
                        {
                            CommandName = "ShowLinkCommand"
                        }, "ImageLink");
                    }
                }
            }
            else if (string.IsNullOrEmpty(_productItem.ImageLink))
            {
                View.SetHeaderItemVisible(SeparatorLinks, false);
                View.SetHeaderItemVisible(SeparatorAttributes, false);
            }
        }

        /// <summary>
        /// General always adds its labels. Main and Retail add theirs only when that quantity kind
        /// is displayed and discounts apply. The optional separator is added inside each branch, so
        /// no empty section header appears.
        /// </summary>
        protected void ConfigurePriceInfoRegion(PriceInfoRegion region, string regionText = null)
		{
			switch (region)
			{
				case PriceInfoRegion.General:
					if (!string.IsNullOrEmpty(regionText))
					{
						View.AddHeaderSeparatorItem(new DetailSeparatorItemDescriptor(regionText) { Collapsible = true });
					}

					View.AddHeaderLabelItem(new DetailItemDescriptor(Resources.CommonTexts_Price, "FormattedPrice")
					{
						ImageName = "OperationPrice",
						Enabled = false
					});

					View.AddHeaderLabelItem(new DetailItemDescriptor(Resources.CommonTexts_PriceWithVAT, "FormattedPriceWithVAT")
					{
						ImageName = "OperationPriceVAT",
						Enabled = false
					});

                    if (_operationService.ConfigurationService.Authorization.CanChangePriceAndShowMinPrice())
                    {
                        View.AddHeaderLabelItem(new DetailItemDescriptor(Resources.Operations_MinPriceWithVAT, "FormattedCurrencyMinPriceWithVAT")
						{
							ImageName = "OperationMinPrice",
							Enabled = false
						});
                    }

					// This label reuses the plain Price caption. RefreshMeasureUnitRelatedItems
					// later changes it to "Price / unit" and hides it for the base unit or the
					// default currency.
					View.AddHeaderLabelItem(new DetailItemDescriptor(Resources.CommonTexts_Price, "FormattedPricePerMeasureUnit")
					{
						ImageName = "OperationPrice",
						Enabled = false
					});
					break;

				case PriceInfoRegion.Main:
				{
					// These conditions match the ones in RebindDiscountRelatedItems, so every
					// label added here is also the one that gets rebound.
					bool hasMainQuantities = (_operationTask.Permissions.ShouldDisplayMainQuantities && _operationTask.Permissions.ShouldApplyDiscounts);
					if (hasMainQuantities)
					{
						if (!string.IsNullOrEmpty(regionText))
						{
							View.AddHeaderSeparatorItem(new DetailSeparatorItemDescriptor(regionText) { Collapsible = true });
						}

						View.AddHeaderLabelItem(new DetailItemDescriptor(Resources.Operations_DiscountedCurrencyPrice, "FormattedDiscountedCurrencyPrice")
						{
							ImageName = "OperationDiscountedCurrencyPrice",
							Enabled = false
						});

						View.AddHeaderLabelItem(new DetailItemDescriptor(Resources.Operations_DiscountedPrice, "FormattedDiscountedPrice")
						{
							ImageName = "OperationDiscountedPrice",
							Enabled = false
						});

						View.AddHeaderLabelItem(new DetailItemDescriptor(Resources.Operations_DiscountedPriceWithVAT, "FormattedDiscountedPriceWithVAT")
						{
							ImageName = "OperationDiscountedPriceVAT",
							Enabled = false
						});

						View.AddHeaderLabelItem(new DetailItemDescriptor(Resources.Operations_DiscountedPrice, "FormattedDiscountedPricePerMeasureUnit")
						{
							ImageName = "OperationDiscountedPrice",
							Enabled = false
						});

						// RefreshRebateItems and SaveCurrentProductQuantityAsync show this rebate
						// label only while BasicRebate is above zero.
						View.AddHeaderLabelItem(new DetailItemDescriptor(Resources.Operations_RebateQuantity, "FormattedBasicRebate")
						{
							ImageName = "OperationQuantity",
							Enabled = false
						});
					}
				}
					break;

				case PriceInfoRegion.Retail:
				{
					bool hasRetailQuantities = (_operationTask.Permissions.ShouldDisplayRetailQuantities && _operationTask.Permissions.ShouldApplyDiscounts);
					if (hasRetailQuantities)
					{
						if (!string.IsNullOrEmpty(regionText))
						{
							View.AddHeaderSeparatorItem(new DetailSeparatorItemDescriptor(regionText) { Collapsible = true });
						}

						View.AddHeaderLabelItem(new DetailItemDescriptor(Resources.Operations_DiscountedCurrencyPrice, "FormattedRetailDiscountedCurrencyPrice")
						{
							ImageName = "OperationDiscountedCurrencyPrice",
							Enabled = false
						});

						View.AddHeaderLabelItem(new DetailItemDescriptor(Resources.Operations_DiscountedPrice, "FormattedRetailDiscountedPrice")
						{
							ImageName = "OperationDiscountedPrice",
							Enabled = false
						});

						View.AddHeaderLabelItem(new DetailItemDescriptor(Resources.Operations_DiscountedPriceWithVAT, "FormattedRetailDiscountedPriceWithVAT")
						{
							ImageName = "OperationDiscountedPriceVAT",
							Enabled = false
						});

						View.AddHeaderLabelItem(new DetailItemDescriptor(Resources.Operations_DiscountedPrice, "FormattedRetailDiscountedPricePerMeasureUnit")
						{
							ImageName = "OperationDiscountedPrice",
							Enabled = false
						});

						View.AddHeaderLabelItem(new DetailItemDescriptor(Resources.Operations_RebateQuantity, "FormattedBasicRetailRebate")
						{
							ImageName = "OperationQuantity",
							Enabled = false
						});
					}
				}
					break;
			}
		}

        /// <summary>
        /// Each attribute becomes a read-only label bound to the attribute's Name. The icon depends
        /// on the attribute type, and a type not matched by the switch leaves the icon null.
        /// </summary>
        protected void ConfigureCustomAttributes(List<CustomAttributeInfo> customAttributes)
        {
            foreach (var current in customAttributes)
            {
                string imageName = null;
                switch (current.Type)
                {
                    case CustomAttributeType.List:
                    case CustomAttributeType.Hierarchy:
                        imageName = "DetailComboBoxItem";
                        break;
					case CustomAttributeType.Boolean:
                        imageName = "DetailCheckBoxItem";
                        break;
					case CustomAttributeType.Date:
                        imageName = "DetailDateTimeItem";
                        break;
					case CustomAttributeType.Period:
                        imageName = "DetailPeriodItem";
                        break;
					case CustomAttributeType.Text:
                        imageName = "DetailTextItem";
                        break;
					case CustomAttributeType.Integer:
					case CustomAttributeType.Decimal:
                        imageName = "DetailNumericItem";
                        break;
                }

		        View.AddHeaderLabelItem(new DetailItemDescriptor(current.ColumnText, current.Name)
                {
                    ImageName = imageName,
                    Enabled = false
                });
            }
        }

        protected void AddCustomAttributes()
        {
		    // Nothing is added when the product has no custom attributes, so no empty separator or
		    // page break appears.
		    var productCustomAttributes = CustomAttributeInfo.GetByEntity(CustomAttributeEntity.Product);
		    if (productCustomAttributes.Count > 0)
		    {
				View.AddHeaderSeparatorItem(new DetailSeparatorItemDescriptor(Resources.Operations_Attributes) { Name = SeparatorAttributes, Collapsible = true });
				ConfigureCustomAttributes(productCustomAttributes);
				View.AddHeaderPageBreakItem(new DetailItemDescriptor(Resources.Operations_CustomAttributes, null));
		    }
        }

		#endregion

		public bool ShouldApplyDiscounts
		{
			get { return _operationTask.Permissions.ShouldApplyDiscounts; }
		}

		public bool AllowDiscountsDerogation
		{
			get { return _operationTask.Permissions.AllowDiscountsDerogation; }
		}

		public bool ShouldDisplayCustomerStock
		{
			get
			{
				// Tests the Detail flag in the setting's bit mask. For example, a setting holding
				// Detail combined with other flags passes, but only if the permission to gather
				// customer stock is also granted.
				return _operationTask.Permissions.CanGatherCustomerStock &&
                    (ApplicationContext.Current.GetSetting<StockCheckMode>("StockCheckInOperation") & StockCheckMode.Detail) == StockCheckMode.Detail;
			}
		}

		/// <summary>
		/// Stores the task and attaches it to the current view. This must happen before the
		/// Configure* methods, OnViewChanged or loading run, since all of them dereference
		/// _operationTask.
		/// </summary>
		public void SetPerformingTask(PerformOperationTask operationTask)
		{
			_operationTask = operationTask;
			_operationTask.SetCurrentView(View);
		}

		/// <summary>
		/// Only PrepareHeaderData runs off the UI thread; every step after the await touches the
		/// view. The handler is subscribed last and IsProductModified is reset just before that, so
		/// values set during loading neither trigger saves nor count as edits.
		/// </summary>
		protected override async Task OnLoadDataAsync()
		{
			View.ShowOverlayView("Loading data...");

			await Task.Run(() => PrepareHeaderData());

			View.Subtitle = _productItem.Name;
			// History is offered only when the view is not limited to discounts and the task has
			// history for this product.
			View.GetNavigationAction(NavigationActionProductHistory).Visible = !((IOperationProductView)View).ShowOnlyDiscounts && _operationTask.IsProductHistoryAvailable(_productItem.ID);

			// Batches the data-source, format and visibility changes into one header layout
			// update.
			View.BeginUpdateHeaderLayout(false);
			SetHeaderDataSources();
			RefreshCurrentProduct();
			RefreshEditableMeasureUnits();
			View.EndUpdateHeaderLayout(false);
			View.SetHeaderDataSource(_productItem);

			// The line discounts are refreshed for this product before the header list is bound to
			// them.
			_operationTask.RefreshLineDiscounts(_productItem);
			View.SetHeaderListDataBinding(_operationTask.LineDiscounts);

            IsProductModified = false;
			_productItem.PropertyChanged += OnProductItemPropertyChanged;

			await View.HideOverlayViewAsync();
		}
		
		/// <summary>
		/// Loads the product, its customer stock and its thumbnail path, and adds one dynamic
		/// property per product link. It then keeps only sale units sorted by name;
		/// UsePackagingQuantities and GetPricePerMeasureUnitCaption search this filtered list.
		/// </summary>
		protected override void PrepareHeaderData()
		{
			var uProduct = _operationTask.GetUProduct(((IOperationProductView)View).ProductID);

			_productItem = new UProductRowItem(uProduct)
			{
				CustomerStock = _operationTask.GetCustomerStock(uProduct.ID),
				ImagePath = _operationService.PictureManager.GetThumbnailPath(uProduct)
			};

            _links = ProductLinkInfo.GetByProductID(uProduct.ID);
            _productItem.AddLinkProperties(_links);

			_measureUnits = new BusinessObjectCollection<ProductMeasureUnitInfo>(
				ProductMeasureUnitInfo.GetByProductID(_productItem.ID, _productItem.BusinessObject.BaseMeasureUnitID, _productItem.BusinessObject.ShouldIgnoreBaseMeasureUnit));

			_measureUnits.ApplyFilter(ProductMeasureUnitInfo.PropertyEquals("IsSaleUnit", true));
			_measureUnits.ApplySort(new PropertySortDescriptor("Name", SortDirection.Ascending));
		}

		/// <summary>
		/// Skips the combo box when ConfigureMeasureUnits was not called.
		/// </summary>
		protected override void SetHeaderDataSources()
		{
			var pmuItem = View.GetHeaderItemProperties<DetailComboBoxItemDescriptor>("MeasureUnitID");
		    if (pmuItem != null)
		    {
		        pmuItem.DataSource = _measureUnits;
		        View.UpdateHeaderItemProperties(pmuItem);
		    }
		}

		public override void RebindData()
		{
			View.SetHeaderDataSource(_productItem);
		}

		/// <summary>
		/// Unsubscribes before disposing so the handler never runs on a disposed item.
		/// DisposeAndNullify leaves the field null, so a second unload skips this block.
		/// </summary>
		protected override void OnUnloadData()
		{
			base.OnUnloadData();
			
			if (_productItem != null)
			{
				_productItem.PropertyChanged -= OnProductItemPropertyChanged;
			    DisposeHelper.DisposeAndNullify(ref _productItem);
			}

		}

		protected override void ConfigureNavigationActions()
		{
		}

		protected override void OnRefreshNavigationActions(string category, bool isDetailsCategory)
		{
		}

		#region Product Item

		/// <summary>
		/// True when at least one sale unit is a packaging option. False before the units are
		/// loaded.
		/// </summary>
		protected bool UsePackagingQuantities
		{
			get { return _measureUnits != null && _measureUnits.Any(x => x.IsPackagingOption); }
		}

		/// <summary>
		/// Adds one numeric editor per packaging unit other than the selected unit, for each
		/// displayed quantity kind. The editors are placed relative to "Quantity" or
		/// "RetailQuantity". For example, with packaging units Box and Pack and Piece selected, it
		/// adds Pack and then Box. Products with batches or series get no packaging editors.
		/// </summary>
		private void AddPackagingQuantities()
		{
			if (_productItem == null || !UsePackagingQuantities)
				return;

			if (_operationTask.HasBatches(_productItem) || _operationTask.HasSeries(_productItem))
				return;

			var packagingOptions = _measureUnits.Where(x => x.IsPackagingOption && x.ID != _productItem.MeasureUnitID).OrderByDescending(mu => mu.Name);
			foreach (var pmu in packagingOptions)
			{
				var measureUnitBO = MeasureUnitInfo.GetByID(pmu.ID);
				string displayFormat = Utilities.GetQuantityStringFormat(measureUnitBO);

				if (_operationTask.Permissions.ShouldDisplayMainQuantities)
				{
					_productItem.AddPackagingQuantityProperty(pmu.ID, false);
					string pmuPropName = _productItem.GetPackagingQuantityPropertyName(pmu.ID, false);

			        var pmuItem = new DetailNumericItemDescriptor(pmu.Name, pmuPropName, 0)
			        {
			            ImageName = string.Empty,
			            MinValue = 0M,
			            Value = 0,
			            Enabled = _operationTask.Permissions.CanEditMainQuantities,
                        DecimalPlaces = (int)pmu.Precision,
			            DisplayFormat = displayFormat
			        };
			        View.AddHeaderNumericItem(pmuItem, "Quantity");
				}

				if (_operationTask.Permissions.ShouldDisplayRetailQuantities)
				{
					_productItem.AddPackagingQuantityProperty(pmu.ID, true);
					string pmuRetailPropName = _productItem.GetPackagingQuantityPropertyName(pmu.ID, true);

			        var pmuRetailItem = new DetailNumericItemDescriptor(pmu.Name, pmuRetailPropName, 0)
			        {
			            ImageName = string.Empty,
			            MinValue = 0M,
			            Value = 0,
			            Enabled = _operationTask.Permissions.CanEditRetailQuantities,
                        DecimalPlaces = (int)pmu.Precision,
			            DisplayFormat = displayFormat
			        };
			        View.AddHeaderNumericItem(pmuRetailItem, "RetailQuantity");
				}
			}
		}

		/// <summary>
		/// Removes the editors and properties of every packaging unit, including the selected one
		/// and both quantity kinds. This clears whatever the previous AddPackagingQuantities call
		/// created, whichever unit was selected then.
		/// </summary>
		private void RemovePackagingQuantities()
		{
			if (_productItem == null || !UsePackagingQuantities)
				return;

			var packagingOptions = _measureUnits.Where(mu => mu.IsPackagingOption);
			foreach (var pmu in packagingOptions)
			{
				var pmuPropName = _productItem.GetPackagingQuantityPropertyName(pmu.ID, false);
				View.RemoveHeaderItem(pmuPropName);
				_productItem.RemovePackagingQuantityProperty(pmu.ID, false);

				pmuPropName = _productItem.GetPackagingQuantityPropertyName(pmu.ID, true);
				View.RemoveHeaderItem(pmuPropName);
				_productItem.RemovePackagingQuantityProperty(pmu.ID, true);
			}
		}

		/// <summary>
		/// Zeroes the packaging values on the item, then rebinds each packaging editor so the view
		/// shows the reset values.
		/// </summary>
		private void ResetPackagingQuantities(bool isRetail)
		{
			_productItem.ResetPackagingQuantities(isRetail);

            var properties = _productItem.GetPackagingQuantityProperties(isRetail);
            if (!properties.IsNullOrEmpty())
            {
                foreach (string property in properties)
                {
                    View.RebindHeaderItem(property);
                }
            }
		}

		/// <summary>
		/// Reset to false when loading. Set to true by any named property change and by a
		/// successful discount change; nothing in this class sets it back to false afterwards.
		/// </summary>
		public bool IsProductModified { get; private set; }

		/// <summary>
		/// Delegates validation to the task and shows the returned message as the item's error
		/// before returning the result.
		/// </summary>
		public async Task<ValidatedValue> ValidateProposedValue(string propertyName, object proposedValue)
		{
			var validatedValue = await _operationTask.ValidateProductProposedValue(_productItem, propertyName, proposedValue);
			View.SetHeaderItemError(propertyName, validatedValue.Message);

			return validatedValue;
		}

		/// <summary>
		/// Every branch runs inside try/finally, so View.IsBusy is cleared even if a save throws.
		/// </summary>
		async void OnProductItemPropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			// A notification with no property name does not mark the product modified. It still
			// reaches the switch, where it matches no case.
			if (!string.IsNullOrEmpty(e.PropertyName))
			{
				IsProductModified = true;
			}

			try
			{
				View.IsBusy = true;
				switch (e.PropertyName)
				{
					// A unit change rebuilds the packaging editors, because the selected unit is
					// excluded from them, and then saves the unit, which also reformats the
					// quantity editors.
					case "MeasureUnitID":
						if (UsePackagingQuantities)
						{
                            View.BeginUpdateHeaderLayout(false);
							RefreshPackagingQuantities();
                            View.EndUpdateHeaderLayout(true);
						}

						await SaveCurrentProductMeasureUnitAsync();
						break;

					// A direct quantity entry clears the packaging inputs. If the value cannot be
					// converted between units, the user is warned and the converted value from
					// IsQuantityConvertible replaces the entry before saving.
					case "Quantity":
						if (UsePackagingQuantities)
						{
							ResetPackagingQuantities(false);
						}

                        decimal qtyConvertible;
						if (!_productItem.IsQuantityConvertible(_productItem.Quantity, out qtyConvertible))
						{
                            await View.ShowWarningAsync(Resources.Operations_UpdatedQuantitiesForConversion);
							_productItem.Quantity = qtyConvertible;
						}

						await SaveCurrentProductQuantityAsync(false);
						break;

					case "RetailQuantity":
						if (UsePackagingQuantities)
						{
							ResetPackagingQuantities(true);
						}

                        decimal qtyRetailConvertible;
                        if (!_productItem.IsQuantityConvertible(_productItem.RetailQuantity, out qtyRetailConvertible))
                        {
                            await View.ShowWarningAsync(Resources.Operations_UpdatedQuantitiesForConversion);
							_productItem.RetailQuantity = qtyRetailConvertible;
                        }

						await SaveCurrentProductQuantityAsync(true);
						break;

					case "Damaged":
						await SaveCurrentProductDamagedAsync();
						break;

					case "CustomerStock":
						_operationTask.SaveCustomerStock(_productItem);
						break;

					// After the save, the with-VAT editor is rebound so it shows the value as it
					// stands after the save.
					case "CurrencyPrice":
						await _operationTask.SaveProductCurrencyPriceAsync(_productItem);
						View.RebindHeaderItem("CurrencyPriceWithVAT");
						break;

					// A change to the price with VAT is not saved here; only the price labels,
					// their formats and their error messages are refreshed.
					case "CurrencyPriceWithVAT":
						RefreshPriceRelatedItems();
						break;

					case "Comment":
						await _operationTask.SaveProductCommentAsync(_productItem, false);
						break;

					case "RetailComment":
						await _operationTask.SaveProductCommentAsync(_productItem, true);
						break;

					// The business object may adjust a packaging quantity. When it does, the
					// adjusted value is written back with notifications suppressed, so this
					// handler is not re-entered, and the previous suppression state is then
					// restored. The total is then saved and its editor rebound.
					default:
						if (_productItem.IsPackagingQuantityProperty(e.PropertyName, out var mUnitID, out var isRetail))
						{
							var qty = _productItem.GetPropertyValue<decimal>(e.PropertyName);
							_productItem.BusinessObject.UpdatePackagingQuantity(mUnitID, qty, isRetail);

							if (_productItem.BusinessObject.GetPackagingQuantity(mUnitID, isRetail) != qty)
							{
								bool oldValue = _productItem.SuppressChangeNotifications;
								_productItem.SuppressChangeNotifications = true;
								_productItem.SetPropertyValue(e.PropertyName, _productItem.BusinessObject.GetPackagingQuantity(mUnitID, isRetail));
								_productItem.SuppressChangeNotifications = oldValue;
							}

							await SaveCurrentProductQuantityAsync(isRetail);
							View.RebindHeaderItem(isRetail ? "RetailQuantity" : "Quantity");
						}
						break;
				}
			}
			finally
			{
				View.IsBusy = false;
			}

			// Because IsProductModified stays true once set, every later change also rebinds the
			// discount list.
			if (IsProductModified)
			{
				View.RebindHeaderList();
			}
        }

		/// <summary>
		/// The quantity before the save is kept so the editor is rebound only if the save changed
		/// the value. Rebate labels show only for a rebate above zero.
		/// </summary>
		private async Task SaveCurrentProductQuantityAsync(bool isRetail)
		{
			decimal oldValue = isRetail ? _productItem.RetailQuantity : _productItem.Quantity;

			await _operationTask.SaveProductQuantityAsync(_productItem, isRetail);

			if (isRetail)
			{
				if (_productItem.RetailQuantity != oldValue)
				{
					View.RebindHeaderItem("RetailQuantity");
				}

				View.SetHeaderItemVisible("FormattedBasicRetailRebate", (_productItem.BusinessObject.BasicRetailRebate > 0));
			}
			else
			{
				if (_productItem.Quantity != oldValue)
				{
					View.RebindHeaderItem("Quantity");
				}

				View.SetHeaderItemVisible("FormattedBasicRebate", (_productItem.BusinessObject.BasicRebate > 0));
			}
		}

		/// <summary>
		/// The quantity is rebound only when the new damaged amount exceeds the quantity held
		/// before the save. For example, a quantity of 3 with damaged set to 5 rebinds Quantity.
		/// </summary>
		private async Task SaveCurrentProductDamagedAsync()
		{
			decimal oldValue = _productItem.Quantity;

			await _operationTask.SaveProductDamagedAsync(_productItem, _productItem.Damaged);
			if (oldValue < _productItem.Damaged)
			{
                View.RebindHeaderItem("Quantity");
			}
		}

		private async Task SaveCurrentProductMeasureUnitAsync()
		{
			await _operationTask.SaveProductMeasureUnitAsync(_productItem);
			RefreshMeasureUnitRelatedItems();
		}

		/// <summary>
		/// Customer stock is always formatted in the base unit, whatever unit is selected. For
		/// batch or series products the quantity editor becomes read-only and its button opens the
		/// matching editor command. For example, a product with both batches and series opens
		/// EditBatchesAndSeriesCommand, and one with only series opens EditProductSeriesCommand.
		/// </summary>
		protected virtual void RefreshCurrentProduct()
		{
			RefreshPackagingQuantities();
			RefreshMeasureUnitRelatedItems();

			var customerStockItem = View.GetHeaderItemProperties<DetailNumericItemDescriptor>("CustomerStock");
		    if (customerStockItem != null)
		    {
		        var baseUM = MeasureUnitInfo.GetByID(_productItem.BusinessObject.BaseMeasureUnitID);
		        customerStockItem.DisplayFormat = Utilities.GetQuantityStringFormat(baseUM);
		        customerStockItem.DecimalPlaces = (int)baseUM.Precision;
		        View.UpdateHeaderItemProperties(customerStockItem);
		    }

			RefreshPriceRelatedItems();
			RefreshRebateItems();

			if (_operationTask.HasBatches(_productItem) || _operationTask.HasSeries(_productItem))
			{
				var qtyItem = View.GetHeaderItemProperties<DetailNumericItemDescriptor>("Quantity");
			    if (qtyItem != null)
			    {
			        qtyItem.Enabled = false;
			        qtyItem.EditorImageName = "ButtonInfo";
			        qtyItem.EditorCommandName = _operationTask.HasBatches(_productItem) && _operationTask.HasSeries(_productItem) ? "EditBatchesAndSeriesCommand" :
			            _operationTask.HasBatches(_productItem) ? "EditBatchesCommand" :
			            "EditProductSeriesCommand";
			        View.UpdateHeaderItemProperties(qtyItem);
			    }

			    if (_operationTask.HasBatches(_productItem))
				{
				    var damagedItem = View.GetHeaderItemProperties<DetailNumericItemDescriptor>("Damaged");
				    if (damagedItem != null)
				    {
				        damagedItem.Enabled = false;
				        damagedItem.EditorImageName = "ButtonInfo";
				        damagedItem.EditorCommandName = "EditBatchesCommand";
				        View.UpdateHeaderItemProperties(damagedItem);
				    }
				}
			}

            RefreshLinks();
            View.SetHeaderItemVisible("ImageLink", !string.IsNullOrEmpty(_productItem.ImageLink));
        }

        /// <summary>
        /// Resets both quantity kinds before rebuilding, so the new packaging editors start from
        /// zero.
        /// </summary>
        private void RefreshPackagingQuantities()
		{
			if (!UsePackagingQuantities)
				return;

			_productItem.ResetPackagingQuantities(false);
			_productItem.ResetPackagingQuantities(true);

			RemovePackagingQuantities();
			AddPackagingQuantities();
		}

		/// <summary>
		/// Called after loading and after each batch or series editing command, since those
		/// commands can change the quantities this check reads. The view is updated only when the
		/// enabled state actually changes.
		/// </summary>
		private void RefreshEditableMeasureUnits()
		{
			// With batches or series, the unit may change only while both the main and retail
			// quantities are zero, so that existing batch or series quantities are not
			// reinterpreted in another unit. Nothing is changed when the "MeasureUnitID" editor
			// does not exist.
			if (_operationTask.HasBatches(_productItem) || _operationTask.HasSeries(_productItem))
			{
				var pmuItem = View.GetHeaderItemProperties<DetailComboBoxItemDescriptor>("MeasureUnitID");
				bool allowEdit = (_productItem.Quantity == decimal.Zero && _productItem.RetailQuantity == decimal.Zero);
				if (pmuItem != null && allowEdit != pmuItem.Enabled)
				{
					pmuItem.Enabled = allowEdit;
					View.UpdateHeaderItemProperties(pmuItem);
				}
			}
		}

		/// <summary>
		/// The quantity, retail and damaged editors all take their decimal places and format from
		/// the selected unit. The per-unit price labels are hidden while the base unit is selected.
		/// </summary>
		private void RefreshMeasureUnitRelatedItems()
		{
			var measureUnit = MeasureUnitInfo.GetByID(_productItem.MeasureUnitID);
		    int decimalPlaces = measureUnit.Precision;
			string displayFormat = Utilities.GetQuantityStringFormat(MeasureUnitInfo.GetByID(_productItem.MeasureUnitID));

		    var numericUpdated = View.GetHeaderItemProperties<DetailNumericItemDescriptor>("Quantity");
			if (numericUpdated != null)
			{
			    numericUpdated.DisplayFormat = displayFormat;
			    numericUpdated.DecimalPlaces = decimalPlaces;
			    View.UpdateHeaderItemProperties(numericUpdated);
			}

		    var numericRetailUpdated = View.GetHeaderItemProperties<DetailNumericItemDescriptor>("RetailQuantity");
			if (numericRetailUpdated != null)
			{
			    numericRetailUpdated.DisplayFormat = displayFormat;
			    numericRetailUpdated.DecimalPlaces = decimalPlaces;
			    View.UpdateHeaderItemProperties(numericRetailUpdated);
			}

		    var numericDamagedUpdated = View.GetHeaderItemProperties<DetailNumericItemDescriptor>("Damaged");
			if (numericDamagedUpdated != null)
			{
			    numericDamagedUpdated.DisplayFormat = displayFormat;
			    numericDamagedUpdated.DecimalPlaces = decimalPlaces;
			    View.UpdateHeaderItemProperties(numericDamagedUpdated);
			}

		    var currencyPricePerMUUpdated = View.GetHeaderItemProperties<DetailItemDescriptor>("FormattedCurrencyPricePerMeasureUnit");
			if (currencyPricePerMUUpdated != null)
			{
                currencyPricePerMUUpdated.Visible = !_productItem.IsUsingBaseMeasureUnit();
			    currencyPricePerMUUpdated.Caption = GetPricePerMeasureUnitCaption(
					_productItem.IsUsingDefaultCurrency() ? Resources.CommonTexts_Price : Resources.Operations_CurrencyPrice);
			    View.UpdateHeaderItemProperties(currencyPricePerMUUpdated);
			}

		    var pricePerMUUpdated = View.GetHeaderItemProperties<DetailItemDescriptor>("FormattedPricePerMeasureUnit");
			if (pricePerMUUpdated != null)
			{
                // The plain per-unit price is shown only for a non-base unit with a non-default
                // currency, since otherwise it would repeat another label.
                pricePerMUUpdated.Visible = !_productItem.IsUsingBaseMeasureUnit() && !_productItem.IsUsingDefaultCurrency();
                pricePerMUUpdated.Caption = GetPricePerMeasureUnitCaption(Resources.CommonTexts_Price);
                View.UpdateHeaderItemProperties(pricePerMUUpdated);
			}

			var discountedPricePerMUUpdated = View.GetHeaderItemProperties<DetailItemDescriptor>("FormattedDiscountedPricePerMeasureUnit");
			if (discountedPricePerMUUpdated != null)
			{
                discountedPricePerMUUpdated.Visible = !_productItem.IsUsingBaseMeasureUnit();
                discountedPricePerMUUpdated.Caption = GetPricePerMeasureUnitCaption(Resources.Operations_DiscountedPrice);
                View.UpdateHeaderItemProperties(discountedPricePerMUUpdated);
			}

			var retailDiscountedPricePerMUUpdated = View.GetHeaderItemProperties<DetailItemDescriptor>("FormattedRetailDiscountedPricePerMeasureUnit");
			if (retailDiscountedPricePerMUUpdated != null)
			{
				retailDiscountedPricePerMUUpdated.Visible = !_productItem.IsUsingBaseMeasureUnit();
				retailDiscountedPricePerMUUpdated.Caption = GetPricePerMeasureUnitCaption(Resources.Operations_DiscountedPrice);
				View.UpdateHeaderItemProperties(retailDiscountedPricePerMUUpdated);
			}
		}

		/// <summary>
		/// Two error messages are derived here. A currency error arises for a non-default currency
		/// with an exchange rate of 0. A minimum-price error arises when price validation is on and
		/// the currency price is below the minimum. The default-currency labels are shown only for
		/// a foreign currency or a supply. For example, a sale in the default currency hides
		/// FormattedPrice.
		/// </summary>
		private void RefreshPriceRelatedItems()
		{
			bool useDefaultCurrency = _productItem.IsUsingDefaultCurrency();
		    string currencyErrMsg = !useDefaultCurrency && (_productItem.BusinessObject.ExchangeRate == 0) ? Resources.Operations_MissingExchangeRate : null;

            var priceValidationMode = ApplicationContext.Current.GetSetting<PriceValidationLevel>("PriceValidationLevel");
            string minPriceErrMsg = priceValidationMode != PriceValidationLevel.None && _productItem.BusinessObject.CurrencyPrice < _productItem.BusinessObject.CurrencyMinPrice ?
                Resources.Operations_DiscountedCurrencyPriceValidation : null;

			bool prEnabled = !useDefaultCurrency || ((IOperationProductView) View).Operation == Operation.Supply;
			
			var currency = CurrencyInfo.GetByID(_productItem.BusinessObject.CurrencyID);
			string displayFormat = Utilities.GetCurrencyStringFormat(currency);

			var cpItemUpdated = View.GetHeaderItemProperties<DetailNumericItemDescriptor>("CurrencyPrice");
		    if (cpItemUpdated != null)
		    {
		        cpItemUpdated.ImageName = useDefaultCurrency ? "OperationPrice" : "OperationCurrencyPrice";
		        cpItemUpdated.Caption = useDefaultCurrency ? Resources.CommonTexts_Price : Resources.Operations_CurrencyPrice;
		        cpItemUpdated.DisplayFormat = displayFormat;
		        // Both price editors take their decimal places and format from the product's
		        // currency, not from the measure unit.
		        cpItemUpdated.DecimalPlaces = currency.Precision;
		        cpItemUpdated.MinValue = 0;
		        cpItemUpdated.ErrorMessage = priceValidationMode != PriceValidationLevel.None && _productItem.BusinessObject.CurrencyPrice < _productItem.BusinessObject.CurrencyMinPrice ? Resources.Operations_CurrencyPriceValidation : string.Empty;
		        View.UpdateHeaderItemProperties(cpItemUpdated);
		    }

		    var cpwItemUpdated = View.GetHeaderItemProperties<DetailNumericItemDescriptor>("CurrencyPriceWithVAT");
		    if (cpwItemUpdated != null)
		    {
		        cpwItemUpdated.ImageName = useDefaultCurrency ? "OperationPriceVAT" : "OperationCurrencyPrice";
		        cpwItemUpdated.Caption = useDefaultCurrency ? Resources.CommonTexts_PriceWithVAT : Resources.Operations_CurrencyPriceWithVAT;
		        cpwItemUpdated.DisplayFormat = displayFormat;
		        cpwItemUpdated.DecimalPlaces = currency.Precision;
		        cpwItemUpdated.MinValue = 0;
		        View.UpdateHeaderItemProperties(cpwItemUpdated);
		    }

		    var pItemUpdated = View.GetHeaderItemProperties<DetailItemDescriptor>("FormattedPrice");
		    if (pItemUpdated != null)
		    {
		        pItemUpdated.ErrorMessage = currencyErrMsg;
		        pItemUpdated.Visible = prEnabled;
		        View.UpdateHeaderItemProperties(pItemUpdated);
		    }

		    var pwItemUpdated = View.GetHeaderItemProperties<DetailItemDescriptor>("FormattedPriceWithVAT");
		    if (pwItemUpdated != null)
		    {
		        pwItemUpdated.ErrorMessage = currencyErrMsg;
		        pwItemUpdated.Visible = prEnabled;
		        View.UpdateHeaderItemProperties(pwItemUpdated);
		    }

		    var dcpItemUpdated = View.GetHeaderItemProperties<DetailItemDescriptor>("FormattedDiscountedCurrencyPrice");
		    if (dcpItemUpdated != null)
		    {
		        dcpItemUpdated.ErrorMessage = minPriceErrMsg;
		        dcpItemUpdated.Visible = !useDefaultCurrency;
		        View.UpdateHeaderItemProperties(dcpItemUpdated);
		    }

		    var dpItemUpdated = View.GetHeaderItemProperties<DetailItemDescriptor>("FormattedDiscountedPrice");
		    if (dpItemUpdated != null)
		    {
		        // The currency error takes precedence over the minimum-price error for this label.
		        dpItemUpdated.ErrorMessage = currencyErrMsg ?? minPriceErrMsg;
		        dpItemUpdated.Visible = prEnabled;
		        View.UpdateHeaderItemProperties(dpItemUpdated);
		    }
            
		    var dpwItemUpdated = View.GetHeaderItemProperties<DetailItemDescriptor>("FormattedDiscountedPriceWithVAT");
		    if (dpwItemUpdated != null)
		    {
		        dpwItemUpdated.ErrorMessage = currencyErrMsg;
		        dpwItemUpdated.Visible = prEnabled;
		        View.UpdateHeaderItemProperties(dpwItemUpdated);
		    }

		    var retailDcpItemUpdated = View.GetHeaderItemProperties<DetailItemDescriptor>("FormattedRetailDiscountedCurrencyPrice");
			if (retailDcpItemUpdated != null)
			{
				retailDcpItemUpdated.Visible = !useDefaultCurrency;
				View.UpdateHeaderItemProperties(retailDcpItemUpdated);
			}

		    var retailDpItemUpdated = View.GetHeaderItemProperties<DetailItemDescriptor>("FormattedRetailDiscountedPrice");
            if (retailDpItemUpdated != null)
            {
                retailDpItemUpdated.ErrorMessage = currencyErrMsg;
                View.UpdateHeaderItemProperties(retailDpItemUpdated);
            }

            var retailDpwItemUpdated = View.GetHeaderItemProperties<DetailItemDescriptor>("FormattedRetailDiscountedPriceWithVAT");
            if (retailDpwItemUpdated != null)
            {
                retailDpwItemUpdated.ErrorMessage = currencyErrMsg;
                View.UpdateHeaderItemProperties(retailDpwItemUpdated);
            }
		}

		/// <summary>
		/// Each rebate label is shown only when its rebate is above zero.
		/// </summary>
		private void RefreshRebateItems()
		{
			View.SetHeaderItemVisible("FormattedBasicRebate", (_productItem.BusinessObject.BasicRebate > 0));
			View.SetHeaderItemVisible("FormattedBasicRetailRebate", (_productItem.BusinessObject.BasicRetailRebate > 0));
		}
		
		/// <summary>
		/// Rebinds only the discount labels that ConfigurePriceInfoRegion could have added under
		/// the same permissions.
		/// </summary>
		private void RebindDiscountRelatedItems()
		{
			if (_operationTask.Permissions.ShouldApplyDiscounts)
			{
				if (_operationTask.Permissions.ShouldDisplayMainQuantities)
				{
					View.RebindHeaderItem("FormattedDiscountedCurrencyPrice");
					View.RebindHeaderItem("FormattedDiscountedPrice");
					View.RebindHeaderItem("FormattedDiscountedPriceWithVAT");
					View.RebindHeaderItem("FormattedDiscountedPricePerMeasureUnit");
				}
				if (_operationTask.Permissions.ShouldDisplayRetailQuantities)
				{
					View.RebindHeaderItem("FormattedRetailDiscountedCurrencyPrice");
					View.RebindHeaderItem("FormattedRetailDiscountedPrice");
					View.RebindHeaderItem("FormattedRetailDiscountedPriceWithVAT");
					View.RebindHeaderItem("FormattedRetailDiscountedPricePerMeasureUnit");
				}
			}
		}

		/// <summary>
		/// Appends the selected unit's name unless the base unit is in use, for example "Price /
		/// Box". Single throws unless the selected unit appears exactly once among the sale units.
		/// </summary>
		protected string GetPricePerMeasureUnitCaption(string baseCaption)
		{
			if (_productItem.IsUsingBaseMeasureUnit())
			{
				return baseCaption;
			}

			if (_measureUnits != null)
			{
				var productMeasureUnit = _measureUnits.Single(pmu => pmu.ID == _productItem.BusinessObject.MeasureUnitID);

				return baseCaption + " / " + productMeasureUnit.Name;
			}

			return baseCaption;
		}

		#endregion Product Item

		#region Commands

		/// <summary>
		/// The getter creates a new command on each read. The view lock stops a second edit from
		/// starting while one is in progress.
		/// </summary>
		protected RelayCommand<string> EditBatchesCommand
		{
			get
			{
				return new RelayCommand<string>(async dataMember =>
				{
					if (AquireViewLock(true))
					{
						try
						{
							await _operationTask.EditBatchesAsync(_productItem);
							RefreshEditableMeasureUnits();
						}
						finally
						{
							ReleaseViewLock();
						}
					}
				});
			}
		}

		protected RelayCommand<string> EditProductSeriesCommand
		{
			get
			{
				return new RelayCommand<string>(async dataMember =>
				{
					if (AquireViewLock(true))
					{
						try
						{
							await _operationTask.EditProductSeriesAsync(_productItem);
							View.RebindHeaderItem("Series");
							RefreshEditableMeasureUnits();
						}
						finally
						{
							ReleaseViewLock();
						}
					}
				});
			}
		}

		protected RelayCommand<string> EditBatchesAndSeriesCommand
		{
			get
			{
				return new RelayCommand<string>(async dataMember =>
				{
					if (AquireViewLock(true))
					{
						try
						{
							// Batches are edited first, then series, one after the other under the
							// same view lock.
							await _operationTask.EditBatchesAsync(_productItem);
							await _operationTask.EditProductSeriesAsync(_productItem);
							View.RebindHeaderItem("Series");
							RefreshEditableMeasureUnits();
						}
						finally
						{
							ReleaseViewLock();
						}
					}
				});
			}
		}

		private RelayCommand<string> _showImageCommand;

		protected RelayCommand<string> ShowImageCommand
		{
			get
			{
				// Created on first use and cached in _showImageCommand.
				return _showImageCommand ?? (_showImageCommand = new RelayCommand<string>(async dataMember =>
				{

					 await _operationTask.ShowProductImageAsync(_productItem);

				}));
			}
		}
        
	    private RelayCommand<string> _showLinkCommand;

	    protected RelayCommand<string> ShowLinkCommand
	    {
	        get
	        {
	            return _showLinkCommand ?? (_showLinkCommand = new RelayCommand<string>(async dataMember => { await ShowProductLinkAsync(dataMember); }));
	        }
	    }

	    private List<ProductLinkInfo> _links;

        /// <summary>
        /// dataMember is a link property name. It is turned back into a link ID and looked up in
        /// _links, and if opening the URL throws, an invalid-URL notification is shown.
        /// </summary>
        private async Task ShowProductLinkAsync(string dataMember)
	    {
	        if (UProductRowItem.TryGetLinkID(dataMember, out int linkID))
	        {
	            var productLinkInfo = _links.Find(x => x.ID == linkID);
                if (productLinkInfo != null)
	            {
	                try
	                {
	                    ((IOperationProductView) View).OpenProductLink(productLinkInfo.Url);
	                }
	                catch
	                {
	                    await View.ShowNotificationAsync(Resources.ValidationMessages_InvalidUrl);
	                }
	            }
	        }
	    }

	    #endregion Commands

		#region Navigation Actions

		private readonly ExecutionWatcher _watcher;

		/// <summary>
		/// Only the product-history action is handled here; every other action goes to the base
		/// presenter.
		/// </summary>
		public override async Task PerformActionAsync(NavigationAction action)
		{
			if (action.Name == NavigationActionProductHistory)
			{
				await _operationTask.ShowProductHistoryAsync(_productItem);
			}
			else
			{
				await base.PerformActionAsync(action);
			}
		}

		#endregion Navigation Actions

		#region Currency discount related members

		/// <summary>
		/// The view is refreshed only when the task reports that the discount usage changed. The
		/// rebate labels are refreshed as well, since their visibility depends on the rebate
		/// amount.
		/// </summary>
		public async Task UpdateDiscountUsageAsync(DiscountInfoRowItem discountItem)
		{
            if (await _operationTask.UpdateDiscountUsageAsync(discountItem, _productItem))
		    {
		        IsProductModified = true;
		        View.RebindHeaderList();
		        RefreshRebateItems();
		        RebindDiscountRelatedItems();
		    }
		}

		/// <summary>
		/// Unlike UpdateDiscountUsageAsync, this does not refresh the visibility of the rebate
		/// labels.
		/// </summary>
		public async Task EditDiscountBonusAsync(DiscountInfoRowItem discountItem)
		{
            if (await _operationTask.ModifyDiscountBonusAsync(discountItem, _productItem))
		    {
		        IsProductModified = true;
		        View.RebindHeaderList();
		        RebindDiscountRelatedItems();
		    }
		}

		#endregion
	}
}
