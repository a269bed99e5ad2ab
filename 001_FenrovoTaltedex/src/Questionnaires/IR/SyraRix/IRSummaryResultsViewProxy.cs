namespace Fenrovo.Taltedex.Questionnaires.IR.SyraRix
{
    using Fenrovo.Taltedex.Presenters.Questionnaires.IR.SyraRix;

    /// <summary>
    /// View proxy for the summary of results; the base is given the activity type it stands for.
    /// </summary>
    public class IRSummaryResultsViewProxy : CompactFramework.UI.TabListViewProxy, IIRSummaryResultsView
    {
        public IRSummaryResultsViewProxy() : base(typeof (IRSummaryResultsActivity))
        {
        }

        public int[] IRQuestionnaires { get; set; }
    }
}
