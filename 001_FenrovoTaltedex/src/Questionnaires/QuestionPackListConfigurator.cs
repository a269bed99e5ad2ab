/*
 * Gives the question pack list a single row type: rows from questionpack_rowitem_layout, each
 * bound by a QuestionPackRowItemHolder built from the inflated row view.
 */
using System.Collections.Generic;
using Fenrovo.CompactFramework.UI;
using Fenrovo.CompactFramework.UI.Controls;

namespace Fenrovo.Taltedex.Questionnaires
{
    internal class QuestionPackListConfigurator : TabularDataControlConfigurator
    {
        public QuestionPackListConfigurator()
        {
        }

        protected override IList<TabularDataRowInfo> ProvideListRowsInfo()
        {
            return new TabularDataRowInfo[]
            {
                new TabularDataRowInfo(Resource.Layout.questionpack_rowitem_layout, typeof(QuestionPackRowItemHolder), (itemView) => new QuestionPackRowItemHolder(itemView))
            };
        }
    }
}
