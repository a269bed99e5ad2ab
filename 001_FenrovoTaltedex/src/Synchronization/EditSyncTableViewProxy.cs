using System;
using System.Threading.Tasks;
using Fenrovo.CompactFramework.UI;
using Fenrovo.Taltedex.Presenters.Synchronization;

namespace Fenrovo.Taltedex.Synchronization
{
    public class EditSyncTableViewProxy : ListViewProxy, IEditSyncTableView
    {
        public EditSyncTableViewProxy() : base (typeof(EditSyncTableActivity))
        {
        }

        public Task<DateTime?> ShowDatePickerDialog(DateTime? value)
        {
            // Completes at once with the input unchanged, without showing any picker.
            return Task.FromResult(value);
        }
    }
}
