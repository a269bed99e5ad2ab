/*
 * One recognized product as read from JSON, with its name and its facing and SKU counts. It also
 * holds the mapping state that MapToTaltedexProducts fills in: TaltedexProductID, Trained and,
 * when several trained map entries share its code, ListTaltedexProductIDs. The code used for that
 * lookup is the product ID as text. Reading accepts the product ID as a number or as a numeric
 * string; writing produces nothing.
 */
using System.Collections.Generic;
using System.Linq;
using Fenrovo.CompactFramework.BusinessObjects;
using Fenrovo.CompactFramework.ComponentModel;
using Fenrovo.CompactFramework.Synchronization;
using Fenrovo.Taltedex.Business.Data;
using System.Data.Common;
using Fenrovo.CompactFramework.Serialization;
using Newtonsoft.Json;

namespace Fenrovo.Taltedex.Business.Model.Questionnaires.IR
{
    /// <summary>
    /// One recognized product with facing and SKU counts, plus its mapping to one or several Taltedex
    /// products.
    /// </summary>
    public class IRTaltedexProductResult :
                        TaltedexBusinessObject<IRTaltedexProductResult>
    {
        #region FIELDS
        int _productId;
        string _productName;
        int _facingCount;
        int _skuCount;

        #endregion FIELDS

        #region PROPERTIES

        /// <summary>
        /// Same value as ProductId. The empty setter discards assigned values.
        /// </summary>
        public override int ID
        {
            get
            {
                return this._productId;
            }
            set
            {

            }
        }

        public int ProductId
        {
            get { return _productId; }
        }

        public string ProductName
        {
            get { return _productName; }
        }

        public int FacingCount
        {
            get { return _facingCount; }
        }

        public int SkuCount
        {
            get { return _skuCount; }
        }

        /// <summary>
        /// Text form of ProductId used as the map lookup key. Example: 42 gives "42", and a product
        /// read without productId gives "0".
        /// </summary>
        public string MatchCode
        {
            get { return _productId.ToString(); }
        }

        /// <summary>
        /// Null until MapToTaltedexProducts finds the product's code. Then it is the first mapped
        /// ID for that code.
        /// </summary>
        public int? TaltedexProductID
        {
            get;
            internal set;
        }

        public List<int> ListTaltedexProductIDs
        {
            get;
            internal set;
        }

        /// <summary>
        /// False until mapping, and then copied from the first map entry for the code.
        /// GetAllTaltedexProductResults keeps only products where it is true.
        /// </summary>
        public bool Trained
        {
            get;
            internal set;
        }

        /// <summary>
        /// The list takes precedence when set, even if empty, in which case the count is 0 despite
        /// a TaltedexProductID. Without a list, a single mapped ID counts as 1.
        /// </summary>
        public int CountMapProducts
        {
            get
            {
                if (this.ListTaltedexProductIDs != null)
                    return this.ListTaltedexProductIDs.Count;

                return this.TaltedexProductID != null ? 1 : 0;
            }
        }

        #endregion PROPERTIES

        #region OVERRIDES

        /// <summary>
        /// The ID list is copied into a new list, so a clone can change it without touching the
        /// original. A null list stays null.
        /// </summary>
        protected override IRTaltedexProductResult CreateClone()
        {
            var newClone = new IRTaltedexProductResult();
            newClone._productId = this._productId;
            newClone._productName = this.ProductName;
            newClone._facingCount = this.FacingCount;
            newClone._skuCount = this.SkuCount;
            newClone.Trained = this.Trained;
            newClone.TaltedexProductID = this.TaltedexProductID;
            if (this.ListTaltedexProductIDs != null)
                newClone.ListTaltedexProductIDs = new List<int>(this.ListTaltedexProductIDs);

            return newClone;
        }

        protected override void OnWriteJson(JsonTextWriter writer)
        {
        }

        protected override void OnReadJson(JsonTextReader reader, string currentProperty)
        {
            switch (currentProperty)
            {
                case "ProductId":
                case "productId":
                    // A numeric token is tried first. If that fails, the value is tried as a
                    // string and parsed, so "42" gives 42. When both fail, the ID keeps its
                    // earlier value.
                    if (reader.TryReadPropertyValue(out int productId))
                    {
                        this._productId = productId;
                        break;
                    }
                    if (reader.TryReadPropertyValue(out string matchCode))
                        if (int.TryParse(matchCode, out productId))
                        {
                            this._productId = productId;
                            break;
                        }
                    break;
                case "productName":
                    if (reader.TryReadPropertyValue(out string productName))
                    {
                        this._productName = productName;
                        break;
                    }
                    break;
                case "facingCount":
                    // Facing and SKU counts are taken only as integers. Otherwise they stay as
                    // before, 0 on a new object.
                    if (reader.TryReadPropertyValue(out int facingCount))
                    {
                        this._facingCount = facingCount;
                        break;
                    }
                    break;
                case "skuCount":
                    if (reader.TryReadPropertyValue(out int skuCount))
                    {
                        this._skuCount = skuCount;
                        break;
                    }
                    break;
                default:
                    reader.Skip();
                    break;
            }
        }

        #endregion OVERRIDES
    }
}
