/*
 * Holds the typed detail rows of one AssetInventory. The base collection keeps the parent and the
 * list, and routes each item save through SaveItem to AssetInventoryDetail.Save.
 */
namespace Fenrovo.Taltedex.Business.Model.AssetManagement
{
    using System.ComponentModel;
    using System.Linq;
    using Fenrovo.CompactFramework.Collections;
    using Fenrovo.CompactFramework.Serialization;
    using Fenrovo.CompactFramework.BusinessObjects;

    public class AssetInventoryDetailCollection : TaltedexBusinessObjectCollection<AssetInventory, AssetInventoryDetail>, IDeepCloneable<AssetInventoryDetailCollection>
    {
        public AssetInventoryDetailCollection(AssetInventory assetInventory) 
            : base(assetInventory)
        {
        }

        public AssetInventoryDetailCollection(AssetInventory assetInventory, BindingList<AssetInventoryDetail> details) 
            : base(assetInventory, details)
        {
        }

        #region Methods

        protected override AssetInventoryDetail SaveItem(AssetInventoryDetail item)
        {
            return AssetInventoryDetail.Save(item);
        }

        /// <summary>
        /// Returns null when no detail has that fridge.
        /// </summary>
        public AssetInventoryDetail GetByFridgeID(int fridgeID)
        {
            return this.FirstOrDefault((d) => d.FridgeID == fridgeID);
        }

        /// <summary>
        /// Hides the base DeepClone so it returns this type. The items are deep-cloned, but the
        /// clone keeps a reference to the same parent object.
        /// </summary>
        public new AssetInventoryDetailCollection DeepClone()
        {
            return new AssetInventoryDetailCollection(_parent, InnerList.DeepClone() as BindingList<AssetInventoryDetail>);
        }

        #endregion
    }
}
