/*
 * Holds the fridge ID and selected customer ID that MakeNewServiceRequestActivity copies into its
 * fragment's arguments. The base constructor names that activity as the one for this view.
 */
using System;
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.CompactFramework.UI;
using Fenrovo.Taltedex.Presenters.AssetManagement;

namespace Fenrovo.Taltedex.AssetManagement
{
    public class MakeNewServiceRequestViewProxy : DetailViewProxy, IMakeNewServiceRequestView
    {
        #region Properties

        public Int32 FridgeID { get; set; }

        public Int32 SelectedCustomerID { get; set; }

        #endregion
        #region Constructors

        public MakeNewServiceRequestViewProxy()
            : base(typeof(MakeNewServiceRequestActivity))
        {
        }

        #endregion
    }
}
