using System.Collections.Generic;

using Android.App;
using Fenrovo.Taltedex.Business;
using Fenrovo.Taltedex.Business.Model.Pictures;
using Fenrovo.Taltedex.Presenters.Pictures;
using Fenrovo.CompactFramework.Serialization;
using Fenrovo.CompactFramework.UI;

namespace Fenrovo.Taltedex.Pictures
{
    /// <summary>
    /// Carries picture context and questionnaire IDs to IRPicturesActivity, which serializes them
    /// into fragment arguments.
    /// </summary>
    public class IRPicturesViewProxy : ListViewProxy, IIRPicturesView
    {
        public IRPicturesViewProxy() 
            : base(typeof(IRPicturesActivity))
        {
        }

        public IRPictureContextInfo PictureContextInfo { get; set; }
        
        public IList<int> IRQuestionnaireIDs { get; set; }

        public IList<int> SelectedQuestionnaireIDs { get; set; }
    }
}
