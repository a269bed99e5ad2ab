using Fenrovo.CompactFramework.Presentation;
using Fenrovo.Taltedex.Presenters.Documents;

namespace Fenrovo.Taltedex.Presenters.Surveys
{
    /// <summary>
    /// List of the surveys filled in at visits.
    /// </summary>
    public interface ISurveysView : IDocumentsView
    {
    }
}
