/*
 * Presentation view contract carrying the current Visit and a nullable proposed DateTime, where
 * null means no date is set.
 */
using System;
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.Taltedex.Business.Model.Activities;

namespace Fenrovo.Taltedex.Presenters.Activities
{
    public interface INextVisitView: IPresentationView
    {
        Visit CurrentVisit { get; set; }
        DateTime? ProposedDate { get; set; }
    }
}
