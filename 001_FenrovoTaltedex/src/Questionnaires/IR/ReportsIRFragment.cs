/*
 * Shows a tabbed list driven by ReportsIRPresenter for one questionnaire result.
 * ReportsIRViewProxy carries the same four IDs as the fragment and names ReportsIRActivity as the
 * activity to open. That activity copies the proxy's values into a bundle, and the fragment reads
 * them back here, so the bundle keys on both sides must match.
 */
using System.Collections.Generic;

using Android.Views;
using Android.Widget;
using Android.OS;

using Fenrovo.Taltedex.Presenters.Questionnaires.IR;
using Fenrovo.Taltedex.Presenters.Pictures;
using Fenrovo.CompactFramework.UI;
using Fenrovo.CompactFramework.UI.Controls;

namespace Fenrovo.Taltedex.Questionnaires.IR
{
    public class ReportsIRFragment : TabListFragment<ReportsIRPresenter>, IReportsIRView
    {
        /// <summary>
        /// Keys must match those written by ReportsIRActivity; a missing key reads as 0.
        /// </summary>
        protected override void InitializeFromArguments(Bundle args)
        {
            QuestionnaireResultID = args.GetInt("QuestionnaireResultID");
            QuestionnaireID = args.GetInt("QuestionnaireID");
            ValueAttributeID = args.GetInt("ValueAttributeID");
            ReportAttributeID = args.GetInt("ReportAttributeID");
        }

        protected override void InitializeWidgets(View view)
        {
            base.InitializeWidgets(view);
        }

        /// <summary>
        /// Every row uses the single share-of-shelf table row layout and its holder.
        /// </summary>
        protected override IList<TabularDataRowInfo> ProvideListRowsInfo()
        {
            return new[]
            {
                new TabularDataRowInfo(Resource.Layout.FragmentListShareOfShelfInfoTableRow, typeof(ShareOfShelfInfoRowItemHolder), (itemView) => new ShareOfShelfInfoRowItemHolder(itemView)),
            };

        }

        #region IReportsIRView implementation

        public int QuestionnaireResultID
        {
            get;
            set;
        }

        public int QuestionnaireID
        {
            get;
            set;
        }

        public int ValueAttributeID
        {
            get;
            set;
        }

        public int ReportAttributeID
        {
            get;
            set;
        }

        #endregion
    }

    /// <summary>
    /// The values set on this proxy are what ReportsIRActivity copies into the fragment's
    /// arguments. ReportsIRActivity is passed to the base as the target activity.
    /// </summary>
    public class ReportsIRViewProxy : TabListViewProxy, IReportsIRView
    {
        public ReportsIRViewProxy()
            : base(typeof(ReportsIRActivity))
        {
        }

        #region IReportsIRView implementation

        public int QuestionnaireResultID
        {
            get;
            set;
        }

        public int QuestionnaireID
        {
            get;
            set;
        }

        public int ValueAttributeID
        {
            get;
            set;
        }

        public int ReportAttributeID
        {
            get;
            set;
        }

        #endregion
    }
}
