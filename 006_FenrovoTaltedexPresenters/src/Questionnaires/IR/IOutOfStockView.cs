/*
 * List and tab view contract for out-of-stock data, keyed by questionnaire result and
 * questionnaire IDs plus value and filter attribute IDs.
 */
using Fenrovo.CompactFramework.BusinessObjects;
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.Taltedex.Business.Model;
using Fenrovo.Taltedex.Presenters.Questionnaires.DetailHistoryItems;

namespace Fenrovo.Taltedex.Presenters.Questionnaires.IR
{
    public interface IOutOfStockView : IListView, ITabView
    {
        int QuestionnaireResultID { get; set; }

        int QuestionnaireID { get; set; }

        int ValueAttributeID { get; set; }

        int FilterAttributeID { get; set; }
    }
}
