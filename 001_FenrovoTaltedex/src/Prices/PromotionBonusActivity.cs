/*
 * Screens for a single promotion bonus. The view proxy carries PromotionID and BonusID and names
 * PromotionBonusActivity as its activity. The activity copies both ids into the fragment's
 * arguments under the proxy's key constants. The fragment reads them back in
 * InitializeFromArguments and shows one tab with a card-style header list built by
 * UPromotionProductsListConfigurator.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Provider;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.Graphics;
using Android.Support.Design.Widget;
using Android.Support.V4.Widget;

using Fenrovo.CompactFramework.BusinessObjects;
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.CompactFramework.UI;
using Fenrovo.CompactFramework.UI.Controls;
using Fenrovo.Taltedex.Business;
using Fenrovo.Taltedex.Operations;
using Fenrovo.Taltedex.Prices;
using Fenrovo.Taltedex.Presenters.Prices;

namespace Fenrovo.Taltedex.Prices
{
	[Activity]
	public class PromotionBonusActivity : BaseOperationActivity<PromotionBonusFragment>
	{
		public PromotionBonusActivity()
		{
			NeedsResurrection = false;
		}

		protected override Bundle CreateFragmentArguments(IPresentationViewProxy viewProxy)
		{
			// The base may return null, and a new bundle is created in that case so the two ids
			// are still passed.
			var args = base.CreateFragmentArguments(viewProxy);
			var bonusViewProxy = viewProxy as PromotionBonusViewProxy;
			if (bonusViewProxy != null)
			{
				if (args == null)
					args = new Bundle();
				args.PutInt(PromotionBonusViewProxy.PromotionIDKey, bonusViewProxy.PromotionID);
				args.PutInt(PromotionBonusViewProxy.BonusIDKey, bonusViewProxy.BonusID);
			}
			return args;
		}
    }

	public class PromotionBonusFragment : BaseOperationFragment<PromotionBonusPresenter>, IPromotionBonusView
    {
		protected override void OnConfigureView()
		{
			ShouldAutoSizeHeaderDetailView = true;
			// The tab is added before base.OnConfigureView so that it already exists when the base
			// configures the view.
			AddTabView(new TabInfo(TabHeader, TabHeader), false);
			base.OnConfigureView();
			// With only the tab added above, TabCount is 1 and the tab bar is hidden, and it shows
			// only if more tabs exist.
			TabLayout.SetVisible(TabLayout.TabCount > 1);
		}

		protected override void InitializeFromArguments(Bundle args)
        {
            base.InitializeFromArguments(args);
			// The args bundle must be non-null here, and Bundle.GetInt gives 0 for a missing key.
			PromotionID = args.GetInt(PromotionBonusViewProxy.PromotionIDKey);
			BonusID = args.GetInt(PromotionBonusViewProxy.BonusIDKey);
        }

		#region Header Layout

		protected override int HeaderLayoutId => Resource.Layout.layout_operation_list_activity;
		protected override int DetailsLayoutId => 0;

		protected override void InitializeHeaderLayoutWidgets()
		{
			base.InitializeHeaderLayoutWidgets();
			// Uses one column on phones and two otherwise.
			HeaderDetailView.ColumnsCount = (byte)(IsRunningOnPhone ? 1 : 2);
			HeaderDetailView.BringToFront();
			HeaderListView.ConfigureCardsStyle();
			HeaderFloatingButton.SetVisible(false);
		}
		protected override ITabularDataControlConfigurator ProvideHeaderListConfigurator()
		{
			return new UPromotionProductsListConfigurator(Presenter) { KeyboardHandler = KeyboardHandler };
		}

		#endregion //Header Layout

		public int PromotionID { get; set; }
		public int BonusID { get; set; }
    }

    //-----------------------------------------

    internal class PromotionBonusViewProxy : BaseOperationViewProxy, IPromotionBonusView
	{
		/// <summary>
		/// nameof makes each key the property's name, so the writer in the activity and the reader
		/// in the fragment stay in step.
		/// </summary>
		internal const string PromotionIDKey = nameof(PromotionID);
		internal const string BonusIDKey = nameof(BonusID);

		public PromotionBonusViewProxy() : base(typeof(PromotionBonusActivity))
		{
		}
		public int PromotionID { get; set; }
		public int BonusID { get; set; }
    }
}
