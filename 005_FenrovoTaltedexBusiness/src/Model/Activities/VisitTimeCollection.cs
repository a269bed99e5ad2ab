/*
 * Keeps a visit's times as a child collection of that visit, built from the visit alone or from an
 * already loaded list, and saves each item through VisitTime.Save.
 */
using System.ComponentModel;
namespace Fenrovo.Taltedex.Business.Model.Activities
{
    public class VisitTimeCollection : TaltedexBusinessObjectCollection<Visit, VisitTime>
    {
        public VisitTimeCollection(Visit visit)
            : base(visit)
        {
        }
        public VisitTimeCollection(Visit visit, BindingList<VisitTime> visitTimes)
            : base(visit, visitTimes)
        {
        }
        protected override VisitTime SaveItem(VisitTime item)
        {
            return VisitTime.Save(item);
        }
    }
}
