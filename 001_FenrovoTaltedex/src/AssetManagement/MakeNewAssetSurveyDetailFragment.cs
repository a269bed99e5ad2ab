/*
 * Builds the asset survey detail screen, with a header list driven by SurveyDecorationConfigurator
 * and a details list driven by SurveyFridgeProductConfigurator. MakeNewAssetSurveyDetailActivity
 * turns a MakeNewAssetSurveyDetailViewProxy into fragment arguments, writing its AllowEdit flag
 * under AllowEditKey. MakeNewAssetSurveyDetailFragment reads the flag back in
 * InitializeFromArguments and uses it to enable or disable editing and row selection in both
 * lists. The two configurators each hold the fragment weakly, read its search bar text, and create
 * row holders bound to its MakeNewAssetSurveyDetailPresenter.
 */
using System;
using System.Collections.Generic;
using Android.OS;
using Android.Views;
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.CompactFramework.UI;
using Fenrovo.CompactFramework.UI.Controls;
using Fenrovo.Taltedex.Operations;
using Fenrovo.Taltedex.Presenters.AssetManagement;
using Fenrovo.Taltedex.Presenters.Operations;
using Fenrovo.Taltedex.Properties;
using static Fenrovo.CompactFramework.UI.ViewExtensions;

namespace Fenrovo.Taltedex.AssetManagement
{
    //---------------------- SurveyDecorationConfigurator ------------------------------
    internal class SurveyDecorationConfigurator : TabularDataControlConfigurator
    {
        /// <summary>
        /// Weak so the configurator, which the fragment itself creates, does not keep the fragment
        /// alive; once it is collected, SearchText and CreateRowViewHolder return null.
        /// </summary>
        private readonly WeakReference<IMakeNewAssetSurveyDetailView> _makeNewAssetSurveyDetailWeakRef;
        private readonly KeyboardHandler _keyboardHandler;

        public SurveyDecorationConfigurator(IMakeNewAssetSurveyDetailView makeNewAssetSurveyDetailView, KeyboardHandler keyboardHandler)
        {
            _makeNewAssetSurveyDetailWeakRef = new WeakReference<IMakeNewAssetSurveyDetailView>(makeNewAssetSurveyDetailView);
            _keyboardHandler = keyboardHandler;
        }

        #region Overrides of TabularDataControlConfigurator

        public override string SearchText
        {
            get
            {
                if (_makeNewAssetSurveyDetailWeakRef.TryGetTarget(out var installRequestView))
                {
                    return installRequestView.SearchBarText;
                }

                return null;
            }
        }

        /// <summary>
        /// One row kind for the decoration list: the shared Row_AssetInventoryDetail layout with
        /// SurveyDecorationInfoRowItemHolder.
        /// </summary>
        protected override IList<TabularDataRowInfo> ProvideListRowsInfo()
        {
            return new[]
            {
                new TabularDataRowInfo(Resource.Layout.Row_AssetInventoryDetail, typeof(SurveyDecorationInfoRowItemHolder))
            };
        }

        public override TabularDataRowViewHolder CreateRowViewHolder(TabularDataRowInfo rowInfo, View rowView)
        {
            if (_makeNewAssetSurveyDetailWeakRef.TryGetTarget(out var makeNewAssetSurveyDetailView))
            {
                // The presenter comes from the fragment through IView and is cast with as, so if
                // it is not a MakeNewAssetSurveyDetailPresenter the holder receives null.
                return new SurveyDecorationInfoRowItemHolder(rowView, ((IView)makeNewAssetSurveyDetailView).Presenter as MakeNewAssetSurveyDetailPresenter)
                {
                    // Needed for CombinedTextBox handling
                    KeyboardHandler = _keyboardHandler
                };
            }
            return null;
        }

        #endregion
    }

    //---------------------- SurveyFridgeProductConfigurator ------------------------------
    internal class SurveyFridgeProductConfigurator : TabularDataControlConfigurator
    {
        /// <summary>
        /// Same weak-reference pattern as the decoration configurator: product rows and search text
        /// are available only while the fragment is alive.
        /// </summary>
        private readonly WeakReference<IMakeNewAssetSurveyDetailView> _makeNewAssetSurveyDetailWeakRef;
        private readonly KeyboardHandler _keyboardHandler;

        public SurveyFridgeProductConfigurator(IMakeNewAssetSurveyDetailView makeNewAssetSurveyDetailView, KeyboardHandler keyboardHandler)
        {
            _makeNewAssetSurveyDetailWeakRef = new WeakReference<IMakeNewAssetSurveyDetailView>(makeNewAssetSurveyDetailView);
            _keyboardHandler = keyboardHandler;
        }

        #region Overrides of TabularDataControlConfigurator

        public override string SearchText
        {
            get
            {
                if (_makeNewAssetSurveyDetailWeakRef.TryGetTarget(out var installRequestView))
                {
                    return installRequestView.SearchBarText;
                }

                return null;
            }
        }

        /// <summary>
        /// Registers ShallowProductInfoRowItemHolder as the row type for the product list, on the
        /// same Row_AssetInventoryDetail layout.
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
            if (_makeNewAssetSurveyDetailWeakRef.TryGetTarget(out var makeNewAssetSurveyDetailView))
            {
                // Binds the holder to the fragment's MakeNewAssetSurveyDetailPresenter and shares
                // the fragment's keyboard handler.
                return new SurveyShallowProductInfoRowItemHolder(rowView, ((IView)makeNewAssetSurveyDetailView).Presenter as MakeNewAssetSurveyDetailPresenter)
                {
                    // Needed for CombinedTextBox handling
                    KeyboardHandler = _keyboardHandler
                };
            }
            return null;
        }

        #endregion
    }

    //---------------------- MakeNewAssetSurveyDetail ------------------------------
    public class MakeNewAssetSurveyDetailFragment : BaseOperationFragment<MakeNewAssetSurveyDetailPresenter>, IMakeNewAssetSurveyDetailView
    {
        /// <summary>
        /// Bundle key shared by the activity, which writes it, and InitializeFromArguments, which
        /// reads it.
        /// </summary>
        public const string AllowEditKey = "AllowEdit";

        #region Overrides of BaseOperationFragment<MakeNewAssetSurveyDetailPresenter>

        protected override int HeaderLayoutId => Resource.Layout.item_AssetDetailHeader;
        protected override int DetailsLayoutId => Resource.Layout.item_TabularDataWithSearchViewAndToolbar;

        /// <summary>
        /// Reads AllowEdit, so it relies on InitializeFromArguments having run first; otherwise the
        /// property still holds false and the list is left with SelectionMode.None.
        /// </summary>
        protected override void InitializeDetailsLayoutWidgets()
        {
            base.InitializeDetailsLayoutWidgets();
            // Custom close button action. This also means we have to handle search manually.
            // Search text can be retrieved from IMakeNewAssetSurveyDetailView.SearchBarText property.
            CloseButtonDefaultViewResult = ViewResult.Reset;
            DetailsListView.SelectionMode = AllowEdit ? SelectionMode.Single : SelectionMode.None;
            DetailsListView.ConfigureCardsStyle();
        }

        /// <summary>
        /// When AllowEdit is true, the header detail is enabled, the list is titled with the
        /// available decorations text and single selection is allowed; when false, it is disabled,
        /// titled with the selected decorations text and not selectable.
        /// </summary>
        protected override void InitializeHeaderLayoutWidgets()
        {
            base.InitializeHeaderLayoutWidgets();
            HeaderDetailView.Enabled = AllowEdit;
            HeaderListView.FooterVisible = true;
            HeaderListView.SetTitle(AllowEdit ? Properties.Resources.Assets_AvailableDecorations : Properties.Resources.Assets_SelectedDecorations);
            HeaderListView.SelectionMode = AllowEdit ? SelectionMode.Single : SelectionMode.None;
            HeaderListView.AllowRowClickSelection = true;
            HeaderListView.ConfigureCardsStyle();
            // The header floating button is hidden in both modes.
            HeaderFloatingButton.SetVisible(false);
        }

        protected override void InitializeFromArguments(Bundle args)
        {
            base.InitializeFromArguments(args);
            // A bundle without the key yields true, so a fragment started without an AllowEdit
            // argument is editable.
            AllowEdit = args.GetBoolean(AllowEditKey, true);
        }

        /// <summary>
        /// Both configurators receive this fragment and its KeyboardHandler; the header list below
        /// uses SurveyDecorationConfigurator.
        /// </summary>
        protected override ITabularDataControlConfigurator ProvideDetailsListConfigurator()
        {
            return new SurveyFridgeProductConfigurator(this, KeyboardHandler);
        }

        protected override ITabularDataControlConfigurator ProvideHeaderListConfigurator()
        {
            return new SurveyDecorationConfigurator(this, KeyboardHandler);
        }

        #endregion

        #region Implementation of IMakeNewAssetSurveyDetailView

        public bool AllowEdit { get; set; }

        /// <summary>
        /// Guarded by HasDetailsTab so RemoveTab is called only while the details tab is present.
        /// </summary>
        public void RemoveProductsTab()
        {
            if (HasDetailsTab)
            {
                RemoveTab(TabDetails);
            }
        }

        #endregion
    }

    //------------------------ MakeNewAssetSurveyDetailViewProxy --------------------------
    internal class MakeNewAssetSurveyDetailViewProxy : OperationViewProxy, IMakeNewAssetSurveyDetailView
    {
        /// <summary>
        /// Points the proxy at MakeNewAssetSurveyDetailActivity through the OperationViewProxy
        /// constructor.
        /// </summary>
        public MakeNewAssetSurveyDetailViewProxy()
            : base(typeof(MakeNewAssetSurveyDetailActivity))
        {}

        #region Implementation of IMakeNewAssetSurveyDetailView

        /// <summary>
        /// Copied into the fragment arguments by
        /// MakeNewAssetSurveyDetailActivity.CreateFragmentArguments.
        /// </summary>
        public bool AllowEdit { get; set; }

        /// <summary>
        /// Ignored on the proxy; only the fragment's version removes a tab.
        /// </summary>
        public void RemoveProductsTab()
        {
            // Do nothing here
        }

        #endregion
    }

    //------------------------ MakeNewAssetSurveyDetailActivity --------------------------
    [Android.App.Activity]
    public class MakeNewAssetSurveyDetailActivity : BaseOperationActivity<MakeNewAssetSurveyDetailFragment>
    {
        public MakeNewAssetSurveyDetailActivity()
        {
            NeedsResurrection = false;
        }

        #region Overrides of BaseOperationActivity<MakeNewAssetSurveyDetailFragment>

        /// <summary>
        /// Starts from the base arguments, or a new bundle when the base returns null, and adds
        /// AllowEdit only when the proxy is a MakeNewAssetSurveyDetailViewProxy. For any other
        /// proxy, the key is absent and the fragment falls back to AllowEdit true.
        /// </summary>
        protected override Bundle CreateFragmentArguments(IPresentationViewProxy viewProxy)
        {
            var args = base.CreateFragmentArguments(viewProxy) ?? new Bundle();
            if (viewProxy is MakeNewAssetSurveyDetailViewProxy proxy)
            {
                args.PutBoolean(MakeNewAssetSurveyDetailFragment.AllowEditKey, proxy.AllowEdit);
            }

            return args;
        }

        #endregion
    }
}
