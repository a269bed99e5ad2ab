/*
 * Lists products that still have undelivered quantities from earlier orders for a customer and
 * depot, and lets the user select several of them. The presenter loads rows through the operation
 * service's order manager and wraps each in a row item. Each row item rounds quantities to its
 * measure unit's precision and takes customer stock from the performing operation task. The rows
 * are sorted after loading. Selection state drives IsDataChanged, and validation can ask the user
 * to confirm replacing the order. SetPerformingTask must run before the view loads, since
 * permissions, customer stock and view switching all read the shared task.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Fenrovo.Taltedex.Business.Common;
using Fenrovo.Taltedex.Business.Interfaces;
using Fenrovo.Taltedex.Business.Model;
using Fenrovo.Taltedex.Business.Model.Orders;
using Fenrovo.Taltedex.Business.Model.Products;
using Fenrovo.Taltedex.Business.Services;
using Fenrovo.Taltedex.Presenters.Operations;
using Fenrovo.Taltedex.Presenters.Properties;
using Fenrovo.CompactFramework.BusinessObjects;
using Fenrovo.CompactFramework.Collections;
using Fenrovo.CompactFramework.ComponentModel;
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.CompactFramework.Utils;
using System.Threading.Tasks;

namespace Fenrovo.Taltedex.Presenters.Orders
{
	/// <summary>
	/// Wraps one undelivered proposal for display; plain and R-prefixed members mirror each other
	/// for two quantity sets, and all formatted quantities use the row's measure unit.
	/// </summary>
	public class UndeliveredProposalRowItem : RowItem<UndeliveredProposalRowItem, UndeliveredProposalInfo>, ISelectableObject
	{
		public UndeliveredProposalRowItem()
		{
		}

		public UndeliveredProposalRowItem(UndeliveredProposalInfo orderUndeliveredProposalInfo)
			: base(orderUndeliveredProposalInfo)
		{
		}

		/// <summary>
		/// These strings match the property names below, so renaming one of those properties
		/// requires changing its constant too.
		/// </summary>
		public const string FormattedOrderDateProperty = "FormattedOrderDate";
		public const string FormattedDeliveredProperty = "FormattedDelivered";

		public const string FormattedROrderDateProperty = "FormattedROrderDate";
		public const string FormattedRDeliveredProperty = "FormattedRDelivered";

		private bool _selected;
		public bool Selected
		{
			get { return _selected; }
			set
			{
				// Equal values are skipped; OnPropertyChanging receives the value by ref, and its
				// result decides whether the change is stored and announced.
				if (_selected != value)
				{
					if (OnPropertyChanging<bool>("Selected", ref value))
					{
						_selected = value;
						OnPropertyChanged("Selected");
					}
				}
			}
		}

		public string Name
		{
			get { return BusinessObject.Name; }
		}

		public string Code
		{
			get { return BusinessObject.Code; }
		}

		public decimal Undelivered
		{
			// Reads treat null as zero and setters store the rounded value, so with precision 2,
			// setting 1.234 stores 1.23 and a later set of 1.231 changes nothing.
			get { return RoundQuantity(BusinessObject.Undelivered.GetValueOrDefault()); }
			set
			{
				var roundValue = RoundQuantity(value);
				if (BusinessObject.Undelivered != roundValue)
				{
					BusinessObject.Undelivered = roundValue;
				}
			}
		}

		public decimal RUndelivered
		{
			get { return RoundQuantity(BusinessObject.RUndelivered.GetValueOrDefault()); }
			set
			{
				var roundValue = RoundQuantity(value);
				if (BusinessObject.RUndelivered != roundValue)
				{
					BusinessObject.RUndelivered = roundValue;
				}
			}
		}

		public string FormattedOrderDate
		{
			get
			{
				if (!BusinessObject.OrderDate.HasValue)
					return string.Empty;
					
				return Utilities.FormatShortDateAndTime(BusinessObject.OrderDate.Value);
			}
		}

		public string FormattedQuantity
		{
			get { return Utilities.FormatQuantityValue(BusinessObject.Quantity.GetValueOrDefault(), MeasureUnit, true); }
		}

		public string FormattedDelivered
		{
			// Delivered is derived as ordered minus undelivered, with null taken as zero: Quantity
			// 10 with Undelivered 4 shows 6.
			get { return Utilities.FormatQuantityValue(BusinessObject.Quantity.GetValueOrDefault() - BusinessObject.Undelivered.GetValueOrDefault(), MeasureUnit, true); }
		}

		public string FormattedROrderDate
		{
			get
			{
				if (!BusinessObject.ROrderDate.HasValue)
					return string.Empty;

				return Utilities.FormatShortDateAndTime(BusinessObject.ROrderDate.Value);
			}
		}

		public string FormattedRQuantity
		{
			get { return Utilities.FormatQuantityValue(BusinessObject.RQuantity.GetValueOrDefault(), MeasureUnit, true); }
		}

		public string FormattedRDelivered
		{
			get { return Utilities.FormatQuantityValue(BusinessObject.RQuantity.GetValueOrDefault() - BusinessObject.RUndelivered.GetValueOrDefault(), MeasureUnit, true); }
		}

		public MeasureUnitInfo MeasureUnit
		{
			// The unit is looked up by MeasureUnitID on every access, including each rounding and
			// formatting call.
			get { return MeasureUnitInfo.GetByID(BusinessObject.MeasureUnitID); }
		}

		public bool HasDepotStock
		{
			get { return BusinessObject.DepotStock > 0; }
		}
		
		public string FormattedDepotStock
		{
			get { return Utilities.FormatQuantityValue(BusinessObject.DepotStock, MeasureUnit, true); }
		}

		private decimal? _customerStock;
		public decimal? CustomerStock
		{
			// The value is rounded both when stored and when read, and null passes through as
			// null.
			get { return _customerStock.HasValue ? RoundQuantity(_customerStock.Value) : default(decimal?); }
			set { _customerStock = value.HasValue ? RoundQuantity(value.Value) : default(decimal?); }
		}

		private decimal RoundQuantity(decimal value)
		{
			return MathHelper.Round(value, MeasureUnit.Precision);
		}

		/// <summary>
		/// Sets the field directly, skipping the equality check and the notifications of the
		/// Selected setter; SetItemsSelection relies on this for bulk changes.
		/// </summary>
		public void UpdateSelection(bool selected)
		{
			_selected = selected;
		}

		public static PropertySortDescriptor GetDefaultSortDescriptor()
		{
			string propertyName = null;

			// Only the name and sort-code orders map to a property; any other setting returns null
			// instead of a descriptor.
			switch (ApplicationContext.Current.GetSetting<ProductsSortOrder>("ProductsSortOrder"))
			{
				case ProductsSortOrder.ByName:
					propertyName = "Name";
					break;
				case ProductsSortOrder.BySortCode:
					propertyName = "Code";
					break;
			}

			if (propertyName == null)
				return null;
			else
				return new PropertySortDescriptor(propertyName, SortDirection.Ascending);
		}
	}

	public sealed class UndeliveredProposalsPresenter : ListPresenter<UndeliveredProposalInfo, UndeliveredProposalRowItem, IUndeliveredProposalsView>
	{
		private readonly IOperationService _operationService;

		/// <summary>
		/// OnViewChanged, ProvideListItems and the Should* properties read this task, so
		/// SetPerformingTask has to be called before them or they dereference null.
		/// </summary>
		private PerformOperationTask _operationTask;

		public UndeliveredProposalsPresenter(IOperationService operationService)
		{
			_operationService = operationService;
		}

		public override void ConfigureView()
		{
			View.Title = Resources.Operations_UndeliveredProposal;
			View.AllowSort = true;
			View.NeedsSavingConfirmation = false;
			View.SelectionMode = SelectionMode.Multiple;

			var availableOrderBy = new List<PropertyNameInfo>()
			{
				new PropertyNameInfo("Code", Resources.CommonTexts_Code),
				new PropertyNameInfo("Name", Resources.CommonTexts_Name),
				new PropertyNameInfo("FormattedDepotStock", Resources.Operations_DepotStock)
			};

			// Captions depend on which quantity sets are shown: when both are shown, each gets a
			// main or retail caption, and when only one is shown, it uses the plain quantity
			// caption.
			if (ShouldDisplayMainQuantities)
			{
				availableOrderBy.Add(new PropertyNameInfo("Quantity", ShouldDisplayRetailQuantities ? Resources.Operations_MainQuantity : Resources.Operations_Quantity));
			}

			if (ShouldDisplayRetailQuantities)
			{
				availableOrderBy.Add(new PropertyNameInfo("RetailQuantity", ShouldDisplayMainQuantities ? Resources.Operations_RetailQuantity : Resources.Operations_Quantity));
			}

			View.SetSortingProperties(availableOrderBy, UndeliveredProposalRowItem.GetDefaultSortDescriptor());
		}

		protected override void OnViewChanged()
		{
			base.OnViewChanged();
			_operationTask.SetCurrentView(View);
		}

		protected override BusinessObjectCollection<UndeliveredProposalRowItem> ProvideListItems()
		{
			// Rows are loaded for the view's customer and depot, and products without stock are
			// dropped when the local HideProductsWithoutStock setting is on.
			IList<UndeliveredProposalInfo> undeliveredProposals = _operationService.OrderManager.GetOrderUndeliveredProposals
				(View.CustomerID, View.DepotID, LocalSettings.Instance.HideProductsWithoutStock);

			return CreateBusinessObjectCollection(undeliveredProposals, delegate(UndeliveredProposalInfo x)
			{
				var item = new UndeliveredProposalRowItem(x);
				// Customer stock is not part of the loaded info; it comes from the operation task,
				// keyed by the row's ID.
				item.CustomerStock = _operationTask.GetCustomerStock(x.ID);
				return item;
			});
		}

		protected override async Task OnEndLoadListDataAsync()
		{
			await base.OnEndLoadListDataAsync();
			// Sorting runs after the base has finished loading, so it applies to the freshly
			// loaded items.
			await ApplySortAsync();
		}

		protected override string FormatFooter(long count)
		{
			return Utilities.FormatCount(count, Resources.CommonTexts_Product, Resources.CommonTexts_ProductPlural);
		}

		public override bool IsDataChanged()
		{
			// Any selected row counts as a change; with no row selected, the list reports no
			// change.
			return Items.Any(x => x.Selected);
		}

		public override async Task<ValidationResult> ValidateDataAsync()
		{
			var result = await base.ValidateDataAsync();
			// The replace question is asked only when base validation passed and the view requests
			// it, and any answer other than Yes makes the result invalid.
			if (result.IsValid && View.DisplayOrderReplaceMessage)
			{
				result.IsValid = await View.ShowYesNoQuestionAsync(Resources.Operations_UndeliveredProposalReplaceConfirmation) == ViewResult.Yes;
			}
			return result;
		}

		public bool ShouldDisplayCustomerStock
		{
			// Both the task's permission and the List flag in the StockCheckInOperation setting
			// are required; other flags in that setting do not matter.
			get { return _operationTask.Permissions.CanGatherCustomerStock && ApplicationContext.Current.GetSetting<StockCheckMode>("StockCheckInOperation").HasFlag(StockCheckMode.List); }
		}

		public bool ShouldDisplayMainQuantities
		{
			get { return _operationTask.Permissions.ShouldDisplayMainQuantities; }
		}

		public bool ShouldDisplayRetailQuantities
		{
			get { return _operationTask.Permissions.ShouldDisplayRetailQuantities; }
		}

		public void SetPerformingTask(PerformOperationTask operationTask)
		{
			_operationTask = operationTask;
			// The current view is registered with the task at once, and OnViewChanged repeats this
			// whenever the view changes.
			_operationTask.SetCurrentView(View);
		}

		/// <summary>
		/// Returns false for every row, for both the main and the retail quantities.
		/// </summary>
		public bool CanEditUndelivered(UndeliveredProposalRowItem undeliveredProposalItem, bool isRetail)
		{
			return false;
		}

		public void SetItemsSelection(bool selectAll)
		{
			// Only rows whose state differs are touched, and UpdateSelection bypasses the Selected
			// setter, so no per-row change notifications are raised.
			foreach (var item in Items.Where(i => i.Selected != selectAll))
			{
				item.UpdateSelection(selectAll);
			}
		}

		public bool IsAllItemsSelected()
		{
			// A null or empty list counts as not all selected, although All alone would return
			// true for an empty sequence.
			if (Items.IsNullOrEmpty())
				return false;

			return Items.All(delegate(UndeliveredProposalRowItem p)
			{
				return p.Selected;
			});
		}
	}
}
