/*
 * Lists fridges as cards for picking one. It reads the optional preselected fridge ID and fridge
 * type ID from the arguments that ChooseFridgeActivity wrote, and builds each row with a
 * FridgeInfoRowItemHolder that is given no presenter.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using Fenrovo.CompactFramework.UI;
using Fenrovo.Taltedex.Business.Model.Common;
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.CompactFramework.UI.Controls;
using Fenrovo.CompactFramework.BusinessObjects;
using Fenrovo.Taltedex.Presenters.AssetManagement;

namespace Fenrovo.Taltedex.AssetManagement
{
    public class ChooseFridgeFragment : ListFragment<ChooseFridgePresenter>, IChooseFridgeView
    {
        #region Properties

        public Int32? SelectedFridgeID { get; set; }
        public Int32? FridgeTypeID { get; set; }

        #endregion
        #region Methods

        protected override void InitializeWidgets(View view)
        {
            base.InitializeWidgets(view);
            SelectionMode = SelectionMode.Single;
            ListView.HasDividers = false;
            // Selection mode is Single, but clicking a row does not select it.
            ListView.AllowRowClickSelection = false;
            ListView.ConfigureCardsStyle();
            // Closing through the close button reports Cancel by default.
            CloseButtonDefaultViewResult = ViewResult.Cancel;
        }

        protected override void InitializeFromArguments(Bundle args)
        {
            // Each ID stays null unless its key is present, which mirrors how the activity leaves
            // out IDs that have no value.
            if (args.ContainsKey(ChooseFridgeViewProxy.SelectedFridgeIDKey))
            {
                SelectedFridgeID = args.GetInt(ChooseFridgeViewProxy.SelectedFridgeIDKey);
            }
            if (args.ContainsKey(ChooseFridgeViewProxy.FridgeTypeIDKey))
            {
                FridgeTypeID = args.GetInt(ChooseFridgeViewProxy.FridgeTypeIDKey);
            }
        }

        protected override IList<TabularDataRowInfo> ProvideListRowsInfo()
        {
            // There is one row type, and every row inflates CustomizableCard. The cast gives the
            // null a static type, so overload resolution picks the constructor that takes a
            // FridgesPresenter.
            return new[] { new TabularDataRowInfo(Resource.Layout.CustomizableCard, typeof(FridgeInfoRowItemHolder), 
                itemView => new FridgeInfoRowItemHolder(itemView, (FridgesPresenter)null)) };
        }
        #endregion
    }
}
