/*
 * Describes a stocked product: a read-only product and its ID, four settable decimal amounts, and
 * methods that enumerate, add and remove its batch records.
 */
using System.Collections.Generic;
using Fenrovo.CompactFramework;
using Fenrovo.CompactFramework.BusinessObjects;
using Fenrovo.CompactFramework.ComponentModel;
using Fenrovo.Taltedex.Business.Model.Products;

namespace Fenrovo.Taltedex.Business.Model.Stocks
{
	public interface IStockItem : ITaltedexBusinessObject
	{
		#region Properties

		int ProductID { get; }

		IProductBO Product { get; }

		decimal Quantity { get; set; }

		decimal Damaged { get; set; }

		decimal RQuantity { get; set; }

		decimal RDamaged { get; set; }

		#endregion

		#region Methods

		IEnumerable<IStockBatchInfo> GetBatches();

		IEnumerable<IStockBatchInfo> GetBatches(StockUnloadOptions options);

		/// <summary>
		/// Takes the same IStockBatchInfo type that GetBatches yields, so an enumerated batch can
		/// be handed back to RemoveBatch.
		/// </summary>
		void AddBatch(IStockBatchInfo batchInfo);

		void RemoveBatch(IStockBatchInfo batchInfo);

		#endregion
	}
}
