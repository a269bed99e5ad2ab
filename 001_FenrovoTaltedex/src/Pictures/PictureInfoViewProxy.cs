/*
 * Holds the picture info screen's inputs and results for PictureInfoActivity, the activity type
 * given to the base class. The activity copies AllowUpdate, AllowComment, AvailableTags and
 * PictureData into the fragment's arguments. The widget methods of IPictureInfoView are
 * implemented explicitly and throw NotSupportedException, since the proxy has no views.
 */
using System.Collections.Generic;
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.CompactFramework.UI;
using Fenrovo.Taltedex.Business.Model.Pictures;
using Fenrovo.Taltedex.Pictures;
using Fenrovo.Taltedex.Presenters.Pictures;

namespace Fenrovo.Taltedex.Pictures
{
    /// <summary>
    /// Picture info view proxy.
    /// </summary>
    public class PictureInfoViewProxy : TabViewProxy, IPictureInfoView
    {
        #region Constructors

        /// <summary>
        /// Initializes new instance.
        /// </summary>
        public PictureInfoViewProxy()
            : base(typeof(PictureInfoActivity))
        { }

        #endregion

        #region IPictureInfoView members

        public bool AllowUpdate { get; set; }

        public bool AllowComment { get; set; }

        public IList<PictureTag> AvailableTags { get; set; }

        /// <summary>
        /// The fragment copies its edited PictureData back here when the screen is saved with a Yes
        /// result.
        /// </summary>
        public PictureData PictureData { get; set; }

        /// <summary>
        /// Explicit implementation, so the method is reachable only through the interface, where it
        /// throws.
        /// </summary>
        void IPictureInfoView.AddCommentItem(DetailTextItemDescriptor descriptor)
        {
            throw new System.NotSupportedException();
        }

        void IPictureInfoView.SetTagsDataSource(object dataSource)
        {
            throw new System.NotSupportedException();
        }

        string IPictureInfoView.GetComment()
        {
            throw new System.NotSupportedException();
        }

        #endregion
    }
}
