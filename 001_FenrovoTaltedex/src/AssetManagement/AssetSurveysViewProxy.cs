/*
 * Stands in for IAssetSurveysView and is built with AssetSurveysActivity as its activity type.
 */
using Fenrovo.Taltedex.Presenters.AssetManagement;
using Fenrovo.Taltedex.Documents;

namespace Fenrovo.Taltedex.AssetManagement
{
	internal class AssetSurveysViewProxy : DocumentsViewProxy, IAssetSurveysView
	{
		public AssetSurveysViewProxy()
			: base(typeof(AssetSurveysActivity))
		{
		}
	}
}
