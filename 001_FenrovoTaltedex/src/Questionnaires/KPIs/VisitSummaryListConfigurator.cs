/*
 * Sets up the visit summary product list with a single row type: the simple data-row layout, bound
 * by VisitSummaryRowItemHolder.
 */
using System.Collections.Generic;
using Fenrovo.CompactFramework.UI.Controls;
using Fenrovo.Taltedex.Presenters.Questionnaires.KPIs;

namespace Fenrovo.Taltedex.Questionnaires.KPIs
{
	class VisitSummaryListConfigurator : TabularDataControlConfigurator
	{
		/// <summary>
		/// A weak reference does not keep the view alive, so the view can be collected while this
		/// configurator still exists.
		/// </summary>
		readonly System.WeakReference<IVisitSummaryView> _visitSummaryViewRef;

		public VisitSummaryListConfigurator(IVisitSummaryView visitSummaryView)
		{
			_visitSummaryViewRef = new System.WeakReference<IVisitSummaryView>(visitSummaryView);
		}

		public override string SearchText
		{
			get { return null; }
		}

		protected override IList<TabularDataRowInfo> ProvideListRowsInfo()
		{
			return new TabularDataRowInfo[]
			{
				 new TabularDataRowInfo(
					 Resource.Layout.DataRowItem_Simple,
					 typeof(VisitSummaryRowItemHolder),
					 itemView => new VisitSummaryRowItemHolder(itemView)),
			};
		}
	}
}
