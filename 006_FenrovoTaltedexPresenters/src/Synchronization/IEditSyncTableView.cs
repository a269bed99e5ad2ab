/*
 * List view contract whose date picker takes and returns a nullable DateTime asynchronously.
 */
using System;
using System.Threading.Tasks;
using Fenrovo.CompactFramework.Presentation;

namespace Fenrovo.Taltedex.Presenters.Synchronization
{
    public interface IEditSyncTableView: IListView
    {
        Task<DateTime?> ShowDatePickerDialog(DateTime? value);
    }
}
