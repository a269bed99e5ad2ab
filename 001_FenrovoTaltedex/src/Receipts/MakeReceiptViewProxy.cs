/*
 * Stands in for the make-receipt screen at the presentation level, opening MakeReceiptActivity and
 * carrying the optional sale id. Updating the header has no effect on the proxy.
 */
using Android.Content;

using Fenrovo.CompactFramework.Presentation;
using Fenrovo.CompactFramework.UI;

using Fenrovo.Taltedex.Operations;
using Fenrovo.Taltedex.Presenters.Receipts;


namespace Fenrovo.Taltedex.Receipts
{
    internal class MakeReceiptViewProxy : OperationViewProxy, IMakeReceiptView
    {
        /// <summary>
        /// Same key that MakeReceiptFragment reads its sale id from in the fragment arguments.
        /// </summary>
        public const string SaleIDKey = "SaleID";

        public MakeReceiptViewProxy() : base(typeof(MakeReceiptActivity))
        {
        }

        public int? SaleID { get; set; }

        void IMakeReceiptView.UpdateDetailsHeader(string value, string difference, string overdueIndex = null)
        {
        }
    }
}
