#if DROID
#else
using Fenrovo.CompactFramework.UI.Controls;
#endif
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.CompactFramework.UI;
using Fenrovo.Taltedex.Presenters.Questionnaires.IR;

namespace Fenrovo.Taltedex.Questionnaires.IR
{
    public class ProductResultsIRViewProxy : TabListViewProxy, IProductResultsIRView
    {
        public ProductResultsIRViewProxy()
            : base(typeof(ProductResultsIRActivity))
        { }

        public int[] IRQuestionnaires { get; set; }
    }
}
