/*
 * Same shape as the presence report view: list and tab view with named presence questionnaires.
 */
using System.Collections.Generic;
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.Taltedex.Business.Model;

namespace Fenrovo.Taltedex.Presenters.Questionnaires
{
    public interface IReportTotalPresenceView: IListView, ITabView
    {
        IList<NamedItem> PresenceQuestionnaireList { get; set; } 
    }
}
