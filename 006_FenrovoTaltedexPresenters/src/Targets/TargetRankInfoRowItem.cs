/*
 * Row wrapper for a TargetRankInfo; IsCurrentEmployee compares the rank's employee ID with the
 * application's current employee on every read.
 */
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.Taltedex.Business.Model.Targets;
using Fenrovo.Taltedex.Business.Common;

namespace Fenrovo.Taltedex.Presenters.Targets
{
    public class TargetRankInfoRowItem : RowItem<TargetRankInfoRowItem, TargetRankInfo>
    {
        public TargetRankInfoRowItem(TargetRankInfo businessObject) : base(businessObject)
        {
        }

        public bool IsCurrentEmployee
        {
            get { return BusinessObject.EmployeeID == ApplicationContext.Current.CurrentEmployeeInfo.ID; }
        }
    }
}
