/*
 * EditIRPictureActivity.CreateFragmentArguments copies these properties into fragment arguments,
 * and the base constructor ties the proxy to that activity. LoadImage throws
 * NotSupportedException, because only the fragment holds an image view.
 */
using Fenrovo.Taltedex.Presenters.Pictures;
using Fenrovo.CompactFramework.UI;
using Fenrovo.Taltedex.Business.Model.Pictures;
using Fenrovo.CompactFramework.Media;
using System;

namespace Fenrovo.Taltedex.Pictures
{
    public class EditIRPictureViewProxy : PresentationViewProxy, IEditIRPictureView
    {

        public EditIRPictureViewProxy()
            : base(typeof(EditIRPictureActivity))
        {
        }
        public IRPictureContextInfo PictureContextInfo { get; set; }
        public IRPictureInfoRowItem PictureItem { get; set; }
        public MediaStorageOptions StorageOptions { get; set; }
        public bool AutoDisplayInfo { get; set; }

        void IEditIRPictureView.LoadImage()
        {
            throw new NotSupportedException();
        }
    }

}
