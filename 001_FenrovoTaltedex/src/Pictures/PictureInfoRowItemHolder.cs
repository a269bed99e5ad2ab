/*
 * Binds one picture row for a data list. It shows the name, and a description with an info line
 * plus optional tags and comment lines. It picks the icon from a thumbnail file on disk or a named
 * drawable, and shows the Upload and Delete actions from the item's pending and availability
 * state. `_currentIconKey` carries the last drawable name from one bind to the next to skip
 * loading the same drawable again.
 */
using System;
using System.IO;
using Android.Text;
using Android.Views;
using Android.Widget;
using Fenrovo.CompactFramework.Localization;
using Fenrovo.CompactFramework.Media;
using Fenrovo.CompactFramework.UI;
using Fenrovo.CompactFramework.UI.Controls;
using Fenrovo.Taltedex.Presenters.Pictures;

namespace Fenrovo.Taltedex.Pictures
{
    /// <summary>
    /// Picture info row item holder.
    /// </summary>
    public class PictureInfoRowItemHolder : DataListRowItemViewHolder<PictureInfoRowItem>
    {
        #region Constants

        internal const String ActionDelete = "Delete";
        internal const String ActionUpload = "Upload";

        #endregion

        #region Fields

        /// <summary>
        /// Name of the drawable last set on IconWidget. It is null after a thumbnail bitmap, so a
        /// thumbnail is always reloaded on the next bind.
        /// </summary>
        private String _currentIconKey;

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes new instance.
        /// </summary>
        /// <param name="javaReference">Java reference.</param>
        /// <param name="transfer">Handle ownership.</param>
        public PictureInfoRowItemHolder(IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer) : base(javaReference, transfer)
        {

        }
		/// <summary>
		/// Initializes new instance.
		/// </summary>
		/// <param name="itemView">Item view.</param>
		public PictureInfoRowItemHolder(View itemView) : base(itemView)
        { }

        #endregion

        #region Overrides

        /// <summary>
        /// Called by <see cref="DataListView"/> each time item view is bound to an item.
        /// </summary>
        /// <param name="item">Item.</param>
        /// <param name="isExpanded">True is item is expanded.</param>
        /// <param name="highlightedText">Highlighted text.</param>
        protected override void OnUpdate(PictureInfoRowItem item, Boolean isExpanded, String highlightedText)
        {
            // update data
            Text1Widget.Text = item.Name;
            Text2Widget.SetText(GetDescription(item, Android.App.Application.Context), TextView.BufferType.Spannable);

            // The first matching case wins: an existing thumbnail file, then synced, unavailable,
            // pending. For example, an unsynchronized pending item with no thumbnail file gives
            // "PictureAvailable"; if nothing matches, the default stays.
            String imgName = "PictureUnavailable";
            if (!String.IsNullOrEmpty(item.BusinessObject.ThumbnailPath) && File.Exists(item.BusinessObject.ThumbnailPath))
            {
                imgName = item.BusinessObject.ThumbnailPath;
            }
            else if (item.BusinessObject.IsSynchronized)
            {
                imgName = "PictureSynced";
            }
            else if (item.IsUnavailable)
            {
                imgName = "PictureUnavailable";
            }
            else if (item.InPending)
            {
                imgName = "PictureAvailable";
            }

            if (_currentIconKey != imgName) // only set icon, if icon has changed - for better performance
            {
                UIHelper.ClearImageView(IconWidget);
                // Equal only when the thumbnail branch was taken, since the drawable names are not
                // file paths.
                if (imgName == item.BusinessObject.ThumbnailPath)
                {
                    IconWidget.SetImageBitmap(ImageHelper.GetBitmap(imgName));
                    _currentIconKey = null;
                }
                else
                {
                    IconWidget.SetImageResource(ResourceHelper.GetDrawableID(imgName, Android.App.Application.Context, true));
                    _currentIconKey = imgName;
                }
            }

            var acUpload = GetRowAction(ActionUpload);
            if (acUpload != null)
            {
                // Upload shows for pending items or whenever the file is available, with no result
                // condition.
                acUpload.Visible = item.InPending || item.BusinessObject.IsFileAvailable;
            }

            var acDelete = GetRowAction(ActionDelete);
            if (acDelete != null)
            {
                // Delete is hidden for pending and for unavailable items.
                acDelete.Visible = !item.InPending && !item.IsUnavailable;
            }
        }


        /// <summary>
        /// The info line is always first. Tags and comment follow on new lines only when non-empty,
        /// so an item with just a comment gives two lines.
        /// </summary>
        private Java.Lang.ICharSequence GetDescription(PictureInfoRowItem item, Android.Content.Context context)
        {
            var sb = new SpannableStringBuilder();
            sb.Append(UIHelper.BuildIconizedText(context, "PictureInfo", item.Info, false));

            String tags = item.Tags;
            if (!String.IsNullOrEmpty(tags))
            {
                sb.Append(Environment.NewLine);
                sb.Append(UIHelper.BuildIconizedText(context, "PictureTags", tags, false));
            }

            String comment = item.Comment;
            if (!String.IsNullOrEmpty(comment))
            {
                sb.Append(Environment.NewLine);
                sb.Append(UIHelper.BuildIconizedText(context, "PictureComment", comment, false));
            }
            return sb;
        }

        #endregion
    }
}
