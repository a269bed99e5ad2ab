/*
 * Stands in for IAssetRequestsView and is built with AssetRequestsActivity as its activity type.
 */
using Fenrovo.Taltedex.Presenters.AssetManagement;
using Fenrovo.Taltedex.Documents;

namespace Fenrovo.Taltedex.AssetManagement
{
	internal class AssetRequestsViewProxy : DocumentsViewProxy, IAssetRequestsView
	{
		public AssetRequestsViewProxy()
			: base(typeof(AssetRequestsActivity))
		{
		}
	}
}
