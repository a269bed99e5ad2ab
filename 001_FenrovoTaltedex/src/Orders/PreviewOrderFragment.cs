/*
 * Binds the shared operation preview screen to PreviewOrderPresenter.
 */
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.Taltedex.Operations;
using Fenrovo.Taltedex.Presenters.Orders;

namespace Fenrovo.Taltedex.Orders
{
	public class PreviewOrderFragment : PreviewOperationFragment<PreviewOrderPresenter>, IPreviewOrderView
	{
	}
}
