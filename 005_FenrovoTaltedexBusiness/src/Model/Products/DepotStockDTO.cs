/*
 * Carries one depot's stock quantity for one product as a JSON record, and orders such records by
 * depot and then product through Compare.
 */
using System;
using System.Data.Common;
using Newtonsoft.Json;
using Fenrovo.CompactFramework.ComponentModel;
using Fenrovo.CompactFramework.Serialization;
using Fenrovo.Taltedex.Business.Common;
using Fenrovo.Taltedex.Business.Data;

namespace Fenrovo.Taltedex.Business.Model.Products
{
    /// <summary>
    /// OptIn means only members marked JsonProperty are written or read, here all three properties.
    /// </summary>
    [JsonObject(MemberSerialization.OptIn)]
    public class DepotStockDTO
    {
        /// <summary>
        /// Item's identifier
        /// </summary>
        [JsonProperty]
        public Int32 DepotId { get; set; }

        [JsonProperty]
        public Int32 ProductId { get; set; }
 
        /// <summary>
        /// Item's quantity
        /// </summary>
        [JsonProperty]
        public decimal Quantity { get; set; }

        /// <summary>
        /// Depot decides first, so (1,9) sorts before (2,1); only equal depots fall through to
        /// ProductId.
        /// </summary>
        public static int Compare(DepotStockDTO x, DepotStockDTO y)
        {
            if (x.DepotId < y.DepotId)
                return -1;
            if (x.DepotId > y.DepotId)
                return +1;
            if (x.ProductId < y.ProductId)
                return -1;
            if (x.ProductId > y.ProductId)
                return +1;
            return 0;
        }
    }
}
