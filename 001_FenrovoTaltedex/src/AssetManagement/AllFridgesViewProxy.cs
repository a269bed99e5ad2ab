using Fenrovo.Taltedex.Presenters.AssetManagement;
using Fenrovo.Taltedex.Documents;

namespace Fenrovo.Taltedex.AssetManagement
{
	/// <summary>
	/// Proxy for invoking the All Assets activity
	/// </summary>
	internal class AllFridgesViewProxy : DocumentsViewProxy, IAllAssetsView
	{
		public AllFridgesViewProxy()
			: base(typeof(AllAssetsActivity))
		{
		}
	}
}
