/*
 * List view contract that also carries a read-write list of business days as DateTime values.
 */
using System;
using System.Collections.Generic;
using Fenrovo.CompactFramework.Presentation;

namespace Fenrovo.Taltedex.Presenters.Activities
{
    public interface ICloseDaysView : IListView
    {
        IList<DateTime> BusinessDays { get; set; }
    }
}
