/*
 * Stock batch entry keyed by a string ID, deep-cloneable and a child object: batch code, optional
 * expiration date, HHC and synchronized markers, and quantity and damaged amounts with their R
 * counterparts.
 */
using System;
using Fenrovo.CompactFramework.BusinessObjects;
using Fenrovo.CompactFramework.Collections;
using Fenrovo.CompactFramework.Serialization;

namespace Fenrovo.Taltedex.Business.Model.Stocks {
    public interface IStockBatchInfo : IIdentityObject<string>, IDeepCloneable,
                                               IChildBusinessObject {
        string Batch { get; set; }
        DateTime? ExpirationDate { get; set; }
        bool IsHHC { get; set; }
        bool IsSynchronized { get; }
        decimal Quantity { get; set; }
        decimal Damaged { get; set; }
        decimal RQuantity { get; set; }
        decimal RDamaged { get; set; }
    }
}
