/*
 * Offers list built on the shared documents fragment. Tapping a row does not open the document.
 * Every row is an OfferRowItemHolder bound to this fragment's presenter, which the holder reads
 * the selected category from.
 */
using System.Collections.Generic;
using System.Linq;

using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Text;
using Android.Views;
using Android.Widget;
using Android.Support.Design.Widget;
using Android.Support.V4.Widget;
using Android.Support.V7.Widget;

using Fenrovo.CompactFramework.UI;
using Fenrovo.CompactFramework.UI.Controls;
using Fenrovo.CompactFramework.Utils;
using Fenrovo.Taltedex.Business.Model;
using Fenrovo.Taltedex.Business.Model.Documents;
using Fenrovo.Taltedex.Common;
using Fenrovo.Taltedex.Documents;
using Fenrovo.Taltedex.Presenters.Offers;

namespace Fenrovo.Taltedex.Offers
{
    /// <summary>
    /// Offers fragment
    /// </summary>
    public class OffersFragment : DocumentsFragment<OffersPresenter>, IOffersView
    {
        #region constructors

        /// <summary>
        /// Constructor
        /// </summary>
        public OffersFragment()
        {
            // Set in the constructor, so the flag already holds before any argument or view setup
            // runs.
            ShowDocumentOnRowClick = false;
        }

        #endregion

        #region methods

        /// <summary>
        /// Initialize from arguments
        /// </summary>
        /// <param name="args">Arguments</param>
        protected override void InitializeFromArguments(Bundle args)
        {
            // call ancestor
            base.InitializeFromArguments(args);
        }

        /// <summary>
        /// Create row info
        /// </summary>
        /// <returns>Row info</returns>
        protected override IList<TabularDataRowInfo> ProvideListRowsInfo()
        {
            // A single row layout; the holder is created in CreateRowViewHolder because
            // OfferRowItemHolder needs the presenter.
            return new TabularDataRowInfo[]
            {
                // offer
                new TabularDataRowInfo(Resource.Layout.OfferRowItem, typeof(OfferRowItemHolder))
            };
        }

        /// <summary>
        /// Create row view holder
        /// </summary>
        /// <param name="rowInfo">Row info</param>
        /// <param name="rowView">Row view</param>
        /// <returns>Row view holder</returns>
        public override TabularDataRowViewHolder CreateRowViewHolder(TabularDataRowInfo rowInfo, View rowView)
        {
            // The presenter is passed to the holder, which reads Presenter.View.SelectedCategory
            // when binding each row.
            return new OfferRowItemHolder(rowView, Presenter);
        }
        #endregion
    }
}
