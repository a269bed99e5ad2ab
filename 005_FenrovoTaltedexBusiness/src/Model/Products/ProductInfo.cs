/*
 * ProductInfo reads one row of the [_Products] table into fields and exposes them as properties.
 * It uses a fixed column list, and Initialize reads that row by ordinal. The protected setters
 * check text lengths, record per-property errors and raise change notifications, but only when the
 * value actually changes. Related data is loaded only when a property is first read: filter items,
 * the image link, linked expression IDs and custom attributes. Equality and hashing use the ID
 * alone, so any IProductBO with the same ID counts as equal.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Data;

using Fenrovo.CompactFramework.BusinessObjects;
using Fenrovo.CompactFramework.ComponentModel;
using Fenrovo.CompactFramework.Media;
using Fenrovo.CompactFramework.Serialization;
using Fenrovo.CompactFramework.Utils;
using Fenrovo.Taltedex.Business.Common;
using Fenrovo.Taltedex.Business.Data;
using Fenrovo.Taltedex.Business.Model.Common;
using Fenrovo.Taltedex.Business.Model.Pictures;
using Fenrovo.Taltedex.Business.Properties;
using Newtonsoft.Json;

namespace Fenrovo.Taltedex.Business.Model.Products
{
    /// <summary>
    /// Represents basic product information that are required in various scenarios.
    /// </summary>
    [JsonObject]
    public class ProductInfo :
        NamedBusinessObject<ProductInfo>,
        IProductBO,
        ILazyObject
    {
        #region Start of member variables

        private string _code;
        private string _shortName;

        /// <summary>
        /// A null filter ID means the product has no item in that filter slot, and the matching
        /// Filter1/Filter2/Filter3 getter then returns null without querying.
        /// </summary>
        private Int32? _filter1ID;
        private Int32? _filter2ID;
        private Int32? _filter3ID;

        private Int32 _measureUnitID;
        private Int32? _managementUnitID;

        private Int32 _weight;
        private string _sortCode;

        /// <summary>
        /// Filled from a byte column and tested as a flag set by ShouldIgnoreBaseMeasureUnit.
        /// </summary>
        private ProductProperties _propertiesMask;
        private ProductType _productType;

        /// <summary>
        /// These start null and are loaded by the Filter1/Filter2/Filter3 getters on first read.
        /// </summary>
        private ProductFilterItem _filter1;
        private ProductFilterItem _filter2;
        private ProductFilterItem _filter3;

        /// <summary>
        /// Null means the image link has not been queried yet; see ImageLink.
        /// </summary>
        private string _imageLink;
        /// <summary>
        /// Only the placeholder built in GetByID(id, true) sets this to true; rows loaded from the
        /// database leave it false.
        /// </summary>
        private bool _isUnknown;

        /// <summary>
        /// Stays null until ProductExpressionIDs is first read, which fills it once.
        /// </summary>
        public ReadOnlyCollection<Int32> _productExpressionIDs;

        /// <summary>
        /// Created by the first ILazyObject.InitializePropertyValue call and reused for later
        /// attribute reads on this instance.
        /// </summary>
        private CustomAttributesRepository _customAttributesRepository;

        #endregion End of member variables

        #region Start of dynamic properties

        /// <summary>
        /// These names are passed to both SetPropertyError and OnPropertyChanged, so validation
        /// errors and change listeners use the same key for a property.
        /// </summary>
        public const string CodeProperty = "Code";
        public const string ShortNameProperty = "ShortName";
        public const string Filter1IDProperty = "Filter1ID";
        public const string Filter2IDProperty = "Filter2ID";
        public const string Filter3IDProperty = "Filter3ID";
        public const string MeasureUnitIDProperty = "MeasureUnitID";
        public const string ManagementUnitIDProperty = "ManagementUnitID";
        public const string WeightProperty = "Weight";
        public const string SortCodeProperty = "SortCode";
        public const string PropertiesMaskProperty = "PropertiesMask";
        public const string ProductTypeProperty = "ProductType";

        #endregion End of dynamic properties

        #region Start of constants

        /// <summary>
        /// The Code, ShortName and SortCode setters compare against these limits.
        /// </summary>
        public const Int32 CodeMaxLength = 50;
        public const Int32 NameMaxLength = 250;
        public const Int32 ShortNameMaxLength = 50;
        public const Int32 SortCodeMaxLength = 50;

        #endregion End of constants

        #region Start of static members

        /// <summary>
        /// The column order here must match the ordinals read in Initialize (0 = _Dirty through 13
        /// = ProductType), so adding or reordering a column means changing both places together.
        /// </summary>
        internal static string GetSelectQuery()
        {
            return "SELECT [_Dirty], [ID], [Code], [Name], [ShortName], [Filter1ID], [Filter2ID], [Filter3ID], [MeasureUnitID], [ManagementUnitID], [Weight], [SortCode], [PropertiesMask], [ProductType] FROM [_Products]";
        }

        /// <summary>
        /// Obtains a <see cref="ProductInfo"/> object given its unique <paramref name="id"/>.
        /// </summary>
        /// <param name="id">The unique identifier of the <see cref="ProductInfo"/> object to retrieve.</param>
        /// <returns>The <see cref="ProductInfo"/> object.</returns>
        public static ProductInfo GetByID(int id)
        {
            return GetByID(id, false);
        }

        /// <summary>
        /// When the lookup finds no row and unknownWhenMissing is true, a placeholder is returned
        /// instead of null. For example, a missing id 42 gives an object with ID 42, a Name
        /// formatted from the Unknown resource with 42, and IsUnknown true. Every other field keeps
        /// its default, such as Code null and MeasureUnitID 0.
        /// </summary>
        public static ProductInfo GetByID(int id, bool unknownWhenMissing)
        {
            // The two delegates supply a fresh instance and the SELECT text to the inherited
            // lookup.
            ProductInfo ret = GetByID(id,
                () =>
                {
                    // instantiate a new product info
                    return new ProductInfo();
                },
                () =>
                {
                    // get the sql query to fetch product info
                    return GetSelectQuery();
                });
            if (null == ret && unknownWhenMissing)
            {
                ret = new ProductInfo()
                {
                    _id = id,
                    _name = string.Format(Resources.BusinessObject_Unknown, id),
                    _isUnknown = true
                };
            }
            return ret;
        }

        /// <summary>
        /// Uses the same factory and query delegates as GetByID, so each item in the list is built
        /// from the same column layout.
        /// </summary>
        public static List<ProductInfo> GetByFilter(IFilterSpecification<ProductInfo> filterSpecification)
        {
            return GetList(filterSpecification,
                () =>
                {
                    // instantiate a new product info
                    return new ProductInfo();
                },
                () =>
                {
                    // get the sql query to fetch product info
                    return GetSelectQuery();
                });
        }

        /// <summary>
        /// The record must use the GetSelectQuery column layout, because Initialize reads it by
        /// position.
        /// </summary>
        internal static ProductInfo CreateFromRecord(IDataRecord record)
        {
            ProductInfo ret = new ProductInfo();
            ret.Initialize(record);

            return ret;
        }

        protected override void Initialize(IDataRecord record)
        {
            // Only ordinals 5, 6, 7 and 9 are checked for DBNull. The other columns are read
            // directly, so they must hold values.
            _dirty = record.GetBoolean(0);
            _id = record.GetInt32(1);
            _code = record.GetString(2);
            _name = record.GetString(3);
            _shortName = record.GetString(4);
            _filter1ID = (record.IsDBNull(5)) ? (Int32?)null : record.GetInt32(5);
            _filter2ID = (record.IsDBNull(6)) ? (Int32?)null : record.GetInt32(6);
            _filter3ID = (record.IsDBNull(7)) ? (Int32?)null : record.GetInt32(7);
            _measureUnitID = record.GetInt32(8);
            _managementUnitID = (record.IsDBNull(9)) ? (Int32?)null : record.GetInt32(9);
            _weight = record.GetInt32(10);
            _sortCode = record.GetString(11);
            // The byte values are cast straight to the enums without any range check.
            _propertiesMask = (ProductProperties)record.GetByte(12);
            _productType = (ProductType)record.GetByte(13);
        }

        internal static Int32? GetProductIDByBarcode(string barcode)
        {
            // The barcode is bound as a parameter rather than inserted into the SQL text.
            return DataContext.Database.ExecuteScalar<Int32?>(
                "SELECT [ProductID] FROM [_Barcodes] WHERE [Barcode] = @Barcode",
                DataContext.Database.CreateParameter("Barcode", DbType.String, barcode));
        }

        #endregion End of static members

        #region Start of IProductBO interface

        public string Code
        {
            get { return _code; }
            protected set
            {
                if (_code != value)
                {
                    _code = value;
                    
                    // The new value is kept even when it is too long; only an error is recorded.
                    // For example, 51 characters sets the error and 50 clears it. Null or empty
                    // also clears it, because the length check is skipped.
                    if (!string.IsNullOrEmpty(_code) && _code.Length > ProductInfo.CodeMaxLength)
                        this.SetPropertyError(CodeProperty,
                            string.Format(Resources.BusinessObject_InvalidPropertyLength, GetFriendlyName(CodeProperty), ProductInfo.CodeMaxLength));
                    else
                        this.SetPropertyError(CodeProperty, string.Empty);

                    // The notification is raised after the error state is updated, so a listener
                    // that reacts to it sees the current error.
                    OnPropertyChanged(CodeProperty);
                }
            }
        }

        public string ShortName
        {
            get { return _shortName; }
            protected set
            {
                if (_shortName != value)
                {
                    _shortName = value;

                    if (!string.IsNullOrEmpty(_shortName) && _shortName.Length > ProductInfo.ShortNameMaxLength)
                        this.SetPropertyError(ShortNameProperty,
                            string.Format(Resources.BusinessObject_InvalidPropertyLength, GetFriendlyName(ShortNameProperty), ProductInfo.ShortNameMaxLength));
                    else
                        this.SetPropertyError(ShortNameProperty, string.Empty);

                    OnPropertyChanged(ShortNameProperty);
                }
            }
        }
        public string DisplayName
        {
            get
            {
                // The setting is read on every call and defaults to false, so Name is shown unless
                // UseProductShortName is turned on. The result is not cached.
                return (ApplicationContext.Current.GetSetting<bool>("UseProductShortName", false))
                           ? ShortName
                           : Name;
            }
        }

        public Int32? Filter1ID
        {
            get { return _filter1ID; }
            protected set
            {
                if (_filter1ID != value)
                {
                    _filter1ID = value;
                    OnPropertyChanged(Filter1IDProperty);
                }
            }
        }

        public ProductFilterItem Filter1
        {
            get
            {
                // The slot number 1 is passed with the ID. If the lookup returns null, nothing is
                // stored, so the query runs again on the next read.
                if (null == _filter1 && _filter1ID.HasValue)
                    _filter1 = ProductFilterItem.GetByID(_filter1ID.Value, 1);

                return _filter1;
            }
        }

        public Int32? Filter2ID
        {
            get { return _filter2ID; }
            protected set
            {
                if (_filter2ID != value)
                {
                    _filter2ID = value;
                    OnPropertyChanged(Filter2IDProperty);
                }
            }
        }

        public Int32? Filter3ID
        {
            get { return _filter3ID; }
            protected set
            {
                if (_filter3ID != value)
                {
                    _filter3ID = value;
                    OnPropertyChanged(Filter3IDProperty);
                }
            }
        }

        public ProductFilterItem Filter2
        {
            get
            {
                // Same pattern as Filter1, but for filter slot 2.
                if (null == _filter2 && _filter2ID.HasValue)
                    _filter2 = ProductFilterItem.GetByID(_filter2ID.Value, 2);

                return _filter2;
            }
        }

        public ProductFilterItem Filter3
        {
            get
            {
                // Same pattern as Filter1, but for filter slot 3.
                if (null == _filter3 && _filter3ID.HasValue)
                    _filter3 = ProductFilterItem.GetByID(_filter3ID.Value, 3);

                return _filter3;
            }
        }

        public Int32 MeasureUnitID
        {
            get { return _measureUnitID; }
            protected set
            {
                if (_measureUnitID != value)
                {
                    _measureUnitID = value;
                    OnPropertyChanged(MeasureUnitIDProperty);
                }
            }
        }

        public Int32? ManagementUnitID
        {
            get { return _managementUnitID; }
            protected set
            {
                if (_managementUnitID != value)
                {
                    _managementUnitID = value;
                    OnPropertyChanged(ManagementUnitIDProperty);
                }
            }
        }

        public Int32 Weight
        {
            get { return _weight; }
            protected set
            {
                if (_weight != value)
                {
                    _weight = value;
                    OnPropertyChanged(WeightProperty);
                }
            }
        }

        public string SortCode
        {
            get { return _sortCode; }
            protected set
            {
                if (_sortCode != value)
                {
                    _sortCode = value;

                    if (!string.IsNullOrEmpty(_sortCode) && _sortCode.Length > ProductInfo.SortCodeMaxLength)
                        this.SetPropertyError(SortCodeProperty,
                            string.Format(Resources.BusinessObject_InvalidPropertyLength, GetFriendlyName(SortCodeProperty), ProductInfo.SortCodeMaxLength));
                    else
                        this.SetPropertyError(SortCodeProperty, string.Empty);

                    OnPropertyChanged(SortCodeProperty);
                }
            }
        }

        public ProductProperties PropertiesMask
        {
            get { return _propertiesMask; }
            protected set
            {
                if (_propertiesMask != value)
                {
                    _propertiesMask = value;
                    OnPropertyChanged(PropertiesMaskProperty);
                }
            }
        }

        public bool ShouldIgnoreBaseMeasureUnit
        {
            // Reads the flag from the mask filled by Initialize or the PropertiesMask setter.
            get { return (_propertiesMask.HasFlag(ProductProperties.IgnoreBaseMeasureUnit)); }
        }

        public ProductType ProductType
        {
            get { return _productType; }
            protected set
            {
                if (_productType != value)
                {
                    _productType = value;
                    OnPropertyChanged(ProductTypeProperty);
                }
            }
        }

        public string ImageLink
        {
            get
            {
                // The query runs only while _imageLink is null. Once a non-null string is stored,
                // later reads return it without going back to the database.
                if (null == _imageLink)
                    _imageLink =
                        Convert.ToString(DataContext.Database.ExecuteScalar(
                                             "SELECT [ImageLink] FROM [_ProductImageLinks] WHERE [ProductID] = @productID",
                                             DataContext.Database.CreateParameter("productID", DbType.Int32, this.ID)).ConvertValue(typeof(string)));
                return _imageLink;
            }
        }

        public bool IsUnknown
        {
            get { return _isUnknown; }
        }

        public ReadOnlyCollection<Int32> ProductExpressionIDs
        {
            get
            {
                if (null == _productExpressionIDs)
                {
                    var list = DataContext.Database.ExecuteList<Int32>(
                        "SELECT [ExpressionID] FROM [_ExpressionProductLinks] WHERE [ProductID] = @productID",
                        DataContext.Database.CreateParameter("productID", DbType.Int32, this.ID));
                    // A -1 is placed in front of the loaded IDs. For example, links to expressions
                    // 7 and 9 give [-1, 7, 9], and a product with no links gives [-1], so the list
                    // is never empty.
                    list.Insert(0, -1);

                    // Wrapped as read-only so callers cannot change the cached list; it is built
                    // once per instance.
                    _productExpressionIDs = new ReadOnlyCollection<Int32>(list);
                }
                return _productExpressionIDs;
            }
        }

        public override Int32 GetHashCode()
        {
            // Hashing only on ID matches Equals, which also compares only IDs.
            return HashHelper.GetHashCode(this.ID);
        }

        public override bool Equals(object obj)
        {
            if (null == obj)
                return false;

            if (ReferenceEquals(this, obj))
                return true;

            // Any IProductBO is accepted, not only ProductInfo, so this object equals another
            // implementation that has the same ID.
            IProductBO boObj = obj as IProductBO; 
            // This call resolves to the Equals(IProductBO) overload below, which makes the ID
            // comparison.
            return (null != boObj && this.Equals(boObj));
        }

        public override string ToString()
        {
            // So a product shown in a list displays its short name or full name, following the
            // same setting as DisplayName.
            return DisplayName;
        }

        #endregion

        #region Start of public operators

        public static bool operator==(ProductInfo left, ProductInfo right)
        {
            // The static object.Equals returns true for the same reference and false when either
            // side is null. Otherwise it calls the Equals override, so == compares by ID and is
            // safe with null operands.
            return Equals(left, right);
        }

        public static bool operator!=(ProductInfo left, ProductInfo right)
        {
            return !Equals(left, right);
        }

        /// <summary>
        /// Two separate instances are equal when their IDs match, even if their other fields
        /// differ.
        /// </summary>
        public bool Equals(IProductBO other)
        {
            if (null == other)
                return false;

            if (ReferenceEquals(this, other))
                return true;

            return (other.ID == this.ID);
        }

        #endregion End of public operators

        #region Start of protected constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="ProductInfo"/> class.
        /// </summary>
        protected ProductInfo()
        {
            // do nothing here; satisfying factory contract
        }

        #endregion End of protected constructors

        #region Start of ILazyObject interface
        
        /// <summary>
        /// The repository is built once per instance from the current ID and the Product entity
        /// kind, then asked for the value by property name; propertyType is not used.
        /// </summary>
        object ILazyObject.InitializePropertyValue(string propertyName, Type propertyType)
        {
            if (null == _customAttributesRepository)
                _customAttributesRepository = new CustomAttributesRepository(this.ID, CustomAttributeEntity.Product);
            return _customAttributesRepository.GetValue(propertyName);
        }

        /// <summary>
        /// The proposed value is passed through unchanged, with no conversion or validation.
        /// </summary>
        object ILazyObject.PreparePropertyValue(string propertyName, Type propertyType, object actualValue, object proposedValue)
        {
            return proposedValue;
        }

        #endregion End of ILazyObject interface

        #region Start of IProductBO interface

        public PictureInfo GetPictureInfo()
        {
            // The picture starts with the product name and the lazily loaded ImageLink.
            PictureInfo ret = PictureInfo.CreatePictureInfo(this.Name, this.ImageLink);

            // The file path is the pictures folder plus Products/product{ID}.jpg; for ID 15 that
            // is product15.jpg. File details are attached only when that file exists, otherwise
            // the picture carries just the name and link.
            string imageFilePath = System.IO.Path.Combine(PictureManager.GetPicturesFolder(false), @"Products", string.Format(@"product{0}.jpg", this.ID));
            if (System.IO.File.Exists(imageFilePath))
                ret.SetFileInfo(new System.IO.FileInfo(imageFilePath), null, null);
            return ret;
        }

        public MediaStorageOptions GetPictureStorage()
        {
            // Uses the same folder and file name that GetPictureInfo checks, so a picture stored
            // here is found by GetPictureInfo afterwards.
            return new MediaStorageOptions()
            {
                Directory = System.IO.Path.Combine(PictureManager.GetPicturesFolder(false), @"Products"), 
                Name = string.Format(@"product{0}.jpg", this.ID)
            };
        }

        #endregion End of IProductBO interface
    }
}
