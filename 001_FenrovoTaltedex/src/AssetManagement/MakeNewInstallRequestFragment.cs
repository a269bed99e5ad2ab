/*
 * Builds the install request screen, with a header list driven by DecorationConfigurator and a
 * details list driven by FridgeProductConfigurator, both bound to MakeNewInstallRequestPresenter.
 * MakeNewInstallRequestActivity flattens a MakeNewInstallRequestViewProxy into a bundle holding
 * AllowEdit, the request type and, when set, the fridge type and hierarchy item IDs.
 * MakeNewInstallRequestFragment reads that bundle in InitializeFromArguments, restoring absent IDs
 * as null. Its layout setup then reads AllowEdit to choose titles, enabled state and selection
 * mode. The configurators hold the fragment weakly and return null once it has been collected.
 */
using System;
using System.Collections.Generic;
using Android.Content;
using Android.OS;
using Android.Views;
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.CompactFramework.UI;
using Fenrovo.CompactFramework.UI.Controls;
using Fenrovo.Taltedex.Business.Model;
using Fenrovo.Taltedex.Operations;
using Fenrovo.Taltedex.Presenters.AssetManagement;
using Fenrovo.Taltedex.Presenters.Operations;
using Fenrovo.Taltedex.Properties;
using static Fenrovo.CompactFramework.UI.ViewExtensions;


namespace Fenrovo.Taltedex.AssetManagement
{
    //---------------------- DecorationConfigurator ------------------------------
    internal class DecorationConfigurator : TabularDataControlConfigurator
    {
        /// <summary>
        /// Weak so the configurator does not keep the fragment alive; SearchText and
        /// CreateRowViewHolder both go through TryGetTarget.
        /// </summary>
        private readonly WeakReference<IMakeNewInstallRequestView> _makeNewInstallRequestWeakRef;
        private readonly KeyboardHandler _keyboardHandler;

        public DecorationConfigurator(IMakeNewInstallRequestView makeNewInstallRequestView, KeyboardHandler keyboardHandler)
        {
            _makeNewInstallRequestWeakRef = new WeakReference<IMakeNewInstallRequestView>(makeNewInstallRequestView);
            _keyboardHandler = keyboardHandler;
        }

        #region Overrides of TabularDataControlConfigurator

        public override string SearchText
        {
            get
            {
                if (_makeNewInstallRequestWeakRef.TryGetTarget(out var installRequestView))
                {
                    return installRequestView.SearchBarText;
                }

                return null;
            }
        }

        /// <summary>
        /// One row kind: the Row_AssetInventoryDetail layout with DecorationInfoRowItemHolder.
        /// </summary>
        protected override IList<TabularDataRowInfo> ProvideListRowsInfo()
        {
            return new[]
            {
                new TabularDataRowInfo(Resource.Layout.Row_AssetInventoryDetail, typeof(DecorationInfoRowItemHolder))
            };
        }

        public override TabularDataRowViewHolder CreateRowViewHolder(TabularDataRowInfo rowInfo, View rowView)
        {
            if (_makeNewInstallRequestWeakRef.TryGetTarget(out var makeNewInstallRequestView))
            {
                // The as cast hands the holder null if the fragment's presenter is not a
                // MakeNewInstallRequestPresenter.
                return new DecorationInfoRowItemHolder(rowView, ((IView)makeNewInstallRequestView).Presenter as MakeNewInstallRequestPresenter)
                {
                    // Needed for CombinedTextBox handling
                    KeyboardHandler = _keyboardHandler
                };
            }
            return null;
        }

        #endregion
    }

    //---------------------- FridgeProductConfigurator ------------------------------
    internal class FridgeProductConfigurator : TabularDataControlConfigurator
    {
        private readonly WeakReference<IMakeNewInstallRequestView> _makeNewInstallRequestWeakRef;
        private readonly KeyboardHandler _keyboardHandler;

        public FridgeProductConfigurator(IMakeNewInstallRequestView makeNewInstallRequestView, KeyboardHandler keyboardHandler)
        {
            _makeNewInstallRequestWeakRef = new WeakReference<IMakeNewInstallRequestView>(makeNewInstallRequestView);
            _keyboardHandler = keyboardHandler;
        }

        #region Overrides of TabularDataControlConfigurator

        public override string SearchText
        {
            get
            {
                if (_makeNewInstallRequestWeakRef.TryGetTarget(out var installRequestView))
                {
                    return installRequestView.SearchBarText;
                }

                return null;
            }
        }

        /// <summary>
        /// One row kind for products: ShallowProductInfoRowItemHolder on the same layout as the
        /// decoration list.
        /// </summary>
        protected override IList<TabularDataRowInfo> ProvideListRowsInfo()
        {
            return new[]
            {
                new TabularDataRowInfo(Resource.Layout.Row_AssetInventoryDetail, typeof(ShallowProductInfoRowItemHolder))
            };
        }

        public override Fenrovo.CompactFramework.UI.Controls.TabularDataRowViewHolder CreateRowViewHolder(TabularDataRowInfo rowInfo, View rowView)
        {
            if (_makeNewInstallRequestWeakRef.TryGetTarget(out var makeNewInstallRequestView))
            {
                return new ShallowProductInfoRowItemHolder(rowView, ((IView)makeNewInstallRequestView).Presenter as MakeNewInstallRequestPresenter)
                {
                    // Needed for CombinedTextBox handling
                    KeyboardHandler = _keyboardHandler
                };
            }
            return null;
        }

        #endregion
    }

    //---------------------- MakeNewInstallRequest ------------------------------
    public class MakeNewInstallRequestFragment : BaseOperationFragment<MakeNewInstallRequestPresenter>, IMakeNewInstallRequestView
    {
        /// <summary>
        /// Keys shared between MakeNewInstallRequestActivity, which writes the bundle, and
        /// InitializeFromArguments, which reads it.
        /// </summary>
        public const string FridgeTypeIDKey = "FridgeTypeID";
        public const string HierarchyItemIDKey = "HierarchyItemID";
        public const string RequestTypeIDKey = "RequestTypeID";
        public const string AllowEditKey = "AllowEdit";

        public MakeNewInstallRequestFragment()
        {
            ShouldAutoSizeHeaderDetailView = true;
        }

        #region Overrides of BaseOperationFragment<MakeNewInstallRequestPresenter>

        protected override int HeaderLayoutId => Resource.Layout.item_AssetDetailHeader;
        protected override int DetailsLayoutId => Resource.Layout.item_TabularDataWithSearchViewAndToolbar;

        /// <summary>
        /// Uses AllowEdit, which InitializeFromArguments fills; if this runs earlier, the property
        /// is still false and the list gets SelectionMode.None.
        /// </summary>
        protected override void InitializeDetailsLayoutWidgets()
        {
            base.InitializeDetailsLayoutWidgets();
            // Custom close button action. This also means we have to handle search manually.
            // Search text can be retrieved from IMakeNewInstallRequestView.SearchBarText property.
            base.CloseButtonDefaultViewResult = ViewResult.Reset;
            DetailsListView.SelectionMode = AllowEdit ? SelectionMode.Single : SelectionMode.None;
            DetailsListView.ConfigureCardsStyle();
        }

        /// <summary>
        /// When AllowEdit is true, the header detail is enabled, the decoration list is titled with
        /// the available decorations text and allows single selection; when false, it is disabled,
        /// titled with the selected decorations text and allows none. Row-click selection is turned
        /// on in both cases and the floating button is hidden.
        /// </summary>
        protected override void InitializeHeaderLayoutWidgets()
        {
            base.InitializeHeaderLayoutWidgets();
            HeaderDetailView.Enabled = AllowEdit;
            HeaderListView.SetTitle(AllowEdit ? Properties.Resources.Assets_AvailableDecorations : Properties.Resources.Assets_SelectedDecorations);
            HeaderListView.SelectionMode = AllowEdit ? SelectionMode.Single : SelectionMode.None;
            HeaderListView.ConfigureCardsStyle();
            HeaderListView.AllowRowClickSelection = true;
            HeaderFloatingButton.SetVisible(false);
        }

        protected override void InitializeFromArguments(Bundle args)
        {
            base.InitializeFromArguments(args);
            // ContainsKey keeps a missing ID as null rather than 0. For example, a bundle with
            // FridgeTypeID 7 and no HierarchyItemID gives FridgeTypeID 7 and HierarchyItemID null.
            FridgeTypeID = args.ContainsKey(FridgeTypeIDKey) ? args.GetInt(FridgeTypeIDKey) : new int?();
            HierarchyItemID = args.ContainsKey(HierarchyItemIDKey) ? args.GetInt(HierarchyItemIDKey) : new int?();
            // There is no ContainsKey check here: a bundle without the key gives GetInt's default
            // of 0, cast to AssetRequestType.
            RequestType = (AssetRequestType)args.GetInt(RequestTypeIDKey);
            // Defaults to true when the key is absent.
            AllowEdit = args.GetBoolean(AllowEditKey, true);
        }

        protected override ITabularDataControlConfigurator ProvideDetailsListConfigurator()
        {
            return new FridgeProductConfigurator(this, KeyboardHandler);
        }

        protected override ITabularDataControlConfigurator ProvideHeaderListConfigurator()
        {
            return new DecorationConfigurator(this, KeyboardHandler);
        }

        #endregion

        #region Implementation of IMakeNewInstallRequestView

        /// <summary>
        /// Removes the details tab only while HasDetailsTab reports it present.
        /// </summary>
        public void RemoveProductsTab()
        {
            if (HasDetailsTab)
            {
                RemoveTab(TabDetails);
            }
        }

        /// <summary>
        /// After InitializeFromArguments, null means the bundle had no entry for that ID.
        /// </summary>
        public int? FridgeTypeID { get; set; }
        public int? HierarchyItemID { get; set; }
        public bool AllowEdit { get; set; }
        public AssetRequestType RequestType { get; set; }

        #endregion
    }

    //------------------------ MakeNewInstallRequestActivity --------------------------
    [Android.App.Activity]
    public class MakeNewInstallRequestActivity : BaseOperationActivity<MakeNewInstallRequestFragment>
    {
        public MakeNewInstallRequestActivity()
        {
            NeedsResurrection = false;
        }

        #region Overrides of BaseOperationActivity<MakeNewInstallRequestFragment>

        /// <summary>
        /// Builds on the base bundle, or a new one if the base returns null. AllowEdit and
        /// RequestType are always written for a MakeNewInstallRequestViewProxy, while the two IDs
        /// are written only when non-null, which lets the fragment's ContainsKey checks restore
        /// null. Any other proxy type adds nothing, leaving the fragment with AllowEdit true and a
        /// request type of 0.
        /// </summary>
        protected override Bundle CreateFragmentArguments(IPresentationViewProxy viewProxy)
        {
            var args = base.CreateFragmentArguments(viewProxy) ?? new Bundle();
            if (viewProxy is MakeNewInstallRequestViewProxy proxy)
            {
                args.PutBoolean(MakeNewInstallRequestFragment.AllowEditKey, proxy.AllowEdit);
                // The enum travels as its int value and is cast back in InitializeFromArguments.
                args.PutInt(MakeNewInstallRequestFragment.RequestTypeIDKey, (int)proxy.RequestType);
                if (proxy.FridgeTypeID != null)
                {
                    args.PutInt(MakeNewInstallRequestFragment.FridgeTypeIDKey, proxy.FridgeTypeID.Value);
                }

                if (proxy.HierarchyItemID != null)
                {
                    args.PutInt(MakeNewInstallRequestFragment.HierarchyItemIDKey, proxy.HierarchyItemID.Value);
                }
            }

            return args;
        }

        #endregion
    }

    //------------------------ MakeNewInstallRequestViewProxy --------------------------
    internal class MakeNewInstallRequestViewProxy : OperationViewProxy, IMakeNewInstallRequestView
    {
        /// <summary>
        /// Ties this proxy to MakeNewInstallRequestActivity through the OperationViewProxy
        /// constructor.
        /// </summary>
        public MakeNewInstallRequestViewProxy()
            : base(typeof(MakeNewInstallRequestActivity))
        {}

        #region Implementation of IMakeNewInstallRequestView

        /// <summary>
        /// Read by MakeNewInstallRequestActivity.CreateFragmentArguments; leaving it null omits the
        /// ID from the bundle.
        /// </summary>
        public int? FridgeTypeID { get; set; }
        public int? HierarchyItemID { get; set; }
        public bool AllowEdit { get; set; }
        public AssetRequestType RequestType { get; set; }

        /// <summary>
        /// Ignored on the proxy; the fragment's version does the removal.
        /// </summary>
        public void RemoveProductsTab()
        {
            // Do nothing here
        }

        #endregion
    }
}
