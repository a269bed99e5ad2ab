/*
 * Hosts PreviewOrderFragment inside the shared operation preview activity.
 */
using Android.App;
using Fenrovo.Taltedex.Operations;

namespace Fenrovo.Taltedex.Orders
{
	[Activity]
	public class PreviewOrderActivity : PreviewOperationActivity<PreviewOrderFragment>
	{
	}
}
