/*
 * Holds the operation and an optional product ID for a promotions view before its fragment exists.
 * OperationPromotionsActivity copies these values into the fragment arguments under the same names
 * as these constants.
 */
using System;
using Fenrovo.Taltedex.Business.Model;
using Fenrovo.Taltedex.Presenters.Operations;

namespace Fenrovo.Taltedex.Operations
{
    internal class OperationPromotionsViewProxy : BaseOperationViewProxy, IOperationPromotionsView
    {
        #region Internal constants
        internal const string ProductIDKey = "ProductID";
        internal const string OperationKey = "Operation";
        #endregion
        #region Constructors
        public OperationPromotionsViewProxy(Type viewType) : base(viewType)
        {
        }
        #endregion
        #region IOperationPromotionsView implementation
        public Operation Operation { get; set; }
        public int? ProductID { get; set; }
        #endregion
    }
}
