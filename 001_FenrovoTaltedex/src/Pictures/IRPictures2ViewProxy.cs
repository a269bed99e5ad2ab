using System.Collections.Generic;
using System.Threading.Tasks;
using Fenrovo.CompactFramework.UI;
using Fenrovo.Taltedex.Business.Model.Pictures;
using Fenrovo.Taltedex.Business.Model.Questionnaires.IR;
using Fenrovo.Taltedex.Presenters.Pictures;

namespace Fenrovo.Taltedex.Pictures
{
    public class IRPictures2ViewProxy : ListViewProxy, IIRPictures2View
    {
        #region Constructors

        public IRPictures2ViewProxy()
            : base(typeof(IRPictures2Activity)) { }

        #endregion

        #region Public properties

        public IRPictureContextInfo PictureContextInfo { get; set; }

        public IList<int> IRQuestionnaireIDs { get; set; }

        public IList<int> SelectedQuestionnaireIDs { get; set; }

        #endregion

        #region Methods
        public Task<IRTaltedexSessionResult> TakeIRPictures(IRPictureInfoRowItem pictureItem, IRPictureContextInfo contextInfo)
        {
            // The proxy cannot take pictures itself and always returns a completed task with a
            // null result.
            return Task.FromResult(default(IRTaltedexSessionResult));
        }
        #endregion
    }
}
