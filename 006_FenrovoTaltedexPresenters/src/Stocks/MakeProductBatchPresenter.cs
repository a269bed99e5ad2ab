/*
 * Lets the user define a new batch for a stock item and hands the result back without storing it
 * anywhere itself. SetStockItem must be called first, because both the measure unit and the new
 * batch's product come from that item. Loading wraps a fresh batch record in a row item and
 * listens to its changes to keep damaged at or below quantity. Validation then rejects a
 * duplicate, empty or zero-quantity batch, and saving only keeps the record in NewBatchInfo for
 * the caller.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using Fenrovo.CompactFramework.ComponentModel;
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.Taltedex.Business.Model.Stocks;
using Fenrovo.Taltedex.Business.Common;
using Fenrovo.Taltedex.Business.Model;
using Fenrovo.Taltedex.Business.Model.Sales;
using Fenrovo.Taltedex.Business.Model.Stocks;
using Fenrovo.Taltedex.Presenters.Properties;
using Fenrovo.Taltedex.Business.Model.Products;

namespace Fenrovo.Taltedex.Presenters.Stocks
{
    public sealed class MakeProductBatchPresenter : DetailPresenter<IMakeProductBatchView>
    {
        #region Variables
        private IStockItem _stockItem;
        private IMeasureUnitBO _measureUnit;

        private StockBatchInfoRowItem _dataSource;
        private IStockBatchInfo _newBatchInfo;
        #endregion
        #region Functions
        #region IPresenter
        public override void ConfigureView()
        {
            View.Title = Resources.CommonTexts_Batch;
            View.NeedsSavingConfirmation = true;
            var itemDescriptor = new DetailTextItemDescriptor(Resources.CommonTexts_Batch, 
                EmployeeStockBatchInfo.BatchProperty, 25) { Mandatory = true };
            View.AddTextItem(itemDescriptor);
            var dateTimeItem = new DetailDateTimeItemDescriptor(Resources.StockDocuments_ExpirationDate, 
                EmployeeStockBatchInfo.ExpirationDateProperty, DateTimePickerStyle.LargeDate) 
            { 
                AllowEmptyDate = true, EmptyDateText = Resources.CommonTexts_NoneF ,
                Enabled = true
            };
            View.AddDateTimeItem(dateTimeItem);
            // Both numeric fields take their decimal places and display format from the stock
            // item's measure unit, so the first reference here loads and caches that unit.
            var itemDescriptor2 = new DetailNumericItemDescriptor(Resources.Operations_Quantity, EmployeeStockBatchInfo.RQuantityProperty, 0)
                {
                    DecimalPlaces = (int)MeasureUnit.Precision,
                    DisplayFormat = Utilities.GetQuantityStringFormat(MeasureUnit),
                    ImageName = "OperationQuantity"
                };
            View.AddNumericItem(itemDescriptor2);
            var itemDescriptor3 = new DetailNumericItemDescriptor(Resources.Operations_Damaged, EmployeeStockBatchInfo.RDamagedProperty, 0)
            {
                DecimalPlaces = (int)MeasureUnit.Precision,
                DisplayFormat = Utilities.GetQuantityStringFormat(MeasureUnit),
                ImageName = "OperationDamaged"
            };
            View.AddNumericItem(itemDescriptor3);
        }

        public override void RebindData()
        {
            View.DataSource = _dataSource;
        }

        protected override Task OnLoadDataAsync()
        {
            // Detaches the handler from any previous row item before replacing it, so the old item
            // no longer drives the clamping logic.
            if (_dataSource != null)
            {
                _dataSource.PropertyChanged -= OnBatchItemPropertyChanged;
                View.DataSource = _dataSource = null;
            }
            // The new record belongs to the stock item's product and is flagged IsHHC. Batch
            // starts as an empty string, so the mandatory check in validation catches a name that
            // was never entered.
            var stockBatchInfo = EmployeeStockBatchInfo.CreateNew(_stockItem.ProductID, null);
            stockBatchInfo.IsHHC = true;
            _dataSource = new StockBatchInfoRowItem(stockBatchInfo)
            {
                TrackErrors = true,
                Batch = string.Empty,
                MeasureUnit = MeasureUnit
            };
            _dataSource.PropertyChanged += OnBatchItemPropertyChanged;
            View.DataSource = _dataSource;
            return Task.CompletedTask;
        }

        protected override void OnUnloadData()
        {
            base.OnUnloadData();
            if (_dataSource != null)
            {
                _dataSource.PropertyChanged -= OnBatchItemPropertyChanged;
            }
        }

        public override bool IsDataChanged()
        {
            // Returns true regardless of edits, because the form always holds a newly created,
            // unsaved record.
            return true;
        }

        public async override Task<ValidationResult> ValidateDataAsync()
        {
            var result = await base.ValidateDataAsync();
            if (result.IsValid)
            {
                // The checks run in order and each later one is skipped once one fails, so only
                // the first problem is reported. Batch names are compared ignoring case, so an
                // existing "LOT1" rejects an entered "lot1".
                if (_stockItem.GetBatches().Count(item => string.Compare(item.Batch, _dataSource.Batch, true) == 0) > 0)
                {
                    result.Message = string.Format(Resources.ValidationMessages_InvalidArgumentValue, _dataSource.Batch, Resources.CommonTexts_Batch);
                    result.IsValid = false;
                }
                if (result.IsValid && string.IsNullOrEmpty(_dataSource.Batch))
                {
                    result.Message = string.Format(Resources.ValidationMessages_MandatoryField, Resources.CommonTexts_Batch);
                    result.IsValid = false;
                }
                if (result.IsValid && _dataSource.RQuantity == 0)
                {
                    result.Message = string.Format(Resources.ValidationMessages_GreaterThanRelation, Resources.Operations_Quantity, 0);
                    result.IsValid = false;
                }
            }
            return result;
        }

        public override Task<bool> SaveDataAsync()
        {
            // Nothing is persisted here; the record is only kept for NewBatchInfo, and the method
            // always reports success.
            if (_dataSource?.BusinessObject != null)
            {
                _newBatchInfo = _dataSource.StockBatchInfo;
            }
            return Task.FromResult(true);
        }
        #endregion
        #region Public
        public void SetStockItem(IStockItem stockItem)
        {
            _stockItem = stockItem;
        }
        public IStockBatchInfo NewBatchInfo => _newBatchInfo;
        /// <summary>
        /// Resolved from the stock item's product on first use and cached for later calls.
        /// </summary>
        public IMeasureUnitBO MeasureUnit => _measureUnit ?? 
            (_measureUnit = MeasureUnitInfo.GetByID(_stockItem.Product.MeasureUnitID));
        #endregion
        #region Internal
        /// <summary>
        /// Keeps damaged within quantity by moving whichever value the user did not edit. Lowering
        /// quantity from 10 to 5 while damaged is 8 drops damaged to 5, and raising damaged from 8
        /// to 12 while quantity is 10 raises quantity to 12. If that assignment raises another
        /// change, the check finds both values equal and stops.
        /// </summary>
        void OnBatchItemPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                case EmployeeStockBatchInfo.RQuantityProperty:
                    if (_dataSource.RDamaged > _dataSource.RQuantity) _dataSource.RDamaged = _dataSource.RQuantity;
                    break;
                case EmployeeStockBatchInfo.RDamagedProperty:
                    if (_dataSource.RDamaged > _dataSource.RQuantity) _dataSource.RQuantity = _dataSource.RDamaged;
                    break;
            }
        }
        #endregion
        #endregion
    }
}
