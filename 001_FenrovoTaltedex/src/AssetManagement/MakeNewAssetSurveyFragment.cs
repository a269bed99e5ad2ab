/*
 * Builds the asset survey screen, whose details list is driven by SurveyFridgeConfigurator.
 * MakeNewAssetSurveyActivity copies the AllowEdit flag of a MakeNewAssetSurveyViewProxy into the
 * fragment's argument bundle. MakeNewAssetSurveyFragment reads it back to decide whether the
 * header detail is enabled and whether list rows can be selected. The configurator keeps only a
 * weak reference to the fragment and returns null for search text and row holders once the
 * fragment is gone.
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

namespace Fenrovo.Taltedex.AssetManagement
{
    //---------------------- SurveyFridgeConfigurator ------------------------------
    internal class SurveyFridgeConfigurator : TabularDataControlConfigurator
    {
        /// <summary>
        /// Weak, so the configurator the fragment creates does not keep the fragment alive.
        /// </summary>
        private readonly WeakReference<IMakeNewAssetSurveyView> _makeNewAssetSurveyViewWeakRef;
        private readonly KeyboardHandler _keyboardHandler;

        public SurveyFridgeConfigurator(IMakeNewAssetSurveyView makeNewAssetSurveyView, KeyboardHandler keyboardHandler)
        {
            _makeNewAssetSurveyViewWeakRef = new WeakReference<IMakeNewAssetSurveyView>(makeNewAssetSurveyView);
            _keyboardHandler = keyboardHandler;
        }

        #region Overrides of TabularDataControlConfigurator

        public override string SearchText
        {
            get
            {
                if (_makeNewAssetSurveyViewWeakRef.TryGetTarget(out var installRequestView))
                {
                    return installRequestView.SearchBarText;
                }

                return null;
            }
        }

        /// <summary>
        /// A single row kind: Row_AssetInventoryDetail with SurveyDetailFridgeInfoRowItemHolder.
        /// </summary>
        protected override IList<TabularDataRowInfo> ProvideListRowsInfo()
        {
            return new[]
            {
                new TabularDataRowInfo(Resource.Layout.Row_AssetInventoryDetail, typeof(SurveyDetailFridgeInfoRowItemHolder))
            };
        }

        public override TabularDataRowViewHolder CreateRowViewHolder(TabularDataRowInfo rowInfo, View rowView)
        {
            if (_makeNewAssetSurveyViewWeakRef.TryGetTarget(out var makeNewAssetSurveyView))
            {
                // The presenter is cast with as to MakeNewAssetSurveyPresenter; a presenter of
                // another type reaches the holder as null.
                return new SurveyDetailFridgeInfoRowItemHolder(rowView, ((IView)makeNewAssetSurveyView).Presenter as MakeNewAssetSurveyPresenter)
                {
                    // Needed for CombinedTextBox handling
                    KeyboardHandler = _keyboardHandler
                };
            }
            return null;
        }

        #endregion
    }

    //---------------------- MakeNewAssetSurvey ------------------------------
    public class MakeNewAssetSurveyFragment : BaseOperationFragment<MakeNewAssetSurveyPresenter>, IMakeNewAssetSurveyView
    {
        /// <summary>
        /// Must match the literal key written in
        /// MakeNewAssetSurveyActivity.CreateFragmentArguments, which uses the string directly
        /// instead of this constant.
        /// </summary>
        public const string AllowEditKey = "AllowEdit";

        #region Overrides of BaseOperationFragment<MakeNewAssetSurveyPresenter>

        protected override int HeaderLayoutId => Resource.Layout.item_DetailHeader;
        protected override int DetailsLayoutId => Resource.Layout.item_TabularDataWithSearchViewAndToolbar;

        /// <summary>
        /// Depends on AllowEdit from InitializeFromArguments; if this runs before it, the property
        /// is still false and selection is off.
        /// </summary>
        protected override void InitializeDetailsLayoutWidgets()
        {
            base.InitializeDetailsLayoutWidgets();
            // Custom close button action. This also means we have to handle search manually.
            // Search text can be retrieved from IMakeNewAssetSurveyView.SearchBarText property.
            CloseButtonDefaultViewResult = ViewResult.Reset;
            DetailsListView.SelectionMode = AllowEdit ? SelectionMode.Single : SelectionMode.None;
            DetailsListView.ConfigureCardsStyle();
        }

        protected override void InitializeHeaderLayoutWidgets()
        {
            base.InitializeHeaderLayoutWidgets();
            // Only the header detail's enabled state follows AllowEdit here; this fragment
            // supplies no header list configurator.
            HeaderDetailView.Enabled = AllowEdit;
        }

        protected override void InitializeFromArguments(Bundle args)
        {
            base.InitializeFromArguments(args);
            // A missing key means true, so the screen is editable unless the activity wrote false.
            AllowEdit = args.GetBoolean(AllowEditKey, true);
        }

        protected override ITabularDataControlConfigurator ProvideDetailsListConfigurator()
        {
            return new SurveyFridgeConfigurator(this, KeyboardHandler);
        }

        #endregion

        #region Implementation of IMakeNewAssetSurveyView

        public bool AllowEdit { get; set; }

        #endregion

    }

    //------------------------ MakeNewAssetSurveyViewProxy --------------------------
    internal class MakeNewAssetSurveyViewProxy : OperationViewProxy, IMakeNewAssetSurveyView
    {
        public MakeNewAssetSurveyViewProxy()
            : base(typeof(MakeNewAssetSurveyActivity))
        {}

        #region Implementation of IMakeNewAssetSurveyView

        public bool AllowEdit { get; set; }

        #endregion
    }

    //------------------------ MakeNewAssetSurveyActivity --------------------------
    [Android.App.Activity]
    public class MakeNewAssetSurveyActivity : BaseOperationActivity<MakeNewAssetSurveyFragment>
    {
        public MakeNewAssetSurveyActivity()
        {
            NeedsResurrection = false;
        }

        #region Overrides of BaseOperationActivity<MakeNewAssetSurveyFragment>

        /// <summary>
        /// Uses the base bundle when there is one, otherwise a new one, so the AllowEdit flag
        /// always has a bundle to go into.
        /// </summary>
        protected override Bundle CreateFragmentArguments(IPresentationViewProxy viewProxy)
        {
            var args = base.CreateFragmentArguments(viewProxy) ?? new Bundle();
            if (viewProxy is MakeNewAssetSurveyViewProxy proxy)
            {
                // Written under the same string as MakeNewAssetSurveyFragment.AllowEditKey; for a
                // proxy of another type, nothing is written and the fragment defaults to editable.
                args.PutBoolean("AllowEdit", proxy.AllowEdit);
            }

            return args;
        }

        #endregion
    }
}
