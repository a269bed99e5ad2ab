using Android.App;
using System;
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.CompactFramework.UI;
using Android.OS;
using Fenrovo.Taltedex.Presenters.Operations;
using Fenrovo.CompactFramework.Serialization;

namespace Fenrovo.Taltedex.Prices
{
	/// <summary>
	/// Shown as a dialog; the OK button is used for back navigation.
	/// </summary>
	[Activity(Theme = "@style/Theme.Taltedex.Dialog")]
	public class MarkOutDiscountsActivity : FragmentActivity<MarkOutDiscountsFragment>
	{
		public MarkOutDiscountsActivity()
		{
			// Not recreated after process death.
			NeedsResurrection = false;
		}

		protected override void ConfigureActivity(Bundle savedInstanceState)
        {
            base.ConfigureActivity(savedInstanceState);

            SetBackNavigationButton(PredefinedButtons.OK);
        }

        protected override Bundle CreateFragmentArguments(IPresentationViewProxy viewProxy)
		{
			Bundle result = null;
			if (viewProxy is MarkOutDiscountsViewProxy proxy)
			{
				result = new Bundle();
				// Operation is sent as an int and read back under the fragment's OperationKey,
				// together with the item limit.
				result.PutInt(MarkOutDiscountsFragment.OperationKey, Convert.ToInt32(proxy.Operation));
				result.PutInt(MarkOutDiscountsFragment.MaxAllowedItemsKey, proxy.MaxAllowedItems);
			}
			return result;
		}
	}
}
