/*
 * Carries the fridge ID and selected customer ID that MakeNewUninstallRequestActivity copies into
 * its fragment's arguments, together with AllowUpdate. The base constructor names that activity
 * for this view.
 */
using System;
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.CompactFramework.UI;
using Fenrovo.Taltedex.Presenters.AssetManagement;

namespace Fenrovo.Taltedex.AssetManagement
{
    public class MakeNewUninstallRequestViewProxy : DetailViewProxy, IMakeNewUninstallRequestView
    {
        #region Properties

        public Int32 FridgeID { get; set; }

        public Int32 SelectedCustomerID { get; set; }

        #endregion

        #region Constructors

        public MakeNewUninstallRequestViewProxy()
            : base(typeof(MakeNewUninstallRequestActivity))
        {
        }

        #endregion
    }
}
