/*
 * Builds the fragment arguments for a promotions screen from its view proxy. It adds the operation
 * as an int, and the product ID when one is set, on top of whatever the base class supplies.
 */
using System;
using Android.Content;
using Android.OS;
using Fenrovo.CompactFramework.UI;
using Fenrovo.Taltedex.Business.Common;
using Fenrovo.Taltedex.Business.Model;
using Fenrovo.Taltedex.Presenters.Operations;
using Fenrovo.Taltedex.Prices;
using Fenrovo.Taltedex.Properties;

namespace Fenrovo.Taltedex.Operations
{
    public abstract class OperationPromotionsActivity<TFragment> : BaseOperationActivity<TFragment>
        where TFragment : Android.Support.V4.App.Fragment, IOperationPromotionsView, new()
    {
        protected OperationPromotionsActivity() : base()
        {
            NeedsResurrection = false;
        }

        protected override Bundle CreateFragmentArguments(IPresentationViewProxy viewProxy)
        {
            var args = base.CreateFragmentArguments(viewProxy);

            if(viewProxy is OperationPromotionsViewProxy operationPromotionsViewProxy)
            {
                // The base may return no bundle, so one is created before the values are added.
                if(args == null)
                {
                    args = new Bundle();
                }
                args.PutInt("Operation", Convert.ToInt32(operationPromotionsViewProxy.Operation));
                // When there is no product ID, no key is added; OperationPromotionsFragment then
                // reads 0 and leaves its ProductID null.
                if (operationPromotionsViewProxy.ProductID != null)
                {
                    args.PutInt("ProductID", operationPromotionsViewProxy.ProductID.Value);
                }
            }
            return args;
        }
    }
}
