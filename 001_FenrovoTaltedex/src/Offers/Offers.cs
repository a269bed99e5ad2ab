/*
 * Opens the offer editing screens: each activity takes a view proxy, copies its values into a
 * Bundle and hosts a fragment that reads them back when it is created. For the offer itself,
 * EditOfferViewProxy carries OfferID and AllowEdit, and EditOfferActivity stores them under string
 * keys. EditOfferFragment restores them and fills its details list through
 * OfferDetailsConfigurator. The detail pair works the same way with a single AllowUpdate flag. The
 * configurator reaches the fragment only through a weak reference, so its search text and row
 * holders depend on the fragment still being alive.
 */
using System;
using System.Collections.Generic;

using Android.App;
using Android.OS;
using Android.Runtime;
using Android.Views;

using Fenrovo.Taltedex.Common;
using Fenrovo.Taltedex.Operations;
using Fenrovo.Taltedex.Presenters.Operations;
using Fenrovo.Taltedex.Presenters.Offers;
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.CompactFramework.UI;
using Fenrovo.CompactFramework.UI.Controls;

namespace Fenrovo.Taltedex.Offers
{
    [Activity()]
    public class EditOfferActivity : BaseOperationActivity<EditOfferFragment>
    {
        public EditOfferActivity()
            : base()
        {
            NeedsResurrection = false;
        }

        /// <summary>
        /// The base may return null; a fresh Bundle is used then, so the offer values are stored
        /// either way.
        /// </summary>
        protected override Bundle CreateFragmentArguments(IPresentationViewProxy viewProxy)
        {
            Bundle args = base.CreateFragmentArguments(viewProxy) ?? new Bundle();

            if (args != null)
            {
                EditOfferViewProxy proxy = viewProxy as EditOfferViewProxy;

                // These key strings must match the ones read in
                // EditOfferFragment.InitializeFromArguments; a key that is not found reads back as
                // 0 or false.
                args.PutInt("OfferID", proxy.OfferID);
                args.PutBoolean("AllowEdit", proxy.AllowEdit);
            }

            return args;
        }
    }

    public class EditOfferFragment : BaseOperationFragment<EditOfferPresenter>, IEditOfferView
    {
        #region Properties

        public int OfferID { get; set; }

        public bool AllowEdit { get; set; }

        #endregion

        #region Properties Overrides

        protected override int HeaderLayoutId { get { return Resource.Layout.offers_edit_offer_header; } }
        protected override int DetailsLayoutId { get { return Resource.Layout.offers_edit_offer_details; } }

        #endregion

        /// <summary>
        /// Reads the values stored by EditOfferActivity.CreateFragmentArguments, after the base has
        /// taken its own arguments.
        /// </summary>
        protected override void InitializeFromArguments(Bundle args)
        {
            base.InitializeFromArguments(args);

            OfferID = args.GetInt("OfferID");
            AllowEdit = args.GetBoolean("AllowEdit");
        }

        protected override ITabularDataControlConfigurator ProvideDetailsListConfigurator()
        {
            return new OfferDetailsConfigurator(this);
        }

        protected override void InitializeDetailsLayoutWidgets()
        {
            base.InitializeDetailsLayoutWidgets();

            DetailsListView.SelectionMode = SelectionMode.Toggle;
            DetailsListView.HasDividers = true;
        }
    }

    class OfferDetailsConfigurator : TabularDataControlConfigurator
    {
        /// <summary>
        /// Held weakly so the configurator does not keep the fragment alive; once the fragment is
        /// collected, SearchText returns null and CreateRowViewHolder returns null.
        /// </summary>
        private readonly WeakReference<IEditOfferView> _editOfferWeakRef;

        public OfferDetailsConfigurator(IEditOfferView editOfferView)
        {
            _editOfferWeakRef = new WeakReference<IEditOfferView>(editOfferView);
        }

        #region Properties Overrides

        public override string SearchText
        {
            get
            {
                if (_editOfferWeakRef.TryGetTarget(out var editOfferView))
                    return editOfferView.SearchBarText;

                return null;
            }
        }
        #endregion

        /// <summary>
        /// Declares a single row type: every details row uses the simple product card layout with
        /// an OfferDetailRowItemHolder.
        /// </summary>
        protected override IList<TabularDataRowInfo> ProvideListRowsInfo()
        {
            return new TabularDataRowInfo[]
            {
                new TabularDataRowInfo(Resource.Layout.operation_rowitem_product_card_simple, typeof(OfferDetailRowItemHolder))
            };
        }

        public override TabularDataRowViewHolder CreateRowViewHolder(TabularDataRowInfo rowInfo, View rowView)
        {
            // The holder gets the view's presenter cast to EditOfferPresenter, so it receives null
            // if the presenter is of another type.
            return _editOfferWeakRef.TryGetTarget(out IEditOfferView editOfferView)
                ? new OfferDetailRowItemHolder(rowView, editOfferView.Presenter as EditOfferPresenter)
                : null;
        }
    }

    /// <summary>
    /// Carries the offer values from the caller to EditOfferActivity, the activity type passed to
    /// the base constructor.
    /// </summary>
    class EditOfferViewProxy : OperationViewProxy, IEditOfferView
    {
        public EditOfferViewProxy()
            : base(typeof(EditOfferActivity))
        {
        }

        public int OfferID { get; set; }

        public bool AllowEdit { get; set; }
    }

    [Activity()]
    public class EditOfferDetailActivity : FragmentActivity<EditOfferDetailFragment>
    {
        public EditOfferDetailActivity()
            : base()
        {
            NeedsResurrection = false;
        }

        protected override Bundle CreateFragmentArguments(IPresentationViewProxy viewProxy)
        {
            Bundle args = null;

            // Only an EditOfferDetailViewProxy yields arguments; for any other proxy the method
            // returns null.
            if (viewProxy is EditOfferDetailViewProxy proxy)
            {
                args = new Bundle();
                args.PutBoolean("AllowUpdate", proxy.AllowUpdate);
            }

            return args;
        }
    }

    public class EditOfferDetailFragment : DetailFragment<EditOfferDetailPresenter>, IEditOfferDetailView
    {
        protected override void InitializeWidgets(View view)
        {
            base.InitializeWidgets(view);

            DetailView.BeginInit();

            DetailView.VisibleIcons = true;
            DetailView.ShowDefaultIcons = true;

            DetailView.EndInit();
        }

        /// <summary>
        /// Restores the flag stored under "AllowUpdate" by
        /// EditOfferDetailActivity.CreateFragmentArguments.
        /// </summary>
        protected override void InitializeFromArguments(Bundle args)
        {
            AllowUpdate = args.GetBoolean("AllowUpdate");
        }
    }

    public class EditOfferDetailViewProxy : DetailViewProxy, IEditOfferDetailView
    {
        public EditOfferDetailViewProxy()
           : base(typeof(EditOfferDetailActivity))
        {
        }
    }
}
