/*
 * View contract that gets and sets whether photos will be taken, along with a free-text comment.
 */
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.Taltedex.Business.Model.Questionnaires;
using Fenrovo.Taltedex.Business.Model.Pictures;

namespace Fenrovo.Taltedex.Presenters.Questionnaires.IR
{
    public interface IReasonPhotoNotTakenView : IPresentationView
    {
        bool WillTakePhotos { get; set; }

        string Comment { get; set; }
    }
}
