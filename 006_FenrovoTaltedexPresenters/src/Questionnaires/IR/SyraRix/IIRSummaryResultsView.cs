using Fenrovo.CompactFramework.Presentation;

namespace Fenrovo.Taltedex.Presenters.Questionnaires.IR.SyraRix
{
    /// <summary>
    /// Summary of recognition results over several visits.
    /// </summary>
    public interface IIRSummaryResultsView:IListView, ITabView
    {
        /// <summary>
        /// La lista de las visitas IR
        /// </summary>
        int[] IRQuestionnaires { get; set; }
    }
}
