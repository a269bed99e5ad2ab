/*
 * Supplies the pieces an asset inventory screen needs. FridgeConfigurator feeds a tabular list
 * with its single row layout, row holders bound to the view's MakeNewAssetInventoryPresenter, and
 * the current search text. MakeNewAssetInventoryViewProxy stands for that view and ties it to
 * MakeNewAssetInventoryActivity. The configurator holds the view only weakly, so once the view has
 * been collected, every member that needs it returns null.
 */
using System;
using System.Collections.Generic;
using Android.Views;
using Android.Widget;
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.CompactFramework.UI;
using Fenrovo.CompactFramework.UI.Controls;
using Fenrovo.Taltedex.Business.Model;
using Fenrovo.Taltedex.Operations;
using Fenrovo.Taltedex.Presenters.AssetManagement;
using Fenrovo.Taltedex.Presenters.Operations;
using Fenrovo.Taltedex.Properties;
using ListView = Android.Widget.ListView;
using View = Android.Views.View;

namespace Fenrovo.Taltedex.AssetManagement
{
    //---------------------- FridgeConfigurator ------------------------------
    internal class FridgeConfigurator : TabularDataControlConfigurator
    {
        /// <summary>
        /// Held weakly so this configurator does not keep the inventory view alive; both SearchText
        /// and CreateRowViewHolder go through TryGetTarget before touching it.
        /// </summary>
        private readonly WeakReference<IMakeNewAssetInventoryView> _makeNewAssetInventoryWeakRef;
        /// <summary>
        /// Handed unchanged to every row holder this configurator creates.
        /// </summary>
        private readonly KeyboardHandler _keyboardHandler;

        public FridgeConfigurator(IMakeNewAssetInventoryView makeNewAssetInventoryView, KeyboardHandler keyboardHandler)
        {
            _makeNewAssetInventoryWeakRef = new WeakReference<IMakeNewAssetInventoryView>(makeNewAssetInventoryView);
            _keyboardHandler = keyboardHandler;
        }

        #region Overrides of TabularDataControlConfigurator

        public override string SearchText
        {
            get
            {
                if (_makeNewAssetInventoryWeakRef.TryGetTarget(out var inventoryView))
                {
                    return inventoryView.SearchBarText;
                }

                return null;
            }
        }

        /// <summary>
        /// Declares a single row kind, the Row_AssetInventoryDetail layout paired with
        /// AssetInventoryDetailRowItemHolder, so every row in this list uses that layout.
        /// </summary>
        protected override IList<TabularDataRowInfo> ProvideListRowsInfo()
        {
            return new[]
            {
                new TabularDataRowInfo(Resource.Layout.Row_AssetInventoryDetail, typeof(AssetInventoryDetailRowItemHolder))
            };
        }

        public override TabularDataRowViewHolder CreateRowViewHolder(TabularDataRowInfo rowInfo, View rowView)
        {
            if (_makeNewAssetInventoryWeakRef.TryGetTarget(out var makeNewAssetInventoryView))
            {
                // The view's presenter is cast with as, so a presenter of any other type reaches
                // the holder as null rather than throwing.
                return new AssetInventoryDetailRowItemHolder(rowView, ((IView)makeNewAssetInventoryView).Presenter as MakeNewAssetInventoryPresenter)
                {
                    // Needed for CombinedTextBox handling
                    KeyboardHandler = _keyboardHandler
                };
            }
            return null;
        }

        #endregion
    }

    //------------------------ MakeNewAssetInventoryViewProxy --------------------------
    internal class MakeNewAssetInventoryViewProxy : OperationViewProxy, IMakeNewAssetInventoryView
    {
        public MakeNewAssetInventoryViewProxy()
            : base(typeof(MakeNewAssetInventoryActivity))
        {}

        #region Implementation of IMakeNewAssetInventoryView

        public bool AllowEdit { get; set; }

        #endregion
    }
}
