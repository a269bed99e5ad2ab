/*
 * List and tab view contract for share-of-shelf data, identified by a questionnaire result ID, a
 * questionnaire ID and a value attribute ID.
 */
using Fenrovo.CompactFramework.BusinessObjects;
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.Taltedex.Business.Model;
using Fenrovo.Taltedex.Business.Model.Questionnaires;
using Fenrovo.Taltedex.Business.Model.Questionnaires.IR;
using Fenrovo.Taltedex.Presenters.Questionnaires.DetailHistoryItems;

namespace Fenrovo.Taltedex.Presenters.Questionnaires.IR
{
    public interface IShareOfShelfView:IListView,ITabView
    {   
        int QuestionnaireResultID { get; set; }

        int QuestionnaireID { get; set; }

        /// <summary>
        /// Kept apart from ReportAttributeID below, which drives report filters.
        /// </summary>
        int ValueAttributeID { get; set; }

        /// <summary>
        /// El ID del atributo utilizado en los filtros del report
        /// </summary>
        int ReportAttributeID { get; set; }
    }
}
