/*
 * List view proxy for the cash-register view; its base is given CashRegisterActivity as the
 * activity type to open.
 */
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.CompactFramework.UI;
using Fenrovo.CompactFramework.Utils;
using Fenrovo.Taltedex.Presenters.Receipts;

namespace Fenrovo.Taltedex.Receipts
{
    public class CashRegisterViewProxy : ListViewProxy, ICashRegisterView
    {
        public CashRegisterViewProxy()
            : base(typeof(CashRegisterActivity))
        {
        }
    }
}
