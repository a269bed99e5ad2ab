/*
 * Holds one recognised product from an image-recognition photo result, filled from JSON through
 * OnReadJson and read-only afterwards except for its catalogue link.
 * IRSessionResult.MapToTaltedexProducts looks each result up by MatchCode and sets
 * TaltedexProductID, Trained and, when several trained catalogue entries share the code,
 * ListTaltedexProductIDs. CountMapProducts then reports how many catalogue products the result
 * matched. Nothing custom is written back to JSON.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.IO;
using Newtonsoft.Json;
using Fenrovo.CompactFramework.Collections;
using Fenrovo.CompactFramework.ComponentModel;
using Fenrovo.CompactFramework.Serialization;
using Fenrovo.CompactFramework.Utils;
using Fenrovo.Taltedex.Business.Common;
using Fenrovo.Taltedex.Business.Data;
using Fenrovo.Taltedex.Business.Model.Products;
using Fenrovo.Taltedex.Business.Model.Questionnaires.IR.SyraRix;

namespace Fenrovo.Taltedex.Business.Model.Questionnaires.IR.SyraRix
{
    public class IRProductResult : TaltedexBusinessObject<IRProductResult>
    {
        #region Fields
        /// <summary>
        /// Also serves as ID and, turned into text, as MatchCode.
        /// </summary>
        int _productId;
        string _productName;
        string _productArticle;
        int _facingCount;
        int _skuCount;
        bool _priceType;
        decimal _productPrice;
        decimal _shareOfShelfM;
        /// <summary>
        /// Read as text, not as a number.
        /// </summary>
        string _resultId;

        #endregion

        #region Properties
        public override int ID
        {
            get { return _productId; }
            // Writes to ID are ignored, so the identity always follows the product id read from
            // JSON.
            set { }
        }

        public int ProductId
        {
            get { return _productId; }
        }

        public string ProductName
        {
            get { return _productName; }
        }

        public string ProductArticle
        {
            get { return _productArticle; }
        }

        public int FacingCount
        {
            get { return _facingCount; }
        }

        public int SkuCount
        {
            get { return _skuCount; }
        }

        public bool PriceType
        {
            get { return _priceType; }
        }

        public decimal ProductPrice
        {
            get { return _productPrice; }
        }

        public decimal ShareOfShelfM
        {
            get { return _shareOfShelfM; }
        }

        public string ResultId
        {
            get { return _resultId; }
        }

        /// <summary>
        /// The decimal text of the product id, for example 4711 gives "4711"; this is the key
        /// looked up in the product map.
        /// </summary>
        public string MatchCode
        {
            get { return _productId.ToString(); }
        }

        /// <summary>
        /// Stays null until a match is found; it then holds the product of the first map entry for
        /// the code, trained or not.
        /// </summary>
        public int? TaltedexProductID { get; internal set; }

        public ProductInfo ProductInfo { get; internal set; }

        /// <summary>
        /// Null unless at least two entries share the code and those after the first are trained;
        /// when set, it begins with TaltedexProductID.
        /// </summary>
        public List<int> ListTaltedexProductIDs { get; internal set; }

        /// <summary>
        /// The list takes precedence: a list of three gives 3, otherwise a single id gives 1, and
        /// no match gives 0.
        /// </summary>
        public int CountMapProducts { get { if (ListTaltedexProductIDs != null) return ListTaltedexProductIDs.Count; else if (TaltedexProductID.HasValue) return 1; return 0; } }

        /// <summary>
        /// True only when the matched catalogue entry is flagged as trained; results with false are
        /// left out of GetAllTaltedexProductResults.
        /// </summary>
        public bool Trained { get; internal set; }

        #endregion

        #region Methods
        #region Methods: IJsonSerializable

        /// <summary>
        /// Raises an event when writting a json object.
        /// Custom types must override this method in order to serialize any custom content.
        /// </summary>
        /// <param name="writer">An object of type JsonTextWriter whithc writer's the json object.</param>
        protected override void OnWriteJson(JsonTextWriter writer)
        {
        }

        /// <summary>
        /// Rasies an event when reading a json object.
        /// Custom types must overried this method in order to deserialize any custom content.
        /// </summary>
        /// <param name="reader">Represents an object which reads the json objects.</param>
        /// <param name="currentProperty">Contains the current property name to be deserialized.</param>
        /// <exception cref="System.IO.InvalidDataException">The JSon is corrupted.</exception>
        protected override void OnReadJson(JsonTextReader reader, string currentProperty)
        {
            // Names are lowered first, so ProductId, productId and PRODUCTID reach the same case;
            // ToLower uses the current culture.
            switch (currentProperty.ToLower())
            {
                case "productid":
                    Int32 productId;
                    // When TryReadPropertyValue reports failure the field keeps its earlier value;
                    // the same pattern repeats for every field below.
                    if (reader.TryReadPropertyValue<Int32>(out productId))
                    {
                        _productId = productId;
                    }
                    break;
                case "productname":
                    String productName;
                    if (reader.TryReadPropertyValue<String>(out productName))
                    {
                        _productName = productName;
                    }
                    break;
                case "productarticle":
                    String productArticle;
                    if (reader.TryReadPropertyValue<String>(out productArticle))
                    {
                        _productArticle = productArticle;
                    }
                    break;
                case "facingcount":
                    Int32 facingCount;
                    if (reader.TryReadPropertyValue<Int32>(out facingCount))
                    {
                        _facingCount = facingCount;
                    }
                    break;
                case "skucount":
                    Int32 skuCount;
                    if (reader.TryReadPropertyValue<Int32>(out skuCount))
                    {
                        _skuCount = skuCount;
                    }
                    break;
                case "pricetype":
                    Boolean priceType;
                    if (reader.TryReadPropertyValue<Boolean>(out priceType))
                    {
                        _priceType = priceType;
                    }
                    break;
                case "productprice":
                    Decimal productPrice;
                    if (reader.TryReadPropertyValue<Decimal>(out productPrice))
                    {
                        _productPrice = productPrice;
                    }
                    break;
                case "shareofshelfm":
                    Decimal shareOfShelfM;
                    if (reader.TryReadPropertyValue<Decimal>(out shareOfShelfM))
                    {
                        _shareOfShelfM = shareOfShelfM;
                    }
                    break;
                case "resultid":
                    String resultId;
                    if (reader.TryReadPropertyValue<String>(out resultId))
                    {
                        _resultId = resultId;
                    }
                    break;
                // The nested boxes are skipped as a whole, like any unknown property, so that data
                // is not kept.
                case "recognizedboxes":
                    reader.Skip();
                    break;
                default:
                    // Skip unknown propertoies
                    reader.Skip();
                    break;
            } // switch
        }
        #endregion
        #endregion
    }
}
