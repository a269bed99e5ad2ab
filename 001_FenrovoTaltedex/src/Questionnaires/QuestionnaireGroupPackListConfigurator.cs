/*
 * Configures a tabular list so that each row uses the QuestionnaireGroupPackListItem layout, bound
 * through a new GroupPackRowItemHolder created from that row's view.
 */
using System.Collections.Generic;
using Fenrovo.CompactFramework.UI.Controls;

namespace Fenrovo.Taltedex.Questionnaires
{
    internal class QuestionnaireGroupPackListConfigurator : TabularDataControlConfigurator
    {
	    protected override IList<TabularDataRowInfo> ProvideListRowsInfo()
	    {
		    return new TabularDataRowInfo[]
		    {
			    new TabularDataRowInfo(Resource.Layout.QuestionnaireGroupPackListItem, typeof(GroupPackRowItemHolder), itemView => new GroupPackRowItemHolder(itemView))
		    };
	    }
	}
}
