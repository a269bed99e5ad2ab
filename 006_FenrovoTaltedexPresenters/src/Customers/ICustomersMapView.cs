/*
 * Detail view contract holding a list of customer IDs and a day ID stored as a Byte.
 */
using System;
using System.Collections.Generic;
using Fenrovo.CompactFramework.Presentation;

namespace Fenrovo.Taltedex.Presenters.Customers
{
    public interface ICustomersMapView : IDetailView
    {
        IList<Int32> CustomersIDs { get; set; }
        Byte DayID { get; set; }
    }
}
