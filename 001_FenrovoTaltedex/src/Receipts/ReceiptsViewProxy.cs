using Android.Content;
using Android.Content.PM;

using Fenrovo.CompactFramework.Business.Model.Documents;
using Fenrovo.CompactFramework.Presentation;

using Fenrovo.Taltedex.Documents;
using Fenrovo.Taltedex.Properties;
using Fenrovo.Taltedex.Widgets;

using LSOD=Fenrovo.Libraries.DataManager.Model;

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
