/*
 * Hosts a single sale document screen. It reads the sale id and unfinished flag from the fragment
 * arguments and lays out the header in one column on phones and two elsewhere. It also supplies a
 * detail list whose rows are SaleDetailRowItemHolder instances bound to the fragment's
 * SalePresenter through a configurator.
 */
using System;
using System.Collections.Generic;

using Android.OS;

using Fenrovo.CompactFramework.UI.Controls;
using Fenrovo.Taltedex.Presenters.Sales;
using Fenrovo.Taltedex.Presenters.Operations;
using Fenrovo.Taltedex.Operations;

namespace Fenrovo.Taltedex.Sales
{
    #region Classes

    public class SaleFragment : BaseOperationFragment<SalePresenter>, ISaleView
    {
        #region Constructors

        public SaleFragment() { }

        #endregion

        #region Properties

        public int SaleID { get; set; }

        public bool IsUnfinished { get; set; }

        #endregion

        #region Event Handlers - Me

        protected override void InitializeFromArguments(Bundle args)
        {
            base.InitializeFromArguments(args);

            // The keys are the constants declared on SaleViewProxy, so both sides must use the
            // same strings; an absent key reads back as 0 and false.
            SaleID = args.GetInt(SaleViewProxy.SaleIDKey);
            IsUnfinished = args.GetBoolean(SaleViewProxy.IsUnfinishedKey);
        }

        protected override void InitializeHeaderLayoutWidgets()
        {
            base.InitializeHeaderLayoutWidgets();

            HeaderDetailView.ColumnsCount = Convert.ToByte(IsRunningOnPhone ? 1 : 2);
        }

        protected override void OnConfigureView()
        {
            base.OnConfigureView();

            // On wider screens the header has two columns, so the comment item is stretched across
            // both; when the lookup yields null nothing changes.
            if (!IsRunningOnPhone)
            {
                var commentDetailItem = HeaderDetailView.Items[nameof(SaleRowItem.Comment)];
                if (commentDetailItem != null)
                    commentDetailItem.ColumnSpan = 2;
            }
        }

        #endregion

        #region Methods

        protected override int HeaderLayoutId => Resource.Layout.SaleHeader;

        protected override int DetailsLayoutId => Resource.Layout.SaleDetailRow_List;
        #endregion

        #region Event Handlers

        protected override ITabularDataControlConfigurator ProvideDetailsListConfigurator() => new SaleDetailsListConfigurator(Presenter);

        #region Inner Classes

        internal class SaleDetailsListConfigurator : TabularDataControlConfigurator
        {
            #region Fields

            /// <summary>
            /// Held weakly, so the configurator does not keep the presenter reachable on its own.
            /// </summary>
            private readonly WeakReference<SalePresenter> _presenterRef;

            #endregion

            #region Constructors

            public SaleDetailsListConfigurator(SalePresenter presenter)
            {
                _presenterRef = new WeakReference<SalePresenter>(presenter);
            }

            #endregion

            #region Event Handlers - Me

            protected override IList<TabularDataRowInfo> ProvideListRowsInfo() => new[] { new TabularDataRowInfo(Resource.Layout.SaleDetailRowItem_List, typeof(SaleDetailRowItemHolder)) };

            /// <summary>
            /// Returns null instead of a holder once the presenter has been collected, since each
            /// row holder is built with a live presenter.
            /// </summary>
            public override TabularDataRowViewHolder CreateRowViewHolder(TabularDataRowInfo rowInfo, Android.Views.View rowView)
            {
                if (_presenterRef.TryGetTarget(out var presenter))
                    return new SaleDetailRowItemHolder(rowView, presenter);

                return null;

            }

            #endregion
        }

        #endregion

        #endregion
    }

    #endregion
}
