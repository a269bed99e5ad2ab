/*
 * Contract for a tabbed target details view: the presenter adds text, link and label items, binds
 * a row and toggles items by data member. It also sets the chart percentage and binds a ranking
 * list.
 */
using System.Collections.Generic;
using Fenrovo.CompactFramework.Presentation;

namespace Fenrovo.Taltedex.Presenters.Targets
{
	public interface ITargetDetailsView : IPresentationView, ITabView
	{
		int? CustomerID { get; set; }

		void AddTargetDetailsTextItem(DetailTextItemDescriptor itemText);
		void AddTargetDetailsLinkItem(DetailLinkItemDescriptor itemLink);
		void AddTargetDetailsLabelItem(DetailItemDescriptor itemLabel);
		void SetTargetDetailsBindingData(TargetInfoRowItem rowItem);
		void SetTargetDetailsItemVisible(string dataMember, bool isVisible);
		void SetChartValues(decimal achievedPercent);

		void BeginUpdateTargetDetailsLayout();
		/// <summary>
		/// rebind defaults to false, so a caller must pass true to ask for rebinding.
		/// </summary>
		void EndUpdateTargetDetailsLayout(bool rebind = false);

		void SetTopDataBinding(List<TargetRankInfoRowItem> items);
	}
}
