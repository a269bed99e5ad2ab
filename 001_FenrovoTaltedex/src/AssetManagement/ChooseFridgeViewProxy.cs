/*
 * Carries the optional selected fridge ID and fridge type ID that ChooseFridgeActivity copies into
 * its fragment. The base constructor ties this view to ChooseFridgeActivity.
 */
using System;
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.CompactFramework.UI;
using Fenrovo.Taltedex.Presenters.AssetManagement;

namespace Fenrovo.Taltedex.AssetManagement
{
    public class ChooseFridgeViewProxy : ListViewProxy, IChooseFridgeView
    {
        #region Constants

        /// <summary>
        /// Bundle keys used by both ChooseFridgeActivity and ChooseFridgeFragment, so both ends
        /// follow any change.
        /// </summary>
        public const String SelectedFridgeIDKey = "SelectedFridgeID";
        public const String FridgeTypeIDKey = "FridgeTypeID";
        #endregion
        #region Properties

        public Int32? SelectedFridgeID { get; set; }
        public Int32? FridgeTypeID { get; set; }

        #endregion
        #region Constructors

        public ChooseFridgeViewProxy()
            : base(typeof(ChooseFridgeActivity))
        {
        }

        #endregion
    }
}
