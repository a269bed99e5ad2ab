#if DROID
#else
#endif
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.CompactFramework.UI;
using Fenrovo.Taltedex.Presenters.Questionnaires.IR;

namespace Fenrovo.Taltedex.Questionnaires.IR
{
    /// <summary>
    /// ReasonPhotoNotTakenView control.
    /// </summary>
    public class ReasonPhotoNotTakenViewProxy : PresentationViewProxy, IReasonPhotoNotTakenView
    {
        /// <summary>
        /// The constructor.
        /// </summary>
        public ReasonPhotoNotTakenViewProxy()
            : base(typeof(ReasonPhotoNotTakenActivity))
        { }
        
        /// <summary>
        /// Gets or sets a value indicating whether photo will be taken.
        /// </summary>
        public bool WillTakePhotos { get; set; }

        /// <summary>
        /// Gets or sets the comment.
        /// </summary>
        public string Comment { get; set; }
    }
}
