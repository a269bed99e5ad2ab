using System.ComponentModel;
using System.Linq;
using Fenrovo.CompactFramework.Collections;
using Fenrovo.CompactFramework.BusinessObjects;
using Fenrovo.CompactFramework.ComponentModel;

namespace Fenrovo.Taltedex.Business.Model.AssetManagement
{
	/// <summary>
	/// Implements a strongly-typed (<see cref="AssetSurveyDetailProduct"/>) collection.
	/// </summary>
	public class AssetSurveyDetailProductCollection :
		TaltedexBusinessObjectCollection<AssetSurveyDetail, AssetSurveyDetailProduct>,
		IDeepCloneable<AssetSurveyDetailProductCollection>
	{
		/// <summary>
		/// Initializes a new instance of <see cref="AssetSurveyDetailProductCollection"/>.
		/// </summary>
		public AssetSurveyDetailProductCollection(AssetSurveyDetail assetSurveyDetail)
			: base(assetSurveyDetail) { }

		/// <summary>
		/// Initializes a new instance of <see cref="AssetSurveyDetailProductCollection"/>.
		/// </summary>
		public AssetSurveyDetailProductCollection(AssetSurveyDetail assetSurveyDetail,
			BindingList<AssetSurveyDetailProduct> details)
			: base(assetSurveyDetail, details) { }

		/// <summary>
		/// Saves an item.
		/// </summary>
		protected override AssetSurveyDetailProduct SaveItem(AssetSurveyDetailProduct item)
		{
			// Save returns null for deleted items, which is how the collection learns an item was
			// removed.
			return AssetSurveyDetailProduct.Save(item);
		}

		/// <summary>
		/// Gets a product by it's product ID.
		/// </summary>
		/// <param name="productID">ID of the poducts.</param>
		/// <returns>Instance of searched product or null.</returns>
		public AssetSurveyDetailProduct GetByProductID(int productID)
		{
			// The first match wins if the same product occurs more than once; null when none
			// matches.
			return this.FirstOrDefault(d => d.ProductID == productID);
		}

		/// <summary>
		/// Creates a clone of the collection.
		/// </summary>
		/// <returns>Cloned object.</returns>
		public AssetSurveyDetailProductCollection DeepClone()
		{
			// The clone keeps the same parent detail but holds deep copies of the items, so edits
			// to the clone leave the original's items unchanged.
			return new AssetSurveyDetailProductCollection(_parent,
				InnerList.DeepClone() as BindingList<AssetSurveyDetailProduct>);
		}
	}
}
