/*
 * Base activity for operation-product screens that adds the product id, operation and
 * discount-only flag from an OperationProductViewProxy to the fragment arguments.
 */
using System;
using Android.Content;
using Android.OS;
using Android.Support.V4.App;
using Fenrovo.CompactFramework.UI;
using Fenrovo.Taltedex.Presenters;
using Fenrovo.Taltedex.Presenters.Operations;

namespace Fenrovo.Taltedex.Operations
{
    public abstract class OperationProductActivity<TFragment> : BaseOperationActivity<TFragment>
		where TFragment : Fragment, IOperationProductView, new()
	{
		protected OperationProductActivity() 
		{
			NeedsResurrection = false;
		}

		protected override Bundle CreateFragmentArguments(IPresentationViewProxy viewProxy)
        {
			Bundle args = base.CreateFragmentArguments(viewProxy);

			OperationProductViewProxy p = viewProxy as OperationProductViewProxy;

			if (p != null)
            {
				// The base may return no bundle; one is created only when there are product values
				// to store.
				if (args == null)
					args = new Bundle();

				args.PutInt("ProductID", p.ProductID);
				// The operation is stored as its integer value.
				args.PutInt("Operation", Convert.ToInt32(p.Operation));
				args.PutBoolean("ShowOnlyDiscounts", p.ShowOnlyDiscounts);
			}
            
			return args;
		}
	}
}
