/*
 * Lets the user view and edit how one stock item's quantity and damaged quantity are split across
 * its batches, in an edit mode chosen by the view. SetStockItem must run before the view is
 * configured or loaded, because the header setup and the load both read the item's product. A
 * header edit of RQuantity or RDamaged is clamped in OnStockItemPropertyChanging, adjusted in
 * OnStockItemPropertyChanged and then spread over the batch rows by DispatchQuantities. A row edit
 * goes through SaveBatchQuantityAsync, and UpdateRQuantities sums the rows back into the header.
 * The shared _skipBatchesUpdate flag keeps these two directions from triggering each other.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Fenrovo.Taltedex.Business.Services;
using Fenrovo.CompactFramework.BusinessObjects;
using Fenrovo.CompactFramework.ComponentModel;
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.CompactFramework.Utils;
using Fenrovo.Taltedex.Business.Common;
using Fenrovo.Taltedex.Business.Model.Products;
using Fenrovo.Taltedex.Business.Model.Stocks;
using Fenrovo.Taltedex.Presenters.Operations;

namespace Fenrovo.Taltedex.Presenters.Stocks
{
    public class ProductBatchesPresenter : BaseOperationPresenter<IProductBatchesView>
    {
        /// <summary>
        /// The edited item, set by SetStockItem, which also wires its change handlers so that
        /// header edits reach the batch rows.
        /// </summary>
        private IStockItem _stockItem;
        /// <summary>
        /// One row per batch, rebuilt by PrepareHeaderData and bound to the header list; it is null
        /// before loading and after OnUnloadData.
        /// </summary>
        private BusinessObjectCollection<StockBatchInfoRowItem> _batchItems;
        /// <summary>
        /// When set, the header RQuantity and RDamaged are in this unit, while the batch rows stay
        /// in the product's unit; UpdateRQuantities and DispatchQuantities convert between the two.
        /// </summary>
        private int? _saleMeasureUnitID;
        /// <summary>
        /// Re-entrancy guard: while it is true, the item's change handlers return at once, so
        /// totals that the presenter writes itself are not redistributed.
        /// </summary>
        private bool _skipBatchesUpdate;

        private const string NavigationActionAdd = "Add";
        private const string QuantityProperty = "Quantity";
        private const string DamagedProperty = "Damaged";
        /// <summary>
        /// The R-prefixed names are both binding paths and the PropertyName values that the change
        /// handlers switch on.
        /// </summary>
        private const string RQuantityProperty = "RQuantity";
        private const string RDamagedProperty = "RDamaged";

        public ProductBatchesPresenter(IOperationService operationService) : base(operationService) { }

        public override void ConfigureView()
        {
            View.Title = Properties.Resources.ProductBatches_Caption;
            // Both helpers read View.EditMode, so the view's mode must be set before ConfigureView
            // runs.
            ConfigureNavigationActions();
            ConfigureHeaderView();
        }

        protected override void ConfigureHeaderView()
        {
            View.BeginUpdateHeaderLayout(true);
            string quantityFormat;
            byte precision;
            // All four header fields share the format and precision of the sale unit when one is
            // set, or otherwise of the product unit.
            GetMeasureUnitInfo(false, out quantityFormat, out precision);
            // The read-only stock Quantity and Damaged fields appear only when EditMode is None;
            // any edit mode shows the R fields instead.
            var basicQuantity = new DetailNumericItemDescriptor(Properties.Resources.Operations_Quantity, QuantityProperty, precision)
            {
                DisplayFormat = quantityFormat,
                ImageName = "OperationQuantity",
                Enabled = false,
                Visible = View.EditMode == BatchEditMode.None
            };
            View.AddHeaderNumericItem(basicQuantity);
            var basicDamaged = new DetailNumericItemDescriptor(Properties.Resources.Operations_Damaged, DamagedProperty, precision)
            {
                DisplayFormat = quantityFormat,
                ImageName = "OperationDamaged",
                Enabled = false,
                Visible = View.EditMode == BatchEditMode.None && View.ShowDamagedQuantity
            };
            View.AddHeaderNumericItem(basicDamaged);

            // The RQuantity field is shown in every edit mode, but it is editable only in Sale and
            // StockUnload; in Return and StockAdjustment quantities are entered per batch row. A
            // null MinRQuantity gives a floor of zero.
            var saleQuantity = new DetailNumericItemDescriptor(Properties.Resources.Operations_Quantity, RQuantityProperty, precision)
            {
                DisplayFormat = quantityFormat,
                ImageName = "OperationQuantity",
                Visible = View.EditMode != BatchEditMode.None,
                Enabled = View.EditMode == BatchEditMode.Sale || View.EditMode == BatchEditMode.StockUnload,
                MinValue = View.MinRQuantity ?? decimal.Zero
            };
            View.AddHeaderNumericItem(saleQuantity);
            // Like RQuantity, but also hidden unless the view shows damaged quantities, and with
            // no minimum set.
            var saleDamaged = new DetailNumericItemDescriptor(Properties.Resources.Operations_Damaged, RDamagedProperty, precision)
            {
                DisplayFormat = quantityFormat,
                ImageName = "OperationDamaged",
                Visible = View.EditMode != BatchEditMode.None && View.ShowDamagedQuantity,
                Enabled = View.EditMode == BatchEditMode.Sale || View.EditMode == BatchEditMode.StockUnload
            };
            View.AddHeaderNumericItem(saleDamaged);
            View.EndUpdateHeaderLayout(false);
        }

        protected override void ConfigureNavigationActions()
        {
            View.AddNavigationActions(new[]
            {
                new NavigationAction(NavigationActionAdd, Properties.Resources.CommonTexts_Add, imageName: "ActionNewMessage")
                {
                    // Only Return and StockAdjustment can create new batches, which are the same
                    // modes in which CanDeleteBatchItem allows deletion.
                    AlwaysShown = true,
                    Visible = View.EditMode == BatchEditMode.Return || View.EditMode == BatchEditMode.StockAdjustment
                }
            });
        }

        protected override void OnRefreshNavigationActions(string category, bool isDetailsCategory)
        {
            // The action set built in ConfigureNavigationActions is kept as it is for every
            // category.
            return;
        }

        protected override async System.Threading.Tasks.Task OnLoadDataAsync()
        {
            View.Subtitle = Convert.ToString(_stockItem?.Product);
            // Building the rows runs on a worker task; the binding and footer calls come after the
            // await.
            await System.Threading.Tasks.Task.Run(() =>
            {
                PrepareHeaderData();
            });
            View.SetHeaderDataSource(_stockItem);
            View.SetHeaderListDataBinding(_batchItems);
            UpdateBatchesFooter();
            // Captured before UpdateRQuantities replaces RQuantity with the sum of the row values.
            var initialRQuantity = _stockItem.RQuantity;
            if (_saleMeasureUnitID != null)
            {
                UpdateRQuantities();
            }
            // In Sale mode, if the rows sum to zero or to a different positive total, the prior
            // value is written back. That write passes through the change handlers and so
            // DispatchQuantities; for example, a prior 5 with rows summing to 0 gets redistributed
            // over the rows.
            if (View.EditMode == BatchEditMode.Sale && initialRQuantity > decimal.Zero)
            {
                var sumQuantities = _batchItems.Sum(item => item.RQuantity);
                if (sumQuantities == decimal.Zero || sumQuantities > decimal.Zero && sumQuantities != initialRQuantity)
                {
                    _stockItem.RQuantity = initialRQuantity;
                }
            }
        }

        protected override void PrepareHeaderData()
        {
            // Each row carries the product's own measure unit. The list is sorted with
            // ExpirationDateComparer before the ListChanged handler is attached, so filling and
            // sorting it does not trigger a total update.
            base.PrepareHeaderData();
            var list = new List<StockBatchInfoRowItem>();
            foreach (var item in _stockItem.GetBatches(View.Options))
            {
                var rowItem = new StockBatchInfoRowItem(item)
                {
                    MeasureUnit = MeasureUnitInfo.GetByID(_stockItem.Product.MeasureUnitID)
                };
                list.Add(rowItem);
            }
            _batchItems = new BusinessObjectCollection<StockBatchInfoRowItem>(new System.ComponentModel.BindingList<StockBatchInfoRowItem>(list));
            _batchItems.ApplySort(new StockBatchInfoRowItem.ExpirationDateComparer());
            _batchItems.ListChanged += _batchItems_ListChanged;
        }

        public override async System.Threading.Tasks.Task PerformActionAsync(NavigationAction action)
        {
            // Opens the batch creation view for this item. Only on OK with a non-null NewBatchInfo
            // is the batch added both to the item and to the rows, and the ItemAdded event then
            // refreshes the totals and the footer.
            if (action.Name == NavigationActionAdd)
            {
                using (var view = GetView<IMakeProductBatchView>())
                {
                    var presenter = (MakeProductBatchPresenter)view.Presenter;
                    presenter.SetStockItem(StockItem);
                    var result = await View.DisplayPresentationViewAsync(view,
                        PredefinedButtons.OK |
                        PredefinedButtons.Cancel
                    );
                    if (result == ViewResult.OK)
                    {
                        var newBatchInfo = presenter.NewBatchInfo;
                        if (newBatchInfo != null)
                        {
                            StockItem.AddBatch(newBatchInfo);
                            var bo = new StockBatchInfoRowItem(newBatchInfo)
                            {
                                MeasureUnit = MeasureUnitInfo.GetByID(_stockItem.Product.MeasureUnitID)
                            };
                            _batchItems.Add(bo);
                        }
                    }
                }
            }
            // Runs for every action, Add included.
            await base.PerformActionAsync(action);
        }

        public override bool IsDataChanged()
        {
            // In mode None nothing counts as changed. Otherwise any state other than Clean counts,
            // measured from the AcceptChanges call in SetStockItem.
            if (View.EditMode == BatchEditMode.None)
            {
                return false;
            }
            return _stockItem.State != ObjectState.Clean;
        }

        protected override void OnUnloadData()
        {
            base.OnUnloadData();
            if (_stockItem != null)
            {
                // The handlers are detached before Clear, so clearing the rows does not recompute
                // totals through _batchItems_ListChanged.
                _stockItem.PropertyChanging -= OnStockItemPropertyChanging;
                _stockItem.PropertyChanged -= OnStockItemPropertyChanged;
            }
            if (_batchItems != null)
            {
                _batchItems.ListChanged -= _batchItems_ListChanged;
                _batchItems.Clear();
                _batchItems = null;
            }
        }

        public void SetStockItem(IStockItem stockItem, int? saleMeasureUnitID = null)
        {
            // Detaching from the previous item keeps a replaced item from still driving this
            // presenter's rows.
            if (_stockItem != null)
            {
                _stockItem.PropertyChanging -= OnStockItemPropertyChanging;
                _stockItem.PropertyChanged -= OnStockItemPropertyChanged;
            }
            _stockItem = stockItem;
            _saleMeasureUnitID = saleMeasureUnitID;
            if (_stockItem != null)
            {
                // AcceptChanges runs before subscribing, so IsDataChanged reflects only edits made
                // after this point; passing null just leaves the presenter without an item.
                _stockItem.AcceptChanges();
                _stockItem.PropertyChanging += OnStockItemPropertyChanging;
                _stockItem.PropertyChanged += OnStockItemPropertyChanged;
            }
        }

        public void GetMeasureUnitInfo(bool basic, out string displayFormat, out byte precision)
        {
            // With basic true the product unit is always used; with false the sale unit is used
            // when set, falling back to the product unit.
            var measureUnit = MeasureUnitInfo.GetByID(
                !basic ? (_saleMeasureUnitID ?? _stockItem.Product.MeasureUnitID) : _stockItem.Product.MeasureUnitID
            );
            displayFormat = Utilities.GetQuantityStringFormat(measureUnit);
            precision = measureUnit.Precision;
        }

        public bool CanDeleteBatchItem(StockBatchInfoRowItem batchItem)
        {
            return (View.EditMode == BatchEditMode.Return || View.EditMode == BatchEditMode.StockAdjustment) &&
                StockBatchInfoRowItem.CanBeDeleted(batchItem);
        }

        /// <summary>
        /// After a Yes answer the batch is taken off the item and out of the rows, where
        /// ItemDeleted updates the totals and footer. It is then marked deleted, saved, and
        /// disposed by the using block.
        /// </summary>
        public async System.Threading.Tasks.Task DeleteBatchItemAsync(StockBatchInfoRowItem batchItem)
        {
            var result = await View.ShowYesNoQuestionAsync(Properties.Resources.ProductBatches_DeleteConfirmation);
            if (result == ViewResult.Yes)
            {
                _stockItem.RemoveBatch(batchItem.StockBatchInfo);
                _batchItems.Remove(batchItem);
                using (var batchInfo = (EmployeeStockBatchInfo)batchItem.StockBatchInfo)
                {
                    batchInfo.SetDeleted();
                    EmployeeStockBatchInfo.Save(batchInfo);
                }
            }
        }

        /// <summary>
        /// Applies a row edit. The proposed value is clamped to what the mode allows, written to
        /// the row, the other R value is brought back in line, and the header totals are
        /// recomputed. Both branches return IsValid true, with the value after any clamping.
        /// </summary>
        public async System.Threading.Tasks.Task<ValidatedValue> SaveBatchQuantityAsync(StockBatchInfoRowItem batchItem, decimal proposedQuantity, bool isDamaged)
        {
            ValidatedValue result = new ValidatedValue();
            if (!isDamaged)
            {
                // For example, in StockUnload a row with Quantity 10 and a proposed 12 gets a
                // warning and is set to 10; Sale instead caps at the row's Available.
                if (View.EditMode == BatchEditMode.StockUnload &&
                    batchItem.Quantity < proposedQuantity)
                {
                    await View.ShowWarningAsync(Properties.Resources.StockDocuments_InvalidQuantity);
                    proposedQuantity = batchItem.Quantity;
                }
                if (View.EditMode == BatchEditMode.Sale &&
                    batchItem.Available < proposedQuantity)
                {
                    await View.ShowWarningAsync(Properties.Resources.Operations_QuantityStockValidation);
                    proposedQuantity = batchItem.Available;
                }
                batchItem.RQuantity = proposedQuantity;
                // Return and StockAdjustment only lower RDamaged to RQuantity. StockUnload also
                // raises RDamaged when the undamaged part would exceed Available. Sale and None
                // make no adjustment here.
                switch (View.EditMode)
                {
                    case BatchEditMode.Return:
                    case BatchEditMode.StockAdjustment:
                        if (batchItem.RDamaged > batchItem.RQuantity)
                            batchItem.RDamaged = batchItem.RQuantity;
                        break;
                    case BatchEditMode.StockUnload:
                        if (batchItem.RDamaged > batchItem.RQuantity)
                        {
                            batchItem.RDamaged = batchItem.RQuantity;
                        }
                        else
                        {
                            // For example, with RQuantity 8, Available 6 and RDamaged 1, the
                            // excess is 2, so RDamaged becomes 2.
                            var adjustQuantity = batchItem.RQuantity - batchItem.Available;
                            if (adjustQuantity > decimal.Zero && batchItem.RDamaged < adjustQuantity)
                                batchItem.RDamaged = adjustQuantity;
                        }
                        break;
                }
                // UpdateRQuantities sets _skipBatchesUpdate while it writes the header, so the new
                // total is not spread back over the rows.
                UpdateRQuantities();
                result.IsValid = true;
                result.Value = proposedQuantity;
            }
            else
            {
                // Only StockUnload caps the damaged value, at the row's Damaged; the other modes
                // accept it as entered.
                if (View.EditMode == BatchEditMode.StockUnload &&
                    batchItem.Damaged < proposedQuantity)
                {
                    await View.ShowWarningAsync(Properties.Resources.StockDocuments_InvalidDamaged);
                    proposedQuantity = batchItem.Damaged;
                }
                batchItem.RDamaged = proposedQuantity;
                switch (View.EditMode)
                {
                    // Return and StockAdjustment raise RQuantity so that it never falls below
                    // RDamaged.
                    case BatchEditMode.Return:
                    case BatchEditMode.StockAdjustment:
                        if (batchItem.RDamaged > batchItem.RQuantity)
                            batchItem.RQuantity = batchItem.RDamaged;
                        break;
                    case BatchEditMode.StockUnload:
                        if (batchItem.RDamaged > batchItem.RQuantity)
                        {
                            batchItem.RQuantity = batchItem.RDamaged;
                        }
                        else
                        {
                            // The undamaged part may not exceed Available; if it does, RQuantity
                            // is reduced by the excess.
                            var adjustQuantity = batchItem.RQuantity - batchItem.RDamaged;
                            // For example, with RQuantity 10, RDamaged 2 and Available 5, the
                            // undamaged part is 8, so RQuantity drops by 3 to 7.
                            if (adjustQuantity > batchItem.Available)
                                batchItem.RQuantity -= adjustQuantity - batchItem.Available;
                        }
                        break;
                }
                UpdateRQuantities();
                result.IsValid = true;
                result.Value = proposedQuantity;
            }
            return result;
        }

        /// <summary>
        /// Spreads the header totals over the rows in ExpirationDateComparer order, filling each
        /// row up to its limit before moving on. A sale unit total is first converted with the
        /// units in the reverse order to UpdateRQuantities. For example, in Sale mode with no
        /// damage, a total of 7 over rows with Available 4 and then 10 gives 4 and 3.
        /// </summary>
        private void DispatchQuantities()
        {
            var adjustQuantity = _saleMeasureUnitID != null ?
                ProductMeasureUnitInfo.ConvertQuantity(_stockItem.RQuantity, _stockItem.ProductID, _saleMeasureUnitID.Value, _stockItem.Product.MeasureUnitID) :
                _stockItem.RQuantity;
            var adjustDamaged = _saleMeasureUnitID != null ?
                ProductMeasureUnitInfo.ConvertQuantity(_stockItem.RDamaged, _stockItem.ProductID, _saleMeasureUnitID.Value, _stockItem.Product.MeasureUnitID) :
                _stockItem.RDamaged;
            foreach (var batchItem in _batchItems.OrderBy(item => item, new StockBatchInfoRowItem.ExpirationDateComparer()))
            {
                // Change notifications are suppressed while the row's pair of values is written,
                // and then Refetch is called on the row.
                batchItem.SuppressChangeNotifications = true;
                var proposedQuantity = adjustQuantity - adjustDamaged;
                batchItem.RDamaged = adjustDamaged > decimal.Zero ?
                    Math.Min(batchItem.Damaged, adjustDamaged) :
                    decimal.Zero;
                // Sale limits each row to Available; the other modes limit it to the row's
                // Quantity.
                batchItem.RQuantity = proposedQuantity > decimal.Zero ?
                    Math.Min(View.EditMode == BatchEditMode.Sale ? batchItem.Available : batchItem.Quantity, proposedQuantity) :
                    decimal.Zero;
                if (batchItem.RDamaged > batchItem.RQuantity)
                    batchItem.RQuantity = batchItem.RDamaged;
                batchItem.SuppressChangeNotifications = false;
                batchItem.Refetch();
                // Whatever each row takes is deducted, so later rows see only the remainder.
                adjustQuantity -= batchItem.RQuantity;
                adjustDamaged -= batchItem.RDamaged;
            }
            // A remainder means the rows could not take the whole amount; in that case, with a
            // sale unit, the summed total is converted back with Ceiling rounding instead of
            // Normal.
            if (_saleMeasureUnitID != null && (adjustQuantity > decimal.Zero || adjustDamaged > decimal.Zero))
            {
                UpdateRQuantities(MathRounding.Ceiling);
            }
            else
            {
                UpdateRQuantities();
            }
        }

        /// <summary>
        /// Sums the rows, converts the sums to the sale unit when one is set, and writes them to
        /// the item. The flag's prior value is restored at the end, so this also works when it is
        /// called from a handler that has already set the flag.
        /// </summary>
        private void UpdateRQuantities(MathRounding mathRounding = MathRounding.Normal)
        {
            var initialSkipBatchUpdate = _skipBatchesUpdate;
            _skipBatchesUpdate = true;
            var rquantity = _batchItems.Sum(item => item.RQuantity);
            var rdamaged = _batchItems.Sum(item => item.RDamaged);
            if (_saleMeasureUnitID != null)
            {
                // When the row sum cannot be converted to the sale unit, the header value is first
                // reset to 0 and then still overwritten with the converted sum further down.
                if (!ProductMeasureUnitInfo.IsQuantityConvertible(rquantity, _stockItem.ProductID,
                    _stockItem.Product.MeasureUnitID, _saleMeasureUnitID.Value))
                {
                    // The flag stays set through this reset; the outer value is restored at the
                    // end of the method.
                    _skipBatchesUpdate = true;
                    _stockItem.SetPropertyValue(RQuantityProperty, 0, true);
                }
                rquantity = ProductMeasureUnitInfo.ConvertQuantity(rquantity,
                    _stockItem.ProductID,
                    _stockItem.Product.MeasureUnitID, _saleMeasureUnitID.Value, mathRounding);
                if (!ProductMeasureUnitInfo.IsQuantityConvertible(rdamaged, _stockItem.ProductID,
                    _stockItem.Product.MeasureUnitID, _saleMeasureUnitID.Value))
                {
                    _skipBatchesUpdate = true;
                    _stockItem.SetPropertyValue(RDamagedProperty, 0, true);
                }
                rdamaged = ProductMeasureUnitInfo.ConvertQuantity(rdamaged,
                    _stockItem.ProductID,
                    _stockItem.Product.MeasureUnitID, _saleMeasureUnitID.Value, mathRounding);
            }
            _stockItem.RQuantity = rquantity;
            _stockItem.RDamaged = rdamaged;
            _skipBatchesUpdate = initialSkipBatchUpdate;
        }

        private void UpdateBatchesFooter()
        {
            // The footer shows the row count with the singular or plural batch text.
            View.UpdateHeaderListFooter(Utilities.FormatCount(_batchItems.Count,
                Properties.Resources.CommonTexts_Batch, Properties.Resources.CommonTexts_BatchPlural));
        }

        public IStockItem StockItem => _stockItem;

        // *** EVENTS

        private async void OnStockItemPropertyChanging(object sender, PropertyChangingExEventArgs e)
        {
            // The flag is set while the presenter writes totals itself; those writes skip this
            // validation.
            if (_skipBatchesUpdate) return;
            switch (e.PropertyName)
            {
                // ProposedValue is replaced before the first await, so the clamped value is in
                // place when the event raiser continues; only the notification is awaited. For
                // example, in Sale with Quantity 10 and Damaged 3, a proposed 9 becomes 7.
                case RQuantityProperty:
                    var proposedQuantity = TypeHelper.ConvertValue(e.ProposedValue, typeof(decimal?)) as decimal?;
                    switch (View.EditMode)
                    {
                        case BatchEditMode.StockUnload:
                            if (_stockItem.Quantity < proposedQuantity)
                            {
                                e.ProposedValue = _stockItem.Quantity;
                                await View.ShowNotificationAsync(Properties.Resources.StockDocuments_InvalidQuantity);
                            }
                            break;
                        case BatchEditMode.Sale:
                            var available = _stockItem.Quantity - _stockItem.Damaged;
                            if (available < proposedQuantity)
                            {
                                e.ProposedValue = available;
                                await View.ShowNotificationAsync(Properties.Resources.Operations_QuantityStockValidation);
                            }
                            break;
                    }
                    break;
                case RDamagedProperty:
                    var proposedDamaged = TypeHelper.ConvertValue(e.ProposedValue, typeof(decimal?)) as decimal?;
                    // Only StockUnload caps the header's damaged value, at the item's Damaged.
                    if (View.EditMode == BatchEditMode.StockUnload)
                    {
                        if (_stockItem.Damaged < proposedDamaged)
                        {
                            e.ProposedValue = _stockItem.Damaged;
                            await View.ShowNotificationAsync(Properties.Resources.StockDocuments_InvalidDamaged);
                        }
                    }
                    break;
            }
        }

        private void OnStockItemPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // The handler is skipped while UpdateRQuantities or an outer run of this handler
            // writes the totals.
            if (_skipBatchesUpdate) return;
            switch (e.PropertyName)
            {
                case RQuantityProperty:
                    try
                    {
                        // The flag is raised before the adjusting writes so they do not re-enter
                        // this handler, and the finally block clears it even if dispatching
                        // throws.
                        _skipBatchesUpdate = true;
                        if (_stockItem.RDamaged > _stockItem.RQuantity)
                        {
                            _stockItem.RDamaged = _stockItem.RQuantity;
                        }
                        else if (View.EditMode == BatchEditMode.StockUnload)
                        {
                            // Undamaged stock is Quantity minus Damaged. For example, with
                            // RQuantity 8, Quantity 10 and Damaged 4, the excess is 2, so an
                            // RDamaged of 1 is raised to 2.
                            var adjustQuantity = _stockItem.RQuantity - (_stockItem.Quantity - _stockItem.Damaged);
                            if (adjustQuantity > decimal.Zero &&
                                _stockItem.RDamaged < adjustQuantity)
                                _stockItem.RDamaged = adjustQuantity;
                        }
                        // The adjusted header totals are then pushed down to the rows, which in
                        // turn rewrite the header through UpdateRQuantities.
                        DispatchQuantities();
                    }
                    finally
                    {
                        _skipBatchesUpdate = false;
                    }
                    break;
                case RDamagedProperty:
                    try
                    {
                        _skipBatchesUpdate = true;
                        // Damaged may never exceed the total, so RQuantity is raised to RDamaged.
                        if (_stockItem.RDamaged > _stockItem.RQuantity)
                        {
                            _stockItem.RQuantity = _stockItem.RDamaged;
                        }
                        else if (View.EditMode == BatchEditMode.StockUnload)
                        {
                            // When unloading, the undamaged part may not exceed undamaged stock;
                            // if it does, RQuantity is reduced by the excess.
                            var adjustQuantity = _stockItem.RQuantity - _stockItem.RDamaged;
                            if (adjustQuantity > _stockItem.Quantity - _stockItem.Damaged)
                                _stockItem.RQuantity -= adjustQuantity - (_stockItem.Quantity - _stockItem.Damaged);
                        }
                        DispatchQuantities();
                    }
                    finally
                    {
                        _skipBatchesUpdate = false;
                    }
                    break;
            }
        }

        private void _batchItems_ListChanged(object sender, System.ComponentModel.ListChangedEventArgs e)
        {
            // Only additions and deletions, from the Add action and DeleteBatchItemAsync,
            // recompute the totals; edits to a row's values are summed by SaveBatchQuantityAsync
            // instead.
            if (e.ListChangedType == System.ComponentModel.ListChangedType.ItemAdded ||
                e.ListChangedType == System.ComponentModel.ListChangedType.ItemDeleted)
            {
                UpdateRQuantities();
                UpdateBatchesFooter();
            }
        }
    }
}
