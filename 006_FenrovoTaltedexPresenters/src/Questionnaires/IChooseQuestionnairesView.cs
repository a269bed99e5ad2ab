using Fenrovo.CompactFramework.Presentation;

namespace Fenrovo.Taltedex.Presenters.Questionnaires
{
    /// <summary>
    /// List of the questionnaires to choose from.
    /// </summary>
    public interface IChooseQuestionnairesView : IListView
    {
    }
}
