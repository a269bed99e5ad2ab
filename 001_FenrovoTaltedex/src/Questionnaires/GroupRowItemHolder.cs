/*
 * Binds one questionnaire group to a list row and registers that row type with the tabular list
 * control. The configurator at the bottom gives the control the row layout and a factory, and the
 * control uses the factory to create GroupRowItemHolder instances. Each holder looks up its child
 * views once in InitializeViews and reuses them on every OnUpdate. OnUpdate sets the selection
 * background, the highlighted name, the icon, a clamped progress percentage, the info icons,
 * colours that depend on whether mandatory questions are complete, and the mask level. Dispose
 * clears the images and then releases every cached view.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.Runtime;
using Android.Support.V4.View;
using Android.Views;
using Android.Widget;
using Fenrovo.CompactFramework;
using Fenrovo.CompactFramework.Logging;
using Fenrovo.CompactFramework.Localization;
using Fenrovo.CompactFramework.UI;
using Fenrovo.CompactFramework.UI.Controls;
using Fenrovo.CompactFramework.Utils;
using Fenrovo.Taltedex.Business.Model.Questionnaires.IR;
using Fenrovo.Taltedex.Presenters.Questionnaires;


namespace Fenrovo.Taltedex.Questionnaires {
    class GroupRowItemHolder : RowItemViewHolder<GroupRowItem> {
        ImageView _groupImage;
        ImageView _infoShowImage;
        ImageView _infoTakeImage;
        CirclesLevelView _groupMaskLevelView;
        TextView _groupNameTextView;
        TextView _responseInfoTextView;
        TextView _responseInfoIRTextView;
        ProgressBar _progress;
        internal const string ActionDelete = "DeleteGroup";

        public GroupRowItemHolder(IntPtr javaReference, JniHandleOwnership transfer)
            : base(javaReference, transfer) {
        }

        public GroupRowItemHolder(View itemView) : base(itemView) {
        }

        /// <summary>
        /// OnUpdate uses these fields without null checks, so this lookup must have run before any
        /// item is bound.
        /// </summary>
        public override void InitializeViews() {
            _groupImage = ItemView.FindViewById<ImageView>(Resource.Id.groupImage);
            _groupNameTextView = ItemView.FindViewById<TextView>(Resource.Id.groupNameTextView);
            _infoShowImage = ItemView.FindViewById<ImageView>(Resource.Id.infoShowImage);
            _infoTakeImage = ItemView.FindViewById<ImageView>(Resource.Id.infoTakeImage);
            _responseInfoTextView = ItemView.FindViewById<TextView>(Resource.Id.responseInfoTextView);
            _responseInfoIRTextView = ItemView.FindViewById<TextView>(Resource.Id.responseInfoIRTextView);
            _progress = ItemView.FindViewById<ProgressBar>(Resource.Id.progressBar);
            _groupMaskLevelView = ItemView.FindViewById<CirclesLevelView>(Resource.Id.groupMaskLevelView);
            // Only the background is made transparent here; OnUpdate later applies a tint to this
            // same background.
            _progress.SetBackgroundColor(Color.Transparent);
        }

        protected override void Dispose(bool disposing) {
            if (disposing) {
                // The image views go through DestroyImageView while their references are still
                // set, because DisposeAndNullify below sets every field to null.
                UIHelper.DestroyImageView(ref _groupImage);
                UIHelper.DestroyImageView(ref _infoTakeImage);
                UIHelper.DestroyImageView(ref _infoShowImage);
                DisposeHelper.DisposeAndNullify(ref _groupImage);
                DisposeHelper.DisposeAndNullify(ref _groupNameTextView);
                DisposeHelper.DisposeAndNullify(ref _infoShowImage);
                DisposeHelper.DisposeAndNullify(ref _infoTakeImage);
                DisposeHelper.DisposeAndNullify(ref _responseInfoTextView);
                DisposeHelper.DisposeAndNullify(ref _responseInfoIRTextView);
                DisposeHelper.DisposeAndNullify(ref _progress);
                DisposeHelper.DisposeAndNullify(ref _groupMaskLevelView);
            }
            // The base dispose runs last, after this holder has released its own views.
            base.Dispose(disposing);
        }

        protected override void OnUpdate(GroupRowItem item, bool isExpanded, string highlightedText) {
            if (item.Selected) {
                ItemView.SetBackgroundColor(UIHelper.WindowBackground);
            } else {
                ItemView.SetBackgroundColor(Color.Transparent);
            }
            _groupNameTextView.SetHighlightedText(item.Name, highlightedText);
            _groupImage.SetIcon(item.ImagePath, Resource.Drawable.QuestionnaireCounter, 1f, true);
            _responseInfoTextView.Text = item.InfoProgress;
            _responseInfoIRTextView.Text = item.InfoIRProgress;
            // The percentage is computed with integer division, so it truncates. For example, 7 of
            // 20 gives 700 / 20 = 35, and 1 of 3 gives 33. With zero questions it stays 0. The
            // clamps keep the bar in the 0 to 100 range, so 25 responses to 20 questions gives
            // 125, which becomes 100.
            int percentage = 0;
            if (item.CountQuestions != 0) {
                percentage = (100 * item.CountResponses) / item.CountQuestions;
            }
            if (percentage < 0) {
                percentage = 0;
            }
            if (percentage > 100) {
                percentage = 100;
            }
            _progress.Progress = percentage;

            // Both info images are cleared first because the holder is reused for other items, and
            // icons from a previous item would otherwise stay visible.
            UIHelper.ClearImageView(_infoTakeImage);
            UIHelper.ClearImageView(_infoShowImage);
            string imageState = item.GetImageInfoPhotoState();
            // The image-link icon goes into _infoTakeImage by default. When a photo state icon
            // exists, that icon takes _infoTakeImage and the link icon moves to _infoShowImage, so
            // the two icons never share a slot.
            ImageView imageView = _infoTakeImage;

            if (!string.IsNullOrEmpty(imageState)) {
                _infoTakeImage.SetImageResource(ResourceHelper.GetDrawableID(imageState, Application.Context, true));
                imageView = _infoShowImage;
            }
            if (item.HasImageLink()) {
                imageView.SetImageResource(ResourceHelper.GetDrawableID("QuestionnaireInfoImageLink", Application.Context, true));
            }
            // The IR text always gets the normal colour. Only the response text and the progress
            // tint switch to the warning colour while mandatory questions are incomplete.
            _responseInfoIRTextView.SetTextColor(UIHelper.TextColor);

            if (item.HasCompletedMandatoryGroup()) {
                _responseInfoTextView.SetTextColor(UIHelper.TextColor);
                ViewCompat.SetBackgroundTintList(_progress, ColorStateList.ValueOf(UIHelper.TextColor));
                ViewCompat.SetBackgroundTintMode(_progress, PorterDuff.Mode.SrcIn);
            } else {
                _responseInfoTextView.SetTextColor(UIHelper.WarningColor);
                ViewCompat.SetBackgroundTintList(_progress, ColorStateList.ValueOf(UIHelper.WarningColor));
                ViewCompat.SetBackgroundTintMode(_progress, PorterDuff.Mode.SrcIn);
            }

            _groupMaskLevelView.SetMaskLevel(item.QuestionMaskLevelPacked);
        }
    }

    class QuestionnaireGroupListConfigurator : TabularDataControlConfigurator {

        public QuestionnaireGroupListConfigurator() {
        }

        /// <summary>
        /// Declares a single row kind: the group row layout, paired with a factory that wraps each
        /// inflated view in a new GroupRowItemHolder.
        /// </summary>
        protected override IList<TabularDataRowInfo> ProvideListRowsInfo() {
            return new[] {
                new TabularDataRowInfo(Resource.Layout.QuestionnaireGroupListViewRow, typeof (GroupRowItemHolder),
                    itemView => new GroupRowItemHolder(itemView)),
            };
        }
    }
}
