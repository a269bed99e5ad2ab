/*
 * List and tab view contract for IR product results, scoped by an int array of IR questionnaires.
 */
using Fenrovo.CompactFramework.BusinessObjects;
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.Taltedex.Business.Model;
using Fenrovo.Taltedex.Presenters.Questionnaires.DetailHistoryItems;

namespace Fenrovo.Taltedex.Presenters.Questionnaires.IR
{
    public interface IProductResultsIRView : IListView, ITabView
    {
        int[] IRQuestionnaires { get; set; }
    }
}
