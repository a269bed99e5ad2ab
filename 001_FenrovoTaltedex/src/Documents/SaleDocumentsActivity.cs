/*
 * Hosts the sale documents list and copies the launching SaleDocumentsViewProxy's values into the
 * fragment's argument bundle; any other proxy type gives null arguments. The customer and optional
 * IDs are written only when set, so the fragment can use ContainsKey to tell a missing ID apart
 * from zero.
 */
using Android.App;
using System;
using Fenrovo.CompactFramework.Serialization;
using Fenrovo.CompactFramework.UI;

namespace Fenrovo.Taltedex.Documents
{
    [Activity]
    public class SaleDocumentsActivity : FragmentActivity<SaleDocumentsFragment>
    {
        protected override Android.OS.Bundle CreateFragmentArguments(IPresentationViewProxy viewProxy)
        {
            Android.OS.Bundle args = null;

            // Construire les arguments en fonction du contexte
            if (viewProxy is SaleDocumentsViewProxy receipt)
            {
                args = new Android.OS.Bundle();
                // The document type is stored as one byte. The unchecked sbyte cast and the
                // fragment's unchecked byte cast let values up to 255 round-trip; for example, 200
                // is stored as -56 and read back as 200.
                args.PutByte(SaleDocumentsViewProxy.SaleDocumentTypeKey, unchecked((sbyte)receipt.SaleDocumentType));

                if (receipt.SelectedCustomer != null)
                    args.PutString(SaleDocumentsViewProxy.SelectedCustomerKey, JsonHelper.SerializeObject(receipt.SelectedCustomer));

                if (receipt.EmployeeID.HasValue)
                    args.PutInt(SaleDocumentsViewProxy.EmployeeIDKey, receipt.EmployeeID.Value);

                if (receipt.CustomerID.HasValue)
                    args.PutInt(SaleDocumentsViewProxy.CustomerIDKey, receipt.CustomerID.Value);

                if(receipt.OrderID.HasValue)
                    args.PutInt(SaleDocumentsViewProxy.OrderIDKey, receipt.OrderID.Value);
            }

            return args;
        }
    }
}
