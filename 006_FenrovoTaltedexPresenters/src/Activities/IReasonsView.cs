/*
 * List view contract carrying a ReasonTypes value, a packaging-reasons flag and a nullable
 * selected reason ID, plus a method to set header text.
 */
using System;
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.Taltedex.Business.Model;

namespace Fenrovo.Taltedex.Presenters.Activities
{
    public interface IReasonsView : IListView
    {
        Boolean UsePackagingReasons { get; set; }
        ReasonTypes ReasonTypes { get; set; }
        Nullable<int> SelectedReasonID { get; set; }
        void SetHeaderText(String headerText);
    }
}
