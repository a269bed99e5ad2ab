using Fenrovo.CompactFramework.Presentation;

namespace Fenrovo.Taltedex.Presenters.Questionnaires.IR
{
    /// <summary>
    /// IR report list shown in tabs (001's ReportsIRFragment and ReportsIRViewProxy); it takes the
    /// same four IDs as the share-of-shelf report and its rows are ShareOfShelfInfoRowItem.
    /// </summary>
    public interface IReportsIRView : IListView, ITabView
    {
        int QuestionnaireResultID { get; set; }

        int QuestionnaireID { get; set; }

        int ValueAttributeID { get; set; }

        int ReportAttributeID { get; set; }
    }
}
