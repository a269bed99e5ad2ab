using Fenrovo.CompactFramework.Presentation;
using Fenrovo.CompactFramework.UI;
using Fenrovo.CompactFramework.UI.Controls;
using Fenrovo.Taltedex.Presenters.Questionnaires.IR;

namespace Fenrovo.Taltedex.Questionnaires.IR
{
    /// <summary>
    /// Carries the ids the share-of-shelf screen needs and opens ShareOfShelfActivity when shown.
    /// </summary>
    public class ShareOfShelfViewProxy : TabListViewProxy, IShareOfShelfView
    {
        public ShareOfShelfViewProxy()
            : base(typeof(ShareOfShelfActivity))
        { }

        public int QuestionnaireResultID { get; set; }

        public int QuestionnaireID { get; set; }

        public int ValueAttributeID { get; set; }

        public int ReportAttributeID { get; set; }
    }
}
