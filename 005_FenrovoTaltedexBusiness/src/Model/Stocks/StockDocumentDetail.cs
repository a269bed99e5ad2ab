/*
 * Wraps another IStockDocumentDetail and forwards reads, writes, batch handling and the
 * IDatabaseObject query members to it, so the stored state lives in the wrapped object and not in
 * the base class fields. The wrapper adds change notifications on Quantity and Damaged. The
 * database layer sees the wrapped object's queries and parameter values through the Provide
 * overrides.
 */
using System.Collections.Generic;
using Fenrovo.CompactFramework.BusinessObjects;
using Fenrovo.Taltedex.Business.Model.Products;

namespace Fenrovo.Taltedex.Business.Model.Stocks
{
	public class StockDocumentDetail : StockDocumentDetailBase<StockDocumentDetail>
	{
		private readonly IStockDocumentDetail _documentDetail;

		/// <summary>
		/// The detail is stored without a null check, and every member dereferences it.
		/// </summary>
		public StockDocumentDetail(IStockDocumentDetail documentDetail) {
			_documentDetail = documentDetail;
		}

		public override int StockDocumentID {
			// The setter discards its value, so the assignment made by the base SetParent has no
			// effect here. The ID always comes from the wrapped detail.
			get { return _documentDetail.StockDocumentID; }
			internal set {}
		}

		public override int ProductID {
			get { return _documentDetail.Product.ID; }
		}

		public string ProductName {
			get { return _documentDetail.Product.Name; }
		}

		public override IProductBO Product {
			get { return _documentDetail.Product; }
		}

		public override int MeasureUnitID {
			get { return _documentDetail.MeasureUnitID; }
		}

		public override decimal Quantity {
			get { return _documentDetail.Quantity; }
			// Writes through to the wrapped detail and raises only the changed notification.
			// Unlike the base setter, it makes no OnPropertyChanging call, so nothing can veto or
			// rewrite the value.
			set
			{
				if (_documentDetail.Quantity != value)
				{
					_documentDetail.Quantity = value;
					OnPropertyChanged(QuantityProperty);
				}
			}
		}

		public override decimal Damaged {
			get { return _documentDetail.Damaged; }
			set
			{
				if (_documentDetail.Damaged != value)
				{
					_documentDetail.Damaged = value;
					OnPropertyChanged(DamagedProperty);
				}
			}
		}

		/// <summary>
		/// Sealed pass-throughs to the wrapped detail, with no change notification.
		/// </summary>
		public sealed override decimal RQuantity {
			get { return _documentDetail.RQuantity; }
			set { _documentDetail.RQuantity = value; }
		}

		public sealed override decimal RDamaged {
			get { return _documentDetail.RDamaged; }
			set { _documentDetail.RDamaged = value; }
		}

		public override IEnumerable<IStockBatchInfo> GetBatches() {
			return _documentDetail.GetBatches();
		}

		public override IEnumerable<IStockBatchInfo> GetBatches(StockUnloadOptions options) {
			return _documentDetail.GetBatches(options);
		}

		public override void AddBatch(IStockBatchInfo batchInfo) {
			_documentDetail.AddBatch(batchInfo);
		}

		public override void RemoveBatch(IStockBatchInfo batchInfo) {
			_documentDetail.RemoveBatch(batchInfo);
		}

		protected override string ProvideSelectQuery() {
			return ((IDatabaseObject)_documentDetail).GetSelectQuery();
		}

		protected override string ProvideUpdateQuery() {
			return ((IDatabaseObject)_documentDetail).GetUpdateQuery();
		}

		protected override string ProvideInsertQuery() {
			return ((IDatabaseObject)_documentDetail).GetInsertQuery();
		}

		protected override string ProvideDeleteQuery() {
			return ((IDatabaseObject)_documentDetail).GetDeleteQuery();
		}

		protected override string[] ProvideUpdateableProperties() {
			return ((IDatabaseObject)_documentDetail).GetUpdateableProperties();
		}

		/// <summary>
		/// Parameter values come from the wrapped detail, so its own mapping decides what each
		/// query parameter resolves to.
		/// </summary>
		protected override object ProvideParameterValue(string propertyName) {
			return ((IDatabaseObject)_documentDetail).GetParameterValue(propertyName);
		}
	}
}
