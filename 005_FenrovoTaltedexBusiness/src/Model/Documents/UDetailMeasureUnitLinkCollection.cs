/*
 * Holds the measure unit links of one UDetail. SaveItem routes each item to
 * UDetailMeasureUnitLink.Save, and DeepClone copies the items while reusing the same parent.
 */
using System.ComponentModel;
using Fenrovo.CompactFramework.Collections;

namespace Fenrovo.Taltedex.Business.Model.Documents
{
    public class UDetailMeasureUnitLinkCollection :
        TaltedexBusinessObjectCollection<UDetail, UDetailMeasureUnitLink>,
        IDeepCloneable<UDetailMeasureUnitLinkCollection>
    {
        public UDetailMeasureUnitLinkCollection(UDetail uDetail)
            : base(uDetail)
        {
        }

        public UDetailMeasureUnitLinkCollection(UDetail uDetail, BindingList<UDetailMeasureUnitLink> links)
            : base(uDetail, links)
        {
        }

        protected override UDetailMeasureUnitLink SaveItem(UDetailMeasureUnitLink item)
        {
            return UDetailMeasureUnitLink.Save(item);
        }
        
        public new UDetailMeasureUnitLinkCollection DeepClone()
        {
            // The new modifier hides the base DeepClone so that callers get the typed collection;
            // the as cast yields null if the cloned list is not a BindingList of links.
            return new UDetailMeasureUnitLinkCollection(_parent, InnerList.DeepClone() as BindingList<UDetailMeasureUnitLink>);
        }
    }
}
