/*
 * Holds the decorations of one survey detail and saves each item through
 * AssetSurveyDetailDecoration.Save, which returns null for a deleted link.
 */
using System;
using Fenrovo.CompactFramework.Collections;
using System.ComponentModel;
using System.Linq;

namespace Fenrovo.Taltedex.Business.Model.AssetManagement
{
    public class AssetSurveyDetailDecorationCollection : TaltedexBusinessObjectCollection<AssetSurveyDetail, AssetSurveyDetailDecoration>, IDeepCloneable<AssetSurveyDetailDecorationCollection>
    {
        public AssetSurveyDetailDecorationCollection(AssetSurveyDetail assetSurveyDetail) : base(assetSurveyDetail) { }

        public AssetSurveyDetailDecorationCollection(AssetSurveyDetail assetSurveyDetail, BindingList<AssetSurveyDetailDecoration> details)
            : base(assetSurveyDetail, details)
        {
        }

        protected override AssetSurveyDetailDecoration SaveItem(AssetSurveyDetailDecoration item)
        {
            return AssetSurveyDetailDecoration.Save(item);
        }

        public AssetSurveyDetailDecoration GetByDecorationID(Int32 decorationID)
        {
            // Returns the first decoration with the given ID, or null when none matches.
            return this.FirstOrDefault(d => d.DecorationID == decorationID);
        }

        public new AssetSurveyDetailDecorationCollection DeepClone()
        {
            // Wraps InnerList.DeepClone() under the same parent detail; if that result is not a
            // BindingList, the as cast passes null.
            return new AssetSurveyDetailDecorationCollection(_parent, InnerList.DeepClone() as BindingList<AssetSurveyDetailDecoration>);
        }
    }
}
