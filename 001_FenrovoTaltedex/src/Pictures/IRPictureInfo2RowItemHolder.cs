/*
 * Fills one row of the IR pictures list. It sets a title, which is highlighted when the presenter
 * asks for it. It builds a multi-line iconized description from whichever item texts are
 * non-empty. It picks an icon that is either the picture's thumbnail file or a status drawable. It
 * hides the delete and info actions while the picture is pending or unavailable. Resource icons
 * are cached by key so a rebound row skips reloading the same drawable.
 */
using System;
using Android.Views;
using Android.Widget;
using Android.Graphics.Drawables;
using Java.Lang;
using Fenrovo.CompactFramework.Localization;
using Fenrovo.CompactFramework.Media;
using Fenrovo.CompactFramework.UI;
using Fenrovo.CompactFramework.UI.Controls;
using Fenrovo.CompactFramework.Utils;
using Fenrovo.Taltedex.Presenters.Pictures;
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.CompactFramework.Runtime;
using Android.Text;
using Android.Runtime;
using Android.Content;
using Android.Graphics;

namespace Fenrovo.Taltedex.Pictures
{

    public class IRPictureInfo2RowItemHolder : DataListRowItemViewHolder<IRPictureInfoRowItem>
    {
        /// <summary>
        /// This is the key of the resource icon now shown. It is set to null after a thumbnail, so
        /// thumbnails always reload.
        /// </summary>
        private string _currentIconKey;
        /// <summary>
        /// The reference is weak so a row holder does not keep the presenter alive. Presenter
        /// yields null once the presenter has been collected.
        /// </summary>
        private readonly System.WeakReference<IRPictures2Presenter> _presenterRef;

        internal const string ActionDelete = "Delete";
        internal const string ActionUpload = "Upload";
        internal const string ActionSend = "Send";
        internal const string ActionInfoJson = "Info";

        /// <summary>
        /// The runtime uses this constructor when it wraps an existing Java object. It sets no
        /// presenter reference.
        /// </summary>
        public IRPictureInfo2RowItemHolder(IntPtr javaReference, JniHandleOwnership transfer)
            : base(javaReference, transfer)
        {
        }
        public IRPictureInfo2RowItemHolder(View itemView, IRPictures2Presenter presenter)
            : base(itemView)
        {
            _presenterRef = new System.WeakReference<IRPictures2Presenter>(presenter);
        }
        protected IRPictures2Presenter Presenter => _presenterRef.TryGetTarget(out IRPictures2Presenter p) ? p : null;
        protected override void OnUpdate(IRPictureInfoRowItem item, bool isExpanded, string highlightedText)
        {
            base.Text1Widget.Text = item.Name;
            base.Text1Widget.SetTextColor(Presenter.ShouldHighlightPictureItem(item) ? UIHelper.PrimaryColor : UIHelper.TextColor);
            base.Text2Widget.SetText(GetDescription(item, Android.App.Application.Context), TextView.BufferType.Spannable);

            // Icon
            string iconKey = "PictureUnavailable";
            // Keys are checked in order: thumbnail file on disk, synced, unavailable, pending. For
            // example, an item with no thumbnail that is unsynced, available and not pending keeps
            // the default "PictureUnavailable".
            if (!string.IsNullOrEmpty(item.SinglePictureInfo?.ThumbnailPath) && System.IO.File.Exists(item.SinglePictureInfo.ThumbnailPath))
                iconKey = item.SinglePictureInfo.ThumbnailPath;
            else if (item.BusinessObject.IsSynchronized)
                iconKey = "PictureSynced";
            else if (item.IsUnavailable)
                iconKey = "PictureUnavailable";
            else if (item.InPending)
                iconKey = "PictureAvailable";
            // The image is reloaded only when the key changes. A thumbnail always reloads, because
            // _currentIconKey is null after one.
            if (_currentIconKey != iconKey)
            {
                UIHelper.ClearImageView(base.IconWidget);
                if (iconKey == item.SinglePictureInfo?.ThumbnailPath)
                {
                    _currentIconKey = null;
                    // A picture set of more than one shows the thumbnail over a back drawable, so
                    // the row looks like a stack.
                    if (item.BusinessObject.PictureSetCount > 1)
                    {
                        Bitmap bitmap = ImageHelper.GetBitmap(iconKey);
                        Drawable lowerDrawable = ItemView.Context.Resources.GetDrawable(Resource.Drawable.ic_multiplepics_back, ItemView.Context.Theme);
                        BitmapDrawable upperDrawable = new BitmapDrawable(ItemView.Context.Resources, bitmap);
                        LayerDrawable drawables = new LayerDrawable(new Drawable[] { lowerDrawable, upperDrawable });
                        int x = System.Convert.ToInt32(ItemView.Context.Resources.GetDimension(Resource.Dimension.thumbHorizontalInset));
                        // The thumbnail is inset x from the left and top, and the back layer x
                        // from the right and bottom, so the two are offset diagonally by x. The
                        // back layer is sized to the bitmap. For example, x=8 with a 96x96 bitmap
                        // shifts the picture 8 pixels right and down over the back.
                        drawables.SetLayerInset(1, x, x, 0, 0);
                        drawables.SetLayerInset(0, 0, 0, x, x);
                        drawables.SetLayerSize(0, bitmap.Width, bitmap.Height);
                        base.IconWidget.SetImageDrawable(drawables);
                    }
                    else
                    {
                        base.IconWidget.SetImageBitmap(ImageHelper.GetBitmap(iconKey));
                    }
                }
                else
                {
                    // The key is resolved as a drawable resource name.
                    base.IconWidget.SetImageResource(ResourceHelper.GetDrawableID(iconKey, Android.App.Application.Context, true));
                    _currentIconKey = iconKey;
                }
            }

            // Actions
            TabularDataRowAction deleteAction = base.GetRowAction(ActionDelete);
            // Actions the row does not define are skipped. Delete and info show only when the item
            // is neither pending nor unavailable.
            if (deleteAction != null)
                deleteAction.Visible = !item.InPending && !item.IsUnavailable;
            TabularDataRowAction inspectAction = base.GetRowAction(ActionInfoJson);
            if (inspectAction != null)
                inspectAction.Visible = !item.InPending && !item.IsUnavailable;
        }
        /// <summary>
        /// The Info line always comes first. Tags, comment, questionnaires and result info each add
        /// a new line only when their text is non-empty, so there are no blank lines. For example,
        /// Info plus a comment gives two lines.
        /// </summary>
        private Java.Lang.ICharSequence GetDescription(IRPictureInfoRowItem item, Android.Content.Context context)
        {
            SpannableStringBuilder description = new SpannableStringBuilder();

            // Info
            description.Append(UIHelper.BuildIconizedText(context, "PictureInfo", item.Info, false));

            // Tags
            string text = item.Tags;
            if (!string.IsNullOrEmpty(text))
            {
                description.Append(Environment.NewLine);
                description.Append(UIHelper.BuildIconizedText(context, "PictureTags", text, false));
            }

            // Comments
            text = item.Comment;
            if (!string.IsNullOrEmpty(text))
            {
                description.Append(Environment.NewLine);
                description.Append(UIHelper.BuildIconizedText(context, "PictureComment", text, false));
            }

            // Questionnaire
            text = item.Questionnaires;
            if (!string.IsNullOrEmpty(text))
            {
                description.Append(Environment.NewLine);
                description.Append(UIHelper.BuildIconizedText(context, "InfoLinked", text, false));
            }

            // AssociatedInfo
            text = item.ResultInfo;
            if (!string.IsNullOrEmpty(text))
            {
                description.Append(Environment.NewLine);
                description.Append(UIHelper.BuildIconizedText(context, "PictureInfo", text, false));
            }

            return description;
        }
    }
}
