/*
 * A read-only product record loaded from the [_Products] table, with an image link fetched on
 * first use and a lookup for a local picture file. GetByID and GetByFilter hand a factory lambda
 * and GetSelectQuery to the base-class loaders, and Initialize then fills each instance by column
 * position, so the SELECT list and the ordinals must stay in the same order. GetByID can also
 * return a placeholder marked IsUnknown when no row matches. DisplayName picks between Name and
 * ShortName from an application setting, and ToString uses it. GetPictureInfo and
 * GetPictureStorage both build the same "Products/product{ID}.jpg" location, so they must change
 * together.
 */
using System;
using System.Data;
using System.Data.Common;
using System.IO;

using Fenrovo.CompactFramework.BusinessObjects;
using Fenrovo.CompactFramework.ComponentModel;
using Fenrovo.CompactFramework.Media;
using Fenrovo.CompactFramework.Utils;
using Fenrovo.Taltedex.Business.Data;
using Fenrovo.Taltedex.Business.Model.Pictures;
using Fenrovo.Taltedex.Business.Properties;
using System.ComponentModel;
using Fenrovo.Taltedex.Business.Common;


namespace Fenrovo.Taltedex.Business.Model.Products
{
	public class ShallowProductInfo: NamedBusinessObject<ShallowProductInfo>, IProductBO
	{
		#region CONSTRUCTORS

		/// <summary>
		/// 
		/// </summary>
		protected ShallowProductInfo()
		{

		}

		#endregion CONSTRUCTORS
    	
		#region FIELDS

		/// <summary>
		/// Code through ProductType are set only by Initialize and have no setters, so instances
		/// are read-only after loading.
		/// </summary>
		private string _code;
		private string _shortName;
		private string _sortCode;
		private ProductProperties _propertiesMask;
		private ProductType _productType;

		/// <summary>
		/// Cache for ImageLink; null means the lookup query has not yet given a non-null value.
		/// </summary>
		private string _imageLink;
		/// <summary>
		/// True only for the placeholder that GetByID builds when no row exists.
		/// </summary>
		private bool _isUnknown;

		public const string CodeProperty = "Code";
		public const string ShortNameProperty = "ShortName";
		public const string SortCodeProperty = "SortCode";
		public const string PropertiesMaskProperty = "PropertiesMask";
		public const string ProductTypeProperty = "ProductType";

		#endregion FIELDS


		#region PROPERTIES

		/// <summary>
		/// 
		/// </summary>
		public string Code
		{
			get
			{
				return _code;
			}
		}


		/// <summary>
		/// 
		/// </summary>
		public string ShortName
		{
			get
			{
				return _shortName;
			}
		}


		/// <summary>
		/// 
		/// </summary>
		public string DisplayName
		{
			get
			{
                // The setting defaults to false, so Name is shown unless "UseProductShortName" is
                // switched on.
                if (!ApplicationContext.Current.GetSetting<bool>("UseProductShortName", false))
                  return Name;
				return ShortName;
			}
		}


		/// <summary>
		/// 
		/// </summary>
		public string SortCode
		{
			get
			{
				return _sortCode;
			}
		}


		/// <summary>
		/// 
		/// </summary>
		public ProductProperties PropertiesMask
		{
			get
			{
				return _propertiesMask;
			}
		}
			

		/// <summary>
		/// 
		/// </summary>
		public ProductType ProductType
		{
			get
			{
				return _productType;
			}
		}


        /// <summary>
        /// 
        /// </summary>
        public string ImageLink
        {
        	get
        	{
        		// The query runs only while the cache is null, so a non-null result is read from
        		// the database once per instance.
        		if(_imageLink == null)
        		{
        			_imageLink = Convert.ToString(DataContext.Database.ExecuteScalar("SELECT [ImageLink] FROM [_ProductImageLinks] WHERE [ProductID] = @productID",
                                                                                     DataContext.Database.CreateParameter("productID", DbType.Int32, ID)).ConvertValue(typeof(string)));
        		}
        		
        		return _imageLink;
        	}
        }


        /// <summary>
        /// 
        /// </summary>
        public bool IsUnknown
        {
            get
            {
            	return _isUnknown;
            }
        }

	    #endregion PROPERTIES


        #region METHODS

        /// <summary>
        /// 
        /// </summary>
        int IProductBO.MeasureUnitID
        {
            get
            {
                // Returns -1 because this record reads no measure unit column.
                return -1;
            }
        }


        public override int GetHashCode()
        {
            // The hash depends only on ID, so two instances loaded for the same product hash
            // alike.
            return HashHelper.GetHashCode(ID);
        }


        /// <summary>
        /// 
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            return DisplayName;
        }


        /// <summary>
        /// 
        /// </summary>
        /// <returns></returns>
        public PictureInfo GetPictureInfo()
        {
            // Starts from the name and the database image link, then adds a local file if one is
            // present.
            PictureInfo pictureData = PictureInfo.CreatePictureInfo(Name, ImageLink);

            // For ID 42 this gives "<pictures folder>/Products/product42.jpg".
            string path = Path.Combine(PictureManager.GetPicturesFolder(false), "Products", string.Format("product{0}.jpg", ID));

            // The file info is attached only when the file is on disk; otherwise the info carries
            // only the name and link.
            if (File.Exists(path))
            {
                pictureData.SetFileInfo(new FileInfo(path), null, null);
            }

            return pictureData;
        }


    	/// <summary>
    	/// 
    	/// </summary>
    	/// <returns></returns>
    	public MediaStorageOptions GetPictureStorage()
    	{
			// The directory and file name match the path that GetPictureInfo checks, so a picture
			// stored here is the one found later.
			return new MediaStorageOptions()
					{
						Directory = Path.Combine(PictureManager.GetPicturesFolder(false), "Products"),
						Name = string.Format("product{0}.jpg", ID)
					};
        }

		#endregion METHODS

		#region  STATIC

        /// <summary>
        /// 
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
		public static ShallowProductInfo GetByID( int id )
		{
			return GetByID(id, false);
		}


        /// <summary>
        /// 
        /// </summary>
        /// <param name="id"></param>
        /// <param name="unknownWhenMissing"></param>
        /// <returns></returns>
        public static ShallowProductInfo GetByID(int id, bool unknownWhenMissing)
		{
		    // A null result is treated as a missing row.
		    ShallowProductInfo productInfo = GetByID(id, () => new ShallowProductInfo(), GetSelectQuery, false);

		    if(productInfo == null && unknownWhenMissing)
		    {
                // For id 7 this gives ID 7, a name formatted from the BusinessObject_Unknown
                // resource with 7, IsUnknown true, and null Code, ShortName and SortCode.
                productInfo = new ShallowProductInfo()
                                        {
                                            _id = id,
                                            _name = string.Format(Resources.BusinessObject_Unknown, id),
                                            _isUnknown =  true
                                        };


		    }

		    return productInfo;
		}
			

        /// <summary>
        /// 
        /// </summary>
        /// <param name="filterSpecification"></param>
        /// <returns></returns>
		public static BindingList<ShallowProductInfo> GetByFilter(IFilterSpecification<ShallowProductInfo> filterSpecification)
		{
			return GetByFilter(filterSpecification, () => new ShallowProductInfo(), GetSelectQuery);
		}


        /// <summary>
        /// 
        /// </summary>
        /// <returns></returns>
		public static BindingList<ShallowProductInfo> GetAll()
		{
			// A null filter is passed, and this method uses it to load every row.
			return GetByFilter(null);
		}


        /// <summary>
        /// 
        /// </summary>
        /// <param name="record"></param>
        /// <returns></returns>
		internal static ShallowProductInfo CreateFromRecord(IDataRecord record)
		{
            // Lets other data code build instances from a reader that is already open.
            ShallowProductInfo productInfo = new ShallowProductInfo();
			productInfo.Initialize(record);
			return productInfo;
		}


		/// <summary>
		/// 
		/// </summary>
		/// <param name="record"></param>
		[CLSCompliant(false)]
        protected override void Initialize(IDataRecord record)
		{
			// The ordinals 0 to 7 follow the GetSelectQuery column order: _Dirty, ID, Code, Name,
			// ShortName, SortCode, PropertiesMask, ProductType. The columns are read with no
			// IsDBNull checks.
			_dirty = record.GetBoolean(0);
			_id = record.GetInt32(1);
			_code = record.GetString(2);
			_name = record.GetString(3);
			_shortName = record.GetString(4);
			_sortCode = record.GetString(5);
			// Both masks are stored as bytes and cast to their enums.
			_propertiesMask = (ProductProperties) record.GetByte(6);
			_productType = (ProductType) record.GetByte(7);
		}


		/// <summary>
		/// 
		/// </summary>
		/// <returns></returns>
		internal static string GetSelectQuery()
		{
			// Adding or moving a column here means changing the ordinals in Initialize.
			return "SELECT [_Dirty], [ID], [Code], [Name], [ShortName], [SortCode], [PropertiesMask], [ProductType] FROM [_Products]";
		}

    	#endregion STATIC
    }

}
