/*
 * Wraps an IRTaltedexProductResult as a list row and adds a scene number, an attached ProductInfo,
 * an image path and affected-questionnaire text. It also builds display strings from the result.
 * ProductInfo, ImagePath and AffectedQuestionnaires are set from outside the class, and
 * NeedPrepare reports when a row still lacks its ProductInfo.
 */
using System;
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.Taltedex.Business.Model.Products;
using Fenrovo.Taltedex.Business.Model.Questionnaires.IR;
using Fenrovo.Taltedex.Presenters.Properties;

namespace Fenrovo.Taltedex.Presenters.Questionnaires.IR
{
    public class ProductResultIRRowItem : RowItem<ProductResultIRRowItem, IRTaltedexProductResult>
    {
        /// <summary>
        /// Only the constructor that takes a scene number sets this; the other constructors leave
        /// it at 0.
        /// </summary>
        private readonly byte _sceneNo;
        private ProductInfo _productInfo = null;


        public ProductResultIRRowItem()
            : base()
        { }


        public ProductResultIRRowItem(IRTaltedexProductResult businessObject)
            : base(businessObject) 
        {
        }

        public ProductResultIRRowItem(IRTaltedexProductResult businessObject, byte sceneNo)
            : base(businessObject)
        {
            this._sceneNo = sceneNo;
            this._productInfo = null;
        }

        public byte SceneNo
        {
            get { return this._sceneNo; }
        }

        public string ProductName { 
            get
            {
                // Falls back to the result's own product name when no ProductInfo is attached or
                // its DisplayName is null.
                return ProductInfo?.DisplayName ?? BusinessObject.ProductName;
            }
        }


        public ProductInfo ProductInfo { get; set; }

        public string ScenoNoFormat
        {
            get
            {
                return string.Format("{0}",SceneNo);
            }
        }


        public string ImagePath { get; internal set; }

        public bool NeedPrepare { get {
                // True when the result points to a product ID but no ProductInfo has been attached
                // yet.
                return BusinessObject.TaltedexProductID.HasValue && ProductInfo == null;
            } }

        public string FormattedMatchCode
        {
            get
            {
                // A multi-product mapping wins over the not-trained mark. For example, MatchCode
                // "A12" with CountMapProducts 3 gives "A12(3)", even when the result is untrained.
                if (BusinessObject.CountMapProducts > 1)
                {
                    return String.Format("{0}({1})", BusinessObject.MatchCode, BusinessObject.CountMapProducts);
                }

                if (BusinessObject.TaltedexProductID.HasValue && !BusinessObject.Trained)
                {
                    return BusinessObject.MatchCode + "(" + Resources.IRSummaryResults_NotTrained + ")";
                }

                return BusinessObject.MatchCode;
            }
        }

        public bool HasMapMultipleProducts
        {
            get { return BusinessObject.CountMapProducts > 1; }
        }
        public string AffectedQuestionnaires { get; internal set; }
    }
}
