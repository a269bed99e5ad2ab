using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;


using Fenrovo.CompactFramework.Presentation;
using Fenrovo.CompactFramework.UI;

using Fenrovo.Taltedex.Operations;
using Fenrovo.Taltedex.Presenters.Receipts;


namespace Fenrovo.Taltedex.Receipts
{
    internal class PreviewReceiptViewProxy : OperationViewProxy, IPreviewReceiptView
    {
        public PreviewReceiptViewProxy() : base(typeof(PreviewReceiptActivity))
        {
        }
    }
}
