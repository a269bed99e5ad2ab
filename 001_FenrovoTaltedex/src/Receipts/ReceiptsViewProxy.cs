using Android.Content;
using Android.Content.PM;

using Fenrovo.CompactFramework.Presentation;

using Fenrovo.Taltedex.Documents;
using Fenrovo.Taltedex.Properties;


using Fenrovo.Taltedex.Presenters.Receipts;

namespace Fenrovo.Taltedex.Receipts
{
    internal class ReceiptsViewProxy : DocumentsViewProxy, IReceiptsView
    {
        public ReceiptsViewProxy() : base(typeof(ReceiptsActivity))
        {
        }
    }
}
