/*
 * List and tab view contract whose presence questionnaires are given as a NamedItem list.
 */
using System.Collections.Generic;
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.Taltedex.Business.Model;

namespace Fenrovo.Taltedex.Presenters.Questionnaires
{
    public interface IReportPresenceView : IListView, ITabView
    {
        IList<NamedItem> PresenceQuestionnaireList { get; set; }
    }
}
