/*
 * Holds the details of one survey. Each detail is saved through AssetSurveyDetail.SaveComplete, so
 * its decorations and products are saved along with it.
 */
using System;
using System.ComponentModel;
using System.Linq;
using Fenrovo.CompactFramework.BusinessObjects;
using Fenrovo.CompactFramework.Collections;

namespace Fenrovo.Taltedex.Business.Model.AssetManagement
{
    public class AssetSurveyDetailCollection : TaltedexBusinessObjectCollection<AssetSurvey, AssetSurveyDetail>, IDeepCloneable<AssetSurveyDetailCollection>
    {
        public AssetSurveyDetailCollection(AssetSurvey assetSurvey) : base(assetSurvey) { }

        public AssetSurveyDetailCollection(AssetSurvey assetSurvey, BindingList<AssetSurveyDetail> details)
            : base(assetSurvey, details)
        {
        }

        protected override AssetSurveyDetail SaveItem(AssetSurveyDetail item)
        {
            return AssetSurveyDetail.SaveComplete(item);
        }

        public AssetSurveyDetail GetByFridgeID(Int32 fridgeID)
        {
            return this.FirstOrDefault(d => d.FridgeID == fridgeID);
        }

        /// <summary>
        /// Declared with new, so it runs only when called through this type. It returns true if the
        /// base check reports changes, or if any detail, or any decoration or product of any
        /// detail, is in a state other than None. Reading Decorations and Products here loads them
        /// from the database for every detail that has not loaded them yet.
        /// </summary>
        public new Boolean HasChanges()
        {
            if (!base.HasChanges())
            {
                if (!InnerList.Any(detail => detail.State != ObjectState.None))
                {
                    if (!InnerList.Any(detail => detail.Decorations.Any(d => d.State != ObjectState.None)))
                    {
                        return InnerList.Any(detail => detail.Products.Any(p => p.State != ObjectState.None));
                    }
                }
            }

            return true;
        }

        public new AssetSurveyDetailCollection DeepClone()
        {
            // Wraps InnerList.DeepClone() under the same parent survey; if that result is not a
            // BindingList, the as cast passes null.
            return new AssetSurveyDetailCollection(_parent, InnerList.DeepClone() as BindingList<AssetSurveyDetail>);
        }
    }
}
