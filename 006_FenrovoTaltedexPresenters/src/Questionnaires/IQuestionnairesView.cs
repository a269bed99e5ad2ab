using Fenrovo.CompactFramework.Presentation;
using Fenrovo.Taltedex.Presenters.Documents;

namespace Fenrovo.Taltedex.Presenters.Questionnaires
{
    /// <summary>
    /// List of the filled in questionnaires.
    /// </summary>
    public interface IQuestionnairesView : IDocumentsView
    {
    }
}
