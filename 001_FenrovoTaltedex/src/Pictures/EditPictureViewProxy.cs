/*
 * EditPictureActivity.CreateFragmentArguments copies these properties into fragment arguments, and
 * the base constructor links the proxy to that activity. LoadImage throws NotSupportedException;
 * only the fragment has an image view to draw into.
 */
using System;
using Fenrovo.CompactFramework.Media;
using Fenrovo.CompactFramework.UI;
using Fenrovo.Taltedex.Business.Model.Pictures;
using Fenrovo.Taltedex.Presenters.Pictures;

namespace Fenrovo.Taltedex.Pictures
{
    public class EditPictureViewProxy : PresentationViewProxy, IEditPictureView
    {

        public EditPictureViewProxy()
            : base(typeof(EditPictureActivity))
        {
        }
        public IPictureContextInfo PictureContextInfo { get; set; }
        public PictureInfoRowItem PictureItem { get; set; }
        public MediaStorageOptions StorageOptions { get; set; }
        public bool AutoDisplayInfo { get; set; }

        void IEditPictureView.LoadImage()
        {
            throw new NotSupportedException();
        }
    }

}
