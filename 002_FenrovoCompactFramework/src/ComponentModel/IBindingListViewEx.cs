using System;
using System.ComponentModel;

namespace Fenrovo.CompactFramework.ComponentModel
{
    /// <summary>
    /// A sortable, filterable list that also sorts by property name and can hold back its change
    /// notifications.
    /// </summary>
    public interface IBindingListViewEx : IBindingListView, IDisposable
    {
        void ApplySort(PropertySortDescriptor sortDescriptor);

        void ApplyDefaultSort();

        void SuspendListChangedNotifications();

        void ResumeListChangedNotifications();

        bool IsListChangedSuspended { get; }
    }
}
