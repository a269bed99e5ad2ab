/*
 * Binds one infrared picture row for a data list. Each bind sets the name, colouring it by the
 * presenter's highlight decision, and builds a multi-line spannable description. It then picks an
 * icon, either a thumbnail file on disk or a named drawable, and sets the visibility of up to four
 * row actions from the item's pending, availability and result state. The presenter is reached
 * through a weak reference, and `_currentIconKey` carries the last drawable name from one bind to
 * the next so the same drawable is not loaded again.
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
using Fenrovo.Taltedex.Business.Model;
using Fenrovo.Taltedex.Business.Model.Pictures;
using Fenrovo.Taltedex.Presenters.Pictures;
using Fenrovo.Taltedex.Properties;
using WeakReference = System.WeakReference<Fenrovo.Taltedex.Presenters.Pictures.IRPicturesPresenter>;

#pragma warning disable 414

namespace Fenrovo.Taltedex.Pictures
{
    /// <summary>
    /// Picture info row item holder.
    /// </summary>
    public class IRPictureInfoRowItemHolder : DataListRowItemViewHolder<IRPictureInfoRowItem>
    {
        #region Fields

        /// <summary>
        /// Name of the drawable last put on IconWidget. It is set to null after a thumbnail bitmap
        /// is shown, so the next bind never matches it and always reloads the icon.
        /// </summary>
        private String _currentIconKey;
        /// <summary>
        /// Weak reference, so a row holder does not keep the presenter alive. The java-reference
        /// constructor does not assign it.
        /// </summary>
        private readonly WeakReference _presenterRef;

        #endregion

        #region Constants

        /// <summary>
        /// Names compared by GetRowAction against the row's configured actions. A name with no
        /// configured action gives null, and its visibility step is skipped.
        /// </summary>
        internal const String ActionDelete = "Delete";
        internal const String ActionUpload = "Upload";
        internal const String ActionSend = "Send";
        internal const String ActionJson = "Json";

        #endregion

        #region Properties

        protected IRPicturesPresenter Presenter
        {
            get
            {
                IRPicturesPresenter presenter;
                // Gives null once the presenter has been collected.
                if (_presenterRef.TryGetTarget(out presenter))
                {
                    return presenter;
                }
                return null;
            }
        }

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes new instance.
        /// </summary>
        /// <param name="javaReference">Java reference.</param>
        /// <param name="transfer">Handle ownership.</param>
        public IRPictureInfoRowItemHolder(IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer) : base(javaReference, transfer)
        {

        }

        /// <summary>
        /// Initializes new instance.
        /// </summary>
        /// <param name="itemView">Item view.</param>
        /// <param name="presenter">IR Picture Presenter</param>
        public IRPictureInfoRowItemHolder(View itemView, IRPicturesPresenter presenter) : base(itemView)
        {
            _presenterRef = new WeakReference(presenter);
        }

        #endregion

        #region Overrides

        /// <summary>
        /// Called by <see cref="DataListView"/> each time item view is bound to an item.
        /// </summary>
        /// <param name="item">Item.</param>
        /// <param name="isExpanded">True is item is expanded.</param>
        /// <param name="highlightedText">Highlighted text.</param>
        protected override void OnUpdate(IRPictureInfoRowItem item, Boolean isExpanded, String highlightedText)
        {
            // update data
            Text1Widget.Text = item.Name;
            // Rows the presenter marks for highlighting use the primary colour, and all others use
            // the normal text colour.
            Text1Widget.SetTextColor(Presenter.ShouldHighlightPictureItem(item) ?
                UIHelper.PrimaryColor : UIHelper.TextColor);
            Text2Widget.SetText(GetDescription(item, Android.App.Application.Context), TextView.BufferType.Spannable);

            // The first matching case wins. An existing thumbnail file comes first, then synced,
            // unavailable and pending. For example, a thumbnail path whose file was deleted on an
            // item that is synchronized gives "PictureSynced". If no case matches, the default
            // stays.
            String imgName = "PictureUnavailable";
            if (item.SinglePictureInfo != null && !String.IsNullOrEmpty(item.SinglePictureInfo.ThumbnailPath) && File.Exists(item.SinglePictureInfo.ThumbnailPath))
            {
                imgName = item.SinglePictureInfo.ThumbnailPath;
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

            // Drawable names are compared with the previous bind. An equal name skips the clear
            // and the reload.
            if (_currentIconKey != imgName) // only set icon, if icon has changed - for better performance
            {
                UIHelper.ClearImageView(IconWidget);
                // The SinglePictureInfo null check is repeated because imgName came from its
                // ThumbnailPath only when that object existed.
                if (item.SinglePictureInfo != null && imgName == item.SinglePictureInfo.ThumbnailPath)
                {
                    IconWidget.SetImageBitmap(ImageHelper.GetBitmap(imgName));
                    _currentIconKey = null;
                }
                else
                {
                    // Drawables are looked up by name in the application context.
                    IconWidget.SetImageResource(ResourceHelper.GetDrawableID(imgName, Android.App.Application.Context, true));
                    _currentIconKey = imgName;
                }
            }

            var acUpload = GetRowAction(ActionUpload);
            if (acUpload != null)
            {
                // `&&` binds tighter than `||`, so a pending item always shows Upload. Otherwise
                // Upload needs an available file and a failed result. For example, not pending,
                // file available and Succeeded gives hidden.
                acUpload.Visible = item.InPending || item.BusinessObject.IsFileAvailable && item.BusinessObject.Result == PictureResult.Failed;
            }

            var acDelete = GetRowAction(ActionDelete);
            if (acDelete != null)
            {
                // Delete shows only for failed results on items that are neither pending nor
                // unavailable.
                acDelete.Visible = !item.InPending && !item.IsUnavailable && item.BusinessObject.Result == PictureResult.Failed;
            }

            var acSend = GetRowAction(ActionSend);
            if (acSend != null)
            {
                // Send uses Upload's file-and-failed condition but, unlike Upload, stays hidden
                // for a pending item that has no failed file.
                acSend.Visible = item.BusinessObject.IsFileAvailable && item.BusinessObject.Result == PictureResult.Failed;
            }

            var acJson = GetRowAction(ActionJson);
            if (acJson != null)
            {
                // Json is the only action tied to a succeeded result, and it also needs the file
                // to be available.
                acJson.Visible = item.BusinessObject.IsFileAvailable && item.BusinessObject.Result == PictureResult.Succeeded;
            }
        }

        /// <summary>
        /// The info line is always first. Each further line is added only when its text is
        /// non-empty, with a newline before it, so empty fields leave no blank lines. For example,
        /// empty tags and a comment give two lines: info, then comment.
        /// </summary>
        private Java.Lang.ICharSequence GetDescription(IRPictureInfoRowItem item, Android.Content.Context context)
        {
            var sb = new SpannableStringBuilder();
            sb.Append(UIHelper.BuildIconizedText(context, "PictureInfo", item.Info, false));

            var tags = item.Tags;
            if (!String.IsNullOrEmpty(tags))
            {
                sb.Append(Environment.NewLine);
                sb.Append(UIHelper.BuildIconizedText(context, "PictureTags", tags, false));
            }

            var comment = item.Comment;
            if (!String.IsNullOrEmpty(comment))
            {
                sb.Append(Environment.NewLine);
                sb.Append(UIHelper.BuildIconizedText(context, "PictureComment", comment, false));
            }

            var questionnaires = item.Questionnaires;
            if (!string.IsNullOrEmpty(questionnaires))
            {
                sb.Append(Environment.NewLine);
                sb.Append(UIHelper.BuildIconizedText(context, "InfoLinked", questionnaires, false));
            }

            var resultInfo = item.ResultInfo;
            if (!string.IsNullOrEmpty(resultInfo))
            {
                sb.Append(Environment.NewLine);
                // The result text reuses the same "PictureInfo" icon as the first line.
                sb.Append(UIHelper.BuildIconizedText(context, "PictureInfo", resultInfo, false));
            }

            return sb;
        }

        #endregion
    }
}
