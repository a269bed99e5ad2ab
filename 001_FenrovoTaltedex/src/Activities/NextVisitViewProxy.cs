/*
 * Stands in for the next-visit screen, opening NextVisitActivity; a null ProposedDate means the
 * activity writes no date key for the fragment.
 */
using System;
using Fenrovo.CompactFramework.UI;
using Fenrovo.Taltedex.Business.Model.Activities;
using Fenrovo.Taltedex.Presenters.Activities;

namespace Fenrovo.Taltedex.Activities
{
    public class NextVisitViewProxy : PresentationViewProxy, INextVisitView
    {
        public NextVisitViewProxy()
            : base(typeof(NextVisitActivity))
        {
        }

        public Visit CurrentVisit { get; set; }

        public DateTime? ProposedDate { get; set; }
    }
}
