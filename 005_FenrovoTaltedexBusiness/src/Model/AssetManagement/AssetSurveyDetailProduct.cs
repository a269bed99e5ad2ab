using System.Collections.Generic;
using System.Data;
using System.Xml.Serialization;
using System.Linq;
using Fenrovo.CompactFramework.BusinessObjects;
using Fenrovo.CompactFramework.Collections;
using Fenrovo.CompactFramework.ComponentModel;
using Fenrovo.Taltedex.Business.Data;
using Fenrovo.Taltedex.Business.Model.Products;

namespace Fenrovo.Taltedex.Business.Model.AssetManagement
{
	/// <summary>
	/// Class to manage AssetSurveyDetailProduct instances.
	/// </summary>
	public class AssetSurveyDetailProduct
		: TaltedexBusinessObject<AssetSurveyDetailProduct>, IDatabaseObject, IChildBusinessObject<AssetSurveyDetail>
	{
		// id fields
		private int _assetSurveyDetailID;
		private int _productID;

		// foreign/property fields
		private ShallowProductInfo _productInfo;

		/// <summary>FridgeSurveyDetailID property name.</summary>
		public const string FridgeSurveyDetailIDProperty = "FridgeSurveyDetailID";
		/// <summary>ProductID property name.</summary>
		public const string ProductIDProperty = "ProductID";

		/// <summary>
		/// Prevents parameterless object creation. For internal use only.
		/// </summary>
		protected AssetSurveyDetailProduct() { }

		/// <summary>
		/// Initializes a new instance of <see cref="AssetSurveyDetailProduct"/> 
		/// from an existing instance.
		/// </summary>
		/// <param name="instance">Instance to clone.</param>
		protected AssetSurveyDetailProduct(AssetSurveyDetailProduct instance)
			: base(instance)
		{
			// The product cache is not copied, so a clone loads its product again on first use.
			_assetSurveyDetailID = instance._assetSurveyDetailID;
			_productID = instance._productID;
		}

		/// <summary>
		/// ID of the fridge survey.
		/// </summary>
		public int FridgeSurveyDetailID
		{
			get { return _assetSurveyDetailID; }
			set
			{
				if (_assetSurveyDetailID != value)
				{
					_assetSurveyDetailID = value;
					OnPropertyChanged(FridgeSurveyDetailIDProperty);
				}
			}
		}

		/// <summary>
		/// ID of the product assigned.
		/// </summary>
		public int ProductID
		{
			get { return _productID; }
			set
			{
				if (_productID != value)
				{
					_productID = value;
					OnPropertyChanged(ProductIDProperty);
				}
			}
		}

		/// <summary>
		/// Product object.
		/// </summary>
		public ShallowProductInfo Product
		{
			// The product is loaded once on first access and cached; changing ProductID later
			// leaves the cached product as it was.
			get { return _productInfo ?? (_productInfo = ShallowProductInfo.GetByID(_productID)); }
		}

		/// <summary>
		/// Overriden. Do not call directly.
		/// </summary>
		protected override void OnSetDeleted()
		{
			base.OnSetDeleted();
			// Deleting a link whose parent detail has a real ID (zero or above) also marks the
			// object modified, so the parent's save still writes the delete; a detail ID of -1 or
			// below skips this.
			if (((IChildBusinessObject<AssetSurveyDetail>)this).ParentStateSensitive
					&& FridgeSurveyDetailID > -1)
			{
				SetModified();
			}
		}

		#region IChildBusinessObject Members

		void IChildBusinessObject.SetParent(ITaltedexBusinessObject parent)
		{
			SetParent(parent as AssetSurveyDetail);
		}
		/// <summary>
		/// Only the parent's ID is copied, with no property-change notification; a null parent
		/// throws here, and the non-generic overload passes null for any parent that is not an
		/// AssetSurveyDetail.
		/// </summary>
		public void SetParent(AssetSurveyDetail parent) { _assetSurveyDetailID = parent.ID; }

		#endregion

		/// <summary>
		/// Creates a new instance.
		/// </summary>
		/// <param name="assetSurveyDetailID">ID of the detail.</param>
		/// <param name="productID">ID of the product to set.</param>
		/// <returns>New instance.</returns>
		public static AssetSurveyDetailProduct CreateNew(int assetSurveyDetailID, int productID)
		{
			// Fields are set directly so no change events fire; the new object starts dirty with
			// original state New.
			return new AssetSurveyDetailProduct()
			{
				OriginalState = ObjectState.New,
				Dirty = true,
				_assetSurveyDetailID = assetSurveyDetailID,
				_productID = productID
			};
		}

		/// <summary>
		/// Gets an instance by it's <see cref="FridgeSurveyDetailID"/> and 
		/// <see cref="ProductID"/> values.
		/// </summary>
		/// <param name="assetSurveyDetailID"><see cref="FridgeSurveyDetailID"/> value.</param>
		/// <param name="productID"><see cref="ProductID"/> value.</param>
		/// <returns>Found instance or null.</returns>
		public static AssetSurveyDetailProduct GetByID(int assetSurveyDetailID, int productID)
		{
			// At most one row can match both key columns, so the first match is the only one.
			return GetList(
				  PropertyEquals(FridgeSurveyDetailIDProperty, assetSurveyDetailID)
				  .And(PropertyEquals(ProductIDProperty, productID))).FirstOrDefault();
		}

		/// <summary>
		/// Gets a list of <see cref="AssetSurveyDetailProduct"/> objects by a filter specification.
		/// </summary>
		/// <param name="filterSpecification">Specifies what to get.</param>
		/// <returns>List of <see cref="AssetSurveyDetailProduct"/> objects or null
		/// if none found.</returns>
		public static List<AssetSurveyDetailProduct> GetList(
			IFilterSpecification<AssetSurveyDetailProduct> filterSpecification)
		{
			return GetList(
				filterSpecification,
				() => new AssetSurveyDetailProduct(),
				GetSelectQuery);
		}

		/// <summary>
		/// Gets a list of AssetSurveyDetailProduct objects by their 
		/// fridge survey detail id.
		/// </summary>
		/// <param name="assetSurveyDetailID"><see cref="FridgeSurveyDetailID"/> value.</param>
		/// <returns>List of AssetSurveyDetailProduct objects or null
		/// if none found.</returns>
		public static List<AssetSurveyDetailProduct> GetBySurveyDetailID(int assetSurveyDetailID)
		{
			return GetList(PropertyEquals(FridgeSurveyDetailIDProperty, assetSurveyDetailID));
		}

		/// <summary>
		/// Saves an instance if its state is not <see cref="ObjectState.None"/>.
		/// </summary>
		/// <param name="instance">Instance to save.</param>
		/// <returns>Instance or null if deleted.</returns>
		public static AssetSurveyDetailProduct Save(AssetSurveyDetailProduct instance)
		{
			// An unchanged instance is returned as is, with no database call.
			if (instance.State == ObjectState.None)
				return instance;

			// The composite key is FridgeSurveyDetailID plus ProductID; the same two names bind
			// the @-parameters in the insert, update and delete queries.
			DataContext.Database.SaveBusinessObject<AssetSurveyDetailProduct, int>(instance, null,
				FridgeSurveyDetailIDProperty, ProductIDProperty);

			// After a delete the caller gets null instead of the instance, so collections can drop
			// the removed link.
			return (instance.State != ObjectState.Deleted)
				? instance
				: null;
		}

		/// <summary>
		/// Overriden. Do not call directly.
		/// </summary>
		protected override void Initialize(IDataRecord record)
		{
			// Column order must match GetSelectQuery: detail ID at 0, product ID at 1.
			_assetSurveyDetailID = record.GetInt32(0);
			_productID = record.GetInt32(1);
		}

		#region IDatabaseObject

		/// <summary>
		/// Returns the SELECT database query for the instance.
		/// </summary>
		/// <returns>SELECT database query.</returns>
		protected static string GetSelectQuery()
		{
			return @"SELECT " +
				@"[FridgeSurveyDetailID], " + 	// FridgeSurveyDetailID (0)
				@"[ProductID] " +				// ProductID	(1)
				@"FROM [_FridgeSurveyProductLinks]";
		}

		/// <summary>
		/// Returns the UPDATE database query for the instance.
		/// </summary>
		/// <returns>UPDATE database query.</returns>
		protected static string GetUpdateQuery()
		{
			// An update never changes key values; it only flags the row dirty and marked for
			// deletion, keyed by both IDs.
			return @"UPDATE [_FridgeSurveyProductLinks] " + 			// TABLE NAME
					"SET [_DIRTY] = 1, " + 								// DIRTY
					"[Delete] = 1 " +
					"WHERE [FridgeSurveyDetailID] = @FridgeSurveyDetailID AND [ProductID] = @ProductID";
		}

		/// <summary>
		/// Returns the INSERT database query for the instance.
		/// </summary>
		/// <returns>INSERT database query.</returns>
		protected static string GetInsertQuery()
		{
			// New rows start dirty with Delete = 0, so the link is queued for upload and counts as
			// present.
			return @"INSERT INTO [_FridgeSurveyProductLinks] (" +
					"[_DIRTY], [FridgeSurveyDetailID], [ProductID], [Delete]" +
				") VALUES (" +
					"1, @FridgeSurveyDetailID, @ProductID, 0" +
				")";
		}

		/// <summary>
		/// Returns the DELETE database query for the instance.
		/// </summary>
		/// <returns>DELETE database query.</returns>
		protected static string GetDeleteQuery()
		{
			return "DELETE FROM [_FridgeSurveyProductLinks] WHERE [FridgeSurveyDetailID] = @FridgeSurveyDetailID AND [ProductID] = @ProductID";
		}

		#endregion

		#region IDatabaseObject members

		string IDatabaseObject.GetDeleteQuery() { return GetDeleteQuery(); }
		string IDatabaseObject.GetInsertQuery() { return GetInsertQuery(); }
		string IDatabaseObject.GetSelectQuery() { return GetSelectQuery(); }
		string IDatabaseObject.GetUpdateQuery() { return GetUpdateQuery(); }
		string[] IDatabaseObject.GetUpdateableProperties()
		{
			return new string[] { FridgeSurveyDetailIDProperty, ProductIDProperty };
		}
		object IDatabaseObject.GetParameterValue(string propertyName)
		{
			switch (propertyName)
			{
				case FridgeSurveyDetailIDProperty: return FridgeSurveyDetailID;
				case ProductIDProperty: return ProductID;
				// Any property besides the two keys falls back to the base class's value lookup.
				default: return GetPropertyValue(propertyName);
			}
		}

		#endregion

		/// <summary>
		/// Creates a clone of the object.
		/// </summary>
		protected override AssetSurveyDetailProduct CreateClone()
		{
			return new AssetSurveyDetailProduct(this);
		}
	}
}
