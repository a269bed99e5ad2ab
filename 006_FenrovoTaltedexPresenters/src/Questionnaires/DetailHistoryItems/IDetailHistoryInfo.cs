/*
 * Contract for a label paired with an untyped object value, both settable.
 */
namespace Fenrovo.Taltedex.Presenters.Questionnaires.DetailHistoryItems
{
    public interface IDetailHistoryInfo
    {
        string HistoryLabel { get; set; }

        object HistoryValue { get; set; }
    }
}
