/*
 * Wraps one SyraRix product recognition result as a list row, adding the photo number and grid
 * position it came from, product details loaded later, and display strings built from the match
 * data. ProductInfo, ImagePath and AffectedQuestionnaires start empty and are set from outside;
 * NeedPrepare tells whether that is still due.
 */
using Fenrovo.CompactFramework.BusinessObjects;
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.Taltedex.Business.Model.Products;
using Fenrovo.Taltedex.Business.Model.Questionnaires.IR.SyraRix;

namespace Fenrovo.Taltedex.Presenters.Questionnaires.IR.SyraRix
{
    public class IRProductResultRowItem : RowItem<IRProductResultRowItem, IRProductResult>
    {
        #region Fields
        private readonly byte _photoNo;
        private readonly byte _row;
        private byte _column;
        private ProductInfo _productInfo;
        #endregion

        #region Constructors
        /// <summary>
        /// The parameterless and single-argument constructors leave the photo number, row and
        /// column at 0.
        /// </summary>
        public IRProductResultRowItem() : base() { }
        public IRProductResultRowItem(IRProductResult businessObject) : base(businessObject) { }
        public IRProductResultRowItem(IRProductResult businessObject,byte photoNo, byte horizontalIndex, byte verticalIndex)
            : base(businessObject)
        {
            this._photoNo = photoNo;
            // horizontalIndex becomes Row and verticalIndex becomes Column.
            this._row = horizontalIndex;
            this._column = verticalIndex;

            this._productInfo = null;

        }
        #endregion

        #region Properties

        public byte PhotoNo { get { return this._photoNo; } }
        public byte Row { get { return this._row; } }
        public byte Column { get { return this._column; } }
        /// <summary>
        /// Falls back to the result's own name until ProductInfo is set, and also when its
        /// DisplayName is null.
        /// </summary>
        public string ProductName { get { return this.ProductInfo?.DisplayName ?? base.BusinessObject.ProductName; } }
        public ProductInfo ProductInfo { get; set; }

        public string PhotoNoFormat => string.Format("{0}", this.PhotoNo);

        public string ImagePath { get;internal set; }

        /// <summary>
        /// True until ProductInfo is loaded for a row with a Taltedex product ID; rows without one
        /// never need preparing.
        /// </summary>
        public bool NeedPrepare {  get { return BusinessObject.TaltedexProductID != null && ProductInfo == null; } }

        public string FormattedMatchCode { get
            {
                // Multiple mapping takes priority over the not-trained note. Example: MatchCode
                // "A12" with CountMapProducts 3 gives "A12(3)"; with one mapping, a product ID and
                // Trained false, it gives "A12(", then the not-trained text, then ")".
                if (BusinessObject.CountMapProducts>1)
                    return BusinessObject.MatchCode +"("+ BusinessObject.CountMapProducts+")" ;
                else if (BusinessObject.TaltedexProductID!=null && !BusinessObject.Trained)
                    return BusinessObject.MatchCode + "(" + Presenters.Properties.Resources.IRSummaryResults_NotTrained + ")";
                else
                    return BusinessObject.MatchCode;
            } }

        public bool HasMapMultipleProducts => BusinessObject.CountMapProducts > 1;

        public string AffectedQuestionnaires { get; internal set; }

        #endregion
    }
}
