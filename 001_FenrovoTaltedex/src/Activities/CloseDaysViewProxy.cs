/*
 * Stands in for the close-days screen, opening CloseDaysActivity and holding the business days
 * that the activity serialises for its fragment.
 */
using System;
using System.Collections.Generic;
using Fenrovo.CompactFramework.UI;
using Fenrovo.Taltedex.Presenters.Activities;

namespace Fenrovo.Taltedex.Activities
{
    public class CloseDaysViewProxy : ListViewProxy, ICloseDaysView
    {
        public CloseDaysViewProxy()
            : base(typeof(CloseDaysActivity))
        {
        }

        public IList<DateTime> BusinessDays { get; set; }
    }
}
