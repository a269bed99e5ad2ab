using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;

using Fenrovo.CompactFramework.Serialization;
using Fenrovo.CompactFramework.UI;
using Fenrovo.CompactFramework.UI.Controls;
using Fenrovo.Taltedex.Business.Model;
using Fenrovo.Taltedex.Business.Model.Documents;
using Fenrovo.Taltedex.Common;
using Fenrovo.Taltedex.Documents;
using Fenrovo.Taltedex.Presenters.Documents;
using Fenrovo.Taltedex.Presenters.Offers;

namespace Fenrovo.Taltedex.Offers
{
    /// <summary>
    /// Offers view proxy
    /// </summary>
    internal class OffersViewProxy : DocumentsViewProxy, IOffersView
    {
        #region constructors

        /// <summary>
        /// Constructor
        /// </summary>
        public OffersViewProxy() : base(typeof(OffersActivity))
        {
        }

        #endregion
    }
}
